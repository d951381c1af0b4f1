using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Drives the engine stand-in with a fixed step, so simulated time is repeatable.</summary>
public static class World
{
    public const float Step = 0.02f;

    /// <summary>A fresh engine with the game's scenes, the first one loaded, and the sound
    /// manager's static state as a new process has it.</summary>
    public static void Start(string scene)
    {
        Engine.Reset();
        AudioManager.audioSfxMuted = false;
        AudioManager.audioMusicMuted = false;
        Scenes.RegisterAll();
        Load(scene);
    }

    /// <summary>Loads the scene at the end of one frame; its scripts Start in the next.</summary>
    public static void Load(string scene)
    {
        SceneManager.LoadScene(scene);
        Engine.Frame(Step);
        Engine.Frame(Step);
    }

    /// <summary>Runs frames until the condition holds; messages on loopback take real time.</summary>
    public static void Until(System.Func<bool> condition)
    {
        System.Diagnostics.Stopwatch clock = System.Diagnostics.Stopwatch.StartNew();
        while (!condition())
        {
            Assert.True(clock.Elapsed.TotalSeconds < 10, "timed out");
            Engine.Frame(Step);
            System.Threading.Thread.Sleep(1);
        }
    }

    /// <summary>A port no one listens on now.</summary>
    public static int FreePort()
    {
        System.Net.Sockets.TcpListener probe = new System.Net.Sockets.TcpListener(System.Net.IPAddress.Loopback, 0);
        probe.Start();
        int port = ((System.Net.IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        return port;
    }

    public static void Run(float seconds)
    {
        for (float t = 0; t < seconds - Step / 2; t += Step)
            Engine.Frame(Step);
    }
}
