using UnityEngine;

public class Checkpoint : MonoBehaviour
{
    public string CheckPointName;
    GameMaster gm;
    private GameObject cam;

    private void Awake()
    {
        // Needs an object tagged GM with a GameMaster in the scene, or Awake throws.
        gm = GameObject.FindGameObjectWithTag("GM").GetComponent<GameMaster>();
        cam = FindObjectOfType<Camera_Distance>().gameObject;
    }

    // Start is called before the first frame update
    void Start()
    {
        
    }

    private void OnTriggerEnter(Collider other)
    {
        // checks for player script 
        if(other.GetComponentInParent<Entity_Player>())
        {
            print("Checkpoint activated");
            gm.SaveCheckpoint(transform);

            // Unmarked checkpoints fire once and remove themselves.
            if(!GetComponent<DontDestroy>())
            {
                Destroy(gameObject);
            }
        }
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
