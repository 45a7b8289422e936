using UnityEngine;

[CreateAssetMenu(fileName = "HealthItem", menuName = "Custom/Items/HealthItem", order = 1)]
public class HealthItem : Item
{
    [SerializeField, Range(0.0f, 1.0f)] private float totalHealthPercent;

    public override ItemType GetItemType()
    {
        return ItemType.Usable;
    }

    /// <summary>
    /// Heals totalHealthPercent of the maximum at once, shows the heal effect on the player for a
    /// second and consumes the item.
    /// </summary>
    public override void OnUse(PlayerActor player)
    {
        Health health = player.GetPlayerActor().GetHealth();
        health.SetHealthPercent(health.GetPercent() + totalHealthPercent);

        GameObject effect = LevelManager.Instance.CreateHealEffect();
        effect.transform.SetParent(player.transform, false);
        Destroy(effect, 1.0f);

        player.GetInventory().RemoveItem(this);
    }
}
