// The host's part: what Unity's scene files and assets hold, built in code. Art is a blank placeholder
// (no sprites); every serialized reference the scripts read is set.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Creates, once, the shared assets the game's scripts read (scene references, items, prefabs,
/// tooltip texts, a fade material) and registers four scene builders with Host by name. Register
/// must run before any scene is built, because each builder reads these static fields. Builders are
/// composed from small helpers: Obj makes a positioned GameObject, Add gets or adds a component and
/// sets its fields from name/value pairs through Host.Set, and Asset does the same for
/// ScriptableObjects. Every scene calls Managers, and the Level helper builds the HUD, player and
/// camera shared by BuildLevel and BuildTutorial.
/// </summary>
public static class Scenes
{
    // Assets, made once and shared by every scene, as Unity's asset files are.
    public static SceneReference TutorialScene, Level1Scene, Level2Scene;
    public static EquipableItem Sword, Fireball;
    public static Item HealthPotion, ManaPotion, ManaElixir, SkillBook, GhostLantern, TeleportScroll, ReturnScroll, TutorialScroll, Lute, Key;
    public static GameObject SlashPrefab, FireballPrefab, UIItemPrefab, BagPrefab;
    private static Item[] allItems;
    private static TooltipText[] attributeTips;
    private static Material fadeMaterial;
    private static GameObject ghostPrefab, damageTextPrefab, splatterPrefab, decalPrefab, textBoxPrefab, healEffectPrefab, manaEffectPrefab;

