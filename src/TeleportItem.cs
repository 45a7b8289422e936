/*
 * Has three modes: travel to a teleporter in the target scene, travel to a checkpoint there, or,
 * with no target scene, refill the player and restore the current save's slot and scene. Does
 * nothing while LevelManager is already changing level.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "TeleportItem", menuName = "Custom/Items/TeleportItem", order = 1)]
public class TeleportItem : Item
{
    [SerializeField]
    private SceneReference targetScene;
    [SerializeField]
    private bool removeOnUse;
    [SerializeField]
    private int targetTeleporterId = -1;
    [SerializeField]
    private int targetCheckpointId = -1;

    public override ItemType GetItemType()
    {
        return ItemType.Usable;
    }

    /// <summary>
    /// Editor check that logs an error when both target ids are set, since OnUse would honor only
    /// the teleporter.
    /// </summary>
    private void OnValidate()
    {
        if (targetTeleporterId != -1 && targetCheckpointId != -1)
        {
            Debug.LogError("Teleporter can only be used with targetCheckpoint OR targetTeleporter OR none of them (last checkpoint)");
        }
    }

    public override void OnUse(PlayerActor player)
    {
        if (LevelManager.Instance.CanChangeLevel())
        {
            if (targetScene)
            {
                if (targetTeleporterId != -1)
                {
                    if (removeOnUse)
                    {
                        player.GetInventory().RemoveItem(this);
                    }

                    // ChangeLevel passes the fade color by value when it starts the fade
                    // coroutine, so resetting it to black right afterwards leaves this fade white.
                    LevelManager.Instance.SetFadeColor(Color.white);
                    LevelManager.Instance.ChangeLevel(targetScene.GetSceneName(), targetTeleporterId);
                    LevelManager.Instance.SetFadeColor(Color.black);
                }
                else if (targetCheckpointId != -1)
                {
                    if (removeOnUse)
                    {
                        player.GetInventory().RemoveItem(this);
                    }

                    LevelManager.Instance.SetFadeColor(Color.white);
                    // The checkpoint is written into the loaded save and ChangeLevel gets the
                    // default teleporter id of -1, which leaves GetPlayerSpawnPos to pick the
                    // checkpoint. ChangeLevel saves the slot before loading.
                    SaveGameManager.Instance.GetCurrentLoadedSaveGame().sceneName = targetScene.GetSceneName();
                    SaveGameManager.Instance.GetCurrentLoadedSaveGame().checkpointId = targetCheckpointId;
                    LevelManager.Instance.ChangeLevel(targetScene.GetSceneName());
                    LevelManager.Instance.SetFadeColor(Color.black);
                }
            }
            else // use last checkpoint
            {
                if (removeOnUse)
                {
                    player.GetInventory().RemoveItem(this);
                }

                LevelManager.Instance.SetFadeColor(Color.white);
                LevelManager.Instance.GetPlayer().GetPlayerActor().RefillManaAndHealth();
                SaveGameManager.Instance.SetSlotAndScene(SaveGameManager.Instance.GetCurrentLoadedSaveGame());
                LevelManager.Instance.SetFadeColor(Color.black);

            }
        }
    }
}
