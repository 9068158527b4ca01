using UnityEngine;

/// <summary>
/// Marker type that HUDTrigger finds with FindObjectOfType to reach the bottom pop-up text.
/// </summary>
public class TutorialBottomText : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
       
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
