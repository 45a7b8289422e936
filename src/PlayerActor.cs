/*
 * Drives the player character on top of the required Actor component. Each frame it turns raw
 * input into movement, aim, attacks, dodging, quick-item use and equip-set switching. It keeps
 * three weapon/spell sets and a rotating list of quick-slot item stacks. Start wires the health,
 * mana and experience events, builds the empty sets, then restores state from the loaded save
 * game; BeforeSlotSave writes that state back. Equipping instantiates a hand prefab, registers its
 * action with the Actor and keeps only the current set's hand objects active, with every change
 * pushed to UIManager.
 */
using UnityEngine;
using System.Collections.Generic;

[RequireComponent(typeof(Actor))]
public class PlayerActor : MonoBehaviour {

	/// <summary>
	/// Count is not a real set: it sizes equipSets and is the modulus when cycling sets, so any new
	/// set must be declared before it.
	/// </summary>
	public enum EquipSet {
		One = 0,
		Two = 1,
		Three = 2,
		Count = 3
	}

	/// <summary>
	/// One equip set's weapon and spell slots: the equipped item, the instantiated hand object and
	/// the ActorAction found under it. Null fields mean an empty slot.
	/// </summary>
	public class ItemSet {

		public Item weaponItem;
		public Item magicItem;

		public GameObject weaponRoot;
		public GameObject magicRoot;

		public ActorAction weaponAction;
		public ActorAction magicAction;
	}

	[SerializeField]
	private Item healthPotion;

	[SerializeField]
	private Item.Stack[] startItems;

	[SerializeField]
	private GameObject camFocusPoint;

	[SerializeField]
	private SpriteRenderer lightSource;

	[SerializeField]
	private ActorAction useAction;
	[SerializeField]
	private ActorAction dodgeAction;

	[SerializeField]
	private GameObject weaponHand;
	[SerializeField]
	private GameObject magicHand;

	[SerializeField]
	private MySound quickItemSound;


	[SerializeField]
	private PlayerInventory playerInventory;


	[SerializeField]
	private GameObject levelUpRoot;


	/// <summary>
	/// The elements stay null until Start fills each one with an empty ItemSet, so nothing may
	/// index into the sets before Start runs.
	/// </summary>
	private ItemSet[] equipSets = new ItemSet[(int)EquipSet.Count];


	private EquipSet currentSet;

	/// <summary>
	/// Holds the inventory's own stack objects, so a stack used up here reports IsEmpty and is
	/// dropped in UseCurrentQuickItem.
	/// </summary>
	private List<Item.Stack> quickSlotItems = new List<Item.Stack>();
	/// <summary>
	/// Scrolling or removal can push this outside the list; UpdateQuickSlotItem wraps it back into
	/// range.
	/// </summary>
	private int currentQuickSlotItemId;
	private bool canUseSkills = true;
	
	/// <summary>
	/// Holds the base speed from before noclip was enabled, so disabling noclip can restore it.
	/// </summary>
	private float oldBaseSpeed;
	
	private Actor playerActor;

	/// <summary>
	/// The current/old pairs give edge detection for the axis inputs: a click is only the frame
	/// where the axis turns non-zero after being zero, so holding the axis switches just once.
	/// </summary>
	private bool curSetAxisPressed;
	private bool oldSetAxisPressed;
	private float setAxis;

	private bool curItemAxisPressed;
	private bool oldItemAxisPressed;
	private float itemAxis;


	public ItemSet[] GetEquipSets() {
		return equipSets;
	}

	public PlayerInventory GetInventory() {
		return playerInventory;
	}

	public void SetCanUseSkills(bool b) {
		canUseSkills = b;
	}

	/// <summary>
	/// The hurdle is based on level plus unspent attribute points, so each pending level-up already
	/// raises the next threshold.
	/// </summary>
	public int GetExpHurdle() {
		return SaveGameManager.GetExpHurdle(playerActor.Attributes.GetLevel() + SaveGameManager.Instance.GetCurrentLoadedSaveGame().playerUnspendAtrributePoints);
	}
	
	/// <summary>
	/// Falls back to the player's own object when the actor has no look feedback component.
	/// </summary>
	public GameObject GetFocusPoint() {
		LookFeedback s = playerActor.GetLookFeedback();
		if(s) {
			return s.gameObject;
		}
		else {
			return gameObject;
		}
	}

