/*
 * Tests signing in from the Loading scene against a master in this process. The tests cover a new
 * user who is registered, a known user who logs in, a wrong password that is refused, and a
 * refusal that is not resent. One test starts with no master and checks the client reaches the
 * menu once a master appears. The last checks that property requests on DatabaseClientAddon each
 * get their own reply.
 */
using MasterServerKit;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.SceneManagement;
using Xunit;

public class SignInTests
{
    [Fact]
    public void ANewUserIsRegisteredAndReachesTheMainMenu()
    {
        string user = World.NewUser();
        World.StartMaster();
        World.StartClient(user);

        World.Until(() => SceneManager.loadedScene == "MainMenu");

        Assert.True(ItemsDb.logueado);
        Assert.Equal(user, ItemsDb.username);
        Assert.Equal(user, Object.FindObjectOfType<ClientAPI>().masterServerClient.username);
        // The master's player list holds the signed-in name.
        Assert.Contains(BaseServer.players, player => player.name == user);
    }

    [Fact]
    public void AKnownUserLogsInAndAWrongPasswordIsRefused()
    {
        string user = World.NewUser();
        // Registering in the database first makes the client log in rather than register.
        DatabaseTests.Call<string>((ok, error) => DatabaseService.Register(user, user, user, ok, e => error(e.ToString())));
        World.StartMaster();
        World.StartClient(user);
        World.Until(() => SceneManager.loadedScene == "MainMenu");
        Assert.Contains(BaseServer.players, player => player.name == user);

        LoginError? refused = null;
        Object.FindObjectOfType<ClientAPI>().Login(user, "not " + user, () => { }, error => refused = error);
        World.Until(() => refused != null);
        Assert.Equal(LoginError.InvalidCredentials, refused);

        // A refused sign-in is not sent again and again.
        World.StartMaster();
        int logins = 0;
        NetworkServer.RegisterHandler(AuthenticationNetworkProtocol.RequestPlayerLogin, netMsg =>
        {
            logins++;
            netMsg.conn.Send(AuthenticationNetworkProtocol.ResponsePlayerLogin, new ResponsePlayerLoginMessage { success = false, error = LoginError.InvalidCredentials });
        });
        World.StartClient(user);
        World.Settle();
        Assert.Equal(1, logins);
    }

    [Fact]
    public void WithNoMasterTheErrorPanelShowsAndTheClientTriesAgain()
    {
        int port = World.FreePort();
        // Nothing listens on this free port yet.
        Program.settings["master"] = "127.0.0.1:" + port;
        Program.settings["user"] = World.NewUser();
        World.Start("Loading");
        ConnectServer connect = Object.FindObjectOfType<ConnectServer>();

        World.Until(() => connect.errorConnectingPanelLoading.activeSelf);
        // After the error panel shows, 0.2 seconds later the client is still on Loading.
        World.Run(0.2f);
        Assert.Equal("Loading", SceneManager.loadedScene);

        // A master started later on that port is reached without restarting the client.
        MasterServer master = new GameObject("MasterServer").AddComponent<MasterServer>();
        master.port = port;
        Object.DontDestroyOnLoad(master);
        World.Until(() => SceneManager.loadedScene == "MainMenu");
    }

    [Fact]
    public void PerUserPropertiesAreAnsweredByTheMaster()
    {
        string user = World.Menu();
        DatabaseClientAddon database = Object.FindObjectOfType<DatabaseClientAddon>();
        DatabaseTests.Call<string>((ok, error) => DatabaseService.SetStringProperty(user, "title", "champ", ok, error));

        // Two requests before the first reply: each reply reaches its own request.
        int? answer = null, losses = null;
        // The set request's callback receives 4, and the missing "losses" falls back to the
        // default -1.
        database.SetIntProperty("wins", 4, -1, value => answer = value);
        database.GetIntProperty("losses", -1, value => losses = value);
        World.Until(() => losses != null);
        Assert.Equal(4, answer);
        Assert.Equal(-1, losses);
        answer = null;
        database.GetIntProperty("wins", -1, value => answer = value);
        // A later read returns the 4 stored by the set request.
        World.Until(() => answer == 4);
        answer = null;
        database.GetIntProperty("losses", -1, value => answer = value);
        World.Until(() => answer == -1);
        string title = null;
        database.GetStringProperty("title", "none", value => title = value);
        World.Until(() => title == "champ");
    }
}
