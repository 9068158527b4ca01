/*
 * When a collider carrying Control_Player enters this trigger, it saves this transform as a
 * checkpoint through GameMaster and loads the RangedDuel scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class RangedDuelABL : MonoBehaviour
{
    GameMaster gm;

    void Start()
    {
        gm = GameObject.FindObjectOfType<GameMaster>();
    }

    void Update()
    {

    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.GetComponent<Control_Player>())
        {
            gm.SetNextLevel(true);
            gm.SaveCheckpoint(transform);
            SceneManager.LoadScene("RangedDuel");
        }
    }
}
