using UnityEngine;

public class AirshipPassthrough : MonoBehaviour
{
    HUDTrigger Boss;

    /// <summary>
    /// Must run before EndLevel, or Boss is null. HUDTrigger calls it right after starting the
    /// airship animation.
    /// </summary>
    public void SetEndLevel(HUDTrigger hudTrigger)
    {
        Boss = hudTrigger;
    }

    // Summoned Airship calls this function at the end of animation
    public void EndLevel()
    {
        Boss.LoadNextLevel();
    }
}
