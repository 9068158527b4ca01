/*
 * Toggles a panel on or off and hands UI selection to firstSelected.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class ControlOpener : MonoBehaviour
{
    public GameObject Panel;
    public GameObject firstSelected;

    public void OpenPanel()
    {
        if(Panel != null)
        {
            bool isActive = Panel.activeSelf;
            // Clearing first makes firstSelected get selected anew even if it already was.
            EventSystem.current.SetSelectedGameObject(null);
            EventSystem.current.SetSelectedGameObject(firstSelected);
            Panel.SetActive(!isActive);
        }
    }
}
