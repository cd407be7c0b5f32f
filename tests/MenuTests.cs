/*
 * Tests the menus through the host's scene, using commands as a user would type them. Each test
 * starts on an empty PlayerPrefs file and drives panels with clicks and key presses. Panel changes
 * are read through Active, and animation changes through the Animator state. Relaunch and
 * LudoHost.Launch check which screen comes up at the next start, from what PlayerPrefs and the
 * static restart flags hold.
 */
using UnityEngine;
using Xunit;

// The menus, from the host's scene.
public class MenuTests : SceneTests
{
    private static string State(string name)
    {
        // Gives the name of the state the object's Animator was last told to play.
        return Find(name).GetComponent<Animator>().state;
    }

    private void GuestLogin()
    {
        // After the guest login handler, the panels are switched by hand: the login panel is
        // hidden, and the main menu and the top HUD are shown.
        Run("click MenuManager handleGuestLoginbtn", "click LoginPanel SetActive false", "click MainMenuPanel SetActive true", "click TopHud SetActive true");
    }

    [Fact]
    public void FirstStartShowsLoginAndAGameLeftForTheMenuOrRestartedComesBackThere()
    {
        Assert.True(Active("LoginPanel"));
        Assert.False(Active("MainMenuPanel") || Active("TopHud") || Active("GamePlayPanel"));
        // Google Play sign-in has already run at launch.
        Assert.True(Social.localUser.authenticated);

        StartVsComputer(2);
        // Quitting a game from the go-to-menu panel returns to the main menu, not to the login
        // panel.
        Run("click GoToMenuPanel SetActive true", "click MenuManager QuitGameYes");
        Assert.True(Active("MainMenuPanel") && Active("TopHud"));
        Assert.False(Active("LoginPanel") || Active("GamePlayPanel"));

        // With Restart set and MainMenuRestart cleared, the next launch opens the game screen
        // directly.
        GameManager.Restart = true;
        MenuManager.MainMenuRestart = false;
        LudoHost.Launch();
        Assert.True(Active("GamePlayPanel") && Active("TopHudGP"));
        Assert.False(Active("LoginPanel") || Active("TopHud"));
    }

    [Fact]
    public void GuestLoginAddsCoinsAndIsRememberedAtTheNextStart()
    {
        GuestLogin();
        // A guest login starts with 500 coins.
        Assert.Equal("500", Find("HUDCoins").GetComponent<UnityEngine.UI.Text>().text);
        Assert.True(Active("MainMenuPanel"));

        Relaunch();
        Assert.True(Active("MainMenuPanel") && Active("TopHud"));
        Assert.False(Active("LoginPanel"));
        // The coin count comes back from PlayerPrefs after a relaunch.
        Assert.Equal("500", Find("HUDGPCoins").GetComponent<UnityEngine.UI.Text>().text);
    }

    [Fact]
    public void FacebookLoginOpensTheMainMenuAndLogsInAgainAtTheNextStart()
    {
        Run("click FBLogin HandleFBLogin");
        Assert.True(Active("MainMenuPanel") && Active("TopHud"));
        Assert.False(Active("LoginPanel"));
        // A Facebook login sets FBFirstVisit.
        Assert.True(Preferences.FBFirstVisit);

        Relaunch();
        Assert.True(Active("MainMenuPanel"));
        // At the next start the Facebook login is remembered, so neither the login panel nor the
        // profile panel is shown.
        Assert.False(Active("LoginPanel") || Active("ProfilePanel"));
    }

