/*
 * Toggles a mini ghost: one use spawns it at the player's center targeting the player, and the
 * next use destroys it.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "SummonItem", menuName = "Custom/Items/SummonItem", order = 1)]
public class SummonItem : Item
{
    private GameObject instanceObject = null;

    public override ItemType GetItemType()
    {
        return ItemType.Usable;
    }

    public override void OnUse(PlayerActor player)
    {
        // A ghost destroyed elsewhere reads as missing, so the next use summons again.
        if (instanceObject)
        {
            GameObject.Destroy(instanceObject);
        }
        else
        {
            var miniGhost = LevelManager.Instance.CreateMiniGhost(player.GetPlayerActor().GetCenter(), player.GetPlayerActor());
            instanceObject = miniGhost.gameObject;
        }
    }
}
