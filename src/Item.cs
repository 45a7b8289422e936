/*
 * Base item asset with a name, an icon and a stack size; subclasses override GetItemType and
 * OnUse. Stack pairs an item with a count and is what the inventory and loot bags hold.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "Item", menuName = "Custom/Items/Item", order = 1)]
public class Item : ScriptableObject
{
    public enum ItemType
    {
        Weapon,
        Spell,
        Usable,
        Other
    }

    /// <summary>
    /// An item and how many of it.
    /// </summary>
    [System.Serializable]
    public class Stack
    {
        public Item item;
        [SerializeField] private int count;

        public Stack(Item item, int count)
        {
            this.item = item;
            this.count = count;
        }

        /// <summary>
        /// The setter is not clamped; any count of zero or less makes IsEmpty true.
        /// </summary>
        public int Num
        {
            get { return count; }
            set { count = value; }
        }

        public bool IsEmpty
        {
            get { return count <= 0; }
        }
    }

    [SerializeField] private string itemName;
    [SerializeField] private Sprite icon;
    /// <summary>
    /// The most one stack can hold; PlayerInventory caps added amounts at this value.
    /// </summary>
    [SerializeField] private int stackSize = 1;

    public string GetItemName()
    {
        return itemName;
    }

    public Sprite GetIcon()
    {
        return icon;
    }

    public int GetStackSize()
    {
        return stackSize;
    }

    public virtual ItemType GetItemType()
    {
        return ItemType.Other;
    }

    /// <summary>
    /// Other items, such as keys, have no use.
    /// </summary>
    public virtual void OnUse(PlayerActor player)
    {
    }
}