	public Actor GetPlayerActor() {
		return playerActor;
	}
	
	/// <summary>
	/// equipSets must be filled before LoadSaveGame, which may equip items into them, and before
	/// ChangeEquipSet, which reads both the old and the new entry.
	/// </summary>
	private void Start() {
		playerActor = GetComponent<Actor>();
		playerActor.AddAction(useAction);
		playerActor.AddAction(dodgeAction);
		if(playerActor.GetHealth()) {
			playerActor.GetHealth().onHealthChanged.AddListener(OnHit);
			playerActor.GetHealth().onZeroHealth.AddListener(OnZeroHealth);
		}
		else {
			Debug.LogWarning("PlayerActor has not Health component!");
		}
		playerActor.onNotEnoughMana.AddListener(OnNotEnoughMana);
		playerActor.onExpChange.AddListener(OnExpChanged);


		SaveGameManager.Instance.AddBeforeSaveSlotListener(BeforeSlotSave);
		LevelManager.Instance.SetPlayer(this);

		for(int i = 0; i < equipSets.Length; ++i) {
			equipSets[i] = new ItemSet();
		}

		LoadSaveGame();

		Vector2 playerValues = LevelManager.Instance.GetPlayerHealthAndMana();
		SetHealthAndManaPercent(playerValues.x, playerValues.y);
		ChangeEquipSet((EquipSet)SaveGameManager.Instance.GetCurrentLoadedSaveGame().equipSet);
		// The saved index is not checked here; UpdateQuickSlotItem wraps it to the current list
		// size.
		currentQuickSlotItemId = SaveGameManager.Instance.GetCurrentLoadedSaveGame().itemId;
		UpdateQuickSlotItem();


		UpdateExpText();

		// A start item is added only if the player holds none of it, so start items the player
		// already carries are not added again.
		if(LevelManager.Instance.GetLevelInfo().GiveStartItems()) {
			for(int i = 0; i < startItems.Length; ++i) {
				if(playerInventory.HasItem(startItems[i].item) == false) {
					playerInventory.AddItem(startItems[i], false);
				}
			}
		}
	}

	/// <summary>
	/// Loops so that one large gain can give several levels. LevelUp adds an unspent point, which
	/// raises GetExpHurdle for the next pass: with hurdles of 100 and then 120, gaining 250 from 0
	/// leaves 150, then 30, and two levels.
	/// </summary>
	private void OnExpChanged() {
		while(playerActor.GetExp() >= GetExpHurdle()) {
			playerActor.SetExp(playerActor.GetExp() - GetExpHurdle());
			LevelUp(1);
		}
		UpdateExpText();
	}

	private void UpdateExpText() {
		UIManager.Instance.SetExpText(playerActor.GetExp(), GetExpHurdle());
	}

	/// <summary>
	/// When set equals currentSet, its objects are turned off and then on again, so they end up
	/// active; Start relies on this for the saved set.
	/// </summary>
	private void ChangeEquipSet(EquipSet set) {
		ItemSet oldSet = equipSets[(int)currentSet];
		if(oldSet.magicRoot) {
			oldSet.magicRoot.SetActive(false);
		}
		if(oldSet.weaponRoot) {
			oldSet.weaponRoot.SetActive(false);
		}
		currentSet = set;

		ItemSet newSet = equipSets[(int)currentSet];
		if(newSet.magicRoot) {
			newSet.magicRoot.SetActive(true);
		}
		if(newSet.weaponRoot) {
			newSet.weaponRoot.SetActive(true);
		}
		SetWeaponAndSpellUI(newSet, set);
	}

