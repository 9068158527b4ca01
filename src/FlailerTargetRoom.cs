using UnityEngine;

public class FlailerTargetRoom : MonoBehaviour
{
    private GameObject[] greenTargets;
    public GameObject mainObject;

    // Start is called before the first frame update
    void Start()
    {
        greenTargets = GameObject.FindGameObjectsWithTag("FlailerTargets");
    }

    // Update is called once per frame
    void Update()
    {
        // Recounted every frame. With no tagged targets, 0 equals 0 and mainObject hides at once.
        int greenCount = 0;
        for(int i = 0; i < greenTargets.Length; i++)
        {
            if (greenTargets[i].GetComponent<Renderer>().material.color == Color.green)
            {
              greenCount++;
            }
        }
        if (greenCount == greenTargets.Length)
        {
            mainObject.SetActive(false);
        }
    }
}
