/*
 * On Awake it sets the static instance and initialises the Facebook SDK unless that is already
 * done. A login asks for public_profile, and only on success does it set FBFirstVisit and hand
 * over to MenuManager.handleFBLogin.
 */
using System.Collections.Generic;
using UnityEngine;
using Facebook.Unity;

public class FBLogin : MonoBehaviour
{
    public static FBLogin instance;

    void Awake()
    {
        instance = this;
        if (!FB.IsInitialized)
        {
            FB.Init();
        }
    }

    public void HandleFBLogin()
    {
        FB.LogInWithReadPermissions(new List<string>() { "public_profile" }, () =>
        {
            if (FB.IsLoggedIn)
            {
                Preferences.FBFirstVisit = true;
                MenuManager.instance.handleFBLogin();
            }
        });
    }
}