    public static void Register()
    {
        // Sword is assigned partway through this method, so a second call returns here and the
        // assets made by the first call stay in use.
        if (Sword != null)
        {
            return;
        }
        // The sceneName values match the scene names registered with Host.AddScene at the end of
        // this method.
        TutorialScene = Asset<SceneReference>("Tutorial", "sceneName", "Tutorial");
        Level1Scene = Asset<SceneReference>("Level1", "sceneName", "Level1");
        Level2Scene = Asset<SceneReference>("Level2", "sceneName", "Level2");
        // One material shared by the LevelManager of every built scene.
        fadeMaterial = new Material();

        SlashPrefab = Host.Prefab("Slash");
        // Projectile fields go in as name/value pairs, so this slash is a relative-space
        // projectile with damage 10, lifeTime 0.2 and relativeDistance 0.7.
        Add<Projectile>(SlashPrefab, "spawnSpace", Projectile.SpawnSpace.Relative, "damage", 10f, "lifeTime", 0.2f, "relativeDistance", 0.7f);
        Add<CircleCollider2D>(SlashPrefab).isTrigger = true;
        FireballPrefab = Host.Prefab("FireballShot");
        Add<Projectile>(FireballPrefab, "damage", 15f, "speed", 8f, "lifeTime", 2f);
        Add<CircleCollider2D>(FireballPrefab).isTrigger = true;
        Add<SpriteRenderer>(FireballPrefab);

        // Both equipables get a hand prefab from Hand: the sword's ProjectileAction fires the
        // slash with manaCost 0, and the fireball's fires FireballShot with manaCost 20.
        Sword = Asset<EquipableItem>("Sword", "equipType", EquipableItem.EquipType.Weapon, "itemHandPrefab", Hand("SwordHand", SlashPrefab, 0));
        Fireball = Asset<EquipableItem>("Fireball", "equipType", EquipableItem.EquipType.Spell, "itemHandPrefab", Hand("FireballHand", FireballPrefab, 20));
        // Asset already sets itemName to the first argument for every Item, so the display name
        // comes from here and only the extra fields are listed.
        HealthPotion = Asset<HealthItem>("Health Potion", "stackSize", 3, "totalHealthPercent", 0.5f);
        ManaPotion = Asset<ManaItem>("Mana Potion", "stackSize", 3, "totalManaPercent", 0.5f, "duration", 0f);
        ManaElixir = Asset<ManaItem>("Mana Elixir", "stackSize", 3, "totalManaPercent", 1f, "duration", 5f);
        SkillBook = Asset<SkillpointItem>("Skill Book", "numSkillPoints", 1, "stackSize", 5);
        GhostLantern = Asset<SummonItem>("Ghost Lantern");
        // TeleportScroll points at Level2's teleporter 0, TutorialScroll at Level1's checkpoint 0
        // with removeOnUse set, and ReturnScroll gets no target fields, so it keeps the defaults
        // of its TeleportItem fields.
        TeleportScroll = Asset<TeleportItem>("Teleport Scroll", "targetScene", Level2Scene, "targetTeleporterId", 0);
        ReturnScroll = Asset<TeleportItem>("Return Scroll");
        TutorialScroll = Asset<TeleportItem>("Tutorial Scroll", "targetScene", Level1Scene, "targetCheckpointId", 0, "removeOnUse", true);
        GameObject music = Host.Prefab("Music");
        // musicPrefab receives the AudioSource component added to the Music prefab, not the
        // prefab's GameObject.
        Lute = Asset<MusicItem>("Lute", "musicPrefab", music.AddComponent<AudioSource>());
        Key = Asset<Item>("Key");
        // Twelve items; this array is the ItemDatabase content of every scene and also the content
        // of each level's loot bag.
        allItems = new[] { Sword, Fireball, HealthPotion, ManaPotion, ManaElixir, SkillBook, GhostLantern, TeleportScroll, ReturnScroll, TutorialScroll, Lute, Key };

        attributeTips = new TooltipText[4];
        // The tips, types and, in AttributeScreen, the names arrays are matched by index, so all
        // three must keep the order Power, Swiftness, Resistance, Willpower.
        string[] tips = { "Power: +{0} % damage a point", "Swiftness: +{0} % speed a point", "Resistance: +{0} health a point", "Willpower: +{0} mana a point" };
        TooltipText.Type[] types = { TooltipText.Type.Power, TooltipText.Type.Swiftness, TooltipText.Type.Resistance, TooltipText.Type.Willpower };
        for (int i = 0; i < 4; ++i)
        {
            // Each tooltip asset is named after its enum value, for example "Power".
            attributeTips[i] = Asset<TooltipText>(types[i].ToString(), "text", tips[i], "type", types[i]);
        }

        // Prefab adds the component and Add below returns that same one, because Add reuses an
        // existing component; so damageTextPrefab has one DamageText whose text field is set on
        // the next line.
        ghostPrefab = Prefab<MiniGhost>("MiniGhost");
        Add<SpriteRenderer>(ghostPrefab);
        damageTextPrefab = Prefab<DamageText>("DamageText");
        // The label is created as a child of the prefab, so it belongs to the prefab.
        Add<DamageText>(damageTextPrefab, "text", Label(damageTextPrefab.transform, "Amount", ""));
        splatterPrefab = Prefab<BloodSplatter>("BloodSplatter");
        Add<SpriteRenderer>(splatterPrefab);
        decalPrefab = Prefab<StaticDecal>("BloodDecal");
        Add<SpriteRenderer>(decalPrefab);
        textBoxPrefab = Prefab<WorldTextBox>("TextBox");
        Add<WorldTextBox>(textBoxPrefab, "text", Label(textBoxPrefab.transform, "Dialogue", ""), "holdTime", 1f);
        BagPrefab = Prefab<PickupItem>("LootBag");
        Add<SpriteRenderer>(BagPrefab);
        // The two effect prefabs only get a SpriteRenderer and are handed to LevelManager as
        // GameObjects rather than components.
        healEffectPrefab = Prefab<SpriteRenderer>("HealEffect");
        manaEffectPrefab = Prefab<SpriteRenderer>("ManaEffect");

        UIItemPrefab = Host.Prefab("UIItem");
        Add<Button>(UIItemPrefab);
        // The UIItem fields are child objects of the prefab; assignedMark gets the GameObject of
        // an inactive "Q" label rather than the Text.
        Add<UIItem>(UIItemPrefab, "icon", Add<Image>(Obj("Icon", UIItemPrefab.transform)), "nameText", Label(UIItemPrefab.transform, "Name", ""),
            "countText", Label(UIItemPrefab.transform, "Count", ""), "setText", Label(UIItemPrefab.transform, "Sets", ""),
            "assignedMark", Label(UIItemPrefab.transform, "Assigned", "Q", false).gameObject);

        // The builders are stored as delegates and run only when a scene is built, after every
        // asset above exists.
        Host.AddScene("MainMenu", BuildMainMenu);
        // Level1's teleporter needs the Key and leads to Level2; Level2's needs no item and leads
        // back to Level1.
        Host.AddScene("Level1", () => BuildLevel("Level 1", Level2Scene, Key));
        Host.AddScene("Level2", () => BuildLevel("Level 2", Level1Scene, null));
        Host.AddScene("Tutorial", BuildTutorial);
    }

