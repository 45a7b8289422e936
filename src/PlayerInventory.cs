using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// The player's item stacks, kept sorted by item type; every change is mirrored in the UIInventory.
/// </summary>
public class PlayerInventory : MonoBehaviour
{
    private List<Item.Stack> itemStacks = new List<Item.Stack>();

    public bool HasItem(Item item)
    {
        return GetItemStack(item) != null;
    }

    /// <summary>
    /// The stored stack of the item, or null when it is not held.
    /// </summary>
    public Item.Stack GetItemStack(Item item)
    {
        for (int i = 0; i < itemStacks.Count; ++i)
        {
            if (itemStacks[i].item == item)
            {
                return itemStacks[i];
            }
        }

        return null;
    }

    /// <summary>
    /// Stores a copy of the stack, or grows the held one; both are capped at the item's stack size.
    /// </summary>
    public void AddItem(Item.Stack stack, bool uiFeedback)
    {
        UIInventory uiInventory = UIManager.Instance.GetUIInventory();
        int stackSize = stack.item.GetStackSize();
        Item.Stack stored = GetItemStack(stack.item);

        if (stored == null)
        {
            stored = new Item.Stack(stack.item, Mathf.Min(stack.Num, stackSize));
            itemStacks.Add(stored);
            uiInventory.OnAddNewItem(stored, uiFeedback);
            // OrderBy is a stable sort, so items of one type keep their order.
            itemStacks = itemStacks.OrderBy(s => s.item.GetItemType()).ToList();
            uiInventory.OnSortItems(itemStacks);
        }
        else
        {
            stored.Num = Mathf.Min(stored.Num + stack.Num, stackSize);
            uiInventory.OnStackChanged(stored);
            if (uiFeedback)
            {
                uiInventory.OnPickedUpItem(stack);
            }
        }
    }

    public void RemoveItem(Item item)
    {
        RemoveItem(new Item.Stack(item, 1));
    }

    /// <summary>
    /// Lowers the held stack by the stack's Num; an emptied stack leaves the inventory. An item not
    /// held is ignored.
    /// </summary>
    public void RemoveItem(Item.Stack stack)
    {
        Item.Stack stored = GetItemStack(stack.item);
        if (stored == null)
        {
            return;
        }

        stored.Num -= stack.Num;
        if (stored.IsEmpty)
        {
            itemStacks.Remove(stored);
            UIManager.Instance.GetUIInventory().OnRemoveItem(stored);
        }
        else
        {
            UIManager.Instance.GetUIInventory().OnStackChanged(stored);
        }
    }

    public void SaveInventory(SaveGame save)
    {
        save.SetInventory(itemStacks);
    }

    /// <summary>
    /// Replaces the stacks with the save's; with restoreEquipment also equips the save's set items
    /// and assigns its quick-slot items.
    /// </summary>
    public void LoadInventory(SaveGame save, bool restoreEquipment)
    {
        itemStacks = save.GetInventory();
        UIManager.Instance.GetUIInventory().CreateNew(itemStacks);

        if (restoreEquipment)
        {
            PlayerActor player = GetComponent<PlayerActor>();
            // Two names a set, weapon first: index / 2 is the set.
            string[] equipped = { save.set1Weapon, save.set1Magic, save.set2Weapon, save.set2Magic, save.set3Weapon, save.set3Magic };
            for (int i = 0; i < equipped.Length; ++i)
            {
                EquipableItem item = ItemDatabase.Instance.GetItem(equipped[i]) as EquipableItem;
                if (item)
                {
                    player.EquipItem(item, (PlayerActor.EquipSet)(i / 2));
                }
            }

            List<Item> quickSlotItems = save.GetQuickSlotItems();
            for (int i = 0; i < quickSlotItems.Count; ++i)
            {
                player.SetQuickSlotItem(quickSlotItems[i], true);
            }
        }
    }
}
