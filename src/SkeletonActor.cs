/*
 * Each frame the skeleton measures its distance to the player: beyond sightRange it stands still,
 * between reach and sightRange it walks straight at them, and within reach it stops, faces them
 * and swings at most once per attackInterval. When its health reaches zero it sets the save flag,
 * drops a bag with one loot item and deactivates itself.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The tutorial boss: walks to the player once in sight and strikes in reach; its death is kept
/// as a save flag, so it stays away afterwards.
/// </summary>
public class SkeletonActor : MonoBehaviour
{
    [SerializeField] private Actor actor;
    [SerializeField] private ActorAction weaponAction;
    [SerializeField] private float sightRange = 8.0f;
    [SerializeField] private float reach = 1.2f;
    [SerializeField] private float attackInterval = 1.0f;
    [SerializeField] private string killedFlag = "TutorialSkeletonKilled";
    [SerializeField] private Item loot;

    private float attackTimer;

    public Actor GetActor()
    {
        return actor;
    }

    private void Awake()
    {
        if (SaveGameManager.Instance.HasFlag(killedFlag))
        {
            // Deactivating stops Update and the rest of its messages, but the lines below still
            // run in this call.
            gameObject.SetActive(false);
        }
        actor.AddAction(weaponAction);
        actor.GetHealth().onZeroHealth.AddListener(OnZeroHealth);
    }

    private void Update()
    {
        PlayerActor player = LevelManager.Instance.GetPlayer();
        if (!player)
        {
            return;
        }
        Vector3 toPlayer = player.GetPlayerActor().GetPosition() - actor.GetPosition();
        // The timer keeps counting down while the player is out of reach, so the first swing on
        // arriving can come at once.
        attackTimer -= Time.deltaTime;
        if (toPlayer.magnitude > sightRange)
        {
            actor.SetMoveDirection(Vector3.zero);
        }
        else if (toPlayer.magnitude > reach)
        {
            actor.SetMoveDirection(toPlayer.normalized);
        }
        else
        {
            actor.SetMoveDirection(Vector3.zero);
            actor.SetLookDir(toPlayer.normalized);
            if (attackTimer <= 0)
            {
                attackTimer = attackInterval;
                // The action is started and stopped in the same frame, so the weapon fires once
                // per interval instead of being held; with attackInterval 1.0 that is at most one
                // swing a second.
                weaponAction.TryAction();
                weaponAction.StopAction();
            }
        }
    }

    private void OnZeroHealth(Health health, float delta, Actor source)
    {
        SaveGameManager.Instance.SetFlag(killedFlag);
        LevelManager.Instance.DropLootBag(actor.GetPosition(), new List<Item.Stack> { new Item.Stack(loot, 1) });
        gameObject.SetActive(false);
    }
}
