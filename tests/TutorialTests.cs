/*
 * Tests that play the Tutorial scene with simulated input and check dialogue text, gate states,
 * health, save flags and the scene that loads. Says polls the dialogue box with a timeout, so
 * every stage is checked by waiting for its opening words. At moves the player and runs one frame.
 * Rest and Die each end with a wait and return the level's current player, and callers carry on
 * with that returned player. Arena plays the opening up to the strike stage, and two tests start
 * from it.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class TutorialTests : GameTest
{
    // True once a dialogue box shows text starting with s, waiting up to n tenths of a second.
    static bool Says(string s, int n = 150)
    {
        // The wait is in the loop's increment, so the check runs once before any wait. The default
        // of 150 gives up after about 15 seconds, and the negative checks pass 30, about 3
        // seconds.
        for (int i = 0; i < n; i++, Host.Wait(.1f))
        {
            if (Resources<Text>().Any(t => t.name == "Dialogue" && t.text.StartsWith(s)))
            {
                return true;
            }
        }
        return false;
    }

    static void At(PlayerActor p, float x, float y = 0)
    {
        p.GetPlayerActor().SetPosition(new Vector3(x, y));
        // One frame lets the new position take effect before the caller taps or asserts.
        Host.Frame();
    }

    static void Taps(string b, int n, float hold = .1f)
    {
        for (int i = 0; i < n; i++)
        {
            Tap(b, hold);
        }
    }

    static bool Open(string gate) => Find<Gate>(gate).IsOpen;

    static bool Flag(string f) => SaveGameManager.Instance.HasFlag("KilledByTutorial" + f);

    static Health PlayerHealth(PlayerActor p) => p.GetPlayerActor().GetHealth();

    static PlayerActor Rest(PlayerActor p, float x)
    {
        // After Activate and 3.5 s the player is fetched again. LaneFromTheFirstCheckpoint shows
        // it standing at y -1, not at the -0.5 it was placed at.
        At(p, x, -.5f);
        Tap("Activate");
        Host.Wait(3.5f);
        return LevelManager.Instance.GetPlayer();
    }

    static PlayerActor Die(PlayerActor p, float x)
    {
        At(p, x);
        // The player is left at 5% health at x, and the scene does the rest.
        // DeathsSetTheFlagOfTheirKiller shows which spots set which flag.
        PlayerHealth(p).SetHealthPercent(.05f);
        Host.Wait(8.5f);
        Tap("Dodge");
        Host.Wait(3.5f);
        return LevelManager.Instance.GetPlayer();
    }

    static PlayerActor Arena()
    {
        PlayerActor p = Load("Tutorial");
        Assert.True(Says("Hello"));
        Tap("Activate");
        Assert.True(Says("Equip"));
        At(p, 2);
        Tap("Activate");
        // The gate stays shut until both the sword and the fireball are equipped in set One.
        Assert.False(Open("ArenaGate"));
        p.EquipItem(Scenes.Sword, PlayerActor.EquipSet.One);
        p.EquipItem(Scenes.Fireball, PlayerActor.EquipSet.One);
        Assert.True(Says("The a"));
        Tap("Activate");
        Assert.True(Open("ArenaGate"));
        At(p, 6);
        Assert.True(Says("Strike"));
        // Aim stays facing right (+x) for the attacks that callers tap next.
        Aim(1, 0);
        return p;
    }

    [Fact]
    public void FirstStagesPlayFromTheStart()
    {
        PlayerActor p = Arena();
        // Five plain weapon taps, four spells, then three 0.7 s held attacks advance the stages.
        // Afterwards the dummy's health must sit between 20% and 50%.
        Taps("WeaponAttack", 5);
        Assert.True(Says("Now"));
        Taps("SpellAttack", 4);
        Assert.True(Says("Charge"));
        Taps("WeaponAttack", 3, .7f);
        Assert.True(Says("Well"));
        Assert.InRange(Find<BattleDummyActor>("Dummy").GetHealth().GetPercent(), .2f, .5f);
        At(p, 8);
        Tap("Activate");
        Assert.True(Open("ArenaExitGate"));
        At(p, 19);
        Assert.True(Says("Dodge"));
        for (int i = 0; i < 6; i++)
        {
            // i % 2 * 2 - 1 gives -1, 1, -1, … for i = 0, 1, 2, …, so the six dodges alternate
            // left and right.
            Aim(i % 2 * 2 - 1, 0);
            Tap("Dodge", .4f);
        }
        Assert.True(Says("Go"));
        At(p, 29);
        Assert.True(Says("Activate"));
    }

    [Fact]
    public void StagesCountOnlyTheirOwnHitsAndDodges()
    {
        PlayerActor p = Arena();
        // The strike stage still needs five weapon taps, the two 0.7 s holds among them. The spell
        // tap adds nothing, so Now shows only after the fifth tap.
        Taps("SpellAttack", 1);
        Taps("WeaponAttack", 2, .7f);
        Taps("WeaponAttack", 2);
        Assert.False(Says("Now", 30));
        Taps("WeaponAttack", 1);
        Assert.True(Says("Now"));
        Taps("SpellAttack", 3);
        Assert.False(Says("Charge", 30));
        Taps("SpellAttack", 1);
        Assert.True(Says("Charge"));
        // A 0.5 s hold does not finish the charge stage, but a 0.7 s held spell does.
        Taps("WeaponAttack", 1, .5f);
        Assert.False(Says("Well", 30));
        Taps("SpellAttack", 1, .7f);
        Assert.True(Says("Well"));
        At(p, 19);
        Assert.True(Says("Dodge"));
        // The collider is off for one second and back on before any dodge. The asserts then
        // require exactly five dodges for Go.
        PlayerHealth(p).EnableHealthCollider(false);
        Host.Wait(1);
        PlayerHealth(p).EnableHealthCollider(true);
        Taps("Dodge", 4, .4f);
        Assert.False(Says("Go", 30));
        Taps("Dodge", 1, .4f);
        Assert.True(Says("Go"));
    }

    [Fact]
    public void LaneFromTheFirstCheckpoint()
    {
        PlayerActor p = Rest(Load("Tutorial"), 31);
        Assert.Equal(new Vector3(31, -1), p.transform.position);
        Assert.True(Says("Run"));
        Host.Wait(2);
        // x 37 is where health falls within a second. Die at the same spot sets the Fireballs
        // flag.
        Assert.True(Open("CheckpointGate") && PlayerHealth(p).GetPercent() == 1);
        At(p, 37);
        Host.Wait(1);
        Assert.True(PlayerHealth(p).GetPercent() < 1);
        At(p, 43);
        Assert.True(Says("Rest"));
    }

    [Fact]
    public void BossFromTheSecondCheckpoint()
    {
        PlayerActor p = Rest(Load("Tutorial"), 46);
        Assert.True(Says("A s"));
        Host.Wait(2);
        Assert.True(Open("LaneGate"));
        p.EquipItem(Scenes.Sword, PlayerActor.EquipSet.One);
        At(p, 51);
        // Walking in to x 51 closes the lane gate behind the player. Within 4 s the boss must move
        // left of x 53 and hurt the player.
        Assert.False(Open("LaneGate"));
        SkeletonActor boss = Find<SkeletonActor>("Skeleton");
        Host.Wait(4);
        Assert.True(boss.transform.position.x < 53 && PlayerHealth(p).GetPercent() < 1);
        Aim(1, 0);
        // At most 20 swings; the loop stops as soon as the boss object turns inactive.
        for (int i = 0; i < 20 && boss.gameObject.activeSelf; i++)
        {
            Tap("WeaponAttack", .2f);
        }
        Assert.True(Says("Vic"));
        // Assign stays hidden while the six points are unspent. It shows only after all of them go
        // to power and Apply.
        Assert.False(Says("Assign", 60));
        Assert.Equal(6, SaveGameManager.Instance.GetCurrentLoadedSaveGame().playerUnspendAtrributePoints);
        Tap("Attributes");
        for (int i = 0; i < 6; i++)
        {
            Find<Button>("PowerPlus").onClick.Invoke();
        }
        Find<Button>("Apply").onClick.Invoke();
        Tap("Attributes");
        Assert.True(Says("Assign"));
        Vector3 bag = Find<PickupItem>("LootBag(Clone)").transform.position;
        At(p, bag.x, bag.y);
        Tap("Activate");
        p = Rest(p, 46);
        Assert.True(Says("Vic"));
        Assert.Single(Resources<PickupItem>());
        Tap("Inventory");
        // The scroll is assigned from the inventory and then selected by holding NextItem at -1
        // for one frame. Using it moves the game to Level1 and removes it from the inventory.
        Program.Run("click Tutorial Scroll");
        Program.Run("click Assign");
        Tap("Inventory");
        Program.Run("axis NextItem -1");
        Host.Frame();
        Program.Run("axis NextItem 0");
        Tap("UseItem");
        Host.Wait(3.5f);
        Assert.Equal("Level1", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
        Assert.False(LevelManager.Instance.GetPlayer().GetInventory().HasItem(Scenes.TutorialScroll));
    }

    [Fact]
    public void DummiesRefillAndTheBossDefeatIsSaved()
    {
        Actor p = Load("Tutorial").GetPlayerActor();
        Health dummy = Find<BattleDummyActor>("Dummy").GetHealth();
        // 500 damage leaves the dummy back at full health, but the same damage removes the
        // skeleton after a frame. After save and Continue the skeleton stays gone.
        dummy.ChangeHealth(-500, null, p);
        Assert.Equal(1f, dummy.GetPercent());
        Find<SkeletonActor>("Skeleton").GetActor().GetHealth().ChangeHealth(-500, null, p);
        Host.Frame();
        Assert.Empty(Resources<SkeletonActor>());
        SaveGameManager.Instance.SaveCurrentSlot();
        Host.Clear();
        Load("MainMenu");
        Find<Button>("Continue").onClick.Invoke();
        Host.Wait(3.5f);
        Assert.NotNull(LevelManager.Instance.GetPlayer());
        Assert.Empty(Resources<SkeletonActor>());
    }

    [Fact]
    public void DeathsSetTheFlagOfTheirKiller()
    {
        PlayerActor p = Die(Load("Tutorial"), 20);
        // A death at x 20 sets neither flag. At x 37 it sets Fireballs and shows Try, and at x 55
        // after resting at 46 it sets Skeleton.
        Assert.False(Flag("Fireballs") || Flag("Skeleton"));
        p = Rest(p, 31);
        p = Die(p, 37);
        Assert.True(Flag("Fireballs") && Says("Try"));
        p = Die(Rest(p, 46), 55);
        Assert.True(Flag("Skeleton") && Says("The s"));
    }
}
