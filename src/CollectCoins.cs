using UnityEngine;

public class CollectCoins : MonoBehaviour
{
    public Coin[] colCoins;
    public GameObject teleporter;
    public ShowText sText;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        // Destroyed coins compare equal to null in Unity. The teleporter opens once every coin is
        // gone or inactive, and at once if the array is empty.
        for (int i = 0; i <= colCoins.Length - 1; i++)
        {
            if (colCoins[i] != null && colCoins[i].isActiveAndEnabled)
            {
                return;
            }
        }


        teleporter.SetActive(true);
        sText.text.SetActive(false);
    }
}
