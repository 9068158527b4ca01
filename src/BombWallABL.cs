using UnityEngine;
using UnityEngine.SceneManagement;

public class BombWallABL : MonoBehaviour
{
   private GameMaster gm;

    // Start is called before the first frame update
    void Start()
    {
        gm = FindObjectOfType<GameMaster>();
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    /// <summary>
    /// The next-level flag and the checkpoint are saved before "BombWall" loads.
    /// </summary>
    private void OnTriggerEnter(Collider other)
    {
        if (other.GetComponent<Control_Player>())
        {
          gm.SetNextLevel(true);
          gm.SaveCheckpoint(transform);
          SceneManager.LoadScene("BombWall");
        }
    }
}
