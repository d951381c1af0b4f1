// Stand-in for the sign-in service wrapper: a script on the client's first-scene object. It signs
// in at once and answers the player's --user setting as the player's id and name.
using System;
using UnityEngine;

public class GooglePlayServices : MonoBehaviour
{
    public static GooglePlayServices instance;
    public string user;

    void Awake()
    {
        instance = this;
    }

    public void Initialize(Action<bool> onInitialized)
    {
        onInitialized(true);
    }

    public void LogIn(Action<bool> onLoggedIn)
    {
        onLoggedIn(true);
    }

    public string GetUsername()
    {
        return user;
    }

    public object GetId()
    {
        return user;
    }
}
