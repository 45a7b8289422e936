/*
 * The dodge state lives in timeLeft. TryAction sets it and turns the health collider off. Update
 * then moves the actor each frame until the time runs out, and turns the collider back on.
 */
using UnityEngine;

/// <summary>
/// Moves the actor fast along its look direction, with its health collider off meanwhile.
/// </summary>
public class DodgeAction : ActorAction
{
    [SerializeField] private float duration = 0.3f;
    [SerializeField] private float speedFactor = 3.0f;

    /// <summary>
    /// Above zero means a dodge is running, which IsRunning reports.
    /// </summary>
    private float timeLeft;

    public override void TryAction()
    {
        if (timeLeft <= 0 && actor.GetState() == Actor.State.Idle)
        {
            timeLeft = duration;
            actor.GetHealth().EnableHealthCollider(false);
        }
    }

    private void Update()
    {
        if (timeLeft > 0)
        {
            timeLeft -= Time.deltaTime;
            // Example: a base speed of 4 and a factor of 3 cover 12 units per second, so 3.6 units
            // over the default 0.3 seconds.
            actor.SetPosition(actor.GetPosition() + actor.GetLookDirection() * actor.GetBaseMoveSpeed() * speedFactor * Time.deltaTime);
            if (timeLeft <= 0)
            {
                actor.GetHealth().EnableHealthCollider(true);
            }
        }
    }

    public override bool IsRunning()
    {
        return timeLeft > 0;
    }
}