	private void Update() {
		// While paused or fading, movement is zeroed and all other input, including Activate, is
		// skipped for the frame.
		if(UIManager.Instance.GameIsPaused || LevelManager.Instance.LevelIsFading) {
			playerActor.SetMoveDirection(Vector3.zero);
			return;
		}

		// Normalizing keeps diagonal movement as fast as straight movement.
		Vector3 moveDirection = new Vector3(Input.GetAxisRaw("MoveX"), Input.GetAxisRaw("MoveY"), 0);
		moveDirection.Normalize();
		playerActor.SetMoveDirection(moveDirection);

		// Aim runs from the actor's center to the mouse in world space, flattened to the XY plane.
		Vector3 mouseWorld = Camera.main.ScreenToWorldPoint(Input.mousePosition);
		mouseWorld.z = 0;
		Vector3 lookDir = mouseWorld - playerActor.GetCenter();
		lookDir.z = 0;
		lookDir.Normalize();
		playerActor.SetLookDir(lookDir);

		// A dot below -0.5 means moving more than 120 degrees away from the aim. Walking straight
		// back gives -1, so speed drops to 75%.
		if(Vector3.Dot(moveDirection, playerActor.GetLookDirection()) < -0.5f) {
			playerActor.SetSpeedPercent(0.75f);
		}
		else {
			playerActor.SetSpeedPercent(1f);
		}

		UpdateAxis();

		if(canUseSkills) {

			ItemSet curSet = equipSets[(int)currentSet];
			// Pressing starts the weapon action and releasing asks the Actor to stop its action,
			// which lets held actions end on release.
			ActorAction weaponAction = curSet.weaponAction;
			if(weaponAction) {
				if(Input.GetButtonDown("WeaponAttack")) {

					weaponAction.TryAction();
				}
				else if(Input.GetButtonUp("WeaponAttack")) {
					playerActor.TryStopAction();
				}
			}

			ActorAction magicAction = curSet.magicAction;
			if(magicAction) {
				if(Input.GetButtonDown("SpellAttack")) {
					magicAction.TryAction();
				}
				else if(Input.GetButtonUp("SpellAttack")) {
					playerActor.TryStopAction();
				}
			}
		
			// Only one of dodge, item use, set scroll, item scroll or the direct set keys is
			// handled per frame, in this priority order.
			if(Input.GetButtonDown("Dodge"))
			{
                dodgeAction.TryAction();
			}
			else if(Input.GetButtonDown("UseItem")) 
			{
				UseCurrentQuickItem();
			} 
			else if(IsSetAxisClicked()) {
				// Sets change only while the actor is idle, so an action in progress keeps its
				// hand objects.
				if(playerActor.GetState() == Actor.State.Idle) {
					if(setAxis > 0) {
						// Positive axis steps back one set and negative steps forward; adding the set
						// count before the modulo keeps the result non-negative, so from set One (0)
						// it goes to Three (2).
						ChangeEquipSet((EquipSet)(((int)currentSet + (int)EquipSet.Count - 1) % (int)EquipSet.Count));
					}
					else if(setAxis < 0) {
						ChangeEquipSet((EquipSet)(((int)currentSet + 1) % (int)EquipSet.Count));
					}
				}
			
			}
			else if(IsItemAxisClicked()) {
				// Items scroll forward on a positive axis, the reverse of sets; the raw index is
				// wrapped by UpdateQuickSlotItem.
				if(itemAxis > 0) {
					currentQuickSlotItemId += 1;
					UpdateQuickSlotItem();
				}
				else if(itemAxis < 0) {
					currentQuickSlotItemId -= 1;
					UpdateQuickSlotItem();
				}
			}

			else if(Input.GetButtonDown("Set1")) {
				if(playerActor.GetState() == Actor.State.Idle) {
					ChangeEquipSet(EquipSet.One);
				}
			}
			else if(Input.GetButtonDown("Set2")) {

				if(playerActor.GetState() == Actor.State.Idle) {
					ChangeEquipSet(EquipSet.Two);
				}
			}
			else if(Input.GetButtonDown("Set3")) {
				if(playerActor.GetState() == Actor.State.Idle) {
					ChangeEquipSet(EquipSet.Three);
				}
			}
		
		
		}

		if(Input.GetButtonDown("Activate"))
		{
			useAction.TryAction();
		}


		// Stored at the end of the frame so the next frame's click checks compare against this
		// frame. UpdateAxis runs even when skills are disabled, so that state stays current.
		oldSetAxisPressed = curSetAxisPressed;
        oldItemAxisPressed = curItemAxisPressed;
	}

	private bool IsSetAxisClicked() {
		return curSetAxisPressed && !oldSetAxisPressed;
	}

