using UnityEngine;
using UnityEngine.SceneManagement;

public class ClimbableABL : MonoBehaviour
{
    GameMaster gm;
    // Start is called before the first frame update
    void Start()
    {
        gm = FindObjectOfType<GameMaster>();
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.GetComponent<Control_Player>())
        {
            gm.SetNextLevel(true);
            gm.SaveCheckpoint(transform);
            // Same exit flow as LoadLevel, but the destination is always the Climbable scene.
            SceneManager.LoadScene("Climbable");
        }
    }
}
