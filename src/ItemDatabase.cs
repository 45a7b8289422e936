using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// ItemDatabase implementation
/// </summary>
public class ItemDatabase : MonoBehaviour
{
    public static ItemDatabase Instance { get; private set; }
    [SerializeField]
    private Item[] items = null;
    private Dictionary<string, Item> itemDatabase = null;

    /// <summary>
    /// A second database keeps the first instance and builds no dictionary of its own.
    /// </summary>
    private void Awake()
    { 
        if (Instance)
        {
            return;
        }

        Instance = this;

        itemDatabase = new Dictionary<string, Item>();
        for (int i=0; i<items.Length; ++i)
        {
            // Item names are the keys; a duplicate name throws in Dictionary.Add.
            itemDatabase.Add(items[i].GetItemName(), items[i]);
        }
    }

    /// <summary>
    /// Get a list of all Items in the Database
    /// </summary>
    /// <returns></returns>
    public Item[] GetAllItems()
    {
        return items;
    }

    /// <summary>
    /// Get an item from the database. 
    /// </summary>
    /// <param name="itemName">ItemName</param>
    /// <returns>Retunrs null if item is not found!</returns>
    public Item GetItem(string itemName)
    {
        if (itemName == null || itemName.Length == 0)
        {
            return null;
        }

        Item item = null;
        if (!itemDatabase.TryGetValue(itemName, out item))
        {
            Debug.Log("Item with name " + itemName + " not found in ItemDatabase!");
        }

        return item;
    }
}
