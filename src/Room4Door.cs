/*
 * Each frame it counts the targets tagged Room4Targets whose material color is exactly green, and
 * it activates mainObject once all of them are green.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class Room4Door : MonoBehaviour
{
    GameObject [] greenTargets;

    public GameObject mainObject;
    
    // Start is called before the first frame update
    void Start()
    {
        // Looked up once. If nothing is tagged, 0 >= 0 holds and mainObject activates on the first
        // frame.
        greenTargets = GameObject.FindGameObjectsWithTag("Room4Targets");
    }

    // Update is called once per frame
    void Update()
    {
        int greenCount = 0;
        for(int i = 0; i < greenTargets.Length; i++)
        {
            if(greenTargets[i].GetComponent<Renderer>().material.color == Color.green)
            {
                greenCount = greenCount + 1;
            }
        }
        
        if(greenCount>= greenTargets.Length)
        {
            mainObject.SetActive(true);
        }

       
    }
}
