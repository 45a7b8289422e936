/*
 * A charge-and-release action: TryAction checks state and mana and starts a charge, Update adds up
 * the time, and StopAction releases it. Mana is checked when the charge starts but only subtracted
 * at release.
 */
using UnityEngine;

/// <summary>
/// TryAction starts a charge, StopAction pays the mana and launches the projectile.
/// </summary>
public class ProjectileAction : ActorAction
{
    [SerializeField] private Projectile projectile;
    [SerializeField] private float manaCost;
    [SerializeField] private float maxChargeTime = 1.0f;

    private bool charging;
    private float chargeTime;

    public override void TryAction()
    {
        if (actor.GetState() != Actor.State.Idle)
        {
            return;
        }
        if (manaCost > actor.GetMana())
        {
            actor.onNotEnoughMana.Invoke();
            return;
        }
        charging = true;
        // Restarting a charge clears any earlier charge time.
        chargeTime = 0;
    }

    private void Update()
    {
        if (charging)
        {
            chargeTime += Time.deltaTime;
        }
    }

    public override void StopAction()
    {
        if (charging)
        {
            charging = false;
            actor.ChangeMana(-manaCost);
            Projectile p = Instantiate(projectile.gameObject).GetComponent<Projectile>();
            // The charge is capped: holding for 2.5 s with maxChargeTime 1 launches with 1, which
            // doubles the damage in Projectile.
            p.Launch(actor, actor.GetLookDirection(), Mathf.Min(chargeTime, maxChargeTime));
        }
    }

    public override bool IsRunning()
    {
        return charging;
    }
}