    [Fact]
    public void BackKeyAsksToGoToTheMenuInAGameAndToQuitElsewhere()
    {
        StartVsComputer(2);
        // During a game, Escape opens the go-to-menu panel and hides the game's top HUD.
        Run("click TopHudGP SetActive true", "key Escape");
        Assert.True(Active("GoToMenuPanel"));
        Assert.False(Active("TopHudGP"));
        Run("click MenuManager QuitGameNo");
        Assert.False(Active("GoToMenuPanel"));
        Assert.True(Active("TopHudGP"));

        Run("key Escape", "click MenuManager QuitGameYes");
        Assert.True(Active("MainMenuPanel"));
        // Outside a game, Escape asks whether to quit the application.
        Run("key Escape");
        Assert.True(Active("QuitGamePanel"));
        Run("click MenuManager QuitGameNo");
        Assert.False(Active("QuitGamePanel"));
        Assert.False(PlayerLoop.quit);
        Run("key Escape", "click MenuManager QuitGameYes");
        // Saying yes to quitting sets PlayerLoop.quit.
        Assert.True(PlayerLoop.quit);
    }

    [Fact]
    public void SpinWheelNeedsMoreThan249CoinsAndMenusSlide()
    {
        Run("click MenuManager HandleSpinBtn");
        // With no coins yet, the spin button plays NoCoins and shows the no-coins overlay.
        Assert.Equal("NoCoins", State("UISystem"));
        Assert.True(Active("NocoinsOverlay"));

        GuestLogin();
        Run("click MenuManager HandleSpinBtn");
        // With the 500 coins from a guest login, the wheel slides in.
        Assert.Equal("SpinSlide", State("UISystem"));
        Assert.False(Active("NocoinsOverlay"));
        Run("click MenuManager CloseBtn");
        Assert.Equal("SpinBtnAnim2", State("UISystem"));
        Run("click MenuManager HandleMenuBtn", "click MenuManager HandleTopDownBtn");
        Assert.Equal("MenuSlide", State("UISystem"));
        Assert.Equal("DropDownHUD", State("TopHudGP"));
    }

    [Fact]
    public void ProfileAndSettingsPanels()
    {
        GuestLogin();
        Run("click MenuManager ProfilePanelOpen 1");
        Assert.True(Active("ProfilePanel"));
        Assert.False(Active("MainMenuPanel") || Active("TopHud"));
        // Closing settings outside a game brings back the main menu and the top HUD.
        Run("click ProfilePanel SetActive false", "click MenuManager SettingsCloseBtn");
        Assert.True(Active("MainMenuPanel") && Active("TopHud"));

        StartVsComputer(2);
        // Closing settings in a game brings back the game's top HUD instead.
        Run("click MainMenuPanel SetActive false", "click MenuManager SettingsCloseBtn");
        Assert.True(Active("TopHudGP"));
        Assert.False(Active("MainMenuPanel") || Active("TopHud"));
    }

    [Fact]
    public void ChosenPictureGoesOnAllOfThatPlayersImages()
    {
        Run("click MenuManager onprofilecontinue 3");
        // Opening the profile for player 3 shows that player's current picture.
        Assert.Equal("avatar3", Find("profileDp").GetComponent<UnityEngine.UI.Image>().sprite.name);
        Run("click profileDp sprite avatar1", "click MenuManager ondpclick");
        Assert.Equal("avatar1", Find("ProfilePic3").GetComponent<UnityEngine.UI.Image>().sprite.name);
        Assert.Equal("avatar1", Find("BoardPic3").GetComponent<UnityEngine.UI.Image>().sprite.name);
        // The new picture goes only to player 3's images; player 2's stays the same.
        Assert.Equal("avatar2", Find("BoardPic2").GetComponent<UnityEngine.UI.Image>().sprite.name);
    }

    [Fact]
    public void LeaderboardIsShownOnceSignedIn()
    {
        Run("click MenuManager showleaderboard");
        // Showing the leaderboard works without any login step, since sign-in happens at launch.
        Assert.Contains("Leaderboard LEADERBOARD_ID_PLACEHOLDER", Printed.ToString());
    }

    [Fact]
    public void MoreGamesOpensTheStorePage()
    {
        // The link is opened through the host, which prints the address it was given.
        Run("click MenuManager LinkUrl");
        Assert.Contains("Opened URL: https://play.google.com/store/search?q=examplepublisher&hl=en", Printed.ToString());
    }
}
