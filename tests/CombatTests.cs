/*
 * Drives combat through the GameTest helpers. Load plays a scene for a frame and returns the
 * player, and Aim puts the mouse x, y hundred-pixel steps from screen centre. Tap presses and
 * releases a named button, optionally held for some seconds, and Host.Frame and Host.Wait advance
 * time before the asserts read health, mana, positions and UI text. Each test starts from the
 * fresh state that GameTest's constructor sets up, so none relies on another.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Xunit.Assert;
using Set = PlayerActor.EquipSet;

public class CombatTests : GameTest
{
    [Fact]
    public void MoveAxesMoveThePlayerSlowerAgainstTheAim()
    {
        PlayerActor player = Load("Level1");
        Aim(1, 0);
        Input.SetAxisRaw("MoveX", 1);
        Host.Wait(1);
        // After one second of moving toward the aim the player is expected near x = 3. After a
        // second moving away from it, the player should be between 0.6 and 0.9, a step of only
        // about 2 to 2.5 units.
        Assert.InRange(player.transform.position.x, 2.9f, 3.1f);
        Aim(1, 0);
        Input.SetAxisRaw("MoveX", -1);
        Host.Wait(1);
        Assert.InRange(player.transform.position.x, 0.6f, 0.9f);
    }

    [Fact]
    public void ChargedStrikeDamagesTheDummyAndRestoresMana()
    {
        PlayerActor player = Load("Level1");
        player.EquipItem(Scenes.Sword, PlayerActor.EquipSet.One);
        Actor actor = player.GetPlayerActor();
        actor.SetManaPercent(0.5f);
        actor.SetPosition(new Vector3(2, -2, 0));
        Health dummy = Find<BattleDummyActor>("Dummy").GetHealth();
        Host.Frame();
        Aim(1, 0);
        // The 0.5 s hold before release makes this the charged strike of the test's name. After it
        // the dummy is expected to lose 15 percent, shown as "15", and mana to rise from 0.5 to
        // 0.55.
        Tap("WeaponAttack", 0.5f);
        Host.Frame();
        Assert.InRange(dummy.GetPercent(), 0.84f, 0.86f);
        Assert.Equal(0.55f, actor.GetManaPercent(), 3);
        Assert.True(Find<Transform>("ManaHitEffect").gameObject.activeSelf);
        Assert.Equal("15", Find<Text>("Amount").text);
        Assert.Equal(dummy.transform.position, Find<BloodSplatter>("BloodSplatter(Clone)").transform.position);
        Assert.Equal(dummy.transform.position, Find<StaticDecal>("BloodDecal(Clone)").transform.position);
        // By 1.1 s the floating damage number and the splatter are expected to be gone, while
        // exactly one blood decal stays.
        Host.Wait(1.1f);
        Assert.Empty(Resources<DamageText>());
        Assert.Empty(Resources<BloodSplatter>());
        Assert.Single(Resources<StaticDecal>());
    }

    private static BattleDummyActor Dummy => Find<BattleDummyActor>("Dummy");

    private static Vector3 Point(float x, float y = 0) => new Vector3(x, y, 0);

    [Fact]
    public void CameraFollowsShakesOnHitAndZoomsOnDeath()
    {
        Actor a = Load("Level1").GetPlayerActor();
        Camera cam = Find<Camera>("Camera");
        a.SetPosition(Point(1, 1));
        a.SetExp(101);
        Host.Frame();
        Equal(new Vector2(1, 1), (Vector2)cam.transform.position);
        Dummy.SetShootFireballs(true);
        Health h = a.GetHealth();
        while (h.GetPercent() == 1) Host.Frame();
        Equal(0.85f, h.GetPercent(), 3);
        NotEqual(new Vector2(1, 1), (Vector2)cam.transform.position);
        float size = cam.orthographicSize;
        // The first change kills. The later -10 and +50 must leave health at 0, and the death must
        // halve the camera's orthographic size and take the exp shown from 101 to 51 of 350.
        h.ChangeHealth(-1000, null, null);
        h.ChangeHealth(-10, null, null);
        h.ChangeHealth(50, null, null);
        Host.Wait(2.1f);
        Equal(0, h.GetPercent());
        Equal(size / 2, cam.orthographicSize, 3);
        Equal("51 / 350", Find<Text>("Exp").text);
        True(Find<UIGameOverScreen>("GameOver").gameObject.activeSelf);
    }

    [Fact]
    public void SpellFliesAlongTheAimAndCostsManaIfEnough()
    {
        PlayerActor p = Load("Level1");
        p.EquipItem(Scenes.Fireball, Set.One);
        Actor a = p.GetPlayerActor();
        Aim(0, 1);
        Tap("SpellAttack");
        Host.Wait(0.5f);
        Vector3 pos = Resources<Projectile>().Single().transform.position;
        // Aimed straight up, the fireball is expected at x = 0 and 3.5 to 4.5 units up after 0.5
        // s, and the cast takes mana from 1 to 0.8.
        True(pos.x == 0 && pos.y > 3.5f && pos.y < 4.5f);
        Equal(0.8f, a.GetManaPercent(), 3);
        // With 0.19 left, below the 0.2 a cast takes, nothing fires and mana is unchanged. At
        // exactly 0.2 the cast goes through, so exactly enough mana is enough.
        a.SetManaPercent(0.19f);
        Tap("SpellAttack");
        Single(Resources<Projectile>());
        Equal(0.19f, a.GetManaPercent(), 3);
        Equal(Color.white, Find<Image>("ManaBar").color);
        a.SetManaPercent(0.2f);
        Tap("SpellAttack");
        Equal(2, Resources<Projectile>().Length);
        a.ChangeMana(-5);
        Equal(0, a.GetMana());
        a.ChangeMana(500);
        a.AddManaHit();
        Equal(1, a.GetManaPercent());
    }

    [Fact]
    public void DodgeLetsAFireballPassAndTurnsTheColliderBackOn()
    {
        PlayerActor p = Load("Level1");
        Health h = p.GetPlayerActor().GetHealth();
        Aim(3, -2);
        Dummy.SetShootFireballs(true);
        p.EquipItem(Scenes.Fireball, Set.One);
        // The first Dodge turns off the health collider, and the spell tapped during the dodge
        // must not spend mana. By 0.25 s the collider is back on with the player 2.6 to 2.8 units
        // from the origin along the aim, and full health half a second later means the dummy's
        // fireball passed.
        Tap("Dodge");
        False(h.IsHealthColliderEnabled());
        Tap("Dodge");
        Tap("SpellAttack");
        Equal(1, p.GetPlayerActor().GetManaPercent());
        Host.Wait(0.25f);
        True(h.IsHealthColliderEnabled());
        InRange(p.transform.position.magnitude, 2.6f, 2.8f);
        Host.Wait(0.5f);
        Equal(1, h.GetPercent());
    }

    [Fact]
    public void ActivateUsesTheNearestActivatableInReach()
    {
        Actor a = Load("Level1").GetPlayerActor();
        Gate gate = Find<Gate>("Gate");
        // At x = 3.4 the gate is expected out of reach and at x = 4 in reach. At (-1.2, 1) the
        // nearest activatable is the void portal, which starts appearing at speed 1 without the
        // level fading.
        a.SetPosition(Point(3.4f));
        Tap("Activate");
        False(gate.IsOpen);
        a.SetPosition(Point(4));
        Tap("Activate");
        True(gate.IsOpen);
        a.SetPosition(Point(-1.2f, 1));
        Tap("Activate");
        Equal(1, Find<Animator>("VoidPortal").GetFloat("AppearSpeed"));
        False(LevelManager.Instance.LevelIsFading);
    }

    [Fact]
    public void KillingGivesExpAndLevelsUpOverSeveralHurdles()
    {
        PlayerActor p = Load("Level1");
        p.EquipItem(Scenes.Sword, Set.One);
        Actor a = p.GetPlayerActor();
        a.SetPosition(Point(2, -2));
        // A dummy at 10 percent dies to one plain hit worth 50 exp. Adding 950 more makes 1000,
        // which should cross level thresholds at once and leave 250 toward the next 450, with 7
        // unspent attribute points, the level-up effect shown and health refilled from 0.5.
        Dummy.GetHealth().SetHealthPercent(0.1f);
        a.GetHealth().SetHealthPercent(0.5f);
        Aim(1, 0);
        Tap("WeaponAttack");
        Host.Frame();
        Equal(50, a.GetExp());
        a.AddExp(950);
        Equal("250 / 450", Find<Text>("Exp").text);
        Equal(7, SaveGameManager.Instance.GetCurrentLoadedSaveGame().playerUnspendAtrributePoints);
        True(Find<Transform>("LevelUpEffect").gameObject.activeSelf);
        Equal(1, a.GetHealth().GetPercent());
    }

    [Fact]
    public void AttributesRaiseBarsSpeedAndDamageKeepingFullBarsFull()
    {
        PlayerActor p = Load("Level1");
        p.EquipItem(Scenes.Sword, Set.One);
        Actor a = p.GetPlayerActor();
        a.GetHealth().SetHealthPercent(0.5f);
        p.SetAttributes(new ActorAttributes { power = 2, swiftness = 4, resistance = 2, willpower = 3 });
        // Max health rises to 130 while the 50 points stay, giving 50/130. Mana, full before, is
        // expected to be full at its new maximum of 130.
        Equal(50f / 130, a.GetHealth().GetPercent(), 3);
        Equal(130, a.GetMana(), 3);
        Aim(1, 0);
        Input.SetAxisRaw("MoveX", 1);
        Host.Wait(1);
        Input.SetAxisRaw("MoveX", 0);
        InRange(a.GetPosition().x, 3.2f, 3.4f);
        a.SetPosition(Point(2, -2));
        Host.Frame();
        // With these attributes the one-second move reaches 3.2 to 3.4 instead of about 3, and a 2
        // s hold is expected to take 22 percent off the dummy.
        Tap("WeaponAttack", 2);
        Host.Frame();
        Equal(0.78f, Dummy.GetHealth().GetPercent(), 3);
    }

    [Fact]
    public void DifficultyScalesDamageTakenNotHealing()
    {
        Host.LoadScene("Level1");
        // Set after loading but before the first frame. On Hard a 10-point hit costs 15 percent,
        // while a 10-point heal gives back only 10.
        SaveGameManager.Instance.GetCurrentLoadedSaveGame().SetDifficulty(SaveGame.Difficulty.Hard);
        Host.Frame();
        Health h = LevelManager.Instance.GetPlayer().GetPlayerActor().GetHealth();
        h.ChangeHealth(-10, null, null);
        Equal(0.85f, h.GetPercent(), 3);
        h.ChangeHealth(10, null, null);
        Equal(0.95f, h.GetPercent(), 3);
        Tap("UseItem");
        Equal(1, h.GetPercent());
    }

    [Fact]
    public void RemoveAllItemsUnequipsEverySet()
    {
        PlayerActor p = Load("Level1");
        p.EquipItem(Scenes.Sword, Set.One);
        p.EquipItem(Scenes.Fireball, Set.One);
        p.EquipItem(Scenes.Sword, Set.Two);
        // Health drops to 0.6. After RemoveAllItems the UseItem tap must not heal, so the quick
        // slot is emptied along with every equip set and the sword's inventory entry.
        p.GetPlayerActor().GetHealth().ChangeHealth(-40, null, null);
        p.RemoveAllItems();
        Tap("UseItem");
        Equal(0.6f, p.GetPlayerActor().GetHealth().GetPercent());
        DoesNotContain(Resources<IconButton>(), b => b.name == "CurItem");
        All(p.GetEquipSets(), s => Null(s.weaponItem ?? s.magicItem));
        DoesNotContain(Resources<ProjectileAction>(), a => a.name != "FireballAction");
        False(p.GetInventory().HasItem(Scenes.Sword));
        Tap("WeaponAttack");
        Empty(Resources<Projectile>());
    }
}
