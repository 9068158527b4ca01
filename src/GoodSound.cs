using UnityEngine;

public class GoodSound : MonoBehaviour
{
    public AudioClip goodSound;
    public GameObject DBTarget;
    private bool soundPlayed = false;
    // Start is called before the first frame update
    void Start()
    {
        DBTarget.GetComponent<Renderer>();
    }

    // Update is called once per frame
    void Update()
    {
        if (DBTarget.GetComponent<Renderer>().material.color == Color.green && !soundPlayed)
        {
            AudioSource.PlayClipAtPoint(goodSound, transform.position);
            // Never reset, so the sound plays at most once per instance.
            soundPlayed = true;
        }
    }
}
