using System;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// The engine stand-in keeps static state, as Unity does: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test starts the program anew with empty PlayerPrefs, and fails on any error the
/// engine reported while it ran.</summary>
public abstract class Play : IDisposable
{
    static Play()
    {
        Environment.SetEnvironmentVariable("PLAYERPREFS_FILE", Path.Combine(Path.GetTempPath(), "ballgame-tests-" + Environment.ProcessId + ".txt"));
    }

    protected Play()
    {
        Host.Reset();
        PlayerPrefs.DeleteAll();
        PlayerPrefs.Save();
        Scenes.Register();
    }

    public void Dispose()
    {
        Assert.Empty(Host.Errors);
    }

    /// <summary>Stops the program and starts it again at a scene; PlayerPrefs come back from their file.</summary>
    protected static void Restart(string scene)
    {
        Host.Reset();
        Scenes.Register();
        Host.Load(scene);
    }

    protected static void Wait(float seconds) { Host.Seconds(seconds); }

    protected static void Tap(string path)
    {
        Assert.True(Host.Click(path), path);
        Host.Frames(1);
    }

    protected static void Hit(string name)
    {
        Assert.True(Host.Hit(name), name);
        Host.Frames(1);
    }

    protected static bool Printed(string line) { return Host.Lines.Contains(line); }
    protected static string Scene { get { return SceneManager.GetActiveScene().name; } }
    protected static GameObject Find(string path) { return Host.Find(path); }
    protected static T Get<T>(string path) { return Host.Find(path).GetComponent<T>(); }
    protected static GameObject Ball { get { return Host.Find("PlayerBall_v3(Clone)"); } }
    protected static Rigidbody2D Body { get { return Ball.GetComponent<Rigidbody2D>(); } }

    /// <summary>A drag straight down flings the ball up, if it may be flung.</summary>
    protected static void FlingUp()
    {
        Host.Drag(540, 960, 540, 700);
        Host.Frames(1);
        Assert.True(Body.velocity.y > 40);
    }

    /// <summary>Finishes the level through its portal and waits for the panel and its stars.</summary>
    protected static void Finish()
    {
        Hit("Portal");
        Wait(3.2f);
    }
}
