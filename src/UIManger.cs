/*
 * Toggles an animator's isDisplayed bool and loads a scene by build index through the legacy
 * Application.LoadLevel call.
 */
using UnityEngine;

public class UIManger : MonoBehaviour
{
    public void DisableBoolInAnimator(Animator anim)
    {
        anim.SetBool("isDisplayed", false);
    }

    public void EnableBoolInAnimator(Animator anim)
    {
        anim.SetBool("isDisplayed", true);
    }

    public void NavigateTo(int scene)
    {
        Application.LoadLevel(scene);
    }
}
