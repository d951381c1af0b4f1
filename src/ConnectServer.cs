/*
 * Runs the app's startup connection. It signs in with GooglePlayServices and uses the returned id
 * as username, email and password for the master server. It logs in, registering first if the user
 * does not exist, then loads MainMenu while updating an optional loading bar. A failed connection
 * restarts the whole flow and shows an error panel, on the loading screen or in the menu depending
 * on ItemsDb.started. The static started flag stops later instances from running the sequence
 * again from Start.
 */
using System.Collections;
using MasterServerKit;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
public class ConnectServer : MonoBehaviour
{
    private ClientAPI clientApi;
    /// <summary>
    /// Set to true by FirstTimeConnect and never reset in this class. Start only begins the flow
    /// while it is false, but FirstTimeConnect can still be called directly to retry.
    /// </summary>
    private static bool started = false;
    private string idUser;
    public Slider loadingBar;
    public static AsyncOperation async;
    public GameObject errorConnectingPanelLoading;
    /// <summary>
    /// Set in Awake, so the most recently awakened instance wins.
    /// </summary>
    public static ConnectServer instance;
    public void Awake()
    {
        instance = this;
    }
    /// <summary>
    /// The slider mirrors async.progress each frame. The null check relies on Unity's bool
    /// conversion, which is false for a missing or destroyed object.
    /// </summary>
    private IEnumerator LoadingMainMenu()
    {
        yield return new WaitForSeconds(0);
        async = SceneManager.LoadSceneAsync("MainMenu", LoadSceneMode.Single);
        while (!async.isDone)
        {
            if (loadingBar)
            {
                loadingBar.value = async.progress;
            }
            yield return null;
        }
    }

    private void Start()
    {
        if (!started)
        {
            // High background loading priority speeds up the async scene loads, and NeverSleep
            // keeps the screen on during play.
            Application.backgroundLoadingPriority = ThreadPriority.High;

            Screen.sleepTimeout = SleepTimeout.NeverSleep;
            FirstTimeConnect();
        }
    }

    /// <summary>
    /// Sets started before the asynchronous chain begins. The initialized and logged flags are not
    /// checked, so ConnectToServer runs whenever LogIn calls back.
    /// </summary>
    public void FirstTimeConnect()
    {
        started = true;
        clientApi = FindObjectOfType<ClientAPI>();
        GooglePlayServices.instance.Initialize((bool initialized) =>
        {
            GooglePlayServices.instance.LogIn((bool logged) =>
            {
                ItemsDb.username = GooglePlayServices.instance.GetUsername();

                idUser = GooglePlayServices.instance.GetId().ToString();
                ConnectToServer();
            });
        });
    }
    private IEnumerator ConnectToServerAfterDelay()
    {
        yield return new WaitForSeconds(0.1f);
        ConnectToServer();
    }
    /// <summary>
    /// On success it logs in and hides both error panels. On failure it restarts from
    /// FirstTimeConnect, which repeats Google sign-in and reconnects with no delay, stops all game
    /// audio, and shows the right error panel.
    /// </summary>
    public void ConnectToServer()
    {
        clientApi.ConnectToMasterServer(() =>
        {
            LoginUser();
            if (errorConnectingPanelLoading)
            {
                errorConnectingPanelLoading.SetActive(false);
            }
            if (MenuController.instance)
            {
                MenuController.instance.errorConnectingPanelInGame.SetActive(false);
                MenuController.instance.FadeOutAllPanels.SetActive(false);
            }
        }, () =>
        {
            FirstTimeConnect();
            if (AudioManager.audioSourceMusicGame)
            {
                AudioManager.audioSourceMusicGame.Stop();
                AudioManager.audioSourceSfx.Stop();
                AudioManager.audioSourceSfxCanStop.Stop();
            }
            // ItemsDb.started tells the first loading screen apart from a disconnect during play.
            // Only the in-game case clears PlayGame.buttonClicked.
            if (!ItemsDb.started)
            {
                if (errorConnectingPanelLoading)
                {
                    errorConnectingPanelLoading.SetActive(true);
                }
            }
            else
            {
                if (MenuController.instance)
                {
                    MenuController.instance.errorConnectingPanelInGame.SetActive(true);
                    MenuController.instance.FadeOutAllPanels.SetActive(true);
                    PlayGame.buttonClicked = false;
                }
            }

        });
        
    }

    /// <summary>
    /// Registration success calls LoginUser again, so a first run goes Login, NonexistingUser,
    /// Register, then Login. Error values not listed in the switch leave mes empty.
    /// </summary>
    public void RegisterUser()
    {

        string email = idUser;
        string password = idUser;
        clientApi.Register(idUser, email, password, () =>
        {

            Debug.Log("Registrado");

            LoginUser();

        }, (RegistrationError error) =>
        {
            string mes = string.Empty;

            switch (error)
            {
                case RegistrationError.DatabaseConnectionError:
                    mes = "There was an error connecting to the database.";
                    break;
                case RegistrationError.MissingEmailAddress:
                    mes = "You need to enter an email address.";
                    break;

                case RegistrationError.MissingUsername:
                    mes = "You need to enter a username.";
                    break;

                case RegistrationError.MissingPassword:
                    mes = "You need to enter a password.";
                    break;

                case RegistrationError.AlreadyExistingEmailAddress:
                    mes = "This email adress is already registered.";
                    break;

                case RegistrationError.AlreadyExistingUsername:
                    mes = "This username is already registered.";
                    break;
            }

        });

    }

    /// <summary>
    /// Success marks ItemsDb.logueado and loads the main menu. DatabaseConnectionError restarts the
    /// whole flow, and NonexistingUser triggers registration.
    /// </summary>
    public void LoginUser()
    {

        string username = idUser;
        string password = idUser;
        clientApi.Login(username, password, () =>
        {

            ItemsDb.logueado = true;

            StartCoroutine(LoadingMainMenu());

        }, (LoginError error) =>
        {
            string mes = string.Empty;

            switch (error)
            {
                case LoginError.DatabaseConnectionError:
                    mes = "There was an error connecting to the database.";
                    FirstTimeConnect();
                    break;
                case LoginError.NonexistingUser:
                    mes = "This user does not exist.";
                    RegisterUser();
                    break;

                case LoginError.InvalidCredentials:
                    mes = "Invalid credentials.";
                    break;

                case LoginError.ServerFull:
                    mes = "The server is full.";
                    break;

                case LoginError.AuthenticationRequired:
                    mes = "Authentication is required.";
                    break;

                case LoginError.UserAlreadyLoggedIn:
                    mes = "This user is already logged in.";
                    break;
            }

        });

    }
}
