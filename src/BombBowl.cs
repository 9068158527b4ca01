/*
 * When an object named "Bomb(Clone)" enters this trigger, plays the AudioSource on this object and
 * switches on sceneTrigger.
 */
using UnityEngine;

public class BombBowl : MonoBehaviour
{
    private AudioSource bombBowlSound;

    public GameObject sceneTrigger;

    // Start is called before the first frame update
    void Start()
    {
        bombBowlSound = GetComponent<AudioSource>();
    }

    void OnTriggerEnter(Collider col)
    {
        // Only the exact instance name matches, so other colliders are ignored.
        if (col.gameObject.name == "Bomb(Clone)")
        {
            bombBowlSound.Play();
            sceneTrigger.SetActive(true);
        }
    }
}
