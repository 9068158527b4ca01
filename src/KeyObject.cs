/*
 * Shows the key display and hides the pickup when the player touches it, playing its sound first.
 */
using UnityEngine;

public class KeyObject : MonoBehaviour
{
    public AudioSource KeyAudio;
    public Renderer rend;
    public GameObject keyDisplay;

    // Start is called before the first frame update
    public void Start()
    {
        KeyAudio = GetComponent<AudioSource>();

        rend.enabled = true;

        keyDisplay.SetActive(false);
    }

    private void OnTriggerEnter(Collider collider)
    {
        if (collider.transform.GetComponent<Control_Player>())
        {
            KeyAudio.Play();

            rend.enabled = false;

            keyDisplay.SetActive(true);

            // The one-second delay lets the pickup sound play before the object is removed.
            Destroy(gameObject, 1);
        }
            
    }
}
