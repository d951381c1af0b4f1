using System.Reflection;
using MasterServerKit;
using UnityEngine;
using UnityEngine.Networking;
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
        NetworkServer.Shutdown();
        NetworkClient.ShutdownAll();
        BaseServer.players.Clear();
        AudioManager.audioSfxMuted = false;
        AudioManager.audioMusicMuted = false;
        ItemsDb.logueado = false;
        ItemsDb.started = false;
        PlayGame.buttonClicked = false;
        typeof(ConnectServer).GetField("started", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, false);
        Scenes.RegisterAll();
        Load(scene);
    }

    /// <summary>A master server in this process, kept while the client's scenes come and go.</summary>
    public static void StartMaster()
    {
        int port = FreePort();
        Program.settings["port"] = port.ToString();
        Program.settings["master"] = "127.0.0.1:" + port;
        Start("Master");
        Object.DontDestroyOnLoad(Object.FindObjectOfType<MasterServer>());
    }

    /// <summary>A client signing in as user, as `client --user user` does.</summary>
    public static void StartClient(string user)
    {
        Program.settings["user"] = user;
        Load("Loading");
    }

    /// <summary>Runs frames for a short real time, so that messages in flight are answered.</summary>
    public static void Settle()
    {
        System.Diagnostics.Stopwatch clock = System.Diagnostics.Stopwatch.StartNew();
        while (clock.Elapsed.TotalSeconds < 0.3)
        {
            Engine.Frame(Step);
            System.Threading.Thread.Sleep(1);
        }
    }

    /// <summary>A registered player with coins, signed in on a client in the main menu with its
    /// items listed.</summary>
    public static string Menu(int coins = 0)
    {
        string user = NewUser();
        DatabaseTests.Call<string>((ok, error) => MasterServerKit.DatabaseService.Register(user, user, user, ok, e => error(e.ToString())));
        if (coins > 0)
            DatabaseTests.Call<int>((ok, error) => MasterServerKit.DatabaseService.BuyCoins(user, coins, ok, error));
        SignIn(user);
        return user;
    }

    /// <summary>A fresh master and client (as new processes), the client signing in as user.</summary>
    public static void SignIn(string user)
    {
        StartMaster();
        SkinsInventory.itemList = null;
        StartClient(user);
        Until(() => SkinsInventory.itemList != null && ItemsDb.instance.usernameText.text == user);
        Settle();
    }

    /// <summary>What the engine does when a collider enters or leaves a trigger; the physics
    /// stand-in detects no overlaps, so a test makes the call.</summary>
    public static void Trigger(MonoBehaviour script, string message, Collider other)
    {
        script.GetType().GetMethod(message, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(script, new object[] { other });
    }

    public static string NewUser()
    {
        return "u" + System.Guid.NewGuid().ToString("N").Substring(0, 12);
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
