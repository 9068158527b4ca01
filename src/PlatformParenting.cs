using UnityEngine;

public class PlatformParenting : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {

    }
    private void OnTriggerEnter(Collider other)
    {
        if (other.GetComponent<Entity_Player>())
        { 
            // Parents the player to the Platformer found by FindObjectOfType so it follows that
            // platform.
            other.transform.parent = FindObjectOfType<Platformer>().transform;
        }
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