    // ---- helpers: what the Inspector does ----

    public static GameObject Obj(string name, Transform parent = null, float x = 0, float y = 0)
    {
        GameObject go = new GameObject(name);
        // Parenting happens first with worldPositionStays false, so the x, y set next are local to
        // the parent, or world coordinates when parent is null.
        go.transform.SetParent(parent, false);
        go.transform.localPosition = new Vector3(x, y, 0);
        return go;
    }

    /// <summary>The object's component of that type (a new one when missing), with the fields given as name, value pairs.</summary>
    public static T Add<T>(GameObject go, params object[] fields) where T : Component
    {
        // Reusing an existing component lets a second Add of the same type fill in fields instead
        // of adding a duplicate, as BuildMainMenu does with UIMainMenu on the canvas.
        T component = go.GetComponent<T>() ?? go.AddComponent<T>();
        // Pairs are read two at a time: names at even indexes, values after them; an odd count
        // makes fields[i + 1] read past the end and throw.
        for (int i = 0; i < fields.Length; i += 2)
        {
            // The name is cast to string, so a non-string at an even index throws here.
            Host.Set(component, (string)fields[i], fields[i + 1]);
        }
        return component;
    }

    /// <summary>
    /// Creates a named prefab carrying a component of type T with default fields.
    /// </summary>
    private static GameObject Prefab<T>(string name) where T : Component
    {
        GameObject prefab = Host.Prefab(name);
        Add<T>(prefab);
        return prefab;
    }

    private static T Asset<T>(string name, params object[] fields) where T : ScriptableObject
    {
        // A new instance is created on every call, so any asset made inside a scene builder is
        // fresh for each build.
        T asset = ScriptableObject.CreateInstance<T>();
        asset.name = name;
        if (asset is Item)
        {
            // itemName is set before the pairs, so a pair that also names itemName overrides it.
            Host.Set(asset, "itemName", name);
        }
        for (int i = 0; i < fields.Length; i += 2)
        {
            Host.Set(asset, (string)fields[i], fields[i + 1]);
        }
        return asset;
    }

    private static Dialogue Say(params string[] lines)
    {
        // The asset is named after its first line, so at least one line is needed or lines[0]
        // throws.
        return Asset<Dialogue>(lines[0], "lines", lines);
    }

    private static GameObject Hand(string name, GameObject projectile, float manaCost)
    {
        GameObject hand = Host.Prefab(name);
        Add<SpriteRenderer>(hand);
        Add<ZOrderDynamic>(hand);
        // The projectile prefab must already carry a Projectile, which is what the action
        // receives.
        Add<ProjectileAction>(hand, "projectile", projectile.GetComponent<Projectile>(), "manaCost", manaCost);
        return hand;
    }

    private static Text Label(Transform parent, string name, string text, bool active = true)
    {
        GameObject go = Obj(name, parent);
        // The object is deactivated before the Text is added, so labels made with active false
        // (Assigned, PickUp) exist but start hidden.
        go.SetActive(active);
        Text label = Add<Text>(go);
        label.text = text;
        return label;
    }

    private static Button Btn(Transform parent, string name, string label = null)
    {
        GameObject go = Obj(name, parent);
        // The child label is named name plus "Label" and shows label, or name when label is null;
        // for example Btn(main, "NewGame", "New game") gives NewGame with a NewGameLabel reading
        // "New game", and Program's click command can match either the object name or that text.
        // The Assign button passes "", so its text is empty and only its name matches.
        Label(go.transform, name + "Label", label ?? name);
        return Add<Button>(go);
    }

    private static MySound Sound(Transform parent, string name)
    {
        GameObject go = Obj(name, parent);
        // MySound's audioSource is the AudioSource on the same object.
        return Add<MySound>(go, "audioSource", Add<AudioSource>(go));
    }

