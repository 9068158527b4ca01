using UnityEngine;

/// <summary>
/// Completes the HUDTrigger objective that follows a puzzle, when the puzzle reports it is done.
/// </summary>
public class ObjectiveObject : MonoBehaviour
{
    public HUDTrigger followingObjective;

    public void FollowingObjectiveTrigger()
    {
        followingObjective.ObjectiveComplete();
    }
}
