using UnityEngine;
using Xunit;

public class CombatTests : GameTest
{
    [Fact]
    public void MoveAxesMoveThePlayerSlowerAgainstTheAim()
    {
        PlayerActor player = Load("Level1");
        Aim(1, 0);
        Input.SetAxisRaw("MoveX", 1);
        Host.Wait(1);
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
        Tap("WeaponAttack", 0.5f);
        Host.Frame();
        Assert.InRange(dummy.GetPercent(), 0.84f, 0.86f);
        Assert.Equal(0.55f, actor.GetManaPercent(), 3);
        Assert.True(Find<Transform>("ManaHitEffect").gameObject.activeSelf);
    }
}