    private static GameObject Area(string name, Transform parent, float x, float y, float radius)
    {
        GameObject go = Obj(name, parent, x, y);
        // Collider values are set through the serialized field names m_IsTrigger and m_Radius via
        // Host.Set.
        Add<CircleCollider2D>(go, "m_IsTrigger", true, "m_Radius", radius);
        return go;
    }

    private static TooltipWindow Tooltips(Transform parent)
    {
        GameObject go = Obj("Tooltip", parent);
        // The tooltip window starts inactive.
        go.SetActive(false);
        ((RectTransform)go.transform).sizeDelta = new Vector2(300, 80);
        // myRectTransform gets the same transform whose size was just set to 300 by 80.
        return Add<TooltipWindow>(go, "text", Label(go.transform, "TooltipText", ""), "myRectTransform", go.transform);
    }

    private static UIAttributeScreen AttributeScreen(GameObject go, bool withApply)
    {
        string[] names = { "Power", "Swiftness", "Resistance", "Willpower" };
        // fields collects name/value pairs for one Add call at the end, so every referenced child
        // is made first.
        List<object> fields = new List<object> { "nameText", Label(go.transform, "CharacterName", ""), "pointsText", Label(go.transform, "Points", "") };
        for (int i = 0; i < 4; ++i)
        {
            // The lower-cased name forms the field prefix: "Power" gives powerText and
            // powerButton.
            string field = names[i].ToLower();
            Button plus = Btn(go.transform, names[i] + "Plus", "+");
            // Each plus button carries the tooltip at the same index, and its object name (for
            // example PowerPlus) is what Program's hover command looks for.
            Add<TooltipElement>(plus.gameObject, "tooltipText", attributeTips[i]);
            fields.AddRange(new object[] { field + "Text", Label(go.transform, names[i], ""), field + "Button", plus });
        }
        if (withApply)
        {
            // The apply button is built only for the HUD attribute screen; character creation
            // passes false.
            fields.AddRange(new object[] { "applyButton", Btn(go.transform, "Apply") });
        }
        return Add<UIAttributeScreen>(go, fields.ToArray());
    }

    // ---- scenes ----

    private static void Managers()
    {
        GameObject go = Obj("Managers");
        // The LevelManager gets component references taken from the prefabs, with single-element
        // arrays for the blood splatter and decal.
        Add<LevelManager>(go, "levelFadeMaterialPrefab", fadeMaterial, "miniGhostPrefab", ghostPrefab.GetComponent<MiniGhost>(),
            "damageTextPrefab", damageTextPrefab.GetComponent<DamageText>(), "bloodSplatterPrefabs", new[] { splatterPrefab.GetComponent<BloodSplatter>() },
            "bloodDecalPrefabs", new[] { decalPrefab.GetComponent<StaticDecal>() }, "worldTextBoxPrefab", textBoxPrefab.GetComponent<WorldTextBox>(),
            "pickUpItemPrefab", BagPrefab.GetComponent<PickupItem>(), "healEffectPrefab", healEffectPrefab, "manaEffectPrefab", manaEffectPrefab);
        Add<SaveGameManager>(go);
        Add<SoundManager>(go);
        Add<ItemDatabase>(go, "items", allItems);
        // Each scene gets its own EventSystem, which Program's hover command reads through
        // EventSystem.current to build pointer events.
        Add<EventSystem>(Obj("EventSystem"));
    }

    private static void BuildMainMenu()
    {
        Managers();
        Transform canvas = Obj("Canvas").transform;
        GameObject main = Obj("MainPanel", canvas);
        Label(main.transform, "Title", "Main menu");
        GameObject creation = Obj("CharacterCreation", canvas);
        // Character creation starts hidden, with the main panel showing.
        creation.SetActive(false);
        // Add<UIMainMenu> here creates the canvas's UIMainMenu with no fields so creation can
        // point to it; the Add call on the next statement fills the same component's fields.
        Add<UICharacterCreation>(creation, "attributeScreen", AttributeScreen(Obj("AttributeScreen", creation.transform), false),
            "tutorialScene", TutorialScene, "nonTutorialScene", Level1Scene, "nameField", Add<InputField>(Obj("NameField", creation.transform)),
            "difficultyButton", Btn(creation.transform, "DifficultyButton"), "difficultyText", Label(creation.transform, "Difficulty", ""),
            "finishButton", Btn(creation.transform, "Finish"), "uiMainMenu", Add<UIMainMenu>(canvas.gameObject),
            "toggleTutorialButton", Btn(creation.transform, "TutorialButton"), "toggleTutorialText", Label(creation.transform, "Tutorial", "Tutorial"));
        Add<UIMainMenu>(canvas.gameObject, "tooltipWindow", Tooltips(canvas), "mainPanel", main, "characterCreation", creation,
            "newGameButton", Btn(main.transform, "NewGame", "New game"), "continueButton", Btn(main.transform, "Continue"));
    }

