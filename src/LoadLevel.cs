/*
 * Loads the scene named by loadThis when the player enters this trigger.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class LoadLevel : MonoBehaviour
{
    public string loadThis;
    GameMaster gm;
    // Start is called before the first frame update
    void Start()
    {
        gm = FindObjectOfType<GameMaster>();
    }

    private void OnTriggerEnter(Collider other)
    {
        if(other.GetComponent<Control_Player>())
        {
            // While this flag is set, DidReset returns false, so StartGM skips restoring saved
            // defeats and locks.
            gm.SetNextLevel(true);
            gm.SaveCheckpoint(transform);
            SceneManager.LoadScene(loadThis);
        }
    }
}
