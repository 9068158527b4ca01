using UnityEngine;

/// <summary>
/// A lock that the player opens by walking into it while holding a key (its key display shown).
/// GameMaster lists the locks, so an opened one is saved at the next checkpoint.
/// </summary>
public class Locked : MonoBehaviour
{
    public GameObject keyDisplay;
    private int arraySlot;

    public void AssignArraySlot(int i)
    {
        arraySlot = i;
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.GetComponent<Control_Player>() && keyDisplay.activeInHierarchy)
        {
            keyDisplay.SetActive(false);
            FindObjectOfType<GameMaster>().UpdateLocks(arraySlot);
            ForceOpen();
        }
    }

    // An open lock is gone from the way.
    public void ForceOpen()
    {
        gameObject.SetActive(false);
    }
}
