/*
 * Checks inventory, equip sets, quick slots, item effects and saving, mostly by driving the UI.
 * Click sends "click" commands through Program.Run, Entry reads one text of an inventory list
 * entry, and Hud reads a named text. Axis sets an axis to a value for one frame and back to 0 for
 * the next, so an axis-driven switch fires once. Item assets such as ManaPotion come from Scenes,
 * imported statically.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Scenes;

public class ItemTests : GameTest
{
    static void Click(params string[] s) => Array.ForEach(s, l => Program.Run("click " + l));

    // Text c (0 name, 1 count, 2 sets) of entry i.
    static string Entry(int i, int c) => Find<Transform>("Items").GetChild(i).GetChild(c + 1).GetComponent<Text>().text;

    static string Hud(string n) => Find<Text>(n).text;

    static PlayerActor Player() => LevelManager.Instance.GetPlayer();

    static SaveGameManager SaveManager() => SaveGameManager.Instance;

    static void Axis(string n, float x) => Array.ForEach(new[] { x, 0 }, v => { Input.SetAxisRaw(n, v); Host.Frame(); });

    [Fact]
    public void StacksCapAtTheirSizeAndListSortedByType()
    {
        var inv = Load("Level1").GetInventory();
        Player().GetPlayerActor().SetPosition(new Vector3(2, 1.5f, 0));
        Tap("Activate");
        Tap("Inventory");
        inv.AddItem(new Item.Stack(ManaPotion, 5), false);
        // Five mana potions go in, but entry 3 shows a count of 3, the cap of one stack; removing
        // one leaves 2.
        Assert.Equal("Mana Potion3", Entry(3, 0) + Entry(3, 1));
        inv.RemoveItem(ManaPotion);
        Assert.Equal("2", Entry(3, 1));
        inv.RemoveItem(new Item.Stack(ManaPotion, 5));
        Host.Frame();
        // Removing a stack of five clears the mana potions, so a frame later entry 3 holds the
        // elixir and the Key sits at entry 10, after the other types.
        Assert.Equal("Health PotionMana ElixirKey", Entry(2, 0) + Entry(3, 0) + Entry(10, 0));
    }

    [Fact]
    public void EquipSetsSwitchByButtonAndAxisButNotMidAttack()
    {
        var sets = Load("Level1").GetEquipSets();
        Tap("Inventory");
        // Each item click is followed by a set button that assigns it: the sword ends up in sets 2
        // and 1, and the fireball in set 2.
        Click("Sword", "Set 2", "Fireball", "Set 2", "Sword", "Set 1");
        var old = sets[0].weaponRoot;
        Click("Sword", "Set 1");
        Assert.Equal("1 2", Entry(0, 2));
        Tap("Inventory");
        Tap("Set2");
        // !old expects the weapon root from before the second sword assignment to be destroyed.
        // Switching to set 2 shows its magic and hides set 1's weapon, and with the weapon attack
        // held a later Set2 tap must not switch.
        Assert.True(!old && sets[1].magicRoot.activeSelf && !sets[0].weaponRoot.activeSelf);
        Axis("NextSet", 1);
        Assert.Equal("1", Hud("SpellSet"));
        Input.SetButton("WeaponAttack", true);
        Tap("Set2");
        Assert.Equal("1", Hud("WeaponSet"));
    }

    [Fact]
    public void QuickSlotsCycleAssignedItemsAndUseThemUp()
    {
        Load("Level1").AddAllItems();
        Tap("Inventory");
        Click("Skill Book", "Assign", "Mana Potion", "Assign");
        Tap("Inventory");
        Axis("NextItem", -1);
        Axis("NextItem", 1);
        Axis("NextItem", 1);
        Assert.Equal("353", Hud("PrevItemCount") + Hud("CurItemCount") + Hud("NextItemCount"));
        Tap("UseItem");
        Assert.True(Find<Animator>("Player").GetBool("Use") && Find<AudioSource>("QuickItemSound").isPlaying);
        // Eleven uses in all. Afterwards 10 unspent attribute points are expected, and no icon
        // button whose name ends in Item may remain.
        for (int i = 0; i < 10; ++i)
        {
            Tap("UseItem");
        }
        Assert.Equal(10, SaveManager().GetCurrentLoadedSaveGame().playerUnspendAtrributePoints);
        Assert.DoesNotContain(Resources<IconButton>(), b => b.name.EndsWith("Item"));
    }

    [Fact]
    public void PotionsElixirAndLanternHealRefillAndSummon()
    {
        var p = Load("Level1");
        var a = p.GetPlayerActor();
        p.AddAllItems();
        a.GetHealth().SetHealthPercent(0.2f);
        a.SetManaPercent(0.2f);
        Tap("UseItem");
        ManaPotion.OnUse(p);
        // Starting from 0.2, the UseItem tap and the mana potion each add half a bar, leaving
        // health and mana at 0.7.
        Assert.Equal(0.7f, a.GetHealth().GetPercent(), 3);
        Assert.Equal(0.7f, a.GetManaPercent(), 3);
        GhostLantern.OnUse(p);
        a.SetManaPercent(0);
        ManaElixir.OnUse(p);
        a.SetPosition(new Vector3(5, 0, 0));
        // The elixir refills mana over time: its effects are up after 0.5 s and mana is full
        // within 5.5 s. The lantern's ghost ends near x = 4 with the player at x = 5, and a second
        // use of the lantern removes it.
        Host.Wait(0.5f);
        Assert.True(Find<Transform>("HealEffect(Clone)") && Find<Transform>("ManaEffect(Clone)"));
        Host.Wait(5);
        Assert.Equal(1f, a.GetManaPercent(), 2);
        Assert.InRange(Resources<MiniGhost>().Single().transform.position.x, 3.9f, 4.1f);
        GhostLantern.OnUse(p);
        Host.Frame();
        Assert.Empty(Resources<MiniGhost>());
    }

    [Fact]
    public void TeleportsStartItemsAndPotions()
    {
        TeleportScroll.OnUse(Load("Level1"));
        Host.Wait(3.5f);
        // The teleport scroll lands the player at (6.5, 0, 0) within 3.5 s, and the return scroll
        // must restore full health and the removed sword.
        Assert.Equal(new Vector3(6.5f, 0, 0), Player().transform.position);
        Player().GetInventory().RemoveItem(Sword);
        Player().GetPlayerActor().GetHealth().SetHealthPercent(0.5f);
        ReturnScroll.OnUse(Player());
        Host.Wait(3.5f);
        Assert.True(Player().GetPlayerActor().GetHealth().GetPercent() == 1 && Player().GetInventory().HasItem(Sword));
        var inv = Player().GetInventory();
        inv.AddItem(new Item.Stack(TutorialScroll, 1), false);
        Tap("UseItem");
        Player().SetQuickSlotItem(HealthPotion, false);
        // After the tutorial scroll and 3.5 s the scroll is gone, the checkpoint id is 0, and the
        // health potion set in the current slot shows 3.
        TutorialScroll.OnUse(Player());
        Host.Wait(3.5f);
        Assert.False(inv.HasItem(TutorialScroll));
        Assert.Equal(0, SaveManager().GetCurrentLoadedSaveGame().checkpointId);
        Assert.Equal("3", Hud("CurItemCount"));
    }

    [Fact]
    public void SlotFileRoundTripBothLoadPaths()
    {
        var p = Load("Level1");
        var a = p.GetPlayerActor();
        p.EquipItem(Fireball, PlayerActor.EquipSet.Three);
        p.GetInventory().AddItem(new Item.Stack(SkillBook, 4), false);
        p.SetQuickSlotItem(SkillBook, true);
        Tap("Set3");
        Axis("NextItem", 1);
        a.SetAttributes(new ActorAttributes { power = 1, willpower = 2 });
        a.AddExp(40);
        a.SetPosition(new Vector3(1, 2, 0));
        SaveManager().GetCurrentLoadedSaveGame().SetDifficulty(SaveGame.Difficulty.Hard);
        SaveManager().SetFlag("F");
        SaveManager().SaveCurrentSlot();
        // Exactly one file is expected in the test's data folder; it is read back below after
        // every load.
        var path = Directory.GetFiles(Application.persistentDataPath).Single();
        var file = File.ReadAllText(path);
        Host.Clear();
        Load("MainMenu");
        foreach (string scene in new[] { "Level1", "Tutorial" })
        {
            var s = SaveManager().GetSaveGames().Single();
            s.sceneName = scene;
            LevelManager.Instance.EnableDebugLoad();
            SaveManager().SetSlotAndScene(s);
            Host.Frame();
            SaveManager().SaveCurrentSlot();
            // Loading the slot and saving again must rewrite the file character for character,
            // except for the scene name, so every field read on load is written back unchanged.
            Assert.Equal(file.Replace("Level1", scene), File.ReadAllText(path));
        }
        Assert.True(SaveManager().HasFlag("F"));
    }

    [Fact]
    public void ItemDatabaseFindsByNameAndLogsAMiss()
    {
        Load("Level1");
        var log = new StringWriter();
        var err = Console.Error;
        // Debug.Log here writes to Console.Error, so redirecting it captures the miss message; the
        // old writer is restored before the message is checked.
        Console.SetError(log);
        var db = ItemDatabase.Instance;
        Assert.Same(Lute, db.GetItem("Lute"));
        Assert.Null(db.GetItem("Shield"));
        Console.SetError(err);
        Assert.Equal("Item with name Shield not found in ItemDatabase!", log.ToString().Trim());
    }

    [Fact]
    public void NoclipTurnsOffCollidersAndSpeedsUp()
    {
        var p = Load("Level1");
        var a = p.GetPlayerActor();
        foreach (bool on in new[] { true, false })
        {
            p.EnableNoclip(on);
            // Each state is packed into one string of the health collider flag, the obstacle
            // collider flag and the base move speed. Noclip on expects both colliders off and
            // speed 12; noclip off expects both on and speed 3.
            Assert.Equal(on ? "FalseFalse12" : "TrueTrue3", $"{a.GetHealth().IsHealthColliderEnabled()}{Find<Collider2D>("Obstacle").enabled}{a.GetBaseMoveSpeed()}");
        }
    }
}
