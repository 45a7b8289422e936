/*
 * Restores a fraction of max mana: at once when duration is not positive, otherwise through an
 * added ManaRegeneration. Either way, the item is then removed from the inventory.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "ManaItem", menuName = "Custom/Items/ManaItem", order = 1)]
public class ManaItem : Item
{
    [SerializeField, Range(0.0f, 1.0f)]
    private float totalManaPercent = 0.0f;
    [SerializeField]
    private float duration = 10.0f;

    public override ItemType GetItemType()
    {
        return ItemType.Usable;
    }

    public override void OnUse(PlayerActor player)
    {
        Actor playerActor = player.GetPlayerActor();

        if (duration <= 0)
        {
            playerActor.ChangeMana(totalManaPercent * playerActor.GetMaxMana());
        }
        else
        {
            var manaRegeneration = playerActor.gameObject.AddComponent<ManaRegeneration>();
            // For example, 0.5 of 100 max mana with duration 10 gives 50 mana at 5 per second.
            manaRegeneration.SetValues(totalManaPercent * playerActor.GetMaxMana(),
                duration,
                playerActor);
        }

        player.GetInventory().RemoveItem(this);
    }
}
