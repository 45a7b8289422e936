/*
 * On activation, each stack is added to the player's inventory with pickup feedback. onPickUpEvent
 * then fires before the object is deactivated, so listeners still see it active.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A loot bag: activation gives its stacks to the player and deactivates it.
/// </summary>
[RequireComponent(typeof(Activatable))]
public class PickupItem : MonoBehaviour
{
    public enum UseMode
    {
        OncePerLevel
    }

    public VoidEvent onPickUpEvent = new VoidEvent();

    [SerializeField] private UseMode mode;
    [SerializeField] private List<Item.Stack> items = new List<Item.Stack>();

    private void Awake()
    {
        GetComponent<Activatable>().onActivation.AddListener(OnActivate);
    }

    public void SetMode(UseMode useMode)
    {
        mode = useMode;
    }

    public void SetItems(List<Item.Stack> itemStacks)
    {
        // Keeps the list it is given. AddItem copies or merges each stack, so the inventory never
        // holds the bag's own stack objects.
        items = itemStacks;
    }

    private void OnActivate()
    {
        PlayerInventory inventory = LevelManager.Instance.GetPlayer().GetInventory();
        for (int i = 0; i < items.Count; ++i)
        {
            inventory.AddItem(items[i], true);
        }

        onPickUpEvent.Invoke();
        gameObject.SetActive(false);
    }
}
