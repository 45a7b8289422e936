using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test starts from nothing, with its own save folder, and plays the example's scenes.</summary>
public abstract class GameTest
{
    protected GameTest()
    {
        Environment.SetEnvironmentVariable("GAME_DATA_PATH", Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N")));
        Host.Clear();
        Scenes.Register();
    }

    protected static PlayerActor Load(string scene)
    {
        Host.LoadScene(scene);
        Host.Frame();
        return LevelManager.Instance.GetPlayer();
    }

    /// <summary>Presses a button for one frame and releases it.</summary>
    protected static void Tap(string button, float hold = 0)
    {
        Input.SetButton(button, true);
        Host.Frame();
        Host.Wait(hold);
        Input.SetButton(button, false);
        Host.Frame();
    }

    /// <summary>Points the mouse from the screen centre (the camera, on the player) along x, y.</summary>
    protected static void Aim(float x, float y)
    {
        Input.SetMousePosition(new Vector3(Screen.width / 2f + x * 100, Screen.height / 2f + y * 100, 0));
    }

    protected static T Find<T>(string name) where T : Component
    {
        return Resources<T>().First(c => c.name == name);
    }

    protected static T[] Resources<T>() where T : Component
    {
        return UnityEngine.Object.FindObjectsOfType<T>();
    }
}
