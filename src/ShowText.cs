using UnityEngine;

public class ShowText : MonoBehaviour
{
	public GameObject text;
    // Start is called before the first frame update
    void Start()
    {
    }
    /// <summary>
    /// Shows the text for any collider entering. Nothing here hides it again.
    /// </summary>
    private void OnTriggerEnter (Collider col)
    {
    
    	text.SetActive(true);
    	}
}
