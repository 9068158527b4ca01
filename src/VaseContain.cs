using UnityEngine;

public class VaseContain : MonoBehaviour
{
    public GameObject[] vaseSpawns;
    private int index;

    // Start is called before the first frame update
    void Start()
    {
        // The integer Random.Range excludes its upper bound, so index falls in 0..Length-1. An
        // empty array gives 0.
        index = Random.Range(0, vaseSpawns.Length);
    }

    // Update is called once per frame
    void Update()
    {
       
    }

    // Read by BreakWhenThrown, which spawns vaseSpawns[index] when the vase breaks.
    public int GetIndex()
    {
        return index;
    }
}
