/*
 * Update polls the Inventory and Attributes buttons to toggle those panels and counts down the
 * pick-up line. The other methods are called from elsewhere to bind the player's health and mana
 * and to show the level, experience, quick-slot items, the equipped weapon and spell, and
 * pick-ups. GameIsPaused is worked out from whether either panel is open, so it keeps no state of
 * its own.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The HUD of a level scene; each level's UIManager replaces the one before.
/// </summary>
public class UIManager : MonoBehaviour
{
    public static UIManager Instance { get; private set; }

    [SerializeField] private UIHealthBar healthBar;
    [SerializeField] private UIManaBar manaBar;
    [SerializeField] private GameObject gameOverScreen;
    [SerializeField] private Text levelText;
    [SerializeField] private Text expText;
    [SerializeField] private UIInventory uiInventory;
    [SerializeField] private UIAttributeScreen attributeScreen;
    [SerializeField] private IconButton prevQuickItem;
    [SerializeField] private IconButton curQuickItem;
    [SerializeField] private IconButton nextQuickItem;
    [SerializeField] private IconButton weaponButton;
    [SerializeField] private IconButton spellButton;
    [SerializeField] private Text pickUpText;
    [SerializeField] private TooltipWindow tooltipWindow;
    [SerializeField] private float pickUpShowTime = 3.0f;

    private float pickUpTimeLeft;

    public bool GameIsPaused
    {
        get
        {
            return uiInventory.IsVisible() || attributeScreen.gameObject.activeSelf;
        }
    }

    private void Awake()
    {
        Instance = this;
    }

    private void Update()
    {
        if (Input.GetButtonDown("Inventory"))
        {
            uiInventory.Toggle();
        }
        if (Input.GetButtonDown("Attributes"))
        {
            // Init runs before every opening, so the screen starts from the current save each
            // time; points spent but not applied are lost when it reopens, because Init reloads
            // them from the save.
            bool show = !attributeScreen.gameObject.activeSelf;
            if (show)
            {
                attributeScreen.Init(SaveGameManager.Instance.GetCurrentLoadedSaveGame(), LevelManager.Instance.GetPlayer());
            }
            attributeScreen.gameObject.SetActive(show);
        }
        // The timer only runs while it is positive, and the text hides on the frame it reaches
        // zero; with pickUpShowTime 3, each pick-up resets it, so the line stays until 3 s after
        // the last one.
        if (pickUpTimeLeft > 0.0f)
        {
            pickUpTimeLeft -= Time.deltaTime;
            pickUpText.gameObject.SetActive(pickUpTimeLeft > 0.0f);
        }
    }

    public void SetPlayer(PlayerActor player)
    {
        Health health = player.GetPlayerActor().GetHealth();
        healthBar.SetHealth(health);
        healthBar.UpdateHud();
        manaBar.SetActor(player.GetPlayerActor());
        // The game-over screen opens whenever this health's onZeroHealth fires; the event's
        // arguments are ignored.
        health.onZeroHealth.AddListener((h, delta, source) => gameOverScreen.SetActive(true));
    }

    public void SetLevelText(string levelName, bool display)
    {
        levelText.text = levelName;
        levelText.gameObject.SetActive(display);
    }

    public void SetExpText(int exp, int hurdle)
    {
        expText.text = exp + " / " + hurdle;
    }

    public UIInventory GetUIInventory()
    {
        return uiInventory;
    }

    public UIManaBar GetPlayerManaBar()
    {
        return manaBar;
    }

    public TooltipWindow GetTooltipWindow()
    {
        return tooltipWindow;
    }

    public void SetPrevQuickItem(Item.Stack stack)
    {
        SetQuickItem(prevQuickItem, stack);
    }

    public void SetCurQuickItem(Item.Stack stack)
    {
        SetQuickItem(curQuickItem, stack);
    }

    public void SetNextQuickItem(Item.Stack stack)
    {
        SetQuickItem(nextQuickItem, stack);
    }

    private void SetQuickItem(IconButton button, Item.Stack stack)
    {
        // A null stack hides the button; otherwise it shows the item's icon and the stack size.
        button.gameObject.SetActive(stack != null);
        if (stack != null)
        {
            button.Icon = stack.item.GetIcon();
            button.LowerRightText = stack.Num.ToString();
        }
    }

    public void StartQuickItemFlash()
    {
        // Each call starts its own coroutine without stopping earlier ones, so overlapping flashes
        // each turn the icon back to white 0.1 s after they began.
        StartCoroutine(FlashQuickItem());
    }

    private IEnumerator FlashQuickItem()
    {
        curQuickItem.IconColor = Color.gray;
        yield return new WaitForSeconds(0.1f);
        curQuickItem.IconColor = Color.white;
    }

    public void OnItemEquip(PlayerActor.EquipSet set, Item item, bool equip)
    {
        uiInventory.OnEquipItem(set, item, equip);
    }

    public void SetWeapon(Item item, PlayerActor.EquipSet set)
    {
        SetEquipButton(weaponButton, item, set);
    }

    public void SetSpell(Item item, PlayerActor.EquipSet set)
    {
        SetEquipButton(spellButton, item, set);
    }

    private void SetEquipButton(IconButton button, Item item, PlayerActor.EquipSet set)
    {
        button.Icon = item ? item.GetIcon() : null;
        // The set number is shown counting from 1, so the first EquipSet, value 0, reads "1"; a
        // null item clears the icon.
        button.UpperLeftText = ((int)set + 1).ToString();
    }

    public void ShowPickUpUI(Item.Stack stack)
    {
        // A stack of 3 gives "+3 " followed by the item's name.
        pickUpText.text = "+" + stack.Num + " " + stack.item.GetItemName();
        pickUpText.gameObject.SetActive(true);
        pickUpTimeLeft = pickUpShowTime;
    }
}
