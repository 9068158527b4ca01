/*
 * Hover and click handlers, for UI events, that play their clips as one-shots through a shared
 * AudioSource. Overlapping clips then play together instead of replacing each other.
 */
using UnityEngine;

public class ButtonSounds : MonoBehaviour
{
    public AudioSource buttonFx;

    public AudioClip hoverSound;

    public AudioClip clickSound;

    public void Hover()
    {
        buttonFx.PlayOneShot(hoverSound);
    }

    public void Click()
    {
        buttonFx.PlayOneShot(clickSound);
    }
}
