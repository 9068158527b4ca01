using UnityEngine;
using UnityEngine.SceneManagement;

public class Boulder : MonoBehaviour
{
    private Animator boulderAnim;

    private AudioSource boulderAudio;
    // Start is called before the first frame update
    void Start()
    {
        boulderAnim = GetComponent<Animator>();
        boulderAudio = GetComponent<AudioSource>();
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    /// <summary>
    /// isBlownUp is never cleared here, so the blown-up state persists.
    /// </summary>
    public void Boom()
    {
        boulderAudio.Play();
        boulderAnim.SetBool("isBlownUp", true);
    }

    public void Disappear()
    {
        gameObject.SetActive(false);
    }

}
