using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class UITests : GameTest
{
    // A capital line is a click label.
    static void C(string s, int n = 1) { for (; n > 0; --n) foreach (string l in s.Split(';')) Program.Run(char.IsUpper(l[0]) ? "click " + l : l); }
    static void Menu() { Load("MainMenu"); C("New game"); Host.Frame(); }
    static PlayerActor P => LevelManager.Instance.GetPlayer();
    static bool On(string n) => Resources<Transform>().Any(t => t.name == n);
    static string T(string n) => Find<Text>(n).text;
    static SaveGame S0 => SaveGameManager.Instance.GetSaveGames().FirstOrDefault();
    static string Items() => string.Join(",", Resources<UIItem>().Select(i => T(i, 1) + T(i, 2)).OrderBy(s => s));
    static string T(UIItem i, int c) => i.transform.GetChild(c).GetComponent<Text>().text;

    [Fact]
    public void NewGameStartsItsSlot()
    {
        Menu();
        C("type NameField Ann;DifficultyButton;TutorialButton");
        C("PowerPlus", 5);
        C("Finish");
        SaveGame s = S0;
        Assert.Equal(("Ann", "Level1", 0, SaveGame.Difficulty.Hard), (s.characterName, s.sceneName, s.checkpointId, s.GetDifficulty()));
        Host.Wait(3.5f);
        Assert.Equal(5, P.GetPlayerActor().Attributes.power);
    }

    [Fact]
    public void FinishRulesAndDifficultyCycle()
    {
        Menu();
        C("type NameField Ann;WillpowerPlus", 5);
        C("Finish");
        string seen = "";
        for (int i = 0; i < 4; ++i) { C("DifficultyButton"); seen += T("Difficulty"); }
        Assert.Equal("HardEasyNormalHard", seen);
        C("type NameField;Finish;TutorialButton");
        Color off = Find<Text>("Tutorial").color;
        C("TutorialButton");
        Assert.Equal((Color.gray, Color.white), (off, Find<Text>("Tutorial").color));
        UIMainMenu.Instance.ApplyBack();
        C("New game;type NameField Bo;DifficultyButton;PowerPlus;Finish");
        Assert.Null(S0);
        C("PowerPlus", 4);
        C("Finish");
        Assert.Equal(("Tutorial", -1), (S0.sceneName, S0.checkpointId));
    }

    [Fact]
    public void ContinueLoadsNewestSlot()
    {
        Load("MainMenu");
        C("Continue");
        Host.Wait(2);
        Assert.Null(P);
        Host.Clear();
        string d = Application.persistentDataPath + "/slot";
        File.WriteAllText(d + "1.json", "{\"sceneName\":\"Tutorial\",\"checkpointId\":1}");
        File.WriteAllText(d + "0.json", "{\"sceneName\":\"Level1\"}");
        File.SetLastWriteTimeUtc(d + "0.json", System.DateTime.UtcNow.AddHours(-1));
        Load("MainMenu");
        C("Continue");
        Host.Wait(3.5f);
        Assert.Equal(new Vector3(46, -1, 0), P.transform.position);
    }

    [Fact]
    public void InventoryWindow()
    {
        PlayerActor p = Load("Level1");
        p.EquipItem(Scenes.Sword, PlayerActor.EquipSet.One);
        Input.SetAxisRaw("MoveX", 1);
        Host.Frame();
        Tap("Inventory");
        Vector3 walked = p.transform.position;
        Tap("WeaponAttack");
        Assert.Equal((walked, 0), (p.transform.position, Resources<Projectile>().Length));
        string seen = "";
        foreach (string f in "All Weapons Spells Usables Others".Split()) { C(f); seen += Items() + ";"; }
        Assert.Equal("Fireball1,Health Potion3,Sword1;Sword1;Fireball1;Health Potion3;;", seen);
        C("All;Sword");
        Assert.True(On("EquipWindow"));
        C("Health Potion");
        Assert.Equal((true, false, "Unassign"), (On("UseWindow"), On("EquipWindow"), T("AssignLabel")));
        C("Sword");
        Tap("Inventory");
        Tap("Inventory");
        Assert.False(On("EquipWindow") || On("UseWindow"));
    }

    [Fact]
    public void AttributeScreenApplies()
    {
        Actor a = Load("Level1").GetPlayerActor();
        Tap("Attributes");
        Assert.Equal("5", T("Points"));
        C("ResistancePlus;ResistancePlus;WillpowerPlus;Apply");
        SaveGame s = SaveGameManager.Instance.GetCurrentLoadedSaveGame();
        Assert.Equal((2, 2, 110f), (s.playerUnspendAtrributePoints, s.GetPlayerAttributes().resistance, a.GetMaxMana()));
        a.GetHealth().ChangeHealth(-65, null, null);
        Assert.Equal(("2", 0.5f), (T("Points"), a.GetHealth().GetPercent()));
    }

    [Fact]
    public void HudFollowsPlayer()
    {
        PlayerActor p = Load("Level1");
        Actor a = p.GetPlayerActor();
        Assert.Equal(("Level 1", "0 / 350"), (T("LevelName"), T("Exp")));
        a.GetHealth().ChangeHealth(-40, null, null);
        p.EquipItem(Scenes.Fireball, PlayerActor.EquipSet.One);
        a.SetManaPercent(0.1f);
        Tap("SpellAttack");
        Image fill = Find<Image>("ManaBar");
        Assert.Equal((0.6f, 0.1f, Color.white), (Find<Slider>("HealthBar").value, Find<Slider>("ManaBar").value, fill.color));
        Host.Wait(0.7f);
        Assert.Equal(new Color(0, 0, 1), fill.color);
        a.SetPosition(new Vector3(2, 1.5f, 0));
        Tap("Activate");
        Assert.Contains("+1 Key", T("PickUp"));
        Host.Wait(3.1f);
        Assert.False(On("PickUp"));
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
        Host.Wait(2.3f);
        Tap("Activate");
        Assert.Equal((0.75f, false, false), (img.color.a, On("Restart"), LevelManager.Instance.LevelIsFading));
        Host.Wait(0.5f);
        Assert.True(On("Restart") && Find<Text>("LostExp").color.a > 0);
        Tap("Activate");
        Host.Wait(3.5f);
        a = P.GetPlayerActor();
        Assert.Equal((1f, Vector3.zero), (a.GetHealth().GetPercent(), a.GetPosition()));
    }

    [Fact]
    public void TooltipFollowsPointerInScreen()
    {
        Menu();
        C("hover ResistancePlus");
        string seen = "";
        foreach (var (x, y) in new[] { (100, 500), (5000, -9), (-9, 5000) })
        {
            Input.SetMousePosition(new Vector3(x, y, 0));
            Host.Frame();
            seen += Find<Transform>("Tooltip").position;
        }
        Assert.Equal("Resistance: +15 health a point", T("TooltipText"));
        Assert.Equal("(100.00, 500.00, 0.00)(1620.00, 80.00, 0.00)(0.00, 1080.00, 0.00)", seen);
        C("unhover ResistancePlus");
        Assert.False(On("Tooltip"));
        C("hover PowerPlus");
        UIMainMenu.Instance.ApplyBack();
        Assert.False(On("Tooltip"));
    }

    [Fact]
    public void IconButtons()
    {
        Load("Level1");
        Image cur = Find<Image>("CurItem");
        Assert.Equal(("F", "1"), (T("CurItemSet"), T("WeaponSet")));
        Tap("UseItem");
        Assert.Equal((Color.gray, "2"), (cur.color, T("CurItemCount")));
        Host.Wait(0.2f);
        Assert.Equal(Color.white, cur.color);
        Tap("Set2");
        Assert.Equal("2", T("WeaponSet"));
    }
}
