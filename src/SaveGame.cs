/*
 * Serializable record of one playthrough: scene and checkpoint, position, progress, equipped items
 * per set, quick slots, inventory, difficulty and story flags. Items are stored by name and turned
 * back into Item assets through ItemDatabase on read. Attributes are copied both ways, so callers
 * never hold the stored object.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One save slot, written as JSON by SaveGameManager; items are stored by name.
/// </summary>
[System.Serializable]
public class SaveGame
{
    public enum Difficulty
    {
        Easy,
        Normal,
        Hard
    }

    public string characterName = "";
    public string sceneName = "";
    /// <summary>
    /// Starts at -1 and is set, together with sceneName, when a Checkpoint is activated.
    /// </summary>
    public int checkpointId = -1;
    public float playerPosX;
    public float playerPosY;
    public int experiencePoints;
    public int playerUnspendAtrributePoints = 5;
    public int equipSet;
    public int itemId;
    /// <summary>
    /// PlayerInventory.LoadInventory reads these in order from set1Weapon to set3Magic, and index /
    /// 2 picks the set.
    /// </summary>
    public string set1Weapon = "";
    public string set1Magic = "";
    public string set2Weapon = "";
    public string set2Magic = "";
    public string set3Weapon = "";
    public string set3Magic = "";

    [SerializeField] private ActorAttributes attributes = new ActorAttributes();
    [SerializeField] private List<string> quickSlotItems = new List<string>();
    [SerializeField] private Difficulty difficulty = Difficulty.Normal;
    /// <summary>
    /// Parallel lists: inventoryCounts[i] holds the count for inventoryItems[i], and SetInventory
    /// fills both together.
    /// </summary>
    [SerializeField] private List<string> inventoryItems = new List<string>();
    [SerializeField] private List<int> inventoryCounts = new List<int>();
    [SerializeField] private List<string> flags = new List<string>();

    public ActorAttributes GetPlayerAttributes()
    {
        return new ActorAttributes(attributes);
    }

    public void SetPlayerAttributes(ActorAttributes playerAttributes)
    {
        attributes = new ActorAttributes(playerAttributes);
    }

    public List<Item> GetQuickSlotItems()
    {
        List<Item> items = new List<Item>();
        for (int i = 0; i < quickSlotItems.Count; ++i)
        {
            // Unlike GetInventory, the looked-up item is not checked, so every saved name adds one
            // entry and indices stay aligned with the saved list.
            items.Add(ItemDatabase.Instance.GetItem(quickSlotItems[i]));
        }

        return items;
    }

    public void SetQuickSlotItems(List<Item> items)
    {
        // Replaces the previous list. Items are stored by GetItemName, so loading depends on
        // ItemDatabase.GetItem finding each item by that name.
        quickSlotItems.Clear();
        for (int i = 0; i < items.Count; ++i)
        {
            quickSlotItems.Add(items[i].GetItemName());
        }
    }

    public Difficulty GetDifficulty()
    {
        return difficulty;
    }

    public void SetDifficulty(Difficulty saveDifficulty)
    {
        difficulty = saveDifficulty;
    }

    /// <summary>
    /// New stacks of the saved items; names the ItemDatabase does not know are skipped.
    /// </summary>
    public List<Item.Stack> GetInventory()
    {
        List<Item.Stack> stacks = new List<Item.Stack>();
        for (int i = 0; i < inventoryItems.Count; ++i)
        {
            Item item = ItemDatabase.Instance.GetItem(inventoryItems[i]);
            if (item)
            {
                // Counts are restored exactly as saved and are not capped at the stack size.
                stacks.Add(new Item.Stack(item, inventoryCounts[i]));
            }
        }

        return stacks;
    }

    public void SetInventory(List<Item.Stack> stacks)
    {
        inventoryItems.Clear();
        inventoryCounts.Clear();
        for (int i = 0; i < stacks.Count; ++i)
        {
            inventoryItems.Add(stacks[i].item.GetItemName());
            inventoryCounts.Add(stacks[i].Num);
        }
    }

    public void SetFlag(string flag)
    {
        // Each flag is stored at most once; HasFlag is a plain membership test.
        if (!flags.Contains(flag))
        {
            flags.Add(flag);
        }
    }

    public bool HasFlag(string flag)
    {
        return flags.Contains(flag);
    }
}