    private static IconButton Icon(Transform parent, string name, TooltipText tip = null)
    {
        GameObject go = Obj(name, parent);
        // Each icon has two corner labels named after it, for example CurItemSet and CurItemCount;
        // tip stays null unless one is given.
        return Add<IconButton>(go, "upperLeftCornerTooltipText", tip, "upperLeftCornerText", Label(go.transform, name + "Set", ""),
            "lowerRightCornerText", Label(go.transform, name + "Count", ""), "icon", Add<Image>(go));
    }

    /// <summary>The level's common part: managers, HUD, level info, player and camera.</summary>
    private static PlayerActor Level(string levelName, bool giveStartItems, float x, float y)
    {
        // Managers comes first, so the level's LevelManager, ItemDatabase and EventSystem exist
        // before the HUD and player are built.
        Managers();
        Transform hud = Obj("HUD").transform;
        GameObject healthBar = Obj("HealthBar", hud);
        Add<Slider>(healthBar);
        GameObject manaBar = Obj("ManaBar", hud);
        // The blue Image on the mana bar object is also UIManaBar's fill.
        Image manaFill = Add<Image>(manaBar);
        manaFill.color = new Color(0, 0, 1);
        GameObject gameOver = Obj("GameOver", hud);
        // The game over screen starts hidden.
        gameOver.SetActive(false);
        Add<UIGameOverScreen>(gameOver, "gameOverImage", Add<Image>(gameOver), "gameOverText", Label(gameOver.transform, "GameOverText", "Game over"),
            "lostExpText", Label(gameOver.transform, "LostExp", "You lost half of your experience"),
            "restartText", Label(gameOver.transform, "Restart", "Press any key"), "diedSound", Sound(gameOver.transform, "DiedSound"));

        GameObject inventory = Obj("Inventory", hud);
        // The inventory starts hidden, and its equip and use windows are hidden children of it.
        inventory.SetActive(false);
        GameObject equipWindow = Obj("EquipWindow", inventory.transform);
        equipWindow.SetActive(false);
        GameObject useWindow = Obj("UseWindow", inventory.transform);
        useWindow.SetActive(false);
        Button assign = Btn(useWindow.transform, "Assign", "");
        // consumableAssignText is the Assign button's child label, found with
        // GetComponentInChildren.
        Add<UIInventory>(inventory, "itemPrefab", UIItemPrefab.GetComponent<UIItem>(), "itemRoot", Obj("Items", inventory.transform),
            "equipWindow", equipWindow, "allItemsButton", Btn(inventory.transform, "All"), "weaponItemsButton", Btn(inventory.transform, "Weapons"),
            "spellItemsButton", Btn(inventory.transform, "Spells"), "consumableItemsButton", Btn(inventory.transform, "Usables"),
            "otherItemsButton", Btn(inventory.transform, "Others"), "button0Set", Btn(equipWindow.transform, "Set 1"),
            "button1Set", Btn(equipWindow.transform, "Set 2"), "button2Set", Btn(equipWindow.transform, "Set 3"),
            "equipBackButton", Btn(equipWindow.transform, "EquipBack", "Back"), "consumableWindow", useWindow,
            "consumableAssignButton", assign, "consumableAssignText", assign.GetComponentInChildren<Text>(),
            "consumableBackButton", Btn(useWindow.transform, "UseBack", "Back"));
        GameObject attributes = Obj("AttributeScreen", hud);
        // The attribute screen starts hidden and is filled by AttributeScreen with the apply
        // button in the UIManager call below.
        attributes.SetActive(false);

        // The UseKey tooltip is made by Asset inside this builder, so unlike the shared assets a
        // new one is created each time a level is built.
        Add<UIManager>(hud.gameObject, "healthBar", Add<UIHealthBar>(healthBar), "manaBar", Add<UIManaBar>(manaBar, "fill", manaFill),
            "gameOverScreen", gameOver, "levelText", Label(hud, "LevelName", ""), "expText", Label(hud, "Exp", ""),
            "uiInventory", inventory.GetComponent<UIInventory>(), "attributeScreen", AttributeScreen(attributes, true),
            "prevQuickItem", Icon(hud, "PrevItem"), "curQuickItem", Icon(hud, "CurItem", Asset<TooltipText>("UseKey", "text", "F")), "nextQuickItem", Icon(hud, "NextItem"),
            "weaponButton", Icon(hud, "Weapon"), "spellButton", Icon(hud, "Spell"),
            "pickUpText", Label(hud, "PickUp", "", false), "tooltipWindow", Tooltips(hud));

        Add<LevelInfo>(Obj("LevelInfo"), "levelName", levelName, "ambientColor", new Color(0.1f, 0.1f, 0.2f),
            "playerLightColor", new Color(1, 0.9f, 0.7f), "giveStartItems", giveStartItems);

        GameObject player = Obj("Player", null, x, y);
        Add<SpriteRenderer>(player);
        // The health collider is a trigger of radius 0.4, separate from the non-trigger obstacle
        // collider of radius 0.3 on a child object.
        Health health = Add<Health>(player, "healthCollider", Add<CircleCollider2D>(player, "m_IsTrigger", true, "m_Radius", 0.4f));
        GameObject look = Obj("Look", player.transform);
        Add<SpriteRenderer>(look);
        Actor actor = Add<Actor>(player, "health", health, "lookFeedback", Add<LookFeedback>(look), "sortPivot", player.transform,
            "theAnimator", Add<ActorAnimator>(player, "animator", Add<Animator>(player)),
            "obstacleCollider", Add<CircleCollider2D>(Obj("Obstacle", player.transform), "m_Radius", 0.3f));
        Add<ManaHitRestore>(player, "actor", actor, "effectRoot", Obj("ManaHitEffect", player.transform));
        GameObject lightSource = Obj("Light", player.transform);
        GameObject levelUp = Obj("LevelUpEffect", player.transform);
        levelUp.SetActive(false);
        Add<SpriteRenderer>(levelUp);
        // With giveStartItems the player starts with one Sword and one Fireball; otherwise the
        // list is empty, and the tutorial hands them out through its WeaponBag.
        Item.Stack[] startItems = giveStartItems ? new[] { new Item.Stack(Sword, 1), new Item.Stack(Fireball, 1) } : new Item.Stack[0];
        PlayerActor playerActor = Add<PlayerActor>(player, "healthPotion", HealthPotion, "startItems", startItems, "camFocusPoint", look,
            "lightSource", Add<SpriteRenderer>(lightSource), "useAction", Add<UseAction>(Obj("Use", player.transform), "actor", actor),
            "dodgeAction", Add<DodgeAction>(Obj("Dodge", player.transform), "actor", actor), "weaponHand", Obj("WeaponHand", player.transform),
            "magicHand", Obj("MagicHand", player.transform), "quickItemSound", Sound(player.transform, "QuickItemSound"),
            "playerInventory", Add<PlayerInventory>(player), "levelUpRoot", levelUp);

        // The camera starts at the player's position.
        GameObject cam = Obj("Camera", null, x, y);
        Add<Camera>(cam);
        Add<ScreenLighting>(cam);
        Add<GameCamera>(cam);
        return playerActor;
    }

