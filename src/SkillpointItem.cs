/*
 * Grants numSkillPoints through the player's LevelUp, then removes the item from the inventory.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "SkillpointItem", menuName = "Custom/Items/SkillpointItem", order = 1)]
public class SkillpointItem : Item
{
    [SerializeField]
    private int numSkillPoints;

    public override void OnUse(PlayerActor player)
    {
        player.LevelUp(numSkillPoints);
        player.GetInventory().RemoveItem(this);
    }

    public override ItemType GetItemType()
    {
        return ItemType.Usable;
    }
}
