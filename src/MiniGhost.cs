/*
 * Moves toward its target actor at a fixed speed each frame and stops once within stopDistance;
 * with no target it stays still.
 */
using UnityEngine;

/// <summary>
/// A summoned companion that follows its target.
/// </summary>
public class MiniGhost : MonoBehaviour
{
    [SerializeField] private float speed = 4.0f;
    [SerializeField] private float stopDistance = 1.0f;

    private Actor target;

    public void SetTarget(Actor target)
    {
        this.target = target;
    }

    private void Update()
    {
        if (target)
        {
            Vector3 toTarget = target.GetPosition() - transform.position;
            // Example: a target 3 units away with speed 4 is approached at 4 units per second
            // until it is 1 unit away.
            if (toTarget.magnitude > stopDistance)
            {
                transform.position += toTarget.normalized * speed * Time.deltaTime;
            }
        }
    }
}
