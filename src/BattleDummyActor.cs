/*
 * Drives a dummy Actor. Awake gives the actor the optional fireball action and hooks its health's
 * zero event. Each frame a timer counts down, and when shooting is on and a player exists, the
 * dummy turns toward the player and fires once.
 */
using UnityEngine;

/// <summary>
/// A training dummy: refills its health at zero and, while set, shoots at the player.
/// </summary>
public class BattleDummyActor : MonoBehaviour
{
    [SerializeField] private Actor actor;
    [SerializeField] private GameObject dialogueRoot;
    [SerializeField] private ActorAction fireballAction;
    [SerializeField] private bool shootFireballs;
    [SerializeField] private float shootInterval = 2.0f;

    /// <summary>
    /// Counts down every frame even while shooting is off, so turning shooting on with the timer at
    /// or below zero fires in that same frame.
    /// </summary>
    private float shootTimer;

    public Actor GetActor()
    {
        return actor;
    }

    public Health GetHealth()
    {
        return actor.GetHealth();
    }

    public GameObject GetDialogueRoot()
    {
        return dialogueRoot;
    }

    public void SetShootFireballs(bool shoot)
    {
        shootFireballs = shoot;
    }

    private void Awake()
    {
        if (fireballAction)
        {
            actor.AddAction(fireballAction);
        }
        actor.GetHealth().onZeroHealth.AddListener(OnZeroHealth);
    }

    private void Update()
    {
        PlayerActor player = LevelManager.Instance.GetPlayer();
        shootTimer -= Time.deltaTime;
        if (shootFireballs && player && shootTimer <= 0)
        {
            shootTimer = shootInterval;
            actor.SetLookDir((player.GetPlayerActor().GetPosition() - actor.GetPosition()).normalized);
            // Calling TryAction then StopAction in the same frame makes a charging action such as
            // ProjectileAction launch at once with a charge time of zero.
            fireballAction.TryAction();
            fireballAction.StopAction();
        }
    }

    private void OnZeroHealth(Health health, float delta, Actor source)
    {
        // Refilling at zero keeps the dummy alive, because Health.ChangeHealth ignores every
        // change while health is at zero.
        health.Refill();
    }
}
