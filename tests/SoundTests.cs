/*
 * Checks MySound and SoundManager. Sound builds a GameObject with an AudioSource, adds a MySound
 * wired to it, and passes name/value pairs for its fields through a second Scenes.Add call. Tests
 * that need the manager load Level1 first; without a load, playing is expected to log an error
 * instead.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

public class SoundTests : GameTest
{
    private static MySound Sound(params object[] fields)
    {
        GameObject go = new GameObject("S");
        MySound sound = Scenes.Add<MySound>(go, "audioSource", Scenes.Add<AudioSource>(go));
        Scenes.Add<MySound>(go, fields);
        return sound;
    }

    [Fact]
    public void SoundPlaysThroughTheManagerAtItsTypesVolume()
    {
        Load("Level1");
        Host.Set(SoundManager.Instance, "ambientVolume", 0.5f);
        MySound s = Sound("type", MySound.Type.Ambient, "volume", 0.8f, "defaultPitch", 1.5f, "playOnStart", true);
        AudioSource a = s.GetAudioSource();
        Host.Frame();
        Assert.True(a.isPlaying);
        // An ambient sound at volume 0.8 under an ambient volume of 0.5 plays at 0.8 × 0.5 = 0.4.
        Assert.Equal(0.4f, a.volume, 3);
        Assert.Equal(1.5f, a.pitch);
        s.Stop();
        Assert.False(a.isPlaying);
        Host.Set(s, "randomPitch", true);
        s.Play();
        // With randomPitch on and no pitch bounds set, Play is expected to give pitch 1.
        Assert.Equal(1f, a.pitch);
    }

    [Fact]
    public void WithoutSoundManagerAnErrorIsLoggedAndNothingPlays()
    {
        MySound s = Sound();
        TextWriter err = Console.Error;
        StringWriter log = new StringWriter();
        Console.SetError(log);
        s.Play();
        Console.SetError(err);
        Assert.Contains("No SoundManager", log.ToString());
        Assert.False(s.GetAudioSource().isPlaying);
    }

    [Fact]
    public void PitchAndDelayStayWithinTheirBounds()
    {
        MySound s = Sound("minPitch", 0.5f, "maxPitch", 0.7f, "minDelay", 1f, "maxDelay", 2f);
        // With randomDelay off the delay is minDelay. After maxPitch is set below minPitch, random
        // pitches must still fall between the two, 0.3 to 0.5, over 100 draws.
        Assert.Equal(1f, s.GetDelay());
        Host.Set(s, "randomDelay", true);
        Host.Set(s, "maxPitch", 0.3f);
        for (int i = 0; i < 100; ++i)
        {
            Assert.InRange(s.GetRandomPitch(), 0.3f, 0.5f);
            Assert.InRange(s.GetDelay(), 1f, 2f);
        }
    }

    [Fact]
    public void FadesReachTheirEnds()
    {
        Load("Level1");
        MySound s = Sound("volume", 0.6f);
        AudioSource a = s.GetAudioSource();
        // A one-second fade in toward 0.6 should be about halfway, near 0.3, at 0.5 s and exactly
        // 0.6 once done. A fade out ends at 0 and stops the source.
        SoundManager.Instance.FadeSound(s, 1, true);
        Host.Wait(0.5f);
        Assert.InRange(a.volume, 0.25f, 0.35f);
        Host.Wait(0.6f);
        Assert.Equal(0.6f, a.volume);
        SoundManager.Instance.FadeSound(s, 0.5f, false);
        Host.Wait(0.6f);
        Assert.Equal(0f, a.volume);
        Assert.False(a.isPlaying);
    }

    [Fact]
    public void MusicItemPlaysOneCopyAndToggles()
    {
        PlayerActor player = Load("Level1");
        bool[] playing = new bool[3];
        for (int i = 0; i < 3; ++i)
        {
            Scenes.Lute.OnUse(player);
            playing[i] = Find<AudioSource>("Music(Clone)").isPlaying;
        }
        // Each use of the lute toggles the music on, off, on, and only one Music(Clone) source is
        // ever made.
        Assert.Equal(new[] { true, false, true }, playing);
        Assert.Single(Resources<AudioSource>(), a => a.name == "Music(Clone)");
    }

    [Fact]
    public void VoidPortalFadesInDamagesThenFadesOut()
    {
        PlayerActor player = Load("Level1");
        VoidPortal portal = Find<VoidPortal>("VoidPortal");
        Animator anim = portal.GetComponent<Animator>();
        AudioSource a = Find<AudioSource>("Electricity");
        Health health = player.GetComponent<Health>();
        Assert.Same(portal, anim.GetBehaviours<VoidPortalBehavior>()[0].voidPortal);
        // Electricity already plays at volume 0. After activating, it fades up, near 0.5 at 0.5 s
        // and 1 by 1.1 s, by which time the player has taken damage; a second later the portal
        // disappears and the sound fades down.
        Assert.True(a.isPlaying && a.volume == 0);
        player.GetPlayerActor().SetPosition(new Vector3(-3, 0, 0));
        Host.Frame();
        Tap("Activate");
        Assert.Equal(1f, health.GetPercent());
        Host.Wait(0.5f);
        Assert.InRange(a.volume, 0.4f, 0.6f);
        Host.Wait(0.6f);
        float hit = health.GetPercent();
        Assert.True(a.volume == 1 && hit < 1);
        Host.Wait(1);
        Assert.True(anim.GetBool("Disappear"));
        Host.Wait(0.5f);
        Assert.InRange(a.volume, 0.3f, 0.6f);
        portal.SetAppearDisappearSpeedIncrease(2);
        // Activating while it fades out, after raising the speed increase to 2, sets
        // DisappearSpeed to 2. It also brings the sound back to full with more damage within 1.1
        // s.
        Tap("Activate");
        Assert.Equal(2f, anim.GetFloat("DisappearSpeed"));
        Host.Wait(1.1f);
        Assert.True(a.isPlaying && a.volume == 1 && health.GetPercent() < hit);
    }

    [Fact]
    public void DeathSoundPlays()
    {
        PlayerActor player = Load("Level1");
        player.GetComponent<Health>().ChangeHealth(-1000, null, null);
        Host.Frame();
        Assert.True(Find<AudioSource>("DiedSound").isPlaying);
    }
}
