using UnityEngine;
using UnityEngine.SceneManagement;

public class NextLevelTrigger : MonoBehaviour
{
    private GameMaster gm;
    // Start is called before the first frame update
    void Start()
    {
        gm = FindObjectOfType<GameMaster>();
        //Sets gm equal to the instance of the GameMaster script
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    /// <summary>
    /// Only the player counts. The flag and checkpoint are stored on gm before the load. The
    /// destination is the next build index, so build order decides it: scene 3 loads scene 4.
    /// </summary>
    private void OnTriggerEnter(Collider other)
    {
        if(other.GetComponent<Control_Player>())
        {
            //Sets the boolean in gm of if the next level has been collected to true
            gm.SetNextLevel(true);

            //Saves the transform of this object
            gm.SaveCheckpoint(this.transform);
            SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex +1);
        }
    }
}
