using UnityEngine;

public class SpawnOnDead : MonoBehaviour
{
    public GameObject[] pickups;

    // Start is called before the first frame update
    void Start()
    {
    
    }

    // Update is called once per frame
    void Update()
    {
    
    }

    public void Spawn()
    {
        // The integer Range excludes the upper bound, so choice is 0 to Length-1. An empty array
        // gives 0, which fails the check below, so nothing spawns.
        int choice = Random.Range(0, pickups.Length);
        if (choice < pickups.Length)
        {
            GameObject item = Instantiate(pickups[choice], new Vector3(transform.position.x, transform.position.y + 1, transform.position.z), gameObject.transform.rotation);
            // Detached so the pickup stays in the world when this object is removed.
            item.transform.parent = null;
        }
    }
}
