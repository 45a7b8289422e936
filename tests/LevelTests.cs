/*
 * Exercises level flow: teleporters, checkpoints, gates, loot bags, dialogue boxes and small
 * LevelManager helpers. Use moves the player, steps one frame and taps Activate, which is how most
 * tests trigger an object, and Count reads how many of an item the inventory holds. After a level
 * change or restart the player is a new object, so tests fetch it again from LevelManager.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class LevelTests : GameTest
{
    static LevelManager Level => LevelManager.Instance;

    static int Count(PlayerActor p, Item item) => p.GetInventory().GetItemStack(item).Num;
    static Health PlayerHealth(PlayerActor p) => p.GetPlayerActor().GetHealth();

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
        PlayerHealth(p).SetHealthPercent(0.5f);
        SaveGameManager.Instance.GetCurrentLoadedSaveGame().checkpointId = 0;
        Use(p, 7.5f, 0);
        // Called while the teleporter's change is under way. The asserts below still expect Level
        // 2, so this later request doesn't replace it.
        Level.ChangeLevel("Level1");
        // The scene switch is expected between 1.4 and 1.6 s: still Level 1 at 1.4, Level 2 and
        // fading at 1.6, with health at 0.5 and full mana carried over.
        Host.Wait(1.4f);
        Assert.Equal("Level 1", Level.GetLevelName());
        Host.Wait(0.2f);
        p = Level.GetPlayer();
        Assert.True(Level.GetLevelName() == "Level 2" && Level.LevelIsFading);
        Assert.Equal(new Vector3(6.5f, 0, 0), p.transform.position);
        Assert.Equal((0.5f, new Vector2(0.5f, 1)), (PlayerHealth(p).GetPercent(), Level.GetPlayerHealthAndMana()));
        Assert.Equal(("Level 2", new Color(1, 0.9f, 0.7f)), (Find<Text>("LevelName").text, p.GetLightSource().color));
        Host.Wait(2);
        Assert.Equal((false, new Color(0.1f, 0.1f, 0.2f)), (Level.LevelIsFading, Camera.main.backgroundColor));
        Level.EnableDebugLoad();
        Assert.Equal(7.5f, Level.GetPlayerSpawnPos().pos.x);
        Assert.Equal(LevelManager.SpawnInfo.SpawnType.LevelTeleporter, Level.GetPlayerSpawnPos().spawnType);
    }

    [Fact]
    public void TeleporterNeedsGateAndItem()
    {
        var p = Load("Level2");
        // The teleporter at 7.5 does nothing until the tap at 5.5 has been done; only then does it
        // start a fade.
        Use(p, 7.5f, 0);
        Assert.False(Level.LevelIsFading);
        Use(p, 5.5f, 0);
        Use(p, 7.5f, 0);
        Assert.True(Level.LevelIsFading);
        Host.Wait(3);
        p = Level.GetPlayer();
        var a = Find<Animator>("Teleporter");
        // After the load, the teleporter there turns Active but starts no fade and shows a
        // dialogue beginning "The p". Walking back to the origin clears Active.
        Use(p, 7.5f, 0);
        Assert.True(a.GetBool("Active"));
        Host.Wait(0.3f);
        Assert.True(!Level.LevelIsFading && Find<Text>("Dialogue").text.StartsWith("The p"));
        p.GetPlayerActor().SetPosition(Vector3.zero);
        Host.Frame();
        Assert.False(a.GetBool("Active"));
    }

    [Fact]
    public void CheckpointRestartsLevel()
    {
        var p = Load("Level1");
        Assert.False(Level.GetPlayerSpawnPos().success);
        Tap("UseItem");
        PlayerHealth(p).SetHealthPercent(0.5f);
        Assert.Equal(2, Count(p, Scenes.HealthPotion));
        var c = Find<Checkpoint>("Checkpoint0");
        // A checkpoint that isn't activatable ignores Activate. Once it is activatable, it saves
        // checkpoint 0 in Level1, and within 1.6 s the level restarts with the player at the
        // origin, full health and the used potion back (3 again).
        c.SetActivatable(false);
        Use(p, 0.5f, 1);
        Assert.False(Level.LevelIsFading);
        c.SetActivatable(true);
        Use(p, 0.5f, 1);
        var s = SaveGameManager.Instance.GetCurrentLoadedSaveGame();
        Assert.Equal((0, "Level1"), (s.checkpointId, s.sceneName));
        Host.Wait(1.6f);
        p = Level.GetPlayer();
        Assert.Equal((Vector3.zero, 1f, 3), (p.transform.position, PlayerHealth(p).GetPercent(), Count(p, Scenes.HealthPotion)));
    }

    [Fact]
    public void GatesOpenWhenUnlocked()
    {
        var p = Load("Level1");
        var g = Find<Gate>("Gate");
        var closed = Find<Transform>("GateClosed").gameObject;
        Use(p, 5, 1);
        Assert.True(g.IsOpen && !closed.activeSelf);
        // A locked gate stays closed on Activate until Unlock, while ForceUnlockAndOpen opens it
        // directly and hides the closed model.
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
        var bag = Level.DropLootBag(new Vector3(-3, -3, 0), new List<Item.Stack> { new Item.Stack(Scenes.SkillBook, 2) });
        bag.onPickUpEvent.AddListener(() => fired++);
        var level = Find<PickupItem>("LootBag");
        Use(p, -3, -3);
        // Picking up the dropped bag fires its event once, hides the bag and gives 2 skill books.
        // The bag at (2, 2) then adds a Key and a third book and reports "+1 Key".
        Assert.Equal((1, false, 2), (fired, bag.gameObject.activeSelf, Count(p, Scenes.SkillBook)));
        Use(p, 2, 2);
        Assert.Equal((false, true, 3), (level.gameObject.activeSelf, p.GetInventory().HasItem(Scenes.Key), Count(p, Scenes.SkillBook)));
        Assert.Contains("+1 Key", Find<Text>("PickUp").text);
    }

    [Fact]
    public void DialogueBoxesTypeByCharTimeAndEndAsSet()
    {
        Load("Level1");
        var d = ScriptableObject.CreateInstance<Dialogue>();
        Host.Set(d, "lines", new[] { "ab", "c" });
        var b = new WorldTextBox[3];
        for (int i = 0; i < 3; ++i)
        {
            b[i] = Level.CreateDialogueBox(d, Find<Transform>("Dummy").gameObject);
            b[i].SetCharTime(0.5f);
            b[i].SetOffset(1);
            b[i].SetDestroyOnDialogueEnd(i == 0);
            b[i].SetDeactivateOnEnd(i == 1);
        }
        var t = b[0].GetComponentInChildren<Text>();
        // With 0.5 s per character the expected timeline is "a" after one frame, "ab" still at 1.9
        // s and "c" by 2.1 s. The box is not finished at 3.4 s and is finished by 3.6 s.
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
        // At the end box 0 is destroyed, box 1 is deactivated, and box 2, with neither option set,
        // is finished but still active.
        Assert.True(!b[0] && !b[1].gameObject.activeSelf && b[2].HasFinished() && b[2].gameObject.activeSelf);
    }

    [Fact]
    public void HelpersSpawnGhostAndEffectsCheckBitsAndToggleLook()
    {
        var p = Load("Level1");
        var g = Level.CreateMiniGhost(new Vector3(5, 0, 0), p.GetPlayerActor());
        Host.Wait(0.5f);
        // A ghost made at x = 5 moves to about x = 3 within 0.5 s.
        Assert.InRange(g.transform.position.x, 2.9f, 3.1f);
        Assert.True(Level.CreateHealEffect().activeSelf && Level.CreateManaEffect().activeSelf);
        // Consistent with CheckBit testing one bit index and CheckBits testing that every bit of a
        // mask is set. 8 is 1000 in binary, so bit 3 is set and bit 2 isn't; 12 is 1100 and
        // contains 4 (0100), while 8 doesn't.
        Assert.True(Level.CheckBit(8, 3) && Level.CheckBits(12, 4));
        Assert.False(Level.CheckBit(8, 2) || Level.CheckBits(8, 4));
        var look = Find<LookFeedback>("Look");
        var sprite = look.GetComponent<SpriteRenderer>();
        look.Hide();
        bool hidden = !sprite.enabled;
        look.Show();
        Assert.True(hidden && sprite.enabled);
    }
}
