/*
 * An item asset that is worn rather than used up. Its equip type maps to the Weapon or Spell item
 * type, and using it hands it to the player to equip in a given set.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "EquipableItem", menuName = "Custom/Items/EquipableItem", order = 1)]
public class EquipableItem : Item
{
    public enum EquipType
    {
        Weapon,
        Spell
    }

    [SerializeField] private EquipType equipType;
    [SerializeField] private GameObject itemHandPrefab;

    public EquipType GetEquipType()
    {
        return equipType;
    }

    public GameObject GetItemHandPrefab()
    {
        return itemHandPrefab;
    }

    public override ItemType GetItemType()
    {
        return equipType == EquipType.Weapon ? ItemType.Weapon : ItemType.Spell;
    }

    /// <summary>
    /// Takes a set, so it adds an overload and does not override Item.OnUse.
    /// </summary>
    public void OnUse(PlayerActor player, PlayerActor.EquipSet set)
    {
        player.EquipItem(this, set);
    }
}