    private static BattleDummyActor Dummy(string name, float x, float y, bool shoot)
    {
        GameObject go = Obj(name, null, x, y);
        Add<SpriteRenderer>(go);
        Health health = Add<Health>(go, "healthCollider", Add<CircleCollider2D>(go, "m_IsTrigger", true, "m_Radius", 0.5f));
        // baseMoveSpeed 0 makes Actor.Update's movement product zero, so the dummy stays where it
        // is built.
        Actor actor = Add<Actor>(go, "health", health, "baseMoveSpeed", 0f);
        // No manaCost is given, so the dummy's fireball action keeps that field's default.
        ProjectileAction fire = Add<ProjectileAction>(Obj("FireballAction", go.transform), "projectile", FireballPrefab.GetComponent<Projectile>());
        // The dialogue root sits one unit above the dummy.
        return Add<BattleDummyActor>(go, "actor", actor, "dialogueRoot", Obj("DialogueRoot", go.transform, 0, 1), "fireballAction", fire, "shootFireballs", shoot);
    }

    private static Gate Gate(string name, float x, float y, bool locked)
    {
        GameObject go = Obj(name, null, x, y);
        GameObject closed = Obj(name + "Closed", go.transform);
        Add<SpriteRenderer>(closed);
        return Add<Gate>(go, "isLocked", locked, "closedRoot", closed);
    }

