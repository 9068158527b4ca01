using UnityEngine;
using UnityEngine.UI;

public class TextUpdate : MonoBehaviour
{
    public Animator otherText;
    public GameObject buttonUI;

    // Start is called before the first frame update
    void Start()
    {
       
    }

    /// <summary>
    /// These are private and not called in this file. Unity can still invoke them by name.
    /// "startText" must match an animator trigger.
    /// </summary>
    void StartNewText()
    {
        
        otherText.SetTrigger("startText");
        
    }
    void ActiveButton()
    {
        buttonUI.SetActive(true);
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
