/*
 * Mirrors the player's item stacks as UIItem buttons under itemRoot, with one entry per Item in
 * itemStructs. External calls add, remove, sort and update those entries, and they update equip
 * and quick-slot marks. Clicking a weapon or spell opens a popup for choosing one of three equip
 * sets. Clicking a usable item opens an assign/unassign popup for the quick slot.
 * currentClickedItem carries the clicked entry from the click to the popup button and is cleared
 * when a popup closes or the window hides; the filter buttons show or hide buttons by item type.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class UIInventory : MonoBehaviour, IUIWindow
{
	/// <summary>
	/// Pairs a stack with the button that shows it.
	/// </summary>
	private class ItemStruct 
    {
        public Item.Stack itemStack;
        public UIItem uiItem;

        public ItemStruct() { }
        public ItemStruct(Item.Stack stack, UIItem item)
        {
            itemStack = stack;
            uiItem = item;
        }
	}

	[SerializeField] private UIItem itemPrefab;

	[SerializeField] private GameObject itemRoot;

	[SerializeField] private GameObject equipWindow;

	[SerializeField] private Button allItemsButton;
	[SerializeField] private Button weaponItemsButton;
	[SerializeField] private Button spellItemsButton;
	[SerializeField] private Button consumableItemsButton;
	[SerializeField] private Button otherItemsButton;
	
	[SerializeField] private Button button0Set;
    [SerializeField] private Button button1Set;
	[SerializeField] private Button button2Set;
	[SerializeField] private Button equipBackButton;
	
	[SerializeField] private GameObject consumableWindow;
	[SerializeField] private Button consumableAssignButton;
	[SerializeField] private Text consumableAssignText;
	[SerializeField] private Button consumableBackButton;

	private ItemStruct currentClickedItem = null;

	/// <summary>
	/// Add throws on a duplicate item. OnStackChanged, OnRemoveItem, OnSortItems and
	/// OnQuickSlotAssigned use the indexer, which throws for an unknown item, while OnEquipItem
	/// uses TryGetValue and ignores one.
	/// </summary>
	private Dictionary<Item, ItemStruct> itemStructs = new Dictionary<Item, ItemStruct>();

	private void Start()
	{
        button0Set.onClick.AddListener(OnEquipSetButton1Click);
        button1Set.onClick.AddListener(OnEquipSetButton2Click);
		button2Set.onClick.AddListener(OnEquipSetButton3Click);
		equipBackButton.onClick.AddListener(OnEquipBackButton);

		consumableAssignButton.onClick.AddListener(OnConsumableAssignButton);
		consumableBackButton.onClick.AddListener(OnConsumableBackButton);

		// The filter buttons are optional and are wired only when assigned.
		if (allItemsButton)
			allItemsButton.onClick.AddListener(ShowAllItemType);

		if (weaponItemsButton)
			weaponItemsButton.onClick.AddListener(ShowWeaponItemType);

		if (spellItemsButton)
			spellItemsButton.onClick.AddListener(ShowSpellItemType);

		if (otherItemsButton)
			otherItemsButton.onClick.AddListener(ShowOtherItemType);

		if (consumableItemsButton)
			consumableItemsButton.onClick.AddListener(ShowConsumableItemType);
	}

	private void ShowConsumableItemType()
	{
		ShowItemFromType(Item.ItemType.Usable);
	}

	private void ShowSpellItemType()
	{
		ShowItemFromType(Item.ItemType.Spell);
	}

	private void ShowWeaponItemType()
	{
		ShowItemFromType(Item.ItemType.Weapon);
	}

	private void ShowOtherItemType()
	{
		ShowItemFromType(Item.ItemType.Other);
	}

	private void ShowAllItemType()
	{
		foreach (var c in itemStructs.Values)
		{
			c.uiItem.gameObject.SetActive(true);
		}
	}

	private void ShowItemFromType(Item.ItemType type)
	{
		foreach (var c in itemStructs.Values)
		{
			// With the Weapon filter, for example, each spell, usable or other button is
			// deactivated and each weapon button is activated.
			c.uiItem.gameObject.SetActive(c.itemStack.item.GetItemType() == type);
		}
	}

	public void CreateNew(List<Item.Stack> list)
	{
		for (int i = 0; i < list.Count; ++i)
		{
			ItemStruct newItem = CreateItemStruct(list[i]);
			itemStructs.Add(list[i].item, newItem);
			OnStackChanged(list[i]);
		}
	}

	public void OnSortItems(List<Item.Stack> itemStacks)
    {
        for(int i = 0; i < itemStacks.Count; ++i)
        {
			// Sets the sibling order to the list order: the stack at index 0 becomes the first
			// child under itemRoot.
			ItemStruct itemStruct = itemStructs[itemStacks[i].item];
			itemStruct.uiItem.gameObject.transform.SetSiblingIndex(i);
        }
	}

	public void OnAddNewItem(Item.Stack itemStack, bool uiFeedback)
	{
		itemStructs.Add(itemStack.item, CreateItemStruct(itemStack));
		OnStackChanged(itemStack);

		if (uiFeedback)
		{
			OnPickedUpItem(itemStack);
		}
	}

	public void OnPickedUpItem(Item.Stack itemStack)
	{
		UIManager.Instance.ShowPickUpUI(itemStack);
	}

	public void OnStackChanged(Item.Stack itemStack)
	{
		ItemStruct itemStruct = itemStructs[itemStack.item];
		itemStruct.uiItem.SetStackNum(itemStack.Num);
	}

	public void OnRemoveItem(Item.Stack itemStack)
	{
		ItemStruct itemStruct = itemStructs[itemStack.item];
		// Destroys the button first, then drops the dictionary entry.
		Destroy(itemStruct.uiItem.gameObject);
		itemStructs.Remove(itemStack.item);
	}

	private ItemStruct CreateItemStruct(Item.Stack itemStack)
	{
		ItemStruct newItem = new ItemStruct();
		var go = GameObject.Instantiate(itemPrefab.gameObject);
		var button = go.GetComponent<Button>();
		// The lambda captures newItem, so a click passes this entry even though its fields are
		// filled after the listener is added.
		button.onClick.AddListener(() => {
			OnClickItem(newItem);
		});
		newItem.itemStack = itemStack;
		newItem.uiItem = go.GetComponent<UIItem>();
		// Passing false keeps the prefab's local layout instead of its world position.
		newItem.uiItem.transform.SetParent(itemRoot.transform, false);
		newItem.uiItem.Set(newItem.itemStack);

		return newItem;
	}

	private void ShowConsumableWindow()
	{
		if (!currentClickedItem.uiItem.IsAssigned())
		{
			consumableAssignText.text = "Assign";
		}
		else
		{
			consumableAssignText.text = "Unassign";
		}

		// The popup opens at the mouse, and the equip popup is closed so only one popup shows.
		consumableWindow.transform.position = Input.mousePosition;
		consumableWindow.SetActive(true);
		equipWindow.SetActive(false);
	}

	private void OnConsumableAssignButton()
	{
		var player = LevelManager.Instance.GetPlayer();
		// Passes the opposite of the current mark, so the same button assigns or unassigns; the
		// mark itself is updated when OnQuickSlotAssigned is called.
		player.SetQuickSlotItem(currentClickedItem.itemStack.item, !currentClickedItem.uiItem.IsAssigned());
		OnConsumableBackButton();
	}

	public void OnQuickSlotAssigned(Item.Stack itemStack, bool assigned)
	{
		itemStructs[itemStack.item].uiItem.SetAssigned(assigned);
	}

	private void OnConsumableBackButton()
	{
		consumableWindow.SetActive(false);
		currentClickedItem = null;
	}

	private void OnEquipBackButton()
	{
		equipWindow.SetActive(false); 
		currentClickedItem = null;
	}

	private void ShowEquipSetButtons()
	{
		equipWindow.transform.position = Input.mousePosition;
		equipWindow.SetActive(true);
		consumableWindow.SetActive(false);
	}

    /// <summary>
    /// button0Set maps to EquipSet.One, button1Set to Two and button2Set to Three.
    /// </summary>
    private void OnEquipSetButton1Click()
    {
        OnSetButtonClicked(PlayerActor.EquipSet.One);
    }

    private void OnEquipSetButton2Click()
    {
        OnSetButtonClicked(PlayerActor.EquipSet.Two);
    }

    private void OnEquipSetButton3Click()
    {
        OnSetButtonClicked(PlayerActor.EquipSet.Three);
    }

    private void OnSetButtonClicked(PlayerActor.EquipSet set)
	{
		// The button is marked equipped only when the item is an EquipableItem; the popup closes
		// either way.
		EquipableItem item = currentClickedItem.itemStack.item as EquipableItem;
		if (item)
		{
			var player = LevelManager.Instance.GetPlayer();
			item.OnUse(player, set);
			currentClickedItem.uiItem.SetEquip(set, true);
		}

		OnEquipBackButton();
	}

	public void OnEquipItem(PlayerActor.EquipSet set, Item item, bool equip)
	{
		ItemStruct itemStruct = null;
		if (itemStructs.TryGetValue(item, out itemStruct))
		{
			itemStruct.uiItem.SetEquip(set, equip);
		}
	}

	private void OnClickItem(ItemStruct itemStruct)
	{
		// Only weapon or spell items that are EquipableItem open the equip popup; clicks on items
		// of type Other do nothing.
		if (	itemStruct.itemStack.item.GetItemType() == Item.ItemType.Weapon
			|| itemStruct.itemStack.item.GetItemType() == Item.ItemType.Spell)
		{
			EquipableItem item = itemStruct.itemStack.item as EquipableItem;
			if (item)
			{
				currentClickedItem = itemStruct;
				ShowEquipSetButtons();
			}
		}
		else if (itemStruct.itemStack.item.GetItemType() == Item.ItemType.Usable)
		{
			currentClickedItem = itemStruct;
			ShowConsumableWindow();
		}
	}

	public bool IsVisible()
	{
		return gameObject.activeSelf;
	}

	public void Show()
	{
		gameObject.SetActive(true);
	}

	public void Hide()
	{
		// Also closes both popups and clears the selection, so a popup cannot reappear when the
		// window is next shown.
		gameObject.SetActive(false);
		consumableWindow.SetActive(false);
		equipWindow.SetActive(false);
		currentClickedItem = null;
	}
	
	public void Toggle()
	{
		if (gameObject.activeSelf)
			Hide();
		else
			Show();
	}
}
