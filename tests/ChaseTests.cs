/*
 * Tests the chase mode end to end through the scene host, from starting a run on the home screen
 * to the result screen's score, coins, robber faces, leaderboard tabs, alerts and back-key
 * handling. Each test first writes a saved-preferences file and environment settings through
 * Build, then drives the scene with host command strings ("tap", "wait", "key", "net", "show") via
 * Scene.Run and checks scene objects, static game state and PlayerPrefs. Static fields on
 * CALVILIO_GameView outlive a scene, so Build resets the one the result screen leaves set before
 * rebuilding.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Scene;

/// <summary>Chase runs and the chase result screen (ChaseEndManager, ChaseTapToContinue, AiFacesAnim), through the host.</summary>
public class ChaseTests
{
    /// <summary>
    /// Host commands are "tap &lt;object path&gt; &lt;handler&gt;"; LevelUp presses the testing
    /// canvas button, and the tests use it to end a running chase with the robber caught.
    /// </summary>
    const string Chase = "tap HomeScreenCanvas/ChaseBtn HomeScreenManager.HS_ChaseBtn", LevelUp = "tap TestingCanvas/LevelUp TestingScript.LevelUp";
    const string Continue = "tap ChaseTapToContinueCanvas ChaseTapToContinue.HS_TapToContinue";
    /// <summary>
    /// Account file for the connect test: the player scores 500, friend Ann 9000 and friend Bob
    /// 100, so the friends board in that test has Ann first and the player second.
    /// </summary>
    const string Fb = "{\"player\":{\"id\":\"p1\",\"name\":\"Pat\",\"chaseScore\":500},\"permissions\":[\"user_friends\"],"
        + "\"friends\":[{\"id\":\"f1\",\"name\":\"Ann\",\"chaseScore\":9000},{\"id\":\"f2\",\"name\":\"Bob\",\"chaseScore\":100}]}";

    /// <summary>The scene on saved state: the tutorial done, plus "Key=int" preferences; settings as Scene.Build.</summary>
    static void Build(string[] prefs, params string[] env)
    {
        // Whole seconds between a fixed UTC epoch and now, stored as LastLifeAddedTime so the
        // saved life timer starts at the present moment.
        int nNow = (int)(DateTime.UtcNow - new DateTime(2020, 1, 1, 0, 0, 0, DateTimeKind.Utc)).TotalSeconds;
        // Each "Key=int" pref becomes one tab-separated line, so "LifeCount=0" is written as
        // "i\tLifeCount\t0\n"; the tutorial flag and timer always come first, then the caller's
        // prefs in order.
        string strPrefs = string.Concat(new[] { "TutorialDone=1", "LastLifeAddedTime=" + nNow }.Concat(prefs).Select(p => "i\t" + p.Replace('=', '\t') + "\n"));
        // The data path must be set before Scene.Build, which loads PlayerPrefs.txt from this
        // folder.
        Environment.SetEnvironmentVariable("UNITY_DATA_PATH", Scene.Folder(("PlayerPrefs.txt", strPrefs)));
        CALVILIO_GameView.nCurBustedBadgeIdx = 0;   // as in a fresh process: the last scene may have gone with the faces up
        Scene.Build(true, env);
    }

    /// <summary>
    /// Build with prefs only and no extra environment settings.
    /// </summary>
    static void Build(params string[] prefs) => Build(prefs, new string[0]);

    static GameObject Obj(string path) => GameHost.FindPath(path, false);
    static Image Img(string path) => Obj(path).GetComponent<Image>();
    static int Pref(string key) => PlayerPrefs.GetInt(key);
    /// <summary>
    /// Serves a one-row leaderboard file (Walt, 50000) from a temporary folder and returns the
    /// setting that points the game server at it, so the top-chase board loads without a network.
    /// </summary>
    static string Server() => "GAME_SERVER_URL=file://" + Scene.Folder(("apps/unity/unity_leaderboard.php", "w1,Walt,50000,0\n"));

    [Fact]
    public void ChaseStartsFromHome()
    {
        // Only the tutorial flag and timer are saved here, so this run is the first chase attempt.
        Build();
        Scene.Run(Chase, "wait 1");
        Assert.False(On("HomeScreenCanvas"));
        Assert.Equal(1, CALVILIO_GameView.nScreenMode);
        Assert.Equal((int)GameType.GAME_CHASE, CALVILIO_GameView.pHero.nGameMode);
        Assert.Equal(1, Pref("ChaseTotAttempts"));
        Assert.Equal(1, Pref("ChaseNewBadge"));
        // The energy meter starts draining as soon as the run starts; other tests rely on it
        // running out after about a minute.
        Assert.True(CALVILIO_GameView.pHero.PlayerObj.nEnergyMeter < 1f);
    }

    /// <summary>
    /// The first five chases are free: at 4 saved attempts this run is the fifth; at 5, a life is
    /// needed.
    /// </summary>
    [Theory]
    [InlineData(4, 0, true)]   // a free attempt left
    [InlineData(5, 1, true)]   // free attempts used, a life left
    [InlineData(5, 0, false)]  // neither: the out-of-lives popup
    public void ChaseNeedsAFreeAttemptOrALife(int nAttempts, int nLives, bool bStarts)
    {
        Build("ChaseTotAttempts=" + nAttempts, "LifeCount=" + nLives);
        Scene.Run(Chase);
        Assert.Equal(bStarts, CALVILIO_GameView.nScreenMode == 1);
        Assert.Equal(!bStarts, On("NoMoreLivesCanvas"));
        // The attempt counter rises only when the chase actually starts; the out-of-lives popup
        // leaves it unchanged.
        Assert.Equal(bStarts ? nAttempts + 1 : nAttempts, Pref("ChaseTotAttempts"));
    }

    [Fact]
    public void CaughtRobberShowsTheResult()
    {
        Build();
        // Twenty seconds of running, then a catch, the tap-to-continue prompt and the top-chase
        // tab, so the board's Retry area with the high score is built before "show".
        Scene.Run(Chase, "wait 20", LevelUp, Continue, "tap ChaseEndCanvas/T ChaseEndManager.LB_TopChaseBtn", "wait 1");
        string s = Scene.Run("show ChaseEndCanvas");
        Assert.Equal(5, CALVILIO_GameView.nScreenMode);
        Assert.Contains("DistanceCountTxt \"200\"", s);
        Assert.Contains("ScoreCountTxt \"2006\"", s);
        Assert.Contains("ScoreCnt \"2006\"", s);   // the new high score, under the board's Retry
        Assert.Equal(2006, Pref("HighScoreChase"));
        Assert.Contains("CoinTextWatchVideo \"20\"", s);
        Assert.Equal(20, Pref("TotCoins"));
        // Catch stats are kept per robber index: robber 0 gets one attempt and one catch, and the
        // next chase targets robber 1.
        Assert.Equal(new[] { 1, 1, 1 }, new[] { Pref("CaughtAttempts_0"), Pref("CaughtCount_0"), Pref("AIPlayerIndex") });
        Assert.False(On("HomeScreenCanvas"));
        Assert.Contains(AudioSource.Log, l => l.StartsWith("Play") && l.EndsWith("Sound_14"));   // the level-complete music
        // The result canvas must be bound to a camera to render.
        Assert.NotNull(Obj("ChaseEndCanvas").GetComponent<Canvas>().worldCamera);
        Assert.Empty(Debug.Errors);
    }

    [Fact]
    public void LowerScoreKeepsTheHighScore()
    {
        // A saved high score above this run's score must survive it.
        Build("HighScoreChase=5000");
        Scene.Run(Chase, "wait 2", LevelUp, Continue, "tap ChaseEndCanvas/T ChaseEndManager.LB_TopChaseBtn", "wait 1");
        Assert.Equal(5000, Pref("HighScoreChase"));
        Assert.Contains("ScoreCnt \"5000\"", Scene.Run("show ChaseEndCanvas/RetryBtn"));
        Assert.Contains("ScoreCountTxt \"206\"", Scene.Run("show ChaseEndCanvas"));
    }

    [Theory]
    [InlineData(0, 5)]   // within the five free chases an escape is free
    [InlineData(5, 4)]   // the sixth chase's escape costs a life
    public void OutOfEnergyEndsTheChaseUncaught(int nAttempts, int nLivesAfter)
    {
        Build("ChaseTotAttempts=" + nAttempts);
        // Sixty-one seconds drains the energy meter without a catch, which raises the
        // out-of-energy alert.
        Scene.Run(Chase, "wait 61");
        Assert.Equal(CALVILIO_Constants.OutOfEnergy, Obj("DistanceAlertCanvas/ParentObj").GetComponentInChildren<Text>().text);
        Assert.True(On("DistanceAlertCanvas"));
        // The alert stays up for a few seconds before the result screen replaces it.
        Scene.Run("wait 3");
        Assert.True(On("ChaseEndCanvas"));
        // An escape counts an attempt against robber 0 but no catch, and the robber index does not
        // advance.
        Assert.Equal(new[] { 1, 0, 0 }, new[] { Pref("CaughtAttempts_0"), Pref("CaughtCount_0"), Pref("AIPlayerIndex") });
        Assert.Equal(nLivesAfter, CALVILIO_GameView.pHero.pCalviLio_LifeCalc.getCurrentLifeCount());
    }

    [Fact]
    public void BackKeyPausesTheChaseAndItsTimeDoesNotRun()
    {
        Build();
        // The back key during a run opens the pause alert; the energy read right after must then
        // stay frozen while paused.
        Scene.Run(Chase, "wait 1", "key escape");
        float fEnergy = CALVILIO_GameView.pHero.PlayerObj.nEnergyMeter;
        Scene.Run("wait 5");
        Assert.True(On("PauseAlertCanvas"));
        Assert.Equal(fEnergy, CALVILIO_GameView.pHero.PlayerObj.nEnergyMeter);
        Scene.Run("tap PauseAlertCanvas/Resume PauseAlertScript.Resume", "wait 1");
        // After Resume, the meter drains again.
        Assert.True(CALVILIO_GameView.pHero.PlayerObj.nEnergyMeter < fEnergy);
    }

    [Fact]
    public void FacesRevealOneByOneWithCrossesForTheCaught()
    {
        // Robber 2 is the target, so robbers 0 to 2 count as caught after this run.
        Build("AIPlayerIndex=2");
        Scene.Run(Chase, "wait 1", LevelUp, Continue, "wait 0.2");
        // Shortly after the screen opens only the first face is shown; the rest appear one at a
        // time over the following seconds.
        Assert.True(Img("ChaseEndCanvas/AI_Faces/AI_0").enabled);
        Assert.False(Img("ChaseEndCanvas/AI_Faces/AI_1").enabled);
        Scene.Run("wait 12");
        string s = Scene.Run("show ChaseEndCanvas/AI_Faces");
        for (int i = 0; i < 10; i++)
        {
            Assert.Contains("AI_" + i + " [Robber_" + i + "]", s);
            Assert.Equal(i < 3, s.Contains("CaughtCross_" + i + " ["));
            // Caught robbers and the next target (index 3) keep white faces; robbers not yet
            // reached are greyed.
            Assert.Equal(i <= 3 ? Color.white : new Color(0.513f, 0.513f, 0.513f, 1), Img("ChaseEndCanvas/AI_Faces/AI_" + i).color);
        }
        // Going home must reset the static badge index and hide the faces and crosses, since the
        // next result screen reuses them.
        Scene.Run("tap ChaseEndCanvas/Home ChaseEndManager.LevelUpHomeBtn");
        Assert.Equal(0, CALVILIO_GameView.nCurBustedBadgeIdx);
        Assert.False(Img("ChaseEndCanvas/AI_Faces/AI_9").enabled);
        Assert.False(Img("ChaseEndCanvas/AI_Faces/CaughtCross_0").enabled);
    }

    [Fact]
    public void RateAlertHoldsTheFacesAndTheBackKeyClosesItFirst()
    {
        Build();
        Scene.Run(Chase, "wait 1", LevelUp, Continue, "wait 0.2");
        // The rate alert is opened directly on the static canvas; while it is up the face reveal
        // must not advance.
        CALVILIO_GameView.RateItAlertCanvas.SetActive(true);
        Scene.Run("wait 3");
        Assert.False(Img("ChaseEndCanvas/AI_Faces/AI_1").enabled);
        // The first back key closes only the rate alert, leaving the result screen up, and the
        // reveal resumes.
        Scene.Run("key escape", "wait 2");
        Assert.False(CALVILIO_GameView.RateItAlertCanvas.activeSelf);
        Assert.True(On("ChaseEndCanvas"));
        Assert.True(Img("ChaseEndCanvas/AI_Faces/AI_1").enabled);
    }

    [Fact]
    public void TenthRobberCaughtCrossesAllTen()
    {
        // Catching the last robber (index 9) triggers the tenth-robber achievement and crosses
        // every face, while the robber index stays at 9.
        Build("AIPlayerIndex=9");
        Scene.Run(Chase, "wait 1", LevelUp, Continue, "wait 12");
        Assert.Contains("AchievementTxt \"You caught the tenth robber!\"", Scene.Run("show AchievementAlertCanvas"));
        Scene.Run("key escape");
        Assert.False(On("AchievementAlertCanvas"));
        Assert.True(On("ChaseEndCanvas"));   // the back key went to the alert alone
        Assert.True(CALVILIO_GameView.pHero.b10thEnemyCaught);
        Assert.Equal(1, Pref("TenthEnemyCaught"));
        Assert.Equal(9, Pref("AIPlayerIndex"));
        Assert.All(Enumerable.Range(0, 10), i => Assert.True(Img("ChaseEndCanvas/AI_Faces/CaughtCross_" + i).enabled));
    }

    [Fact]
    public void TabsSwitchBetweenFriendsTopChaseAndCaught()
    {
        Build(new string[0], Server());
        Scene.Run(Chase, "wait 1", LevelUp, Continue, "wait 1");
        // The result screen opens on one of the three leaderboard tabs.
        Assert.InRange(CALVILIO_GameView.nGameoverScrollType, 0, 2);
        Scene.Run("tap ChaseEndCanvas/C ChaseEndManager.LB_CaughtBtn", "wait 1");
        string s = Scene.Run("show ChaseEndCanvas");
        Assert.Contains("CaughtList1", s);
        Assert.Contains("AttemptCnt1 \"1\"", s);
        // The caught tab lists per-robber attempts and has no Retry row.
        Assert.DoesNotContain("RetryBtn", s);
        Scene.Run("tap ChaseEndCanvas/T ChaseEndManager.LB_TopChaseBtn", "wait 1");
        s = Scene.Run("show ChaseEndCanvas");
        Assert.True(On("ChaseEndCanvas/LB_TopChase"));
        Assert.DoesNotContain("CaughtList1", s);
        Assert.Contains("Name1 \"Walt\"", s);
        // The top-chase board shows the served row first and the local player, labelled Me, after
        // it.
        Assert.Contains("Name2 \"Me\"", s);
        Scene.Run("tap ChaseEndCanvas/F ChaseEndManager.LB_friendsBtn", "wait 1");
        s = Scene.Run("show ChaseEndCanvas");
        Assert.True(On("ChaseEndCanvas/LB_Frnds"));
        // Without an account the friends tab shows only the login prompt and no rows.
        Assert.Contains("LoginToContinue \"" + CALVILIO_Constants.LoginFBContinue + "\"", s);
        Assert.DoesNotContain("Name1", s);
    }

    [Fact]
    public void ConnectShowsFriendsAndInviteSendsTheInvite()
    {
        string dir = Scene.Folder(("fb.json", Fb));
        Build(new string[0], Server(), "FB_ACCOUNT_FILE=" + dir + "/fb.json");
        // A ten-second run before the catch; the board then ranks the player between Ann and Bob
        // with the score asserted below.
        Scene.Run(Chase, "wait 10", LevelUp, Continue, "tap ChaseEndCanvas/F ChaseEndManager.LB_friendsBtn", "wait 1");
        Assert.True(On("ChaseEndCanvas/FConnectBtn"));
        Scene.Run("tap ChaseEndCanvas/FConnectBtn ChaseEndManager.FB_ConnectionBtn", "wait 1");
        string s = Scene.Run("show ChaseEndCanvas");
        Assert.Contains("Name1 \"Ann\"", s);
        Assert.Contains("Name2 \"Me\"", s);
        Assert.Contains("Score2 \"1006\"", s);
        // The player's own row is highlighted in yellow.
        Assert.Equal(Color.yellow, Obj("ChaseEndCanvas/List2/Name2").GetComponent<Text>().color);
        SameSprite("ChaseEndCanvas/List1/Image1");   // made once, not every frame
        Assert.Contains("Invite \"" + CALVILIO_Constants.Invite + "\"", s);
        Assert.False(On("ChaseEndCanvas/FConnectBtn"));
        Scene.Run("tap ChaseEndCanvas/FInviteBtn ChaseEndManager.FB_InviteBtn", "wait 1");
        // The invite is recorded in the account file.
        Assert.Contains("\"kind\": \"invite\"", System.IO.File.ReadAllText(dir + "/fb.json"));
    }

    [Fact]
    public void FailedBoardShowsRetryWhichReloadsIt()
    {
        // Starting offline makes the first board load fail, which shows the no-internet text and a
        // Retry button.
        Build(new string[0], Server(), "UNITY_OFFLINE=1");
        Scene.Run(Chase, "wait 1", LevelUp, Continue, "tap ChaseEndCanvas/T ChaseEndManager.LB_TopChaseBtn", "wait 1");
        string s = Scene.Run("show ChaseEndCanvas");
        Assert.Contains("Connection \"" + CALVILIO_Constants.NoInternet + "\"", s);
        Assert.Contains("retryTxt \"" + CALVILIO_Constants.Retry + "\"", s);
        // With the network back, Retry shows the loading indicator before the board reloads.
        Scene.Run("net on", "tap ChaseEndCanvas/RetryBtn ChaseEndManager.HS_LBRetry");
        Assert.Contains("Loading", Scene.Run("show ChaseEndCanvas/Loading"));
        Scene.Run("wait 1");
        s = Scene.Run("show ChaseEndCanvas");
        Assert.Contains("Name1 \"Walt\"", s);
        Assert.DoesNotContain("RetryBtn", s);
    }

    [Fact]
    public void WatchVideoDoublesTheCoinsOnlineAndAlertsOffline()
    {
        Build();
        // The coin animation is given a moment to start; the watch-video tap then goes out with
        // the network off.
        Scene.Run(Chase, "wait 10", LevelUp, Continue, "wait 0.1", "net off", "tap ChaseEndCanvas/CoinCntWatchVideo/Watch ChaseEndManager.WatchVideoBtnEvent");
        Assert.True(On("NoInternetConnectionAlert"));
        // Even the failed attempt records the hand-animation pref as 1.
        Assert.Equal(1, Pref(CALVILIO_Constants.playerPref_CoinWatchvideo_HandAnim));
        // Back closes the alert; online, the video completes and the watch-video row is hidden,
        // leaving the plain coin count.
        Scene.Run("key escape", "net on", "tap ChaseEndCanvas/CoinCntWatchVideo/Watch ChaseEndManager.WatchVideoBtnEvent", "wait 2");
        Assert.False(On("NoInternetConnectionAlert"));
        Assert.True(On("ChaseEndCanvas"));
        Assert.False(On("ChaseEndCanvas/CoinCntWatchVideo"));
        Assert.Contains("CoinText \"20\"", Scene.Run("show ChaseEndCanvas/CoinCnt"));
        Assert.Equal(20, CALVILIO_Constants.nTotNoOfCoins);
        Assert.Equal(20, Pref("TotCoins"));
        Assert.Contains(AudioSource.Log, l => l.StartsWith("Play") && l.EndsWith("Sound_16"));   // the count-up loop, until the count ends
        Assert.Contains(AudioSource.Log, l => l.StartsWith("Stop") && l.EndsWith("Sound_16"));
    }

    [Fact]
    public void RetryStartsANewChaseOrAsksForLives()
    {
        // Four saved attempts plus this run make five, so Retry would be the sixth chase and needs
        // a life that is not there: the popup opens over the result screen.
        Build("ChaseTotAttempts=4", "LifeCount=0");
        Scene.Run(Chase, "wait 1", LevelUp, Continue, "tap ChaseEndCanvas/Retry ChaseEndManager.LevelUpRetryBtn");
        Assert.True(On("NoMoreLivesCanvas"));
        Assert.True(On("ChaseEndCanvas"));
        // A fresh scene with the default lives, where Retry starts a chase, counts the sixth
        // attempt and targets robber 1.
        Build("ChaseTotAttempts=4");
        Scene.Run(Chase, "wait 1", LevelUp, Continue, "tap ChaseEndCanvas/Retry ChaseEndManager.LevelUpRetryBtn", "wait 1");
        Assert.False(On("ChaseEndCanvas"));
        Assert.Equal(1, CALVILIO_GameView.nScreenMode);
        Assert.Equal(6, Pref("ChaseTotAttempts"));
        Assert.Equal(1, CALVILIO_GameView.pHero.nAIPlayerIndex);
    }

    [Fact]
    public void BackKeyClosesTheAlertFirstThenGoesHome()
    {
        Build();
        // Back first closes the no-internet alert opened by the offline watch-video tap.
        Scene.Run(Chase, "wait 1", LevelUp, Continue, "wait 0.1", "net off", "tap ChaseEndCanvas/CoinCntWatchVideo/Watch ChaseEndManager.WatchVideoBtnEvent", "key escape");
        Assert.False(On("NoInternetConnectionAlert"));
        Assert.True(On("ChaseEndCanvas"));
        // A second back key leaves the result screen for home.
        Scene.Run("key escape");
        Assert.False(On("ChaseEndCanvas"));
        Assert.True(On("HomeScreenCanvas"));
        Assert.Equal(0, CALVILIO_GameView.nScreenMode);
    }

    [Fact]
    public void CaughtRobberWaitsForTapToContinue()
    {
        Build();
        // The catch comes at four seconds, then two seconds pass with the tap prompt up and no
        // result screen yet.
        Scene.Run(Chase, "wait 4", LevelUp, "wait 2");
        Assert.Contains("TapToContinue \"" + CALVILIO_Constants.Tap + "\"", Scene.Run("show ChaseTapToContinueCanvas"));
        Assert.False(On("ChaseEndCanvas"));
        Scene.Run(Continue, "wait 1");
        Assert.False(On("ChaseTapToContinueCanvas"));
        Assert.Contains("DistanceCountTxt \"40\"", Scene.Run("show ChaseEndCanvas"));   // the run held while the prompt waited
        // Continuing clears the level-up flag, so the next run starts without it.
        Assert.False(CALVILIO_GameView.pHero.bLevelUpButtonPressed);
    }
}
