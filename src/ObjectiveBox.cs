using UnityEngine;

public class ObjectiveBox : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
       // Hides the objective text in scenes without any HUDTrigger.
       if(!FindObjectOfType<HUDTrigger>())
        {
            gameObject.SetActive(false);
        }
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
