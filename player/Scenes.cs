// The scenes of the game: which objects and scripts each holds. The engine's scene files are not
// in the sources; the engine stand-in gives every reference left null a blank placeholder, so a
// scene only makes the objects that carry a script and points at them the fields the code reads.
using MasterServerKit;
using UnityEngine;
using UnityEngine.SceneManagement;

public static class Scenes
{
    public static void RegisterAll()
    {
        SceneManager.Register("Loading", Loading);
        SceneManager.Register("Master", Master);
        SceneManager.Register("MainMenu", MainMenu);
    }

    static string Setting(string name, string otherwise)
    {
        return Program.settings.TryGetValue(name, out string value) ? value : otherwise;
    }

    /// <summary>An ip:port setting (--master): the address part and the port part.</summary>
    static (string, int) Address(string name)
    {
        string[] parts = Setting(name, ":0").Split(':');
        return (parts[0], int.Parse(parts[1]));
    }

    /// <summary>A panel that the scene shows only when the code opens it.</summary>
    static GameObject Hidden(string name)
    {
        GameObject panel = new GameObject(name);
        panel.SetActive(false);
        return panel;
    }

    static void MainMenu()
    {
    }

    /// <summary>The master server: sign-in, the players' database, matchmaking.</summary>
    static void Master()
    {
        new GameObject("MasterServer").AddComponent<MasterServer>().port = int.Parse(Setting("port", "7777"));
    }

    /// <summary>The client's first scene: one object, kept across scenes by ClientAPI, with the
    /// client API, the sign-in, and the sound manager with its five sources (sfx, menu music, game
    /// music, stoppable sfx, thunder/bomb, in that order).</summary>
    static void Loading()
    {
        GameObject loading = new GameObject("Loading");
        for (int i = 0; i < 5; i++)
            loading.AddComponent<AudioSource>();
        loading.AddComponent<AudioManager>();
        MyGameClientApi api = loading.AddComponent<MyGameClientApi>();
        (api.masterServerIp, api.masterServerPort) = Address("master");
        loading.AddComponent<GooglePlayServices>().user = Setting("user", "");
        loading.AddComponent<ConnectServer>().errorConnectingPanelLoading = Hidden("errorConnectingPanelLoading");
    }
}
