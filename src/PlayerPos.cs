using UnityEngine;

public class PlayerPos : MonoBehaviour
{
    CharacterController cntl;
    private void Awake()
    {
        cntl = GetComponent<CharacterController>();
    }
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
