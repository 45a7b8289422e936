/*
 * Tests for the menus and HUD: starting and continuing games, inventory filtering, attribute
 * spending, health and mana bars, game over, tooltips and item icons. Most input goes through Run,
 * which splits a script on ';' and sends each part to Program.Run. Parts starting with a capital
 * letter are sent as clicks on that label, and the rest are sent as written. Menu loads the main
 * menu and opens the new-game form. Slot, player and UI state are read back through the small
 * lookups before the tests.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class UITests : GameTest
{
    // A capital line is a click label.
    static void Run(string lines, int times = 1) { for (; times > 0; --times) foreach (string line in lines.Split(';')) Program.Run(char.IsUpper(line[0]) ? "click " + line : line); }
    static void Menu() { Load("MainMenu"); Run("New game"); Host.Frame(); }
    static PlayerActor Player => LevelManager.Instance.GetPlayer();
    static bool IsShown(string name) => Resources<Transform>().Any(t => t.name == name);
    static string TextOf(string name) => Find<Text>(name).text;
    /// <summary>
    /// This is null when no save exists, which FinishRulesAndDifficultyCycle relies on.
    /// </summary>
    static SaveGame FirstSlot => SaveGameManager.Instance.GetSaveGames().FirstOrDefault();
    /// <summary>
    /// Each entry is the text of child 1 followed by that of child 2, such as "Health Potion" + "3"
    /// → "Health Potion3". The entries are sorted and comma-joined.
    /// </summary>
    static string Items() => string.Join(",", Resources<UIItem>().Select(i => TextOf(i, 1) + TextOf(i, 2)).OrderBy(s => s));
    static string TextOf(UIItem item, int child) => item.transform.GetChild(child).GetComponent<Text>().text;

    [Fact]
    public void NewGameStartsItsSlot()
    {
        Menu();
        Run("type NameField Ann;DifficultyButton;TutorialButton");
        Run("PowerPlus", 5);
        Run("Finish");
        SaveGame s = FirstSlot;
        // One difficulty click from the start gives Hard. With the tutorial toggled off, the slot
        // starts in Level1 at checkpoint 0.
        Assert.Equal(("Ann", "Level1", 0, SaveGame.Difficulty.Hard), (s.characterName, s.sceneName, s.checkpointId, s.GetDifficulty()));
        Host.Wait(3.5f);
        Assert.Equal(5, Player.GetPlayerActor().Attributes.power);
    }

    [Fact]
    public void FinishRulesAndDifficultyCycle()
    {
        Menu();
        // times 5 repeats the typing too, so each pass types the name and adds one willpower.
        Run("type NameField Ann;WillpowerPlus", 5);
        Run("Finish");
        string seen = "";
        for (int i = 0; i < 4; ++i) { Run("DifficultyButton"); seen += TextOf("Difficulty"); }
        // Starting from Normal, each click steps Hard → Easy → Normal → Hard.
        Assert.Equal("HardEasyNormalHard", seen);
        Run("type NameField;Finish;TutorialButton");
        Color off = Find<Text>("Tutorial").color;
        Run("TutorialButton");
        // The tutorial label is gray when off and white when on.
        Assert.Equal((Color.gray, Color.white), (off, Find<Text>("Tutorial").color));
        UIMainMenu.Instance.ApplyBack();
        Run("New game;type NameField Bo;DifficultyButton;PowerPlus;Finish");
        // Finish with one point spent saves no slot. After four more points it saves one in
        // Tutorial at checkpoint -1.
        Assert.Null(FirstSlot);
        Run("PowerPlus", 4);
        Run("Finish");
        Assert.Equal(("Tutorial", -1), (FirstSlot.sceneName, FirstSlot.checkpointId));
    }

    [Fact]
    public void ContinueLoadsNewestSlot()
    {
        Load("MainMenu");
        Run("Continue");
        Host.Wait(2);
        Assert.Null(Player);
        Host.Clear();
        string d = Application.persistentDataPath + "/slot";
        File.WriteAllText(d + "1.json", "{\"sceneName\":\"Tutorial\",\"checkpointId\":1}");
        File.WriteAllText(d + "0.json", "{\"sceneName\":\"Level1\"}");
        // slot0 is backdated an hour, so slot1 is the newest. It loads Tutorial checkpoint 1,
        // which puts the player at (46, -1, 0).
        File.SetLastWriteTimeUtc(d + "0.json", System.DateTime.UtcNow.AddHours(-1));
        Load("MainMenu");
        Run("Continue");
        Host.Wait(3.5f);
        Assert.Equal(new Vector3(46, -1, 0), Player.transform.position);
    }

    [Fact]
    public void InventoryPausesPlayFiltersByTypeAndShowsOneItemWindow()
    {
        PlayerActor p = Load("Level1");
        p.EquipItem(Scenes.Sword, PlayerActor.EquipSet.One);
        Input.SetAxisRaw("MoveX", 1);
        Host.Frame();
        Tap("Inventory");
        Vector3 walked = p.transform.position;
        Tap("WeaponAttack");
        // Position is taken after the walk frame. With the inventory open, an attack neither moves
        // the player nor spawns a projectile.
        Assert.Equal((walked, 0), (p.transform.position, Resources<Projectile>().Length));
        string seen = "";
        foreach (string f in "All Weapons Spells Usables Others".Split()) { Run(f); seen += Items() + ";"; }
        // The Others filter lists nothing, which gives the trailing ";;".
        Assert.Equal("Fireball1,Health Potion3,Sword1;Sword1;Fireball1;Health Potion3;;", seen);
        Run("All;Sword");
        Assert.True(IsShown("EquipWindow"));
        Run("Health Potion");
        // Selecting the potion swaps the equip window for the use window.
        Assert.Equal((true, false, "Unassign"), (IsShown("UseWindow"), IsShown("EquipWindow"), TextOf("AssignLabel")));
        Run("Sword");
        Tap("Inventory");
        Tap("Inventory");
        Assert.False(IsShown("EquipWindow") || IsShown("UseWindow"));
    }

    [Fact]
    public void AttributeScreenApplies()
    {
        Actor a = Load("Level1").GetPlayerActor();
        Tap("Attributes");
        Assert.Equal("5", TextOf("Points"));
        Run("ResistancePlus;ResistancePlus;WillpowerPlus;Apply");
        SaveGame s = SaveGameManager.Instance.GetCurrentLoadedSaveGame();
        // Three of five points are spent, leaving 2. One willpower raises max mana to 110. Two
        // resistance at +15 each give 130 health, so 65 damage leaves 0.5.
        Assert.Equal((2, 2, 110f), (s.playerUnspendAtrributePoints, s.GetPlayerAttributes().resistance, a.GetMaxMana()));
        a.GetHealth().ChangeHealth(-65, null, null);
        Assert.Equal(("2", 0.5f), (TextOf("Points"), a.GetHealth().GetPercent()));
    }

    [Fact]
    public void HudBarsFollowThePlayerAndThePickUpNoteHides()
    {
        Actor a = Load("Level1").GetPlayerActor();
        Assert.Equal(("Level 1", "0 / 350"), (TextOf("LevelName"), TextOf("Exp")));
        a.GetHealth().ChangeHealth(-40, null, null);
        a.SetManaPercent(0.1f);
        Host.Frame();
        // 40 damage reads 0.6 on the bar, so the player loads with 100 health.
        Assert.Equal((0.6f, 0.1f), (Find<Slider>("HealthBar").value, Find<Slider>("ManaBar").value));
        a.SetPosition(new Vector3(2, 1.5f, 0));
        Tap("Activate");
        Host.Wait(3.1f);
        Assert.False(IsShown("PickUp"));
    }

    [Fact]
    public void GameOverPhasesAndRestart()
    {
        Actor a = Load("Level1").GetPlayerActor();
        a.SetPosition(new Vector3(2, -1, 0));
        a.GetHealth().ChangeHealth(-500, null, null);
        Image img = Find<Image>("GameOver");
        Host.Wait(1.4f);
        Assert.Equal(0, img.color.a);
        // At 1.4 s the overlay is still clear, and by 3.7 s its alpha is 0.75. An Activate then
        // shows no Restart and starts no fade. After another 0.5 s Restart appears, and a second
        // Activate restarts the level.
        Host.Wait(2.3f);
        Tap("Activate");
        Assert.Equal((0.75f, false, false), (img.color.a, IsShown("Restart"), LevelManager.Instance.LevelIsFading));
        Host.Wait(0.5f);
        Assert.True(IsShown("Restart") && Find<Text>("LostExp").color.a > 0);
        Tap("Activate");
        Host.Wait(3.5f);
        a = Player.GetPlayerActor();
        Assert.Equal((1f, Vector3.zero), (a.GetHealth().GetPercent(), a.GetPosition()));
    }

    [Fact]
    public void TooltipFollowsPointerInScreen()
    {
        Menu();
        Run("hover ResistancePlus");
        string seen = "";
        foreach (var (x, y) in new[] { (100, 500), (5000, -9), (-9, 5000) })
        {
            Input.SetMousePosition(new Vector3(x, y, 0));
            Host.Frame();
            seen += Find<Transform>("Tooltip").position;
        }
        Assert.Equal("Resistance: +15 health a point", TextOf("TooltipText"));
        // The tooltip is clamped. Pointer (5000, -9) puts it at (1620, 80), and (-9, 5000) puts it
        // at (0, 1080).
        Assert.Equal("(100.00, 500.00, 0.00)(1620.00, 80.00, 0.00)(0.00, 1080.00, 0.00)", seen);
        Run("unhover ResistancePlus");
        Assert.False(IsShown("Tooltip"));
        Run("hover PowerPlus");
        UIMainMenu.Instance.ApplyBack();
        // Going back while hovering also hides the tooltip.
        Assert.False(IsShown("Tooltip"));
    }

    [Fact]
    public void IconButtonsShowTheSetsAndGrayWhileTheItemCoolsDown()
    {
        Load("Level1");
        Image cur = Find<Image>("CurItem");
        Assert.Equal(("F", "1"), (TextOf("CurItemSet"), TextOf("WeaponSet")));
        Tap("UseItem");
        // Using an item grays the icon for under 0.2 s.
        Assert.Equal(Color.gray, cur.color);
        Host.Wait(0.2f);
        Assert.Equal(Color.white, cur.color);
        Tap("Set2");
        Assert.Equal("2", TextOf("WeaponSet"));
    }
}
