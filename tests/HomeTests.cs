/*
 * Tests that drive the whole game through Scene. Build starts the app, either fresh or on the
 * saved data, with optional environment entries. Run carries out scripted steps such as tap, wait,
 * key, net and show, and returns text. On reports whether a named object is currently shown. Most
 * tests start through BuildQuiet, which saves the flags for the startup prompts before the real
 * start, so the home screen is what the test sees first. Each test then taps handlers by name and
 * checks canvases, screen-mode numbers, preferences and the application log.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;
using static Scene;

/// <summary>The home screen, the hub's screen rules, the saved state and the debug screen.</summary>
public class HomeTests
{
    /// <summary>A start past the first, with today's startup alert already shown.</summary>
    static void BuildQuiet(params string[] env) => BuildQuiet(false, env);

    /// <summary>
    /// Between the two builds, today's startup alert and the first-open sign-in are saved as
    /// already done, so the second start reads them. The day is whole seconds divided by 86400, so
    /// 172800 s is day 2. The second build always keeps data, so that it sees what was just
    /// written.
    /// </summary>
    static void BuildQuiet(bool keepData, params string[] env)
    {
        Scene.Build(keepData, env);
        CALVILIO_Preference.getInstance()._Set<int>("StartupAlertDay", (int)(CALVILIO_GameView.currentTimeSecs() / 86400));
        CALVILIO_Preference.getInstance()._Set<int>(CALVILIO_Constants.playerPref_GSignInOnGameFirstOpen, 1);
        Scene.Build(true, env);
    }

    [Fact]
    public void HomeOpensWithSavedCounters()
    {
        // The counts are written after a plain build and read by BuildQuiet(true), which keeps
        // them; LifeCount shows the full five lives.
        Scene.Build();
        CALVILIO_Preference.getInstance()._Set(CALVILIO_Constants.playerPref_TotCoins, 1234);
        CALVILIO_Preference.getInstance()._Set(CALVILIO_Constants.playerPref_TotKeyCount, 56);
        BuildQuiet(true);
        string home = Scene.Run("show HomeScreenCanvas");
        Assert.Contains("HS_CoinCount \"1234\"", home);
        Assert.Contains("HS_KeyCount \"56\"", home);
        Assert.Contains("LifeCount \"5\"", home);
        Assert.Contains("Missions \"Missions\"", home);
    }

    [Theory]
    [InlineData("HS_SettingsBtn", "SettingsCanvas")]
    [InlineData("HS_ShopBtn", "ShopScreenCanvas")]
    [InlineData("HS_KeyAdd", "ShopScreenCanvas")]
    [InlineData("HS_CoinAdd", "ShopScreenCanvas")]
    [InlineData("HS_FreeLives", "ShopScreenCanvas")]
    [InlineData("HS_AddLife", "NoMoreLivesCanvas")]
    [InlineData("HS_AllShare", "AllShareAlert")]
    [InlineData("HS_MenuBtn", "MenuScreenCanvas")]
    [InlineData("HS_LuckyWheel", "LuckyWheelCanvas")]
    public void HomeButtonOpensItsScreen(string handler, string canvas)
    {
        BuildQuiet();
        // Each handler is tapped by name and must give an empty result; after one second its
        // canvas must be showing.
        Assert.Equal("", Scene.Run("tap HomeScreenCanvas/Btn HomeScreenManager." + handler, "wait 1"));
        Assert.True(On(canvas));
    }

    [Fact]
    public void MoreGamesOpensTheWebViewOnlineAndTheAlertOffline()
    {
        BuildQuiet();
        Scene.Run("tap HomeScreenCanvas/MoreGames HomeScreenManager.HS_MoreGames", "wait 1");
        Assert.True(On("MoreGamesCanvas"));
        // Online, the tap opens the web view on the more-games page, which the WebView stub
        // records in ShownUrls.
        Assert.Contains(WebViewSdk.WebView.ShownUrls, u => u.Contains("/mobileads/moregames/an/an_moregames_v2.php"));
        Scene.Run("key escape");
        Assert.False(On("MoreGamesCanvas"));

        // With the network off, the same tap gives the no-connection alert instead of the web
        // view.
        Scene.Run("net off", "tap HomeScreenCanvas/MoreGames HomeScreenManager.HS_MoreGames");
        Assert.True(On("NoInternetConnectionAlert"));
        Scene.Run("key escape");
        Assert.False(On("NoInternetConnectionAlert"));
    }

    [Fact]
    public void AchievementsAndLeaderboardSignInThenShow()
    {
        BuildQuiet();
        // Counts the entries already in Social.ShownUI, so only the UIs shown by these two taps
        // are compared, in tap order.
        int nShown = Social.ShownUI.Count;
        Scene.Run("tap HomeScreenCanvas/Achievement HomeScreenManager.HS_Achievement", "wait 1",
            "tap HomeScreenCanvas/GLB HomeScreenManager.HS_GoogleLeaderBoard", "wait 1");
        Assert.Equal(new[] { "achievements", "leaderboard" }, Social.ShownUI.Skip(nShown));
    }

    [Fact]
    public void DailyChallengesAreLockedUntilTenMissions()
    {
        BuildQuiet();
        // With no missions done, the tap shows the unlock toast and opens nothing. The toast is
        // gone after 3.5 seconds.
        Scene.Run("tap HomeScreenCanvas/DailyChallengeBtn HomeScreenManager.HS_dailyCHallenge");
        Assert.Contains("UnlockToast \"" + CALVILIO_Constants.Complete10Mission + "\"", Scene.Run("show HomeScreenCanvas"));
        Scene.Run("wait 3.5");
        Assert.False(On("HomeScreenCanvas/UnlockToast"));

        // Ten levels with three stars each meet the ten-mission rule, so the next tap opens the
        // daily challenges, which is screen mode 22.
        for (int i = 0; i < 10; i++)
            CALVILIO_GameView.pMapObj.insertLevelStarData(i, 3);
        Scene.Run("tap HomeScreenCanvas/DailyChallengeBtn HomeScreenManager.HS_dailyCHallenge", "wait 1");
        Assert.True(On("DailyChallengeScreenCanvas"));
        Assert.Equal(22, CALVILIO_GameView.nScreenMode);
    }

    [Fact]
    public void MissionsAskForANicknameFirstThenOpenTheMap()
    {
        BuildQuiet();
        Scene.Run("tap HomeScreenCanvas/Missions HomeScreenManager.HS_Missions");
        Assert.True(On("EditNickNameCanvas"));
        // The nickname dialog is closed and allowed to settle before the name is saved; with a
        // name, Missions goes to the map, which is mode 9.
        Scene.Run("key escape", "wait 2");
        PlayerPrefs.SetString(CALVILIO_GameView.kGetNickName, "Ann");
        Scene.Run("tap HomeScreenCanvas/Missions HomeScreenManager.HS_Missions", "wait 1");
        Assert.True(On("MapScreenCanvas"));
        Assert.False(On("HomeScreenCanvas"));
        Assert.Equal(9, CALVILIO_GameView.nScreenMode);
    }

    [Fact]
    public void ChaseIsLockedThenFreeThenNeedsALife()
    {
        BuildQuiet();
        Scene.Run("tap HomeScreenCanvas/ChaseBtn HomeScreenManager.HS_ChaseBtn");
        Assert.Contains("UnlockToast \"" + CALVILIO_Constants.Complete5Levels + "\"", Scene.Run("show HomeScreenCanvas"));

        // Once nTutorial is 1 the first chase is free: the tap starts play, with mode 1, one
        // attempt counted and game mode 0, and no life is checked.
        CALVILIO_GameView.pHero.nTutorial = 1;
        Scene.Run("tap HomeScreenCanvas/ChaseBtn HomeScreenManager.HS_ChaseBtn");
        Assert.Equal(1, CALVILIO_GameView.nScreenMode);
        Assert.Equal(1, CALVILIO_GameView.pHero.nChaseTotAttemps);
        Assert.Equal(0, CALVILIO_GameView.pHero.nGameMode);

        CALVILIO_GameView.homeScreenButtonEvents();
        // Five attempts and five lives removed from the starting five leave none, so the tap opens
        // the lives screen and the mode stays at 0 for home.
        CALVILIO_GameView.pHero.nChaseTotAttemps = 5;
        CALVILIO_GameView.pHero.pCalviLio_LifeCalc.decreaseLifeCount(5);
        Scene.Run("tap HomeScreenCanvas/ChaseBtn HomeScreenManager.HS_ChaseBtn", "wait 1");
        Assert.True(On("NoMoreLivesCanvas"));
        Assert.Equal(0, CALVILIO_GameView.nScreenMode);
    }

    [Fact]
    public void ChaseUnlockedAlertShowsOnce()
    {
        BuildQuiet();
        CALVILIO_GameView.pHero.nTutorial = 1;
        // The alert is checked after going to the menu and back home. Once it is closed, a new
        // start must not show it again.
        Scene.Run("tap HomeScreenCanvas/MenuBtn HomeScreenManager.HS_MenuBtn", "wait 1", "key escape", "wait 1");
        Assert.True(On("HomeScreenCanvas/ChaseUnlockedAlert"));
        Scene.Run("tap HomeScreenCanvas/ChaseUnlockedAlert/Close HomeScreenManager.HS_ChaseUnlockedClose");
        Assert.False(On("HomeScreenCanvas/ChaseUnlockedAlert"));
        BuildQuiet();
        Assert.False(On("HomeScreenCanvas/ChaseUnlockedAlert"));
    }

    [Fact]
    public void BackKeyOpensTheExitDialogOrBackgroundsTheApp()
    {
        BuildQuiet();
        Scene.Run("key escape");
        Assert.True(On("HomeScreenCanvas/ExitAlert"));
        Scene.Run("wait 1", "key escape", "wait 1.5");
        Assert.False(On("HomeScreenCanvas/ExitAlert"));

        // Scene.Folder writes rc.txt into a folder. Pointing REMOTE_CONFIG_FILE at it with
        // back_method=0 makes the back key send the app to the background, which the log records,
        // instead of opening the exit dialog.
        string dir = Scene.Folder(("rc.txt", "back_method=0"));
        BuildQuiet("REMOTE_CONFIG_FILE=" + Path.Combine(dir, "rc.txt"));
        Scene.Run("key escape");
        Assert.False(On("HomeScreenCanvas/ExitAlert"));
        Assert.Contains(Application.Log, l => l.Contains("moveTaskToBack"));
    }

    [Theory]
    [InlineData("9.0.0", true)]
    [InlineData("0.9.9", false)]
    public void UpdateAlertShowsWhenTheServerVersionIsNewer(string version, bool shown)
    {
        string dir = Scene.Folder(("apps/unity/unity_gamever.php", version));
        BuildQuiet("GAME_SERVER_URL=file://" + dir);
        Assert.Equal(shown, On("HomeScreenCanvas/UpdateAlert"));
        if (!shown) return;
        Scene.Run("tap HomeScreenCanvas/UpdateAlert/UpdateBg/OkBtn HomeScreenManager.HS_Update");
        Assert.Contains("[Application] OpenURL market://details?id=com.example.streetchaser", Application.Log);
        Scene.Run("key escape", "wait 1.5");
        Assert.False(On("HomeScreenCanvas/UpdateAlert"));
    }

    [Fact]
    public void StartupAlertComesOncePerDay()
    {
        // Unlike BuildQuiet, only the sign-in flag is saved, so the first restart shows the daily
        // alert. A second restart on the same day must not show it.
        Scene.Build();
        CALVILIO_Preference.getInstance()._Set<int>(CALVILIO_Constants.playerPref_GSignInOnGameFirstOpen, 1);
        Scene.Build(true);
        Assert.True(On("StartupAlertCanvas"));
        Scene.Build(true);
        Assert.False(On("StartupAlertCanvas"));
    }

    [Fact]
    public void HandHintAppearsAfterFiveIdleSeconds()
    {
        BuildQuiet();
        // The hint is not there after 4 idle seconds and is there by 6, so it appears between
        // those times.
        Scene.Run("wait 4");
        Assert.False(On("HomeScreenCanvas/HandTapAnimationMission"));
        Scene.Run("wait 2");
        Assert.True(On("HomeScreenCanvas/HandTapAnimationMission"));
    }

    [Fact]
    public void DailyHandHintOnceTenMissionsAreDone_UntilDailyOpens()
    {
        Scene.Build();
        CALVILIO_Preference pPref = CALVILIO_Preference.getInstance();
        // Saves four flags and nine missions with two stars each, one short of the ten that the
        // daily hint waits for.
        foreach (string k in new[] { "MissionNewBadge", "ChaseNewBadge", "LuckyWheelHandAnim", "TutorialDone" }) pPref._Set<int>(k, 1);
        for (int i = 0; i < 9; i++) pPref._Set<int>(CALVILIO_Constants.playerPref_LevelStar + i, 2);
        BuildQuiet(true);
        Scene.Run("wait 6");
        Assert.False(On("HomeScreenCanvas/HandTapAnimationDailyChal"));
        CALVILIO_GameView.pMapObj.insertLevelStarData(9, 2);   // the tenth mission done in this session
        // The hint needs a return to home after the tenth mission. Here the chase is started,
        // paused with the back key and quit, followed by 6 idle seconds.
        Scene.Run("tap HomeScreenCanvas/ChaseBtn HomeScreenManager.HS_ChaseBtn", "wait 1", "key escape", "wait 1",
            "tap PauseAlertCanvas/ParentObj/PauseBg/QuitBtn PauseAlertScript.Quit", "wait 6");
        Assert.True(On("HomeScreenCanvas/HandTapAnimationDailyChal"));
        CALVILIO_GameView.bDailyChallenge_HandAnimEnabled = false;   // as in a fresh process
        BuildQuiet(true);
        Scene.Run("wait 6");
        Assert.True(On("HomeScreenCanvas/HandTapAnimationDailyChal"));
        // Opening the daily challenges once stops the hint for good, and the saved
        // DailyChallenge_HandAnim flag becomes 1.
        Scene.Run("tap HomeScreenCanvas/DailyChallengeBtn HomeScreenManager.HS_dailyCHallenge", "wait 1", "key escape", "wait 6");
        Assert.False(On("HomeScreenCanvas/HandTapAnimationDailyChal"));
        Assert.Equal(1, PlayerPrefs.GetInt(CALVILIO_Constants.playerPref_DailyChallenge_HandAnim));
    }

    [Fact]
    public void PopupsHideTheHomeButtonsAndGiveThemBack()
    {
        BuildQuiet();
        // While the lives popup is open the Missions button is hidden, and closing the popup
        // brings it back.
        Scene.Run("tap HomeScreenCanvas/LifeBtn HomeScreenManager.HS_AddLife", "wait 1");
        Assert.False(On("HomeScreenCanvas/Missions"));
        Scene.Run("key escape", "wait 2");
        Assert.False(On("NoMoreLivesCanvas"));
        Assert.True(On("HomeScreenCanvas/Missions"));
    }

    [Fact]
    public void ShopBackReturnsThroughTheScreenHistory()
    {
        BuildQuiet();
        PlayerPrefs.SetString(CALVILIO_GameView.kGetNickName, "Ann");
        Scene.Run("tap HomeScreenCanvas/Missions HomeScreenManager.HS_Missions", "wait 1",
            "tap MapScreenCanvas/CoinBtn MapScreenManager.HS_CoinAdd", "wait 1");
        // The history holds home (0), then the map (9), then the shop (6). The shop's back button
        // returns to the previous mode, 9.
        Assert.Equal(new[] { 0, 9, 6 }, new[] { CALVILIO_GameView.nBeforePrevScreenMode, CALVILIO_GameView.nPrevScreenMode, CALVILIO_GameView.nScreenMode });
        Scene.Run("tap ShopScreenCanvas/Back ShopScreenManager.ShopBackBtnEvent", "wait 1");
        Assert.Equal(9, CALVILIO_GameView.nScreenMode);
        Assert.True(On("MapScreenCanvas"));
        Assert.False(On("ShopScreenCanvas"));
    }

    [Fact]
    public void SavedStateSurvivesARestartAndLivesRefillOnTheClock()
    {
        BuildQuiet();
        CALVILIO_Preference pref = CALVILIO_Preference.getInstance();
        pref._Set<string>("k", "text");
        pref._Set<float>(CALVILIO_Constants.playerPref_MoregamesLastShow, 2.5f);
        // Five lives minus three leaves 2. The last refill is dated one refill period plus 5 s
        // ago, so the restart adds one life, giving 3. About REFILL_TIME − 5 s then remain, within
        // the asserted range, which leaves room for time passing during the test.
        CALVILIO_GameView.pHero.pCalviLio_LifeCalc.decreaseLifeCount(3);
        pref._Set<int>(CALVILIO_Constants.playerPref_LastLifeAddedTime,
            (int)(CALVILIO_GameView.currentTimeSecs() - CALVILIO_Constants.LIFE_REFILL_TIME - 5));
        Scene.Build(true);
        Assert.Equal("text", CALVILIO_Preference.getInstance()._Get<string>("k"));
        Assert.Equal(2.5f, CALVILIO_Preference.getInstance()._Get<float>(CALVILIO_Constants.playerPref_MoregamesLastShow));
        Assert.Equal(3, CALVILIO_GameView.pHero.pCalviLio_LifeCalc.getCurrentLifeCount());
        float fNext = CALVILIO_GameView.pHero.pCalviLio_LifeCalc.getRemainingTimeFrLifeAdding();
        Assert.InRange(fNext, CALVILIO_Constants.LIFE_REFILL_TIME - 10, CALVILIO_Constants.LIFE_REFILL_TIME - 1);
    }

    [Fact]
    public void TestingScreenShowsFpsAndClearDataWipesProgress()
    {
        BuildQuiet();
        // The debug screen shows 30 FPS. ClearData quits the app, as the log shows, and after a
        // restart the 900 saved coins are back to 0.
        Assert.Contains("FpsText \"FPS: 30\"", Scene.Run("show TestingCanvas"));
        CALVILIO_Preference.getInstance()._Set(CALVILIO_Constants.playerPref_TotCoins, 900);
        Scene.Run("tap TestingCanvas/ClearData TestingScript.ClearData");
        Assert.Contains("[Application] Quit", Application.Log);
        Scene.Build(true);
        Assert.Equal(0, CALVILIO_Constants.nTotNoOfCoins);
    }

    [Fact]
    public void CamerasFollowThePlayer()
    {
        BuildQuiet();
        GameObject player = GameObject.FindGameObjectWithTag("Player");
        // The expected (8, 10, 7) is the player's (3, 1, 7) shifted by (5, 9, 0), which the main
        // camera must reach within 0.1 s.
        player.transform.position = new Vector3(3, 1, 7);
        Scene.Run("wait 0.1");
        Assert.Equal(new Vector3(8, 10, 7), Camera.main.transform.position);
    }
}