    private static Checkpoint Checkpoint(int id, float x, float y)
    {
        GameObject go = Obj("Checkpoint" + id, null, x, y);
        Add<SpriteRenderer>(go);
        // The object name includes the id, and the spawn point is one unit below the checkpoint.
        return Add<Checkpoint>(go, "checkpointId", id, "spawnPoint", Obj("Spawn", go.transform, 0, -1));
    }

    private static PickupItem Bag(string name, float x, float y, params Item[] items)
    {
        GameObject go = Obj(name, null, x, y);
        Add<SpriteRenderer>(go);
        List<Item.Stack> stacks = new List<Item.Stack>();
        foreach (Item item in items)
        {
            // Each item goes in as a stack of one, so BuildLevel's bag built from allItems holds
            // twelve stacks.
            stacks.Add(new Item.Stack(item, 1));
        }
        return Add<PickupItem>(go, "items", stacks);
    }

    private static Activatable EventArea(string name, float x, float y)
    {
        // Radius 1.5 and activateOnEnter make the Activatable fire when a PlayerActor enters the
        // trigger.
        return Add<Activatable>(Area(name, null, x, y, 1.5f), "activateOnEnter", true);
    }

    /// <summary>Level1 and Level2: joined by teleporters; a checkpoint, a gate, a loot bag, a dummy and a void portal.</summary>
    private static void BuildLevel(string levelName, SceneReference target, Item neededItem)
    {
        // Both levels start the player at the origin with start items.
        Level(levelName, true, 0, 0);
        Checkpoint(0, 0, 1);
        Gate gate = Gate("Gate", 5, 0, false);
        GameObject teleporter = Area("Teleporter", null, 8, 0, 0.5f);
        Add<SpriteRenderer>(teleporter);
        Add<LevelTeleporter>(teleporter, "neededItem", neededItem, "noItemDialogue", Say("The portal needs a key."),
            "teleporterAnimator", Add<Animator>(teleporter), "targetSpawnPos", Obj("TeleporterSpawn", teleporter.transform, -1.5f, 0),
            "targetScene", target, "neededGate", neededItem ? null : gate);
        Bag("LootBag", 2, 2, allItems);
        // The dummy's Actor gets expOnDeath 50, which Actor.OnZeroHealth gives to the killing
        // actor.
        Host.Set(Dummy("Dummy", 3, -2, false).GetActor(), "expOnDeath", 50);

        GameObject portal = Obj("VoidPortal", null, -4, 0);
        Add<SpriteRenderer>(portal);
        // The damage area is a child trigger of radius 1.5 whose collider DamageSource uses.
        GameObject area = Area("VoidArea", portal.transform, 0, 0, 1.5f);
        // The Animator's behaviours hold one VoidPortalBehavior with state Stay, which
        // VoidPortalController enters after the Appear trigger.
        VoidPortal voidPortal = Add<VoidPortal>(portal, "electricitySound", Sound(portal.transform, "Electricity"),
            "voidPortalAnimator", Add<Animator>(portal, "behaviours", new StateMachineBehaviour[] { Asset<VoidPortalBehavior>("Stay", "state", VoidPortal.State.Stay) }),
            "damageSource", Add<DamageSource>(area, "damageCollider", area.GetComponent<CircleCollider2D>()));
        // Added after the Animator, since the controller's Update reads it with GetComponent every
        // frame.
        Add<VoidPortalController>(portal);
        // The switch has no activateOnEnter, so only Activatable.Activate, for example from
        // UseAction, starts the portal.
        Add<Activatable>(Obj("PortalSwitch", null, -2, 1)).onActivation.AddListener(voidPortal.StartVoidPortal);
    }

