/*
 * When its Activatable fires, the teleporter checks a required item, its own canBeActivated flag
 * and an optional gate. It then asks LevelManager to load the target scene and spawn the player at
 * teleporter targetTeleporterId there. It registers itself in Awake so LevelManager can find it by
 * teleporterId when it is the destination. Its animator's Active flag follows the player entering
 * and leaving its trigger.
 */
using UnityEngine;

// Used to create Teleporters on ground, gates or else
[RequireComponent(typeof(Activatable))]
public class LevelTeleporter : MonoBehaviour
{
    private const string ACTIVE_NAME = "Active";
    [SerializeField]
    private Activatable activatable;
    [SerializeField]
    private Item neededItem;
    [SerializeField]
    private Dialogue noItemDialogue;
    [SerializeField]
    private Animator teleporterAnimator;
    [SerializeField]
    private GameObject targetSpawnPos;
    [SerializeField]
    private SceneReference targetScene;
    [SerializeField]
    private int targetTeleporterId;
    [SerializeField]
    private int teleporterId;
    [SerializeField]
    private Gate neededGate;
    [SerializeField]
    private bool canBeActivated = true;

    private const float APPEAR_TIME = 0.5f;
    private const float DISAPPEAR_TIME = 0.5f;
    private const float CIRCLE_TIME = 1.0f;

    public int GetTeleporterId()
    {
        return teleporterId;
    }

    /// <summary>
    /// Falls back to the teleporter's own object with a warning. Start assigns the same fallback,
    /// so the warning can only appear when this is called before Start.
    /// </summary>
    public GameObject GetSpawnPos()
    {
        if (!targetSpawnPos)
        {
            Debug.LogWarning("TargetSpawnPos of " + gameObject.name + " was not assigned!");

            return gameObject;
        }

        return targetSpawnPos;
    }


    private void Awake()
    {
        // Registering in Awake adds it to the list LevelManager emptied before the load.
        LevelManager.Instance.RegisterTeleporter(this);
        if (teleporterAnimator)
        {
            teleporterAnimator.SetBool(ACTIVE_NAME, false);
        }
    }

    // Use this for initialization
    private void Start()
    {
        if (!activatable)
        {
            activatable = GetComponent<Activatable>();
        }

        activatable.onActivation.AddListener(OnActivate);

        if (!targetSpawnPos)
        {
            targetSpawnPos = gameObject;
        }
    }

    private void OnActivate()
    {
        // Checked first, so a player without the item sees the dialogue even when the teleporter
        // is disabled or the gate is closed.
        if (neededItem && !LevelManager.Instance.GetPlayer().GetInventory().HasItem(neededItem))
        {
            // Player doesnt have item
            if (noItemDialogue)
            {
                LevelManager.Instance.CreateDialogueBox(noItemDialogue, gameObject);
            }

            return;
        }

        if (!canBeActivated)
        {
            return;
        }

        // With a gate, activation does nothing while the gate is closed.
        if (neededGate)
        {
            if (neededGate.IsOpen)
            {
                ChangeLevel();
            }
        }
        else
        {
            ChangeLevel();
        }
    }

    public void ChangeLevel()
    {
        // Without a target scene nothing happens.
        if (targetScene)
        {
            LevelManager.Instance.ChangeLevel(targetScene.GetSceneName(), targetTeleporterId);
        }
    }


    private void OnTriggerEnter2D(Collider2D other)
    {
        if (teleporterAnimator)
        {
            var actor = other.GetComponent<PlayerActor>();

            if (actor)
            {
                teleporterAnimator.SetBool(ACTIVE_NAME, true);
            }
        }
    }

    private void OnTriggerExit2D(Collider2D other)
    {
        if (teleporterAnimator)
        {
            var actor = other.GetComponent<PlayerActor>();

            if (actor)
            {
                teleporterAnimator.SetBool(ACTIVE_NAME, false);
            }
        }
    }

}
