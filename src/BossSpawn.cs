using UnityEngine;

public class BossSpawn : MonoBehaviour
{
    public GameObject boss;


    public GameObject bossRoomBlock;

    public AudioSource bgm;

    public AudioClip bossBGM;

    // Start is called before the first frame update
    void Start()
    {
        // The boss and the room block start hidden, and the first player entry reveals both.
        boss.SetActive(false);
        bossRoomBlock.SetActive(false);
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.GetComponent<Control_Player>())
        {
            boss.SetActive(true);
            bossRoomBlock.SetActive(true);
            bgm.Stop();
            bgm.PlayOneShot(bossBGM);
            // Destroying the trigger keeps the spawn and the music switch from running again.
            Destroy(gameObject);
        }
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
