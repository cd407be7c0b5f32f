/*
 * Drives the menu and in-game overlay of a Unity scene. It toggles panels and HUDs, shows the coin
 * total from Preferences, starts Facebook and Google Play Games sign-in, and sets player counts
 * and profile pictures in the selection panels. Awake chooses the starting layout from Preferences
 * flags and from two static flags, GameManager.Restart and MainMenuRestart, which keep their
 * values across a scene reload. QuitGameYes sets MainMenuRestart before it reloads scene 0, so the
 * next Awake opens the main menu. Most other public methods flip panel visibility or play Animator
 * states on UISystem or TopHudGP.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System.Collections;
using Facebook.Unity;
using System.Collections.Generic;
using System.Linq;
using GooglePlayGames;
using UnityEngine.SocialPlatforms;
using UnityEngine.Advertisements;


public class MenuManager : MonoBehaviour
{
    public int counter;

    public GameObject LoginPanel, ProfilePanel, playerselectionpanel, UserVScompPanel, MainMenuPanel,
        GoToMenuPanel, GamePlayPanel, QuitGamePanel, GameOverPanel, TopHud, FBLogin_btn, TopHudGP, NocoinsOverlay;
    public Text HUDCoins, HUDGPCoins;

    public GameObject UISystem;
    /// <summary>
    /// Set in Awake, so other scripts can reach this object only after it has woken.
    /// </summary>
    public static MenuManager instance;
    public GameObject Selection_Panel_vertical_group, Selection_Panel_vertical_group2,
        Selection_Panel_Horizontal_group, Selection_Panel_Horizontal_group2;
    /// <summary>
    /// Static, so it keeps its value across SceneManager.LoadScene and Awake can read it after the
    /// reload.
    /// </summary>
    public static bool MainMenuRestart = false;
    /// <summary>
    /// Chooses which player's picture set ondpclick writes to; onprofilecontinue sets it, and it
    /// starts at 1.
    /// </summary>
    public static int profileoneditno = 1;
    public Image profileDp;
    public Image[] player1Dps, player2Dps, player3Dps, player4Dps;
    public Sprite commonpic;


    /// <summary>
    /// Escape inside gameplay opens the go-to-menu panel and hides the gameplay HUD; anywhere else
    /// it opens the quit confirmation.
    /// </summary>
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            if (GamePlayPanel.activeInHierarchy)
            {
                GoToMenuPanel.SetActive(true);
                TopHudGP.SetActive(false);
            }
            else
            {
                QuitGamePanel.SetActive(true);
            }
        }
    }

    /// <summary>
    /// Both HUD labels show the same Preferences.Coins value.
    /// </summary>
    public void updatecoinstext()
    {
        HUDCoins.text = Preferences.Coins.ToString();
        HUDGPCoins.text = Preferences.Coins.ToString();
    }
    public void CloseBtn()
    {
        UISystem.GetComponent<Animator>().Play("SpinBtnAnim2", 0);
    }

    /// <summary>
    /// The order matters: the Preferences flags may hide LoginPanel first, and the TopHud choice
    /// below then reads LoginPanel's state.
    /// </summary>
    void Awake()
    {
        UISystem.GetComponent<Animator>().Play("SpinBtnAnim2", 0);
        
        // The Facebook button shows unless the SDK is both initialized and logged in.
        if (!FB.IsLoggedIn || !FB.IsInitialized)
        {
            
            FBLogin_btn.SetActive(true);
        }


        instance = this;
        updatecoinstext();
        if (Preferences.FBFirstVisit)
        {
            LoginPanel.SetActive(false);
            MainMenuPanel.SetActive(true);
        }

        if (Preferences.FirstVisit)
        {
            LoginPanel.SetActive(false);
            MainMenuPanel.SetActive(true);
        }

        // MainMenuRestart takes precedence over GameManager.Restart. With neither flag set, the
        // menu layout is kept and the gameplay panel is hidden.
        if (!GameManager.Restart || MainMenuRestart)
        {
            // Hides the menu HUD while the login panel is still showing.
            if (LoginPanel.activeInHierarchy)
            {
                TopHud.SetActive(false);
            }
            else
            {
                TopHud.SetActive(true);
            }

            TopHudGP.SetActive(false);
            if (MainMenuRestart)
            {
                LoginPanel.SetActive(false);
                TopHud.SetActive(true);
                MainMenuPanel.SetActive(true);
            }

            GamePlayPanel.SetActive(false);
        }
        else if (GameManager.Restart)
        {
            // A restart without MainMenuRestart opens straight into gameplay with the gameplay
            // HUD.
            LoginPanel.SetActive(false);
            TopHud.SetActive(false);
            TopHudGP.SetActive(true);
            GamePlayPanel.SetActive(true);
        }

        // Activate makes Play Games the Social.Active platform, which LogIn and showleaderboard
        // depend on.
        PlayGamesPlatform.DebugLogEnabled = true;
        PlayGamesPlatform.Activate();

        LogIn();
    }

    /// <summary>
    /// Runs the Facebook login only when Preferences.FBFirstVisit is set. The Play Games
    /// authentication result is only logged.
    /// </summary>
    public void LogIn()
    {
        Debug.Log("FBLOGINFAIL");
        if (Preferences.FBFirstVisit)
        {
            Debug.Log("FBLOGIN");
            FBLogin.instance.HandleFBLogin();
        }


        Social.localUser.Authenticate((bool success) =>
        {
            if (success)
            {
                Debug.Log("Login Sucess");
            }
            else
            {
                Debug.Log("Login failed");
            }
        });
    }

    /// <summary>
    /// Spinning needs 250 coins or more: 249 plays NoCoins and shows the overlay, while 250 plays
    /// SpinSlide.
    /// </summary>
    public void HandleSpinBtn()
    {
        if (Preferences.Coins <= 249)
        {
            UISystem.GetComponent<Animator>().Play("NoCoins", 0);
            NocoinsOverlay.SetActive(true);
        }
        else
        {
            UISystem.GetComponent<Animator>().Play("SpinSlide", 0);
            NocoinsOverlay.SetActive(false);
        }
    }

    IEnumerator SpinPanelAnims()
    {
        UISystem.GetComponent<Animator>().Play("MenuBtnAnim", 0);
        yield return 0;
    }

    public void HandleMenuBtn()
    {
        UISystem.GetComponent<Animator>().Play("MenuSlide", 0);
    }

    IEnumerator MenuPanelAnims()
    {
        UISystem.GetComponent<Animator>().Play("SpinBtnAnim", 0);
        yield return 0;
    }

    /// <summary>
    /// From gameplay or the go-to-menu panel, it reloads scene 0 with MainMenuRestart set so that
    /// Awake opens the main menu; anywhere else it quits the application.
    /// </summary>
    public void QuitGameYes()
    {
        if (GoToMenuPanel.activeInHierarchy || GamePlayPanel.activeInHierarchy)
        {
            MainMenuRestart = true;
            SceneManager.LoadScene(0);
        }
        else
        {
            QuitGamePanel.SetActive(false);
            Application.Quit();
        }

    }

    /// <summary>
    /// Dismissing the go-to-menu panel brings back the gameplay HUD; otherwise it closes the quit
    /// panel.
    /// </summary>
    public void QuitGameNo()
    {
        if (GoToMenuPanel.activeInHierarchy)
        {
            TopHudGP.SetActive(true);
            GoToMenuPanel.SetActive(false);
        }
        else
        {
            QuitGamePanel.SetActive(false);
        }
    }

    /// <summary>
    /// Outside gameplay, both branches open ProfilePanel and hide the main menu and its HUD; they
    /// differ only in whether FBLogin_btn is shown, which happens when Facebook is not signed in.
    /// </summary>
    public void ProfilePanelOpen(int n)
    {
        if (FB.IsLoggedIn && FB.IsInitialized)
        {
            FBLogin_btn.SetActive(false);
            if (!GamePlayPanel.activeInHierarchy)
            {
                if (FB.IsLoggedIn && FB.IsInitialized)
                {
                    ProfilePanel.SetActive(true);
                }
                else
                {
                    ProfilePanel.SetActive(true);
                }
                MainMenuPanel.SetActive(false);
                TopHud.SetActive(false);
            }
        }
        else
        {
            FBLogin_btn.SetActive(true);
            if (!GamePlayPanel.activeInHierarchy)
            {
                if (FB.IsLoggedIn && FB.IsInitialized)
                {
                    ProfilePanel.SetActive(true);
                }
                else
                {
                    ProfilePanel.SetActive(true);
                }
                MainMenuPanel.SetActive(false);
                TopHud.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Sets FirstVisit so the next Awake skips the login panel, and adds 500 coins on every call.
    /// Only HUDCoins is refreshed here.
    /// </summary>
    public void handleGuestLoginbtn()
    {
        Preferences.FirstVisit = true;
        Preferences.Coins += 500;
        HUDCoins.text = Preferences.Coins.ToString();
    }

    /// <summary>
    /// Switches to the main-menu layout with the menu HUD.
    /// </summary>
    public void handleFBLogin()
    {
        TopHud.SetActive(true);
        TopHudGP.SetActive(false);
        LoginPanel.SetActive(false);
        MainMenuPanel.SetActive(true);
        ProfilePanel.SetActive(false);
    }

    /// <summary>
    /// Goes back to whichever layout is underneath, gameplay or main menu, with its matching HUD.
    /// </summary>
    public void SettingsCloseBtn()
    {
        if (GamePlayPanel.activeInHierarchy)
        {
            MainMenuPanel.SetActive(false);
            TopHudGP.SetActive(true);
            TopHud.SetActive(false);
        }
        else
        {
            MainMenuPanel.SetActive(true);
            TopHudGP.SetActive(false);
            TopHud.SetActive(true);
        }
    }


    /// <summary>
    /// Acts only while the player selection panel is open. A count of 2 shows vertical slots 0 and
    /// 2, 3 shows slots 0 to 2, 4 shows all four, and other values leave the slots as they are. In
    /// the horizontal group, child 1 is enabled in each child whose name contains the count digit.
    /// </summary>
    public void HandleNoOfPlayers(int noOfPlayers)
    {
        if (playerselectionpanel.activeInHierarchy)
        {
            if (noOfPlayers == 2)
            {
                Selection_Panel_vertical_group.transform.GetChild(0).gameObject.SetActive(true);
                Selection_Panel_vertical_group.transform.GetChild(1).gameObject.SetActive(false);
                Selection_Panel_vertical_group.transform.GetChild(2).gameObject.SetActive(true);
                Selection_Panel_vertical_group.transform.GetChild(3).gameObject.SetActive(false);
            }
            else if (noOfPlayers == 3)
            {
                Selection_Panel_vertical_group.transform.GetChild(0).gameObject.SetActive(true);
                Selection_Panel_vertical_group.transform.GetChild(1).gameObject.SetActive(true);
                Selection_Panel_vertical_group.transform.GetChild(2).gameObject.SetActive(true);
                Selection_Panel_vertical_group.transform.GetChild(3).gameObject.SetActive(false);
            }
            else if (noOfPlayers == 4)
            {
                Selection_Panel_vertical_group.transform.GetChild(0).gameObject.SetActive(true);
                Selection_Panel_vertical_group.transform.GetChild(1).gameObject.SetActive(true);
                Selection_Panel_vertical_group.transform.GetChild(2).gameObject.SetActive(true);
                Selection_Panel_vertical_group.transform.GetChild(3).gameObject.SetActive(true);
            }
            for (int i = 0; i < Selection_Panel_Horizontal_group.transform.childCount; i++)
            {
                if (Selection_Panel_Horizontal_group.transform.GetChild(i).name.Contains(noOfPlayers.ToString()))
                {
                    Selection_Panel_Horizontal_group.transform.GetChild(i).transform.GetChild(1).gameObject.SetActive(true);
                }
                else
                {
                    Selection_Panel_Horizontal_group.transform.GetChild(i).transform.GetChild(1).gameObject.SetActive(false);
                }
            }
        }
    }

    /// <summary>
    /// Acts only while UserVScompPanel is open. It shows the first noOfPlayers children of the
    /// vertical group (2 shows children 0 and 1) and marks the horizontal children by name, as
    /// HandleNoOfPlayers does.
    /// </summary>
    public void HandleNoOfComp(int noOfPlayers)
    {
        if (UserVScompPanel.activeInHierarchy)
        {
            for (int i = 0; i < Selection_Panel_vertical_group2.transform.childCount; i++)
            {
                if (i < noOfPlayers)
                {
                    Selection_Panel_vertical_group2.transform.GetChild(i).gameObject.SetActive(true);
                }
                else
                {
                    Selection_Panel_vertical_group2.transform.GetChild(i).gameObject.SetActive(false);
                }
            }
            for (int i = 0; i < Selection_Panel_Horizontal_group2.transform.childCount; i++)
            {
                if (Selection_Panel_Horizontal_group2.transform.GetChild(i).name.Contains(noOfPlayers.ToString()))
                {
                    Selection_Panel_Horizontal_group2.transform.GetChild(i).transform.GetChild(1).gameObject.SetActive(true);
                }
                else
                {
                    Selection_Panel_Horizontal_group2.transform.GetChild(i).transform.GetChild(1).gameObject.SetActive(false);
                }
            }
        }
    }

    public void LinkUrl()
    {
        Application.OpenURL("https://play.google.com/store/search?q=examplepublisher&hl=en");
    }

    /// <summary>
    /// Plays the drop-down animation on the gameplay HUD.
    /// </summary>
    public void HandleTopDownBtn()
    {
        TopHudGP.GetComponent<Animator>().Play("DropDownHUD", 0);
    }

    /// <summary>
    /// Opens the Play Games leaderboard only for an authenticated user. The cast relies on
    /// PlayGamesPlatform.Activate from Awake.
    /// </summary>
    public void showleaderboard()
    {
        if(Social.localUser.authenticated)
        {
            (Social.Active as PlayGamesPlatform).ShowLeaderboardUI("LEADERBOARD_ID_PLACEHOLDER");
        }
        else
        {
            
        }
    }

    /// <summary>
    /// Resets the preview to commonpic, then shows the first image of player n's set and remembers
    /// n for ondpclick; an n outside 1 to 4 leaves commonpic.
    /// </summary>
    public void onprofilecontinue(int n)
    {
        profileDp.sprite = commonpic;
        profileoneditno = n;
        if (n==1)
        {
            profileDp.sprite = player1Dps[0].sprite;
        }
        else if(n==2)
        {
            profileDp.sprite = player2Dps[0].sprite;            
        }
        else if(n==3)
        {
            profileDp.sprite = player3Dps[0].sprite;
        }
        else if(n==4)
        {
            profileDp.sprite = player4Dps[0].sprite;
        }
    }

    /// <summary>
    /// Copies the current profileDp sprite into every image of the player chosen by
    /// onprofilecontinue; the default is player 1.
    /// </summary>
    public void ondpclick()
    {
        if(profileoneditno==1)
        {
            for(int i = 0; i < player1Dps.Length; i++)
            {
                player1Dps[i].sprite = profileDp.sprite;
            }
        }
        else if (profileoneditno == 2)
        {
            for (int i = 0; i < player2Dps.Length; i++)
            {
                player2Dps[i].sprite = profileDp.sprite;
            }
        }
        else if (profileoneditno == 3)
        {
            for (int i = 0; i < player3Dps.Length; i++)
            {
                player3Dps[i].sprite = profileDp.sprite;
            }
        }
        else if (profileoneditno == 4)
        {
            for (int i = 0; i < player4Dps.Length; i++)
            {
                player4Dps[i].sprite = profileDp.sprite;
            }
        }
    }
}