	private bool IsItemAxisClicked() {
		return curItemAxisPressed && !oldItemAxisPressed;
	}

	private void UpdateAxis()
	{
		setAxis = Input.GetAxisRaw("NextSet");
		if(setAxis != 0) {
			if(!curSetAxisPressed) {
				curSetAxisPressed = true;
			}
		} 
		else if (setAxis == 0) {
			curSetAxisPressed = false;
		}

		itemAxis = Input.GetAxisRaw("NextItem");
		if(itemAxis != 0) {
			if(!curItemAxisPressed) {
				curItemAxisPressed = true;
			}
		} 
		else if (itemAxis == 0) {
			curItemAxisPressed = false;
		}
	}

	private bool QuickSlotItemsContains(Item item) {
		for(int i = 0; i < quickSlotItems.Count; ++i) {
			if(quickSlotItems[i].item == item) {
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Adds or removes the inventory's stack for the item. The UI is notified and the quick bar
	/// refreshed only when membership actually changes, so duplicate assignments or removals are
	/// ignored.
	/// </summary>
	public void SetQuickSlotItem(Item item, bool assigned) {
		if(!item) {
			return;
		}
		// Items not found in the inventory are logged and never enter the quick slots.
		Item.Stack s = playerInventory.GetItemStack(item);
		if(s == null) {
            Debug.LogWarning("Tried to get an Item from inventory that was not there. Intended? " + item.GetItemName());
			return;
		}

		bool isContained = QuickSlotItemsContains(item);
		bool changed = false;
		if(assigned) {
			if(!isContained) {
				quickSlotItems.Add(s);
				changed = true;
			}
		}
		else {
			if(isContained) {
				quickSlotItems.Remove(s);
				changed = true;
			}
		}

		if(changed) {
			UIManager.Instance.GetUIInventory().OnQuickSlotAssigned(s, assigned);
			UpdateQuickSlotItem();
		}
	}

	/// <summary>
	/// Adding Count before the modulo turns -1 into the last index. With 3 items, id -1 becomes
	/// (-1+3)%3 = 2, next (2+3+1)%3 = 0 and prev (2+3-1)%3 = 1. With a single item, all three UI
	/// slots show the same stack.
	/// </summary>
	public void UpdateQuickSlotItem() {
		if(quickSlotItems.Count > 0) {
			currentQuickSlotItemId = (currentQuickSlotItemId + quickSlotItems.Count) % quickSlotItems.Count;

			int nextId = (currentQuickSlotItemId + quickSlotItems.Count + 1) % quickSlotItems.Count;
			int prevId = (currentQuickSlotItemId + quickSlotItems.Count - 1) % quickSlotItems.Count;
			UIManager.Instance.SetPrevQuickItem(quickSlotItems[prevId]);
			UIManager.Instance.SetCurQuickItem(quickSlotItems[currentQuickSlotItemId]);
			UIManager.Instance.SetNextQuickItem(quickSlotItems[nextId]);
		}
		else {
            // An empty list resets the index and clears all three UI slots.
            currentQuickSlotItemId = 0;
			UIManager.Instance.SetCurQuickItem(null);
			UIManager.Instance.SetPrevQuickItem(null);
			UIManager.Instance.SetNextQuickItem(null);
		}

	}

	/// <summary>
	/// Turning the root off before turning it on lets its enable behavior run again even if it was
	/// still active from an earlier level-up.
	/// </summary>
	public void LevelUp(int num) {
		SaveGameManager.Instance.GetCurrentLoadedSaveGame().playerUnspendAtrributePoints += num;
		levelUpRoot.SetActive(false);
		levelUpRoot.SetActive(true);
		playerActor.RefillManaAndHealth();
		UpdateExpText();
	}

	/// <summary>
	/// The index is valid here because UpdateQuickSlotItem wraps it after every change. Once an
	/// emptied stack is removed, the wrap moves the selection, for example to the first entry if
	/// the last one was removed.
	/// </summary>
	private void UseCurrentQuickItem() {
		if(quickSlotItems.Count > 0) {
			if(playerActor.GetState() == Actor.State.Idle) {
				quickSlotItems[currentQuickSlotItemId].item.OnUse(this);
				if(quickItemSound) {
            		quickItemSound.Play();
				}
				UIManager.Instance.StartQuickItemFlash();
				playerActor.TheAnimator.TriggerUse();
				if(quickSlotItems[currentQuickSlotItemId].IsEmpty) {
					quickSlotItems.RemoveAt(currentQuickSlotItemId);
				}
				UpdateQuickSlotItem();
			}
		}
	}

	private void OnNotEnoughMana() {
		UIManager.Instance.GetPlayerManaBar().Flash();
	}

	/// <summary>
	/// Only damage, meaning a negative delta, shakes the camera; healing does not.
	/// </summary>
	private void OnHit(Health health, float delta, Projectile projectile, Actor source) {
		if(delta < 0) {
			if(LevelManager.Instance && LevelManager.Instance.GetGameCamera()) {
				LevelManager.Instance.GetGameCamera().DefaultShake();
			}

		}
	}

	/// <summary>
	/// Death costs half the current experience, truncated: at 75 experience the loss is (int)37.5 =
	/// 37. The result is then written into the loaded save.
	/// </summary>
	private void OnZeroHealth(Health health, float delta, Actor source) {
		playerActor.AddExp(-(int)(playerActor.GetExp() * 0.5f));
		BeforeSlotSave(SaveGameManager.Instance.GetCurrentLoadedSaveGame());
		LevelManager.Instance.GetGameCamera().DeathZoom();
	}

	/// <summary>
	/// Restores the player from the loaded save. Attributes, experience and inventory are always
	/// loaded, but the position only if a spawn point was found. Quick slots and equipment are
	/// restored only in levels that give start items, and potions are refilled at checkpoint or
	/// unknown spawns.
	/// </summary>
	public void LoadSaveGame() {
		SaveGame save = SaveGameManager.Instance.GetCurrentLoadedSaveGame();


		playerActor.SetAttributes(save.GetPlayerAttributes());

		LevelManager.SpawnInfo info = LevelManager.Instance.GetPlayerSpawnPos();
		if(info.success) {
			playerActor.SetPosition(info.pos);
		}
		
		playerActor.SetExp(save.experiencePoints);

		bool levelStarter = LevelManager.Instance.GetLevelInfo().GiveStartItems();

		playerInventory.LoadInventory(save, !levelStarter);

		if(levelStarter) {
			SetQuickSlotItems(save.GetQuickSlotItems());
			TryEquip(ItemDatabase.Instance.GetItem(save.set1Weapon), EquipSet.One);
			TryEquip(ItemDatabase.Instance.GetItem(save.set1Magic), EquipSet.One);
			TryEquip(ItemDatabase.Instance.GetItem(save.set2Weapon), EquipSet.Two);
			TryEquip(ItemDatabase.Instance.GetItem(save.set2Magic), EquipSet.Two);
			TryEquip(ItemDatabase.Instance.GetItem(save.set3Weapon), EquipSet.Three);
			TryEquip(ItemDatabase.Instance.GetItem(save.set3Magic), EquipSet.Three);
		}

		SetDifficulty(save.GetDifficulty());

		// RefillHealthPotions checks GiveStartItems itself, so this refill does nothing in other
		// levels.
		if(info.spawnType == LevelManager.SpawnInfo.SpawnType.Checkpoint || info.spawnType == LevelManager.SpawnInfo.SpawnType.Unknown) {
			RefillHealthPotions();
		}
	}


	private void SetDifficulty(SaveGame.Difficulty difficulty) {
		playerActor.GetHealth().SetDamageFactor(SaveGameManager.GetDamageReduceFactor(difficulty));
	}

	/// <summary>
	/// Empty set slots are saved as empty strings, and quick slots are saved as their items, not
	/// their stacks.
	/// </summary>
	public void BeforeSlotSave(SaveGame saveGame) {
		saveGame.playerPosX = playerActor.GetPosition().x;
		saveGame.playerPosY = playerActor.GetPosition().y;
		saveGame.SetPlayerAttributes(playerActor.Attributes);
		
		playerInventory.SaveInventory(saveGame);
		saveGame.SetQuickSlotItems(GetQuickSlotItems());
		saveGame.experiencePoints = playerActor.GetExp();
		saveGame.itemId = currentQuickSlotItemId;
		saveGame.equipSet = (int)currentSet;


		SaveItemSet(equipSets[0], ref saveGame.set1Weapon, ref saveGame.set1Magic);
		SaveItemSet(equipSets[1], ref saveGame.set2Weapon, ref saveGame.set2Magic);
		SaveItemSet(equipSets[2], ref saveGame.set3Weapon, ref saveGame.set3Magic);
	}

	private void SetQuickSlotItems(List<Item> list) {
		for(int i = 0; i < list.Count; ++i) {
			SetQuickSlotItem(list[i], true);
		}
	}

	private List<Item> GetQuickSlotItems() {
		List<Item> l = new List<Item>();
		for(int i = 0; i < quickSlotItems.Count; ++i) {
			l.Add(quickSlotItems[i].item);
		}
		return l;
	}

	/// <summary>
	/// The cast gives null for anything that is not an EquipableItem, including a missing item, so
	/// such entries are skipped.
	/// </summary>
	private void TryEquip(Item item, PlayerActor.EquipSet set) {
		EquipableItem e = item as EquipableItem;
		if(e) {
			EquipItem(e, set);
		}
	}

	private void SaveItemSet(PlayerActor.ItemSet set, ref string weaponName, ref string magicName) {
		if(set.weaponItem) {
			weaponName = set.weaponItem.GetItemName();
		}
		else {
			weaponName = string.Empty;
		}

		if(set.magicItem) {
			magicName = set.magicItem.GetItemName();
		}
		else {
			magicName = string.Empty;
		}
	}

	/// <summary>
	/// A health or mana bar that was full before the attributes change is refilled afterwards, so a
	/// raised maximum still starts full. Bars that were not full keep whatever the Actor sets.
	/// </summary>
	public void SetAttributes(ActorAttributes attributes) {

		float healthPercent = GetPlayerActor().GetHealth().GetPercent();
		float manaPercent = GetPlayerActor().GetManaPercent();

		playerActor.SetAttributes(attributes);
		if(healthPercent == 1) {
			GetPlayerActor().GetHealth().Refill();
		}
		if(manaPercent == 1) {
			GetPlayerActor().RefillMana();
		}
	}

	public SpriteRenderer GetLightSource() {
		return lightSource;
	}


	/// <summary>
	/// Replaces the slot that matches the item's equip type. The old action is removed, the old
	/// hand object destroyed and the UI told the old item is unequipped before the new references
	/// are stored and parented to the matching hand.
	/// </summary>
	public void EquipItem(EquipableItem item, EquipSet set) {
		GameObject root = Instantiate(item.GetItemHandPrefab());
		ActorAction action = root.GetComponentInChildren<ActorAction>();
		ZOrderDynamic zOrderDynamic = HelpUtil.GetComponentRecursive<ZOrderDynamic>(root);
		if(zOrderDynamic) {
			zOrderDynamic.SetPivot(playerActor.GetSortPivot());
		}

		Transform hand = null;


		ItemSet curSet = equipSets[(int)set];

		if(item.GetEquipType() == EquipableItem.EquipType.Weapon) {

			if(curSet.weaponAction) {
				playerActor.RemoveAction(curSet.weaponAction);
			}
			if(curSet.weaponRoot) {
				Destroy(curSet.weaponRoot);
			}
			if(curSet.weaponItem) {
				UIManager.Instance.OnItemEquip(set, curSet.weaponItem, false);
			}



			curSet.weaponAction = action;
			curSet.weaponItem = item;
			curSet.weaponRoot = root;




			hand = weaponHand.transform;
		}

		if(item.GetEquipType() == EquipableItem.EquipType.Spell) {


			if(curSet.magicAction) {
				playerActor.RemoveAction(curSet.magicAction);
			}
			if(curSet.magicRoot) {
				Destroy(curSet.magicRoot);
			}
			if(curSet.magicItem) {
				UIManager.Instance.OnItemEquip(set, curSet.magicItem, false);
			}

			curSet.magicAction = action;
			curSet.magicItem = item;
			curSet.magicRoot = root;




			hand = magicHand.transform;
		}

		root.transform.SetParent(hand, true);
		
		// Copies the prefab's rotation and scale as local values and zeroes the position, so the
		// object sits at the hand.
		root.transform.localRotation = item.GetItemHandPrefab().transform.rotation;
		root.transform.localPosition = Vector3.zero;
		root.transform.localScale = item.GetItemHandPrefab().transform.localScale;
		
		playerActor.AddAction(action);
		UIManager.Instance.OnItemEquip(set, item, true);

		// Items equipped into a set other than the current one stay hidden until ChangeEquipSet
		// activates them.
		if(currentSet != set) {
			root.SetActive(false);
		}

		if(currentSet == set) {
			SetWeaponAndSpellUI(curSet, currentSet);
		}


	}

	public void SetHealthAndManaPercent(float playerHealthPercent, float playerManaPercent) {
		playerActor.GetHealth().SetHealthPercent(playerHealthPercent);
		playerActor.SetManaPercent(playerManaPercent);
	}

	private void SetWeaponAndSpellUI(ItemSet itemSet, EquipSet currentSet) {
		UIManager.Instance.SetWeapon(itemSet.weaponItem, currentSet);
		UIManager.Instance.SetSpell(itemSet.magicItem, currentSet);
	}


	/// <summary>
	/// Only in levels that give start items: adds a full stack of potions and makes sure they are
	/// in the quick slots.
	/// </summary>
	public void RefillHealthPotions() {
		if(LevelManager.Instance.GetLevelInfo().GiveStartItems()) {
			playerInventory.AddItem(new Item.Stack(healthPotion, healthPotion.GetStackSize()), true);
			AssignHealthPotion();
		}


	
	}

	public void AssignHealthPotion() {
		SetQuickSlotItem(healthPotion, true);
	}

	/// <summary>
	/// Adds a full stack of every item in the database.
	/// </summary>
	public void AddAllItems() {
		Item[] items = ItemDatabase.Instance.GetAllItems();
		for(int i = 0; i < items.Length; ++i) {
			Item.Stack stack = new Item.Stack(items[i], items[i].GetStackSize());
			playerInventory.AddItem(stack, false);
		}
	}

	/// <summary>
	/// Noclip turns off the obstacle and health colliders and quadruples the base speed; disabling
	/// it restores the speed stored when it was enabled.
	/// </summary>
	public void EnableNoclip(bool val) {
		GetPlayerActor().EnableObstacleCollider(!val);
		GetPlayerActor().GetHealth().EnableHealthCollider(!val);

		if(val) {
			oldBaseSpeed = playerActor.GetBaseMoveSpeed();
			playerActor.SetBaseMoveSpeed(oldBaseSpeed * 4);
		}
		else {
			playerActor.SetBaseMoveSpeed(oldBaseSpeed);	
		}
	}

	/// <summary>
	/// Unequips first so hand objects and actions are gone, then removes a full stack of every
	/// database item and empties the quick bar.
	/// </summary>
	public void RemoveAllItems() {
		
		UnEquipAllItems();

		Item[] items = ItemDatabase.Instance.GetAllItems();
		for(int i = 0; i < items.Length; ++i) {
			Item.Stack stack = new Item.Stack(items[i], items[i].GetStackSize());
			playerInventory.RemoveItem(stack);
		}
		quickSlotItems.Clear();
		UpdateQuickSlotItem();
	}

	/// <summary>
	/// Each set's actions are removed, hand objects destroyed and the UI told, then the set is
	/// replaced by an empty one; the current set's UI is refreshed to show empty slots.
	/// </summary>
	public void UnEquipAllItems() {
		for(int i = 0; i < equipSets.Length; ++i) {
			ItemSet curSet = equipSets[i];
			if(curSet.weaponItem) {
				playerActor.RemoveAction(curSet.weaponAction);
				Destroy(curSet.weaponRoot);
				UIManager.Instance.OnItemEquip((EquipSet)i, curSet.weaponItem, false);
			}
			if(curSet.magicItem) {
				playerActor.RemoveAction(curSet.magicAction);
				Destroy(curSet.magicRoot);
				UIManager.Instance.OnItemEquip((EquipSet)i, curSet.magicItem, false);
			}
			equipSets[i] = new ItemSet();
		}
		SetWeaponAndSpellUI(equipSets[(int)currentSet], currentSet);
	}
}
