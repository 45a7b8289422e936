using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class LevelTests : GameTest
{
    static LevelManager LM => LevelManager.Instance;

    static int N(PlayerActor p, Item i) => p.GetInventory().GetItemStack(i).Num;
    static Health H(PlayerActor p) => p.GetPlayerActor().GetHealth();

    static void Use(PlayerActor p, float x, float y)
    {
        p.GetPlayerActor().SetPosition(new Vector3(x, y, 0));
        Host.Frame();
        Tap("Activate");
    }

    [Fact]
    public void TeleporterChangesLevel()
    {
        var p = Load("Level1");
        p.GetInventory().AddItem(new Item.Stack(Scenes.Key, 1), false);
        H(p).SetHealthPercent(0.5f);
        SaveGameManager.Instance.GetCurrentLoadedSaveGame().checkpointId = 0;
        Use(p, 7.5f, 0);
        LM.ChangeLevel("Level1");
        Host.Wait(1.4f);
        Assert.Equal("Level 1", LM.GetLevelName());
        Host.Wait(0.2f);
        p = LM.GetPlayer();
        Assert.True(LM.GetLevelName() == "Level 2" && LM.LevelIsFading);
        Assert.Equal(new Vector3(6.5f, 0, 0), p.transform.position);
        Assert.Equal((0.5f, new Vector2(0.5f, 1)), (H(p).GetPercent(), LM.GetPlayerHealthAndMana()));
        Assert.Equal(("Level 2", new Color(1, 0.9f, 0.7f)), (Find<Text>("LevelName").text, p.GetLightSource().color));
        Host.Wait(2);
        Assert.Equal((false, new Color(0.1f, 0.1f, 0.2f)), (LM.LevelIsFading, Camera.main.backgroundColor));
        LM.EnableDebugLoad();
        Assert.Equal(7.5f, LM.GetPlayerSpawnPos().pos.x);
        Assert.Equal(LevelManager.SpawnInfo.SpawnType.LevelTeleporter, LM.GetPlayerSpawnPos().spawnType);
    }

    [Fact]
    public void TeleporterNeedsGateAndItem()
    {
        var p = Load("Level2");
        Use(p, 7.5f, 0);
        Assert.False(LM.LevelIsFading);
        Use(p, 5.5f, 0);
        Use(p, 7.5f, 0);
        Assert.True(LM.LevelIsFading);
        Host.Wait(3);
        p = LM.GetPlayer();
        var a = Find<Animator>("Teleporter");
        Use(p, 7.5f, 0);
        Assert.True(a.GetBool("Active"));
        Host.Wait(0.3f);
        Assert.True(!LM.LevelIsFading && Find<Text>("Dialogue").text.StartsWith("The p"));
        p.GetPlayerActor().SetPosition(Vector3.zero);
        Host.Frame();
        Assert.False(a.GetBool("Active"));
    }

    [Fact]
    public void CheckpointRestartsLevel()
    {
        var p = Load("Level1");
        Assert.False(LM.GetPlayerSpawnPos().success);
        Tap("UseItem");
        H(p).SetHealthPercent(0.5f);
        Assert.Equal(2, N(p, Scenes.HealthPotion));
        var c = Find<Checkpoint>("Checkpoint0");
        c.SetActivatable(false);
        Use(p, 0.5f, 1);
        Assert.False(LM.LevelIsFading);
        c.SetActivatable(true);
        Use(p, 0.5f, 1);
        var s = SaveGameManager.Instance.GetCurrentLoadedSaveGame();
        Assert.Equal((0, "Level1"), (s.checkpointId, s.sceneName));
        Host.Wait(1.6f);
        p = LM.GetPlayer();
        Assert.Equal((Vector3.zero, 1f, 3), (p.transform.position, H(p).GetPercent(), N(p, Scenes.HealthPotion)));
    }

    [Fact]
    public void GatesOpenWhenUnlocked()
    {
        var p = Load("Level1");
        var g = Find<Gate>("Gate");
        var closed = Find<Transform>("GateClosed").gameObject;
        Use(p, 5, 1);
        Assert.True(g.IsOpen && !closed.activeSelf);
        g.ForceCloseAndLock();
        Use(p, 5, 1);
        Assert.True(!g.IsOpen && closed.activeSelf);
        g.Unlock();
        Use(p, 5, 1);
        Assert.True(g.IsOpen);
        g.ForceCloseAndLock();
        g.ForceUnlockAndOpen();
        Assert.True(g.IsOpen && !closed.activeSelf);
    }

    [Fact]
    public void LootBagsGiveItems()
    {
        var p = Load("Level1");
        int fired = 0;
        var bag = LM.DropLootBag(new Vector3(-3, -3, 0), new List<Item.Stack> { new Item.Stack(Scenes.SkillBook, 2) });
        bag.onPickUpEvent.AddListener(() => fired++);
        var level = Find<PickupItem>("LootBag");
        Use(p, -3, -3);
        Assert.Equal((1, false, 2), (fired, bag.gameObject.activeSelf, N(p, Scenes.SkillBook)));
        Use(p, 2, 2);
        Assert.Equal((false, true, 3), (level.gameObject.activeSelf, p.GetInventory().HasItem(Scenes.Key), N(p, Scenes.SkillBook)));
        Assert.Contains("+1 Key", Find<Text>("PickUp").text);
    }

    [Fact]
    public void DialogueBoxTiming()
    {
        Load("Level1");
        var d = ScriptableObject.CreateInstance<Dialogue>();
        Host.Set(d, "lines", new[] { "ab", "c" });
        var b = new WorldTextBox[3];
        for (int i = 0; i < 3; ++i)
        {
            b[i] = LM.CreateDialogueBox(d, Find<Transform>("Dummy").gameObject);
            b[i].SetCharTime(0.5f);
            b[i].SetOffset(1);
            b[i].SetDestroyOnDialogueEnd(i == 0);
            b[i].SetDeactivateOnEnd(i == 1);
        }
        var t = b[0].GetComponentInChildren<Text>();
        Host.Frame();
        Assert.Equal("a", t.text);
        Assert.Equal(new Vector3(3, -1, 0), b[0].transform.position);
        Host.Wait(1.9f);
        Assert.Equal("ab", t.text);
        Host.Wait(0.2f);
        Assert.Equal("c", t.text);
        Host.Wait(1.3f);
        Assert.False(b[0].HasFinished());
        Host.Wait(0.2f);
        Assert.True(!b[0] && !b[1].gameObject.activeSelf && b[2].HasFinished() && b[2].gameObject.activeSelf);
    }

    [Fact]
    public void LevelManagerHelpers()
    {
        var p = Load("Level1");
        var g = LM.CreateMiniGhost(new Vector3(5, 0, 0), p.GetPlayerActor());
        Host.Wait(0.5f);
        Assert.InRange(g.transform.position.x, 2.9f, 3.1f);
        Assert.True(LM.CreateHealEffect().activeSelf && LM.CreateManaEffect().activeSelf);
        Assert.True(LM.CheckBit(8, 3) && LM.CheckBits(12, 4));
        Assert.False(LM.CheckBit(8, 2) || LM.CheckBits(8, 4));
        var look = Find<LookFeedback>("Look");
        var sprite = look.GetComponent<SpriteRenderer>();
        look.Hide();
        bool hidden = !sprite.enabled;
        look.Show();
        Assert.True(hidden && sprite.enabled);
    }

    [Fact]
    public void LayersFromNames()
    {
        Host.AddScene("Layers", () => Scenes.Add<LevelManager>(Scenes.Obj("M"), "levelFadeMaterialPrefab", new Material(), "friendlyLayerName", "Water", "hostileLayerName", "Nope"));
        Host.LoadScene("Layers");
        Assert.Equal((4, -1), (LM.FriendlyLayer, LM.HostileLayer));
    }
}
