/*
 * Each frame it eases this object's yaw so that its forward axis points away from cam. It also
 * exposes methods to play eyeAudio and to reset the textTriggered trigger.
 */
using UnityEngine;

public class TextReset : MonoBehaviour
{

    public Animator textAnim;
    public AudioSource eyeAudio;
    public GameObject cam;

    public void PlayAudio()
    {
        eyeAudio.Play();
    }

    public void ResetTrigger()
    {
        textAnim.ResetTrigger("textTriggered");
    }

    void Update()
    {
        FaceTarget();
    }

    private void FaceTarget()
    {
        Vector3 direction = (transform.position - cam.transform.position).normalized;
        // Zeroing y limits the turn to the vertical axis; Slerp by deltaTime*5 covers part of the
        // remaining angle each frame.
        Quaternion lookRotation = Quaternion.LookRotation(new Vector3(direction.x, 0, direction.z));
        transform.rotation = Quaternion.Slerp(transform.rotation, lookRotation, Time.deltaTime * 5f);
    }
}
