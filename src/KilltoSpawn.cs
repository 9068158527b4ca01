/*
 * Watches a set of enemies and, once every one is destroyed, reveals the key, fires the spawn
 * effect's animation, readies the LookAtThis target and removes itself.
 */
using UnityEngine;

public class KilltoSpawn : MonoBehaviour
{
    public bool isDead = false;
    public GameObject[] enemy;
    public int count;
    public GameObject spawnEffect;

    public GameObject keyObject;

    public LookAtThis look;

    
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        count = 0;
        for (int i = 0; i < enemy.Length; i++)
        {
            // Destroyed Unity objects compare equal to null, so destroyed enemies count here; an
            // empty array matches on the first frame.
            if (enemy[i] == null)
            {
                count += 1;
            }
        }

        if(count == enemy.Length)
        {
            isDead = true;
        }

        if (isDead)
        {
            keyObject.SetActive(true);
            spawnEffect.GetComponent<Animator>().SetTrigger("isActivated");
            look.Ready();
            Destroy(gameObject);
        }

    }
}
