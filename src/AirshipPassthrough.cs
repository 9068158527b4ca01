using UnityEngine;

public class AirshipPassthrough : MonoBehaviour
{
    HUDTrigger hudTrigger;

    /// <summary>
    /// Must run before EndLevel, or hudTrigger is null. HUDTrigger calls it right after starting the
    /// airship animation.
    /// </summary>
    public void SetEndLevel(HUDTrigger trigger)
    {
        hudTrigger = trigger;
    }

    // Summoned Airship calls this function at the end of animation
    public void EndLevel()
    {
        hudTrigger.LoadNextLevel();
    }
}