    private static void BuildTutorial()
    {
        // giveStartItems is false here, so the sword and fireball come only from the WeaponBag.
        PlayerActor player = Level("Tutorial", false, 0, 0);
        BattleDummyActor fireball0 = Dummy("FireballDummy0", 40, 4, false);
        BattleDummyActor fireball1 = Dummy("FireballDummy1", 40, -4, false);
        GameObject boss = Obj("Skeleton", null, 58, 0);
        Add<SpriteRenderer>(boss);
        Health bossHealth = Add<Health>(boss, "healthCollider", Add<CircleCollider2D>(boss, "m_IsTrigger", true, "m_Radius", 0.5f));
        // With Actor.SetAttributes the boss's max health is 60 + 15 x resistance, and killing it
        // gives the killer 350 exp.
        Actor bossActor = Add<Actor>(boss, "health", bossHealth, "baseMoveSpeed", 1.5f, "baseHealth", 60f, "expOnDeath", 350);
        ProjectileAction bossStrike = Add<ProjectileAction>(Obj("Strike", boss.transform), "projectile", SlashPrefab.GetComponent<Projectile>());
        // All tutorial objects are built inline as field values; the keys are field names and keep
        // their spelling as written, and only ArenaGate starts locked.
        Add<TutorialController>(Obj("Tutorial"), "secondCheckpointDialoguePoint", Obj("SecondCheckpointDialogue", null, 46, 1.5f),
            "dialogueCharTime", 0.02f, "tutorialTeleportItem", TutorialScroll, "skeletonBoss", Add<SkeletonActor>(boss, "actor", bossActor, "weaponAction", bossStrike, "loot", TutorialScroll),
            "helloDialogue", Say("Hello! Take the bag beside you."), "equipDialogue", Say("Equip a weapon and a spell in one set."),
            "enterArenaDialogue", Say("The arena is open."), "arenaStartDialogue", Say("Strike the dummy five times."),
            "arenaDialogue2", Say("Now hit it with four spells."), "arenaDialogue3", Say("Charge three strikes fully."),
            "arenaDialogue4", Say("Well done. Go on to the wizard."), "dodge10TimesDialogue", Say("Dodge six times."),
            "leaveWizardAreaDialogue", Say("Go on to the checkpoint."), "enteredCheckpointAreaDialogue", Say("Activate the checkpoint to rest."),
            "afterCheckpointDialogue", Say("Run through the fireball lane."), "fireballDodgeDialogueSecond", Say("Try again, and dodge this time."),
            "afterFireballDialogue", Say("Rest at the second checkpoint."), "beforeSkeletonsDialogue", Say("A skeleton waits ahead."),
            "skeletonFailedDialogue", Say("The skeleton won. Try again."), "skeletonKilledDialogue", Say("Victory! Spend your attribute points."),
            "assignItemAndTeleportDialogue", Say("Assign the scroll and use it to leave."),
            "weaponSpellBag", Bag("WeaponBag", 1, 1, Sword, Fireball), "dummyActor", Dummy("Dummy", 7, 0, false),
            "wizardDummy", Dummy("Wizard", 20, 15, true), "fireballDummy0", fireball0, "fireballDummy1", fireball1,
            "enterBattleGate", Gate("ArenaGate", 3, 0, true), "exitBattleGate", Gate("ArenaExitGate", 9, 0, false),
            "exitWizardGate", Gate("WizardGate", 22, 0, false), "exitCheckpontGate", Gate("CheckpointGate", 33, 0, false),
            "exiteFireballLaneGate", Gate("LaneGate", 48, 0, false), "enteredTrainingAreaEvent", EventArea("TrainingArea", 5, 0),
            "enteredWizardAreaEvent", EventArea("WizardArea", 20, 0), "enteredCheckpontAreaEvent", EventArea("CheckpointArea", 30, 0),
            "enteredFireballAreaEvent", EventArea("FireballArea", 36, 0), "exitFireballAreaEvent", EventArea("FireballExit", 44, 0),
            "enteredSkeletonAreaEvent", EventArea("SkeletonArea", 52, 0), "firstCheckpoint", Checkpoint(0, 31, 0), "secondCheckpoint", Checkpoint(1, 46, 0));
    }
}
