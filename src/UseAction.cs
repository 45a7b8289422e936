/*
 * Scans every Activatable in the scene, keeps the enabled one nearest the actor within reach, and
 * activates it; with none in reach nothing happens.
 */
using UnityEngine;

/// <summary>
/// Activates the nearest enabled Activatable within reach of the actor.
/// </summary>
public class UseAction : ActorAction
{
    [SerializeField] private float reach = 1.5f;

    public override void TryAction()
    {
        Activatable nearest = null;
        // Starting at reach leaves out anything farther away, and the limit shrinks as closer ones
        // turn up; on equal distance the later one found wins.
        float nearestDistance = reach;
        foreach (Activatable activatable in FindObjectsOfType<Activatable>())
        {
            float distance = Vector3.Distance(activatable.transform.position, actor.GetPosition());
            if (activatable.isActiveAndEnabled && distance <= nearestDistance)
            {
                nearest = activatable;
                nearestDistance = distance;
            }
        }
        if (nearest)
        {
            nearest.Activate();
        }
    }
}
