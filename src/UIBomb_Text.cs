using UnityEngine;

/// <summary>
/// No behaviour; Start and Update are empty.
/// </summary>
public class UIBomb_Text : MonoBehaviour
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
