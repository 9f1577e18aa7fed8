/*
 * Drives the whole game scene through text commands and checks what it shows. Scene.Build sets up
 * the scene from environment settings. Scene.Run plays taps, typed text, key presses and waits in
 * order, and returns the text of any show command; On, from the static import of Scene, reports
 * whether a path is active. ToMap, StartRun and LaterStart chain these commands so each test
 * starts from the map, a running mission or a later app start. State lives in static game objects
 * and the preference store, so tests seed preferences before a Build(true) rebuild reads them, and
 * read counters such as nScreenMode only after the commands that change them.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.Purchasing;
using WebViewSdk;
using Xunit;
using static Scene;
using K = CALVILIO_Constants;
using GV = CALVILIO_GameView;

/// <summary>Missions, map, briefing, results, daily challenges, pause, startup and small alerts.</summary>
public class MissionTests
{
    /// <summary>
    /// The hero held by the game view; runs, results and claims change its counters, so it is read
    /// after the commands that move them.
    /// </summary>
    static CALVILIO_Hero H => GV.pHero;
    /// <summary>
    /// The preference store the tests seed and read; values saved here before Scene.Build(true) are
    /// the ones the rebuilt scene loads, as the daily and startup tests show.
    /// </summary>
    static CALVILIO_Preference Pref => CALVILIO_Preference.getInstance();
    /// <summary>
    /// Taps through the mission briefing; StartRun and the daily tests need it to leave the
    /// briefing and begin play.
    /// </summary>
    const string Tap = "tap MissionInfoCanvas/MasterObj/TapToContinue MissionInfoScript.HS_TapToContinue";
    /// <summary>
    /// Ends the current run as won at once: Result_CompletedMission shows three stars right after
    /// it, so tests follow it with show or key commands to inspect the result screen.
    /// </summary>
    const string LevelUp = "tap TestingCanvas/LevelUp TestingScript.LevelUp";

    /// <summary>Home → nickname → the mission map.</summary>
    static string ToMap(params string[] env)
    {
        // The Missions tap opens the nickname prompt first; the name has to be typed and confirmed
        // before the map appears after the two-second wait, and the returned text is the map's
        // show output.
        Scene.Build(env);
        return Scene.Run("tap HomeScreenCanvas/MissionsBtn HomeScreenManager.HS_Missions", "wait 1",
            "type EditNickNameCanvas/MasterObj/InputField Bob", "tap EditNickNameCanvas/MasterObj/Button NickNameScreenManager.HS_nickNameOk", "wait 2",
            "show MapScreenCanvas");
    }

    /// <summary>Opens mission m's briefing from the map and taps through it: the run is on.</summary>
    static void StartRun(int m) =>
        Scene.Run("tap MapScreenCanvas/MapButtons/0 CALVILIO_GameView.mission_ButtonEvents " + m, "wait 1.5", Tap, "wait 1.5");

    /// <summary>
    /// Saves three stars for each of the first ten levels; Daily_ListWithRewardDayAndCountdown
    /// shows the daily button does nothing until these are set, so every daily test calls this
    /// before tapping it.
    /// </summary>
    static void UnlockDaily()
    {
        for (int i = 0; i < 10; i++) Pref._Set<int>(K.playerPref_LevelStar + i, 3);
    }

    [Fact]
    public void Map_OpensWithCountersAndUnlockedLevels_LevelOpensBriefing()
    {
        string map = ToMap();
        // The map reports screen mode 9 here; the shop reports 6 and home 0 in
        // Map_KeyCoinLifeButtons.
        Assert.Equal(9, GV.nScreenMode);
        Assert.Contains("LifeCount \"5\"", map);
        // A fresh map has a button for level 0 only; level 1 appears once level 0 is won, as
        // Result_CompletedMission checks.
        Assert.Contains("0 [MapLevelButton]", map);
        Assert.DoesNotContain("1 [MapLevelButton]", map);
        Assert.Equal(1, H.nMissionNewBadge);
        // The argument after the handler name picks the mission, here 0, and the briefing replaces
        // the map.
        string brief = Scene.Run("tap MapScreenCanvas/MapButtons/0 CALVILIO_GameView.mission_ButtonEvents 0", "wait 1.5", "show MissionInfoCanvas");
        Assert.Contains("CatchTxt \"Learn to chase: catch the robber\"", brief);
        Assert.Contains("AI_Face [LearnToChase]", brief);
        Assert.False(On("MapScreenCanvas"));
    }

    [Fact]
    public void Map_KeyCoinLifeButtons_AndBackToHome()
    {
        ToMap();
        Scene.Run("tap MapScreenCanvas/KeyBtn MapScreenManager.HS_KeyAdd", "wait 1");
        Assert.True(On("ShopScreenCanvas"));
        Assert.False(On("MapScreenCanvas"));
        Assert.Equal(6, GV.nScreenMode);
        Scene.Run("tap ShopScreenCanvas ShopScreenManager.ShopBackBtnEvent", "wait 1");
        Assert.True(On("MapScreenCanvas"));
        // The life button opens an alert that the back key closes, and after 1.5 s the map is the
        // active screen again.
        Scene.Run("tap MapScreenCanvas/LifeBtn MapScreenManager.HS_AddLife", "wait 1", "key escape", "wait 1.5");
        Assert.True(On("MapScreenCanvas"));
        Scene.Run("tap MapScreenCanvas/BackBtn MapScreenManager.mapBackButtonEvents", "wait 1");
        Assert.False(On("MapScreenCanvas"));
        Assert.True(On("HomeScreenCanvas"));
        Assert.Equal(0, GV.nScreenMode);
        // Leaving to home takes the level buttons down as well, so their path no longer resolves.
        Assert.Null(GameHost.FindPath("MapScreenCanvas/MapButtons/0", false));
    }

    [Theory]
    [InlineData(3, "SingleCollection", "CollectImg [Jump_img]")]
    [InlineData(5, "FindWord", "Word \"RUN\"")]
    [InlineData(7, "CatchRobber", "AI_Face [Robber_0]")]
    [InlineData(8, "DoubleCollection", "NumObj2 \"10\"")]
    [InlineData(14, "TripleCollection", "NumObj3 \"15\"")]
    [InlineData(10, "BringBack", "BB_Img [BringBack_0]")]
    public void Briefing_ShowsTheGoalPanelOfTheMissionType(int m, string panel, string line)
    {
        // Each row pairs a mission index with the goal panel its briefing shows and one line from
        // that panel; the argument of the tap, not the tapped button, selects the mission.
        ToMap();
        string brief = Scene.Run("tap MapScreenCanvas/MapButtons/0 CALVILIO_GameView.mission_ButtonEvents " + m, "wait 1.5", "show MissionInfoCanvas/MasterObj");
        Assert.Contains(panel, brief);
        Assert.Contains(line, brief);
        Assert.Contains("TapToContinue \"Tap to continue...\"", brief);
        // Opening any of these briefings sets the hero's game mode to 1.
        Assert.Equal(1, GV.pHero.nGameMode);
    }

    [Fact]
    public void Briefing_TapStartsTheRun_BackKeyReturnsToMap()
    {
        ToMap();
        // Back on a briefing returns to the map in mode 9 without starting the run, and the level
        // button is still there.
        Scene.Run("tap MapScreenCanvas/MapButtons/0 CALVILIO_GameView.mission_ButtonEvents 2", "wait 1.5", "key escape", "wait 0.5");
        Assert.False(On("MissionInfoCanvas"));
        Assert.Equal(9, GV.nScreenMode);
        Assert.True(On("MapScreenCanvas/MapButtons/0"));
        StartRun(0);
        // Mission 0 runs in mode 21 while its intro hints play, while mission 3, started next,
        // runs in mode 1.
        Assert.Equal(21, GV.nScreenMode);
        Assert.False(On("MissionInfoCanvas"));
        Scene.Run("key escape", "wait 1", "tap PauseAlertCanvas/ParentObj/PauseBg/QuitBtn PauseAlertScript.Quit", "wait 1");
        Assert.False(On("TutorialHandTapCanvas"));   // quitting during the intro takes its hint down
        StartRun(3);
        Assert.Equal(1, GV.nScreenMode);
    }

    [Fact]
    public void Pause_BackKeyPausesAndResume_PausedTimeNotCounted()
    {
        ToMap();
        StartRun(3);
        // Forty seconds of play, then back pauses the run in mode 2.
        Scene.Run("wait 40", "key escape", "wait 1");
        Assert.Equal(2, GV.nScreenMode);
        Assert.Contains("ResumeTxt \"Resume\"", Scene.Run("show PauseAlertCanvas"));
        // Energy is read while paused; after 30 more seconds it must be unchanged, so the meter
        // stops with the pause.
        float energy = H.PlayerObj.nEnergyMeter;
        Scene.Run("wait 30");
        Assert.Equal(energy, H.PlayerObj.nEnergyMeter);
        Scene.Run("tap PauseAlertCanvas/ParentObj/PauseBg/ResumeBtn PauseAlertScript.Resume", "wait 10");
        Assert.Equal(1, GV.nScreenMode);
        Assert.False(On("PauseAlertCanvas"));
        // Winning after the resume still gives three stars, so the 30 paused seconds did not count
        // against the run.
        Scene.Run(LevelUp);
        Assert.Equal(3, H.nStar_Current);
    }

    [Fact]
    public void Pause_Boost_OpensShopBoostTab_AndBackReturnsToPause()
    {
        ToMap();
        StartRun(3);
        Scene.Run("key escape", "wait 1", "tap PauseAlertCanvas/ParentObj/PauseBg/BoostBtn PauseAlertScript.Boost", "wait 1");
        Assert.True(On("ShopScreenCanvas"));
        Assert.False(On("PauseAlertCanvas"));
        // Boost opens the shop on tab 2, and back from the shop returns to the pause alert, not
        // the map, with the mode still 2.
        Assert.Equal(2, ShopScreenManager.getCurrentTab());
        Scene.Run("key escape", "wait 1");
        Assert.True(On("PauseAlertCanvas"));
        Assert.Equal(2, GV.nScreenMode);
    }

    [Fact]
    public void Pause_Quit_ShortOrEarlyMissionLeavesFree_LongLaterOneConfirmsAndTakesALife()
    {
        ToMap();
        StartRun(2);
        // Mission 2 quit after 20 s goes straight to the map, and lives stay at 5.
        Scene.Run("wait 20", "key escape", "wait 1", "tap PauseAlertCanvas/ParentObj/PauseBg/QuitBtn PauseAlertScript.Quit", "wait 1");
        Assert.True(On("MapScreenCanvas"));
        Assert.Equal(5, H.pCalviLio_LifeCalc.getCurrentLifeCount());

        StartRun(11);
        // Mission 11 quit after 15 s asks for confirmation instead; cancel keeps the pause, and OK
        // costs one life, 5 to 4.
        Scene.Run("wait 15", "key escape", "wait 1", "tap PauseAlertCanvas/ParentObj/PauseBg/QuitBtn PauseAlertScript.Quit", "wait 1");
        Assert.True(On("PauseAlertCanvas/ParentObj/PauseBg/ConfirmQuit"));
        Scene.Run("tap PauseAlertCanvas/ParentObj/PauseBg/ConfirmQuit/QuitCancel PauseAlertScript.QuitCancel", "wait 1.5");
        Assert.False(On("PauseAlertCanvas/ParentObj/PauseBg/ConfirmQuit"));
        Scene.Run("tap PauseAlertCanvas/ParentObj/PauseBg/QuitBtn PauseAlertScript.Quit", "wait 1",
            "tap PauseAlertCanvas/ParentObj/PauseBg/ConfirmQuit/QuitOk PauseAlertScript.QuitOk", "wait 1");
        Assert.Equal(4, H.pCalviLio_LifeCalc.getCurrentLifeCount());
        Assert.True(On("MapScreenCanvas"));
        Assert.False(On("PauseAlertCanvas"));
    }

    [Fact]
    public void Pause_QuitDailyChallenge_BackToDailyScreen_ShopLaterDoesNotReopenPause()
    {
        Scene.Build();
        UnlockDaily();
        // Starts daily row 0 from home, taps through its briefing, pauses and quits.
        Scene.Run("tap HomeScreenCanvas/DailyBtn HomeScreenManager.HS_dailyCHallenge", "wait 1",
            "tap DailyChallengeScreenCanvas/DailyChallengesScroll/Contents/0 DailyChallengeScreenEvents.DailyChallengeTabBtnClick", "wait 1.5",
            Tap, "wait 1.5", "key escape", "wait 1", "tap PauseAlertCanvas/ParentObj/PauseBg/QuitBtn PauseAlertScript.Quit", "wait 1");
        // Quitting a daily challenge returns to the daily list in mode 22, not the map, and clears
        // the static pause flag.
        Assert.Equal(22, GV.nScreenMode);
        Assert.True(On("DailyChallengeScreenCanvas"));
        Assert.False(CALVILIO_Hero.bPauseButton);
        // Home, then into the shop and back: with the flag cleared, the pause alert stays closed
        // and home shows.
        Scene.Run("key escape", "wait 1", "tap HomeScreenCanvas/ShopBtn HomeScreenManager.HS_ShopBtn", "wait 1", "key escape", "wait 1");
        Assert.False(On("PauseAlertCanvas"));
        Assert.True(On("HomeScreenCanvas"));
    }

    [Fact]
    public void Result_CompletedMission_StarsScoreSavedAndNextLevelUnlocked()
    {
        ToMap();
        StartRun(0);
        string result = Scene.Run(LevelUp, "wait 1", "show MissionEndCanvas");
        // The result screen reports mode 10 after a win.
        Assert.Equal(10, GV.nScreenMode);
        Assert.True(On("MissionEndCanvas/Star1") && On("MissionEndCanvas/Star2") && On("MissionEndCanvas/Star3"));
        Assert.Contains("ScoreMissionCompleted \"3005\"", result);   // 3 stars, and 5 m run
        Assert.Contains("TotalScoreCountTxt \"3005\"", result);
        Assert.DoesNotContain("MissionFailed", result);
        // Three stars are saved under level 0's key; back on the map, level 0 shows three stars
        // and level 1 unlocks, so the unlocked count becomes 2.
        Assert.Equal(3, Pref._Get<int>(K.playerPref_LevelStar + 0));
        string map = Scene.Run("key escape", "wait 1", "show MapScreenCanvas/MapButtons");
        Assert.Contains("Stars \"★★★\"", map);
        Assert.Contains("1 [MapLevelButton]", map);
        Assert.Equal(2, GV.pMapObj.getUnlockedLevel());
    }

    [Fact]
    public void Result_FifthLevelDoneFinishesTutorial_ReplayKeepsTotalScore()
    {
        ToMap();
        // Wins missions 0 to 4 in order; the tutorial flag stays 0 before each start and turns 1
        // only after the fifth win, with six levels unlocked.
        for (int m = 0; m < 5; m++)
        {
            Assert.Equal(0, H.nTutorial);
            StartRun(m);
            Scene.Run(LevelUp, "key escape", "wait 1");
        }
        Assert.Equal(1, H.nTutorial);
        Assert.Equal(6, GV.pMapObj.getUnlockedLevel());
        StartRun(0);
        Scene.Run(LevelUp);
        // Replaying mission 0 with the same 3005 leaves the mission total at five wins, 15025, so
        // the replay does not add a sixth score.
        Assert.Equal(5 * 3005, H.nTotScore_Mission);
    }

    [Fact]
    public void Result_NextOpensNextBriefing_HomeGoesHome()
    {
        ToMap();
        StartRun(0);
        // Next on the result screen opens mission 1's briefing directly, without the map.
        string brief = Scene.Run(LevelUp, "tap MissionEndCanvas/NextMsn MissionEndManager.MsnNextBtn", "wait 1.5", "show MissionInfoCanvas");
        Assert.Contains("CollectBelow \"Collect 10 bottles\"", brief);
        Assert.Equal(1, H.nMissionID);
        // Home from mission 1's result goes to home in mode 0 and hides the result screen.
        Scene.Run(Tap, "wait 1.5", LevelUp, "tap MissionEndCanvas/Home MissionEndManager.MsnHomeBtn", "wait 1");
        Assert.True(On("HomeScreenCanvas"));
        Assert.False(On("MissionEndCanvas"));
        Assert.Equal(0, GV.nScreenMode);
    }

    [Fact]
    public void Result_CoinsCounted_WatchVideoDoublesThem()
    {
        ToMap();
        StartRun(3);
        string result = Scene.Run("wait 40", LevelUp, "show MissionEndCanvas");   // a coin every 10 m of the run
        // 40 coins after the run; the watch video button adds the same amount again, 40 to 80, and
        // saves the total to preferences at once.
        Assert.Equal(40, K.nTotNoOfCoins);
        Assert.Contains("CoinTextWatchVideo \"40\"", result);
        Scene.Run("tap MissionEndCanvas/CoinCntWatchVideo/WatchVideoBtn MissionEndManager.HS_WatchVideo", "wait 0.5");
        Assert.Equal(80, K.nTotNoOfCoins);
        Assert.Equal(80, Pref._Get<int>(K.playerPref_TotCoins));
        Assert.Contains("CoinText \"80\"", Scene.Run("wait 1", "show MissionEndCanvas/CoinCnt"));
    }

    [Fact]
    public void Result_FriendsAndWorldTabs()
    {
        ToMap();
        StartRun(0);
        Scene.Run(LevelUp, "tap MissionEndCanvas/LB_Frnds/WorldBtn MissionEndManager.MsnWorldTab");
        // The World tab sets scroll type 1 and the global flag and swaps the friends list for the
        // world list; Friends sets the type back to 0.
        Assert.Equal(1, GV.nMC_ScrollType);
        Assert.True(GV.bFBLBglobal);
        Assert.True(On("MissionEndCanvas/LB_World") && !On("MissionEndCanvas/LB_Frnds"));
        Scene.Run("tap MissionEndCanvas/LB_World/FriendsBtn MissionEndManager.MsnFriendsTab");
        Assert.Equal(0, GV.nMC_ScrollType);
        Assert.True(On("MissionEndCanvas/LB_Frnds"));
    }

    [Fact]
    public void Result_InviteHiddenWhenTheBoardReloadFails()
    {
        // A server folder with one world row and an account file whose permissions hold only
        // public_profile; the home sign-in tap logs in before the missions start.
        string srv = Scene.Folder(("apps/unity/unity_leaderboard.php", "w1,World One,900,90000\n"));
        string fb = Scene.Folder(("fb.json", "{\"player\":{\"id\":\"me1\",\"name\":\"Bob\",\"chaseScore\":0,\"missionScore\":0},\"permissions\":[\"public_profile\"],\"friends\":[],\"requests\":[]}"));
        Scene.Build("GAME_SERVER_URL=file://" + srv, "FB_ACCOUNT_FILE=" + fb + "/fb.json");
        Scene.Run("tap HomeScreenCanvas/FBBtn HomeScreenManager.HS_FaceBookBtn", "wait 1", "tap HomeScreenCanvas/MissionsBtn HomeScreenManager.HS_Missions", "wait 1",
            "type EditNickNameCanvas/MasterObj/InputField Bob", "tap EditNickNameCanvas/MasterObj/Button NickNameScreenManager.HS_nickNameOk", "wait 2");
        StartRun(0);
        Scene.Run(LevelUp);
        Assert.True(On("MissionEndCanvas/FInviteBtn"));
        // Checks that the first list row keeps a single sprite object.
        SameSprite("MissionEndCanvas/List1/Image1");
        // With the server setting cleared, tapping Invite leaves the board in display state 3,
        // with Invite hidden and Retry shown.
        Environment.SetEnvironmentVariable("GAME_SERVER_URL", null);
        Scene.Run("tap MissionEndCanvas/FInviteBtn MissionEndManager.FB_InviteBtn", "wait 1");
        Assert.Equal(3, GV.nLeaderBoard_Mission_DispState);
        Assert.False(On("MissionEndCanvas/FInviteBtn"));
        Assert.True(On("MissionEndCanvas/RetryBtn"));
    }

    [Fact]
    public void Result_OutOfEnergyAlertEndsRunAsFailed_RetryFreeUnderTen()
    {
        ToMap();
        StartRun(0);
        // Sixty seconds of mission 0 without input empties the energy and shows the alert; 3.5 s
        // later the alert is gone and the result screen shows failure in mode 5.
        Assert.Contains("ParentObj \"Out of energy!\"", Scene.Run("wait 60", "show DistanceAlertCanvas"));
        string result = Scene.Run("wait 3.5", "show MissionEndCanvas");
        Assert.False(On("DistanceAlertCanvas"));
        Assert.Equal(5, GV.nScreenMode);
        Assert.Contains("MissionFailed \"Mission\\n\t\tFailed\"", result);
        // A failure counts one retry for level 0.
        Assert.Equal(1, Pref._Get<int>(K.playerPref_LevelRetry + 0));
        // Takes all five lives, yet Retry still opens mission 0's briefing, unlike mission 11 in
        // the next test.
        H.pCalviLio_LifeCalc.decreaseLifeCount(5);
        Scene.Run("tap MissionEndCanvas/Retry MissionEndManager.MsnRetryBtn", "wait 1.5");
        Assert.True(On("MissionInfoCanvas"));
    }

    [Fact]
    public void Result_FailedFromTenOn_TakesALife_RetryWithoutLivesOpensNoMoreLives()
    {
        ToMap();
        // Five lives minus 4 leaves 1; failing mission 11 after 64 s takes that one, leaving 0,
        // and Retry then opens the no-more-lives alert instead of the briefing.
        H.pCalviLio_LifeCalc.decreaseLifeCount(4);
        StartRun(11);
        Scene.Run("wait 64");
        Assert.True(On("MissionEndCanvas"));
        Assert.Equal(0, H.pCalviLio_LifeCalc.getCurrentLifeCount());
        Scene.Run("tap MissionEndCanvas/Retry MissionEndManager.MsnRetryBtn", "wait 1");
        Assert.True(On("NoMoreLivesCanvas"));
        Assert.False(On("MissionInfoCanvas"));
    }

    [Fact]
    public void Result_SkipAfterFourRetries_CostsThousandCoins()
    {
        ToMap();
        // Three saved retries plus this failure make four, which brings up the Skip button.
        Pref._Set<int>(K.playerPref_LevelRetry + 0, 3);
        StartRun(0);
        Scene.Run("wait 64");
        Assert.True(On("MissionEndCanvas/SkipBtn"));
        // The first Skip, before coins are set, only shows a toast and keeps the result screen.
        Scene.Run("tap MissionEndCanvas/SkipBtn MissionEndManager.MsnSkipBtn");
        Assert.True(On("ToastCanvas"));
        Assert.True(On("MissionEndCanvas"));
        // With 1200 coins, Skip costs 1000, which leaves 200 saved; it also unlocks level 1 (count
        // 2) and opens mission 1's briefing.
        K.nTotNoOfCoins = 1200;
        Scene.Run("tap MissionEndCanvas/SkipBtn MissionEndManager.MsnSkipBtn", "wait 1.5");
        Assert.Equal(200, Pref._Get<int>(K.playerPref_TotCoins));
        Assert.Equal(1, H.nMissionID);
        Assert.True(On("MissionInfoCanvas"));
        Assert.Equal(2, GV.pMapObj.getUnlockedLevel());
    }

    [Fact]
    public void Daily_ListWithRewardDayAndCountdown_PlayOpensTheChallengesMission()
    {
        Scene.Build();
        // Without three-star levels the daily button does nothing.
        Scene.Run("tap HomeScreenCanvas/DailyBtn HomeScreenManager.HS_dailyCHallenge", "wait 1");
        Assert.False(On("DailyChallengeScreenCanvas"));
        UnlockDaily();
        string list = Scene.Run("tap HomeScreenCanvas/DailyBtn HomeScreenManager.HS_dailyCHallenge", "wait 1", "show DailyChallengeScreenCanvas");
        Assert.Equal(22, GV.nScreenMode);
        // Once unlocked, four challenges are listed; the row texts match the hero's daily
        // challenge array.
        Assert.Equal(4, GV.nDailyChallengeCount);
        Assert.Contains("ChallengeName \"" + H.pCALVILIO_DailyChallenge[2].sDescription + "\"", list);
        Assert.Contains("Days \"Day\\n" + H.pCALVILIO_DailyChallenge[0].nDay + "\"", list);
        // The countdown to the next challenge is shown as three two-digit groups.
        Assert.Matches("Next_DC_Time \"\\d\\d : \\d\\d : \\d\\d\"", list);
        Assert.Contains("ComeBackLater", list);
        Assert.Contains("Play", list);
        // Tapping row 3 leaves the list open, while row 1 opens its mission's briefing and sets
        // the daily flag; two back presses return home and clear the flag.
        Scene.Run("tap DailyChallengeScreenCanvas/DailyChallengesScroll/Contents/3 DailyChallengeScreenEvents.DailyChallengeTabBtnClick");
        Assert.True(On("DailyChallengeScreenCanvas"));
        string brief = Scene.Run("tap DailyChallengeScreenCanvas/DailyChallengesScroll/Contents/1 DailyChallengeScreenEvents.DailyChallengeTabBtnClick", "wait 1.5", "show MissionInfoCanvas");
        Assert.True(GV.bDailyChallenge);
        Assert.Equal(H.pCALVILIO_DailyChallenge[1].nMissionIndex, H.nMissionID);
        Assert.Contains(H.pCALVILIO_DailyChallenge[1].sDescription, brief);
        Scene.Run("key escape", "wait 1", "key escape", "wait 1");
        Assert.True(On("HomeScreenCanvas"));
        Assert.False(GV.bDailyChallenge);
    }

    [Theory]
    [InlineData(0)]
    [InlineData(1)]
    [InlineData(2)]
    public void Daily_FinishedChallengeClaimsItsReward_AndIsSaved(int idx)
    {
        Scene.Build();
        UnlockDaily();
        string row = "DailyChallengeScreenCanvas/DailyChallengesScroll/Contents/" + idx;
        // Plays challenge idx, wins it and backs out to the list.
        Scene.Run("tap HomeScreenCanvas/DailyBtn HomeScreenManager.HS_dailyCHallenge", "wait 1",
            "tap " + row + " DailyChallengeScreenEvents.DailyChallengeTabBtnClick", "wait 1.5", Tap, "wait 1.5", LevelUp, "key escape", "wait 1");
        CALVILIO_DailyChallenge dc = H.pCALVILIO_DailyChallenge[idx];
        Assert.True(dc.bFinished);
        // Here each row's reward type equals its index: 0 gives coins, 1 lives and 2 wheel spins,
        // as the three sums below check.
        Assert.Equal(idx, dc.nRewardType);
        Assert.Contains("ClaimRewardCount \"+" + dc.nRewardCount + "\"", Scene.Run("show " + row));
        // Counters are read before the claim, so each sum shows that only the matching one grows,
        // by nRewardCount.
        int coins = K.nTotNoOfCoins, lives = H.pCalviLio_LifeCalc.getCurrentLifeCount(), spins = H.nLuckyWheel_SpinCount;
        Scene.Run("tap " + row + " DailyChallengeScreenEvents.DailyChallengeTabBtnClick");
        Assert.True(dc.bClaimed);
        Assert.Equal(coins + (idx == 0 ? dc.nRewardCount : 0), K.nTotNoOfCoins);
        Assert.Equal(lives + (idx == 1 ? dc.nRewardCount : 0), H.pCalviLio_LifeCalc.getCurrentLifeCount());
        Assert.Equal(spins + (idx == 2 ? dc.nRewardCount : 0), H.nLuckyWheel_SpinCount);
        Assert.True(On(row + "/Claimed"));
        // After a rebuild from saved preferences, the claim and the coin total are still there.
        Scene.Build(true);
        Assert.True(H.pCALVILIO_DailyChallenge[idx].bClaimed);
        Assert.Equal(coins + (idx == 0 ? dc.nRewardCount : 0), K.nTotNoOfCoins);
    }

    [Fact]
    public void Daily_SecondClaimDuringTheFirstFlyIn_LeavesNoRewardFlying()
    {
        Scene.Build();
        UnlockDaily();
        // The day number is whole days of currentTimeSecs, seconds / 86400; saving today's number
        // with the state string lets the rebuild load it.
        Pref._Set<int>("DailyChallengeDay", (int)(GV.currentTimeSecs() / 86400));
        Pref._Set<string>("DailyChallengeState", "11");
        Pref._SaveAll();
        Scene.Build(true);
        const string ROW = "DailyChallengeScreenCanvas/DailyChallengesScroll/Contents/";
        // Claims row 0, then row 1 0.3 s later while the first reward is still moving; 2 s on, no
        // parentCanvas object may be left.
        Scene.Run("tap HomeScreenCanvas/DailyBtn HomeScreenManager.HS_dailyCHallenge", "wait 1", "tap " + ROW + "0 DailyChallengeScreenEvents.DailyChallengeTabBtnClick",
            "wait 0.3", "tap " + ROW + "1 DailyChallengeScreenEvents.DailyChallengeTabBtnClick", "wait 2");
        Assert.Null(GameHost.FindPath("parentCanvas", false));
    }

    [Theory]
    [InlineData(0, true)]
    [InlineData(-1, false)]
    public void Daily_SavedStateHoldsOnlyForItsDay(int dayOffset, bool claimed)
    {
        Scene.Build();
        // Offset 0 saves the state for today and -1 for yesterday.
        int today = (int)(GV.currentTimeSecs() / 86400);
        Pref._Set<int>("DailyChallengeDay", today + dayOffset);
        Pref._Set<string>("DailyChallengeState", "333");
        Pref._SaveAll();
        Scene.Build(true);
        // State "333" saved for today loads as every challenge finished and claimed; saved for
        // yesterday, none is claimed.
        Assert.Equal(claimed, H.pCALVILIO_DailyChallenge.All(c => c.bClaimed && c.bFinished));
        Assert.Equal(claimed, H.pCALVILIO_DailyChallenge.Any(c => c.bClaimed));
    }

    [Fact]
    public void Startup_FirstRunGdpr_PrivacyPageAndOkSavesConsent()
    {
        // The server folder holds a GDPR file with 1; with it, the first start shows the GDPR
        // panel.
        string srv = Scene.Folder(("apps/unity/unity_gdpr.php", "1"));
        Scene.Build("GAME_SERVER_URL=file://" + srv);
        Assert.True(On("StartupAlertCanvas/MasterObj/GDPR"));
        Scene.Run("tap StartupAlertCanvas/MasterObj/GDPR/Privacy StartUpAlerts.HS_PrivacyPolicy", "wait 0.5");
        Assert.True(On("StartupAlertCanvas/PrivacyWebView"));
        // Privacy opens a web view on the policy page, and back closes only the web view, leaving
        // the alert.
        Assert.EndsWith("app_privacy_policy_noscores.html", WebView.ShownUrls.Last());
        Scene.Run("key escape", "wait 0.5");
        Assert.False(On("StartupAlertCanvas/PrivacyWebView"));
        Assert.True(On("StartupAlertCanvas"));
        Scene.Run("tap StartupAlertCanvas/MasterObj/GDPR/OK StartUpAlerts.GDPR_OK", "wait 1.5");
        Assert.False(On("StartupAlertCanvas"));
        // OK saves consent as 1 under the GDPR key.
        Assert.Equal(1, Pref._Get<int>(K.GDPR_String));
        // A past alert day makes the rebuilt scene show a startup alert again, now the coin pack
        // instead of GDPR.
        Pref._Set<int>("StartupAlertDay", -1);
        Scene.Build(true, "GAME_SERVER_URL=file://" + srv);
        Assert.False(On("StartupAlertCanvas/MasterObj/GDPR"));
        Assert.True(On("StartupAlertCanvas/MasterObj/CoinPack"));
    }

    /// <summary>A later start showing alert number n of the rotation (coin, key, life, combo, connect, invite).</summary>
    static void LaterStart(int n, params string[] env)
    {
        // The first build writes the preferences; the alert index and a past alert day are then
        // saved, so the rebuild opens alert n.
        Scene.Build(env);
        Pref._Set<int>("StartupAlertIdx", n);
        Pref._Set<int>("StartupAlertDay", -1);
        Scene.Build(true, env);
    }

    [Theory]
    [InlineData(0, "CoinPack", "BtnTxt1 \"$1.99\"", "coins2")]
    [InlineData(1, "KeyPack", "BtnTxt3 \"$4.99\"", "keys3")]
    [InlineData(2, "LifePack", "BtnTxt2 \"$1.99\"", "lives2")]
    [InlineData(3, "ComboPack", "TitleTxt \"Grab the offer!!!\"", "combo")]
    public void Startup_OfferShowsPrices_BuyIsRefusedByBilling_BackCloses(int n, string pack, string line, string product)
    {
        LaterStart(n);
        string alert = Scene.Run("show StartupAlertCanvas/MasterObj");
        Assert.Contains(pack, alert);
        Assert.Contains(line, alert);
        int coins = K.nTotNoOfCoins;
        // Log entries from before the tap are skipped, so only this purchase's store entries are
        // checked.
        int log = StandInStore.Log.Count;
        // The buy button's child index differs by pack: 3 for keys, 2 for lives, 1 otherwise.
        Scene.Run("tap StartupAlertCanvas/MasterObj/" + pack + "/" + (n == 1 ? 3 : n == 2 ? 2 : 1) + " StartUpAlerts.HS_buyOffer", "wait 0.5");
        // The store log must show the product failing, and coins stay unchanged.
        Assert.Contains(StandInStore.Log.Skip(log), s => s.Contains(product) && s.Contains("failed"));
        Assert.Equal(coins, K.nTotNoOfCoins);
        Scene.Run("key escape", "wait 1.5");
        Assert.False(On("StartupAlertCanvas"));
        Assert.True(On("HomeScreenCanvas"));
    }

    [Fact]
    public void Startup_StoreButtonOpensShopOnThePack()
    {
        LaterStart(3);
        Scene.Run("tap StartupAlertCanvas/MasterObj/ComboPack/StoreBtn StartUpAlerts.GeneralStore", "wait 1");
        Assert.True(On("ShopScreenCanvas"));
        Assert.False(On("StartupAlertCanvas") || On("HomeScreenCanvas"));
        // The combo pack's store button opens the shop on tab 1 in mode 6, with both the startup
        // alert and home hidden.
        Assert.Equal(1, ShopScreenManager.getCurrentTab());
        Assert.Equal(6, GV.nScreenMode);
    }

    [Fact]
    public void Startup_FacebookConnectLogsIn_InviteAlertAsksFriends_CloseButton()
    {
        string fb = Scene.Folder(("fb.json", "{\"player\":{\"id\":\"me1\",\"name\":\"Bob\",\"chaseScore\":0,\"missionScore\":0},\"friends\":[],\"requests\":[]}"));
        // Alert 4 is the connect alert; its button logs in from the account file and closes the
        // alert.
        LaterStart(4, "FB_ACCOUNT_FILE=" + fb + "/fb.json");
        Assert.Contains("ConnectTxt \"Connect\"", Scene.Run("show StartupAlertCanvas/MasterObj/FaceBookConnect"));
        Scene.Run("tap StartupAlertCanvas/MasterObj/FaceBookConnect/FBConnect StartUpAlerts.FConnectBtn", "wait 1");
        Assert.False(On("StartupAlertCanvas"));
        Assert.True(GV.pFacebook.isFBLoginSucess());
        // The next start after login shows the invite alert; Ask Friends opens the ask canvas,
        // back returns to the alert, and its close button ends it.
        Pref._Set<int>("StartupAlertDay", -1);
        Scene.Build(true, "FB_ACCOUNT_FILE=" + fb + "/fb.json");
        Assert.True(On("StartupAlertCanvas/MasterObj/FaceBookInviteAskFriends"));
        Scene.Run("tap StartupAlertCanvas/MasterObj/FaceBookInviteAskFriends/FEngAskFriends StartUpAlerts.AskFriendsBtn", "wait 1");
        Assert.True(On("AskFriendsCanvas"));
        Scene.Run("key escape", "wait 1.5", "tap StartupAlertCanvas/MasterObj/CloseBtn StartUpAlerts.CloseStartUpAlert", "wait 1.5");
        Assert.False(On("StartupAlertCanvas"));
    }

    [Fact]
    public void AchievementPopup_ShowsTextAndCloses()
    {
        Scene.Build();
        // The alert is started directly with a text; the close button and the back key each hide
        // it.
        GV.start_AchievementAlert("Caught 10 robbers");
        Assert.Contains("Caught 10 robbers", Scene.Run("wait 0.1", "show AchievementAlertCanvas"));
        Scene.Run("tap AchievementAlertCanvas/CloseBtn AchievementAlertScript.AchievementCloseBtn");
        Assert.False(On("AchievementAlertCanvas"));
        GV.start_AchievementAlert("Again");
        Scene.Run("key escape");
        Assert.False(On("AchievementAlertCanvas"));
    }

    [Fact]
    public void TutorialIntro_HandHintsInTurn_PauseHoldsThem_NoneFromMission3()
    {
        ToMap();
        // One second into mission 0 the hand hint shows swipe left.
        Scene.Run("tap MapScreenCanvas/MapButtons/0 CALVILIO_GameView.mission_ButtonEvents 0", "wait 1.5", Tap, "wait 1");
        Assert.Contains("AnimText \"" + K.SwipeLeft + "\"", Scene.Run("show TutorialHandTapCanvas"));
        // After 2.5 s, a 5 s pause and a resume, the intro is still in mode 21 and shows the next
        // hint, swipe right, so the paused time did not advance it.
        Scene.Run("wait 2.5", "key escape", "wait 5", "tap PauseAlertCanvas/ParentObj/PauseBg/Resume PauseAlertScript.Resume", "wait 1");
        Assert.Equal(21, GV.nScreenMode);
        Assert.Contains("AnimText \"" + K.SwipeRight + "\"", Scene.Run("show TutorialHandTapCanvas"));
        Scene.Run("wait 3");
        // Three seconds later, only the Jump hint child is active.
        foreach (string t in new[] { "Left", "Right", "Jump", "Slide", "Tap" })
            Assert.Equal(t == "Jump", On("TutorialHandTapCanvas/" + t));
        // Nine more seconds end the intro: the hint canvas hides and the intro flag clears.
        Scene.Run("wait 9");
        Assert.False(On("TutorialHandTapCanvas"));
        Assert.False(CALVILIO_Hero.bMissionIntro);
        Scene.Run(LevelUp, "tap MissionEndCanvas/Home MissionEndManager.MsnHomeBtn", "wait 1", "tap HomeScreenCanvas/Missions HomeScreenManager.HS_Missions", "wait 1");
        StartRun(3);
        Scene.Run("wait 5");
        // From mission 3 on, no hint canvas appears in the first 5 s.
        Assert.False(On("TutorialHandTapCanvas"));
    }
}
