/*
 * Central MonoBehaviour on the Player root, holding the screen canvases, the screen-mode history,
 * the hero-selection carousel, the per-frame run and the social features as static state that the
 * screen scripts read and change directly. Awake caches every canvas root by name, builds the
 * selection stage, adds the hero component and the sub-system objects, then runs InitSocial and
 * loadCharacters; every canvas root must already exist. Update moves the carousel, handles the
 * lucky wheel's back key and, in modes 1, 20 and 21, calls updateRun, which drains energy, counts
 * distance and coins and turns a game-over into a result screen. setScreenMode is where the mode
 * and its two predecessors change. The social part fetches friends and a world score list in a
 * coroutine, ranks them into five-row boards, handles mailbox life requests and pays coins for
 * shares.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Facebook.Unity;
using Firebase.RemoteConfig;

/// <summary>
/// The game's hub on the object tagged "Player": it creates the hero and the sub-systems, holds
/// the screens and the screen-mode history, and runs the menu carousel and the run state.
/// </summary>
public class CALVILIO_GameView : MonoBehaviour
{
    /// <summary>
    /// Screen modes. Several names share a value; the numbers are what the screens compare.
    /// </summary>
    public enum SCRN_MSG
    {
        /// <summary>
        /// Values, not names, are compared: setScreenMode((int)SCRN_MSG.GameInProgress) and
        /// setScreenMode((int)SCRN_MSG.SCR_INTERMISSION) both set mode 5.
        /// </summary>
        HomeScreen = 0, SCR_EXIT = 0,
        /// <summary>
        /// Mode 5 is not one of the run modes Update drives (1, 20, 21), so entering it from a run
        /// stops the energy drain and the distance count.
        /// </summary>
        MissionResultScreen = 5, GameInProgress = 5, SCR_INTERMISSION = 5,
        MissionScreen = 9,
        DailyChallengeScreen = 10, Leaderboard = 10, SCR_WIN_2D = 10,
        ChaseEndScreen = 12, GameResult = 12, SCR_GAMEOVER = 12,
        DailyChallenges = 22
    }

    /// <summary>
    /// postFeedStory compares its linkType with MissionScreen; every other value, ChaseScreen
    /// included, is posted as a chase.
    /// </summary>
    public enum deLinkURLtype { MissionScreen = 0, ChaseScreen = 1 }

    /// <summary>
    /// Static so any screen script reaches the hub's objects without a reference; they are set in
    /// Awake and InitSocial and replaced whenever another instance wakes.
    /// </summary>
    public static CALVILIO_Hero pHero;
    public static CALVILIO_Facebook pFacebook;
    public static CALVILIO_Ads pAds;
    public static CALVILIO_LeaderboardAchievements pLeaderBoard;
    public static CALVILIO_MoreGames pMoregame;
    public static CALVILIO_Map pMapObj;
    public static Anim_NoSpin pAnim_NoSpin;
    public static Anim_NoSpin pAnim_MissionCompleted_star1;

    /// <summary>
    /// Set by root name in Awake; the hub shows and hides its screens through these references.
    /// </summary>
    public static GameObject AchievementAlertCanvas, AllShareAlert, AskFriendsCanvas, DailyChallengeScreenCanvas,
        EditNickNameCanvas, HomeScreenCanvas, LeaderBoardCanvasAlert, MailBoxCanvas, MapScreenCanvas, MenuScreenCanvas,
        MoreGamesCanvas, NoInternetConnectionAlert, NoMoreLivesCanvas, PauseAlertCanvas, RateItAlertCanvas, SendLifeCanvas,
        SettingsCanvas, ShopScreenCanvas, StartupAlertCanvas, TutorialHandTapCanvas, ChaseEndCanvas, MissionEndCanvas,
        MissionInfoCanvas, ToastCanvas, DistanceAlertCanvas, LuckyWheelCanvas, ChaseTapToContinueCanvas;

    public static Camera HS_selectionCamera;
    public static GameObject heroSelection_onGUICam;
    public static GameObject pOnGUI_3dObj_Camera;
    public static GameObject[] characters_List;
    public static Animator[] CS_hero_anim;
    public static RectTransform HandTapParent;
    public static Text nickNameTxt;

    /// <summary>
    /// Current mode and the two before it, shifted only by setScreenMode.
    /// </summary>
    public static int nScreenMode, nPrevScreenMode, nBeforePrevScreenMode;

    public static float fCoinWatchVideoPrevVal;
    public static bool bCoinWatchVideoEnable, bCoinWatchVideo_Sound, bRewardedVideoTimeUp;

    public static bool bPurchaseWindow_LifeAdd, bPurchaseWindow_KeyAdd, bPurchaseWindow_coinAdd;
    public static int nPurchaseWindow_Anim_Life_Src, nPurchaseWindow_Anim_Life_Des, nPurchaseWindow_Anim_Key_Src,
        nPurchaseWindow_Anim_Key_Des, nPurchaseWindow_Anim_Coin_Src, nPurchaseWindow_Anim_Coin_Des;

    /// <summary>
    /// Five carousel characters; characters_List, CS_hero_anim and ready_character_idx all have
    /// this length.
    /// </summary>
    public static int array_size = 5;
    public static float ang_btwn_Characters = 20f;
    /// <summary>
    /// The camera angle for carousel character n is 270 + 20·n degrees, so character 2 sits at 310.
    /// </summary>
    public static float HScam_start_angle = 270f;
    /// <summary>
    /// A carousel move goes from btn_SourceAngle to btn_DestinationAngle starting at
    /// HSbtn_start_tym; HScam_move_tym is its progress from 0 to 1.
    /// </summary>
    public static float HScam_cur_angle, btn_SourceAngle, btn_DestinationAngle, HScam_move_tym, HSbtn_start_tym;
    public static bool mov_btn, canScrollInMenuScreen;
    /// <summary>
    /// centre_character is the one in front, selected_character the chosen one, and
    /// playing_character the one the hero runs with.
    /// </summary>
    public static int centre_character, selected_character, playing_character;
    /// <summary>
    /// 1 for an owned carousel character, 0 otherwise; entry 0 is set to 1 by loadCharacters.
    /// </summary>
    public static int[] ready_character_idx;
    /// <summary>
    /// Thirteen prices, one per display slot, in step with the thirteen entries of
    /// Character_DisplayString.
    /// </summary>
    public static int[] Character_Buy_Coins = { 0, 0, 0, 0, 2000, 4000, 6000, 8000, 10000, 12000, 15000, 20000, 25000 };
    public static string[] Character_DisplayString;
    /// <summary>
    /// Seconds one carousel move takes.
    /// </summary>
    const float CAROUSEL_MOVE_TIME = 0.3f;

    public static int selectedLanguage, previousLanguageIdx, ChangedLanguageIdx;
    public static bool bShowLanguageWindow, bCanLanguageWindowLoadingDraw;
    public static float fLanguageWindowLoadCircleAngle;
    /// <summary>
    /// Language index 0 is English.
    /// </summary>
    public static bool bIsEnglishLanguage { get { return selectedLanguage == 0; } }

    public static bool bDailyChallenge;
    public static int nDailyChallengeCurIndex, nDailyChallengeCount;
    public static string MissionInfo = "", pMissionInfo_TextureName = "Null";
    public static int nArrowAnimType = -1;
    public static bool bBringBackAlert, bBringBackAlert_Alpha;
    public static float fBringBack_Alert_StrtTime, fBringBack_Alert_Alpha_StartTime;
    public static string sBringBackAlertText, sBringBackDemoText;
    public static bool bShowMissionTapToContinue, bBringBackDemoTapToContinueAlert;
    public static string sAlertText = "";
    public static bool bOutOfEnergyTextAlert;
    public static int nCurBustedBadgeIdx;
    public static bool bMapButtonAnim;
    public static bool bAbortAlert;
    public static int nPurchaseType, nAlertWin;
    public static bool bDailyChallenge_HandAnimEnabled, bExitAlert, bSorry, bIsShowGPluseLoginAlert, bLuckyWheel;
    public static bool bRestoreEnabled;
    public static bool bGameFrozen;
    public static string strNickName = "";
    public static string pFps = "", pSpdParams = "";

    /// <summary>Seconds of energy a run starts with; the meter drains while a run is on.</summary>
    const float RUN_ENERGY_SECS = 60f;
    /// <summary>
    /// Running speed in metres per second and the spacing of coins along the street: one coin per
    /// second of running.
    /// </summary>
    const float RUN_SPEED_MPS = 10f, COIN_EVERY_METRES = 10f;
    /// <summary>Seconds each hand hint of a tutorial mission's intro is shown.</summary>
    const float HAND_HINT_SECS = 3f;
    /// <summary>
    /// Seconds spent in the current tutorial intro; reset when the intro ends.
    /// </summary>
    float fIntroTime;
    /// <summary>
    /// Order in which the start-up offers rotate; the stored index points into this array.
    /// </summary>
    static readonly int[] startupAlertRotation = { (int)StartupAlertType.CoinPack, (int)StartupAlertType.KeyPack, (int)StartupAlertType.LifePack,
        (int)StartupAlertType.ComboPack, (int)StartupAlertType.FConnect, (int)StartupAlertType.FInvite };
    /// <summary>
    /// Preference keys: the next rotation index, and the day number of the last start-up alert.
    /// </summary>
    const string playerPref_StartupAlertIdx = "StartupAlertIdx", playerPref_StartupAlertDay = "StartupAlertDay";
    /// <summary>
    /// Base of currentTimeSecs; every saved timestamp and day number counts from it.
    /// </summary>
    static readonly DateTime timeBase = new DateTime(2026, 1, 1, 0, 0, 0, DateTimeKind.Utc);

    void Awake()
    {
        // The language index is stored as a string; an unreadable value leaves 0, English.
        int.TryParse(CALVILIO_Preference.getInstance()._Get<string>(CALVILIO_Constants.playerPref_Language_Idx, "0"), out selectedLanguage);
        // Purchase restore is offered on iPhone builds only.
        bRestoreEnabled = Application.platform == RuntimePlatform.IPhonePlayer;
        // Statics outlive an instance, so each Awake resets the mode history and the run flags to
        // the home screen.
        nScreenMode = nPrevScreenMode = nBeforePrevScreenMode = 0;
        bDailyChallenge = false;
        strNickName = "";

        GameObject[] roots = SceneManager.GetActiveScene().GetRootGameObjects();
        // Every name below must be a root of the active scene, since First throws for a missing
        // one and stops Awake.
        Func<string, GameObject> root = name => roots.First(g => g.name == name);
        AchievementAlertCanvas = root("AchievementAlertCanvas");
        AllShareAlert = root("AllShareAlert");
        AskFriendsCanvas = root("AskFriendsCanvas");
        DailyChallengeScreenCanvas = root("DailyChallengeScreenCanvas");
        EditNickNameCanvas = root("EditNickNameCanvas");
        HomeScreenCanvas = root("HomeScreenCanvas");
        LeaderBoardCanvasAlert = root("LeaderBoardCanvasAlert");
        MailBoxCanvas = root("MailBoxCanvas");
        MapScreenCanvas = root("MapScreenCanvas");
        MenuScreenCanvas = root("MenuScreenCanvas");
        MoreGamesCanvas = root("MoreGamesCanvas");
        NoInternetConnectionAlert = root("NoInternetConnectionAlert");
        NoMoreLivesCanvas = root("NoMoreLivesCanvas");
        PauseAlertCanvas = root("PauseAlertCanvas");
        RateItAlertCanvas = root("RateItAlertCanvas");
        SendLifeCanvas = root("SendLifeCanvas");
        SettingsCanvas = root("SettingsCanvas");
        ShopScreenCanvas = root("ShopScreenCanvas");
        StartupAlertCanvas = root("StartupAlertCanvas");
        TutorialHandTapCanvas = root("TutorialHandTapCanvas");
        ChaseEndCanvas = root("ChaseEndCanvas");
        MissionEndCanvas = root("MissionEndCanvas");
        MissionInfoCanvas = root("MissionInfoCanvas");
        ToastCanvas = root("ToastCanvas");
        DistanceAlertCanvas = root("DistanceAlertCanvas");
        LuckyWheelCanvas = root("LuckyWheelCanvas");
        ChaseTapToContinueCanvas = root("ChaseTapToContinueCanvas");
        // The hand parent under the tutorial canvas and NickNameTxt under this object must both
        // exist.
        HandTapParent = TutorialHandTapCanvas.transform.Find("HandTapParent").GetComponent<RectTransform>();
        nickNameTxt = transform.Find("NickNameTxt").GetComponent<Text>();

        // The hero selection stage: a camera and one animated model per carousel character.
        heroSelection_onGUICam = new GameObject("HeroSelection");
        // The stage is created inactive; its Character0 to Character4 children each receive an
        // Animator.
        heroSelection_onGUICam.SetActive(false);
        HS_selectionCamera = heroSelection_onGUICam.AddComponent<Camera>();
        pOnGUI_3dObj_Camera = transform.Find("OnGUI_3dObj_Camera").gameObject;
        pOnGUI_3dObj_Camera.AddComponent<Camera>();
        characters_List = new GameObject[array_size];
        CS_hero_anim = new Animator[array_size];
        for (int i = 0; i < array_size; i++)
        {
            characters_List[i] = heroSelection_onGUICam.transform.Find("Character" + i).gameObject;
            CS_hero_anim[i] = characters_List[i].AddComponent<Animator>();
        }

        // The hero is a component on this object and the others are plain objects; InitSocial
        // follows because its score request asks pHero whether the internet is reachable.
        pHero = gameObject.AddComponent<CALVILIO_Hero>();
        pMapObj = new CALVILIO_Map();
        pAnim_NoSpin = new Anim_NoSpin();
        pAnim_MissionCompleted_star1 = new Anim_NoSpin();
        InitSocial();
        loadCharacters();
    }

    /// <summary>
    /// The screens the scene holds active at load have woken by now; all but home are hidden.
    /// </summary>
    void Start()
    {
        // These five load-time screens were active at load, so their Awake has run; they are
        // hidden here until a screen opens them.
        foreach (GameObject canvas in new[] { StartupAlertCanvas, TutorialHandTapCanvas, PauseAlertCanvas, LeaderBoardCanvasAlert, MissionEndCanvas })
            canvas.SetActive(false);
        // Decided once per start; homeScreenButtonEvents recomputes it on each return home.
        bDailyChallenge_HandAnimEnabled = pHero.bCanPlayDailyChallenges();
    }

    void loadCharacters()
    {
        // Ownership is a '~'-separated list by display slot, and carousel entry i reads slot i+3:
        // for 1~1~0~1~0~1 entries 0, 1, 2 read 1, 0, 1, while entries 3 and 4 fall past the end
        // and stay 0; unreadable entries also give 0.
        string[] owned = CALVILIO_Preference.getInstance()._Get<string>(CALVILIO_Constants.playerPref_hero_purchase, "").Split('~');
        ready_character_idx = new int[array_size];
        for (int i = 0; i < array_size; i++)
        {
            int nSlot = charDisplayMapping(i);
            if (nSlot < owned.Length)
                int.TryParse(owned[nSlot], out ready_character_idx[i]);
        }
        // The first character is the one the game starts with.
        ready_character_idx[0] = 1;
        // The saved playing character centres the carousel: character 3 gives the angle 270 + 60 =
        // 330.
        playing_character = CALVILIO_Preference.getInstance()._Get<int>(CALVILIO_Constants.playerPref_hero_menu);
        centre_character = selected_character = playing_character;
        HScam_cur_angle = playing_character * ang_btwn_Characters + HScam_start_angle;
        // Indexed by display slot like Character_Buy_Coins; the first three slots have no text.
        Character_DisplayString = new string[]
        {
            string.Empty, string.Empty, string.Empty,
            CALVILIO_Constants.SuperAgile, CALVILIO_Constants.Mercurial, CALVILIO_Constants.MoreStamina,
            CALVILIO_Constants.Gifted, CALVILIO_Constants.ThiefBuster, CALVILIO_Constants.Classic,
            CALVILIO_Constants.Athletic, CALVILIO_Constants.RoboChaser, CALVILIO_Constants.Champion,
            CALVILIO_Constants.SpecialOne
        };
    }

    /// <summary>
    /// Carousel index to display slot: the carousel shows the characters of slots 3 onwards.
    /// </summary>
    public static int charDisplayMapping(int carouselIndex)
    {
        return carouselIndex + 3;
    }

    void Update()
    {
        // Frame rate from the last frame's length, e.g. 30 at 1/30 s; 0 when no time passed.
        pFps = "FPS: " + (Time.deltaTime > 0 ? Mathf.RoundToInt(1f / Time.deltaTime) : 0);

        // Progress is elapsed time over 0.3 s: from 290 to 310, 0.15 s in, the angle is 300; at
        // the end it snaps to the destination and the front character becomes round((angle − 270)
        // / 20).
        if (mov_btn)
        {
            HScam_move_tym = (Time.time - HSbtn_start_tym) / CAROUSEL_MOVE_TIME;
            if (HScam_move_tym >= 1f)
            {
                HScam_cur_angle = btn_DestinationAngle;
                mov_btn = false;
                centre_character = Mathf.RoundToInt((HScam_cur_angle - HScam_start_angle) / ang_btwn_Characters);
            }
            else
                HScam_cur_angle = Mathf.Lerp(btn_SourceAngle, btn_DestinationAngle, HScam_move_tym);
        }
        // An owned character in front of the menu is the one the hero plays with.
        if (MenuScreenCanvas.activeInHierarchy && !mov_btn && ready_character_idx[centre_character] == 1)
            playing_character = centre_character;

        // Back on the lucky wheel closes it and returns where it was opened from: the shop (mode 6
        // reopens it) or home; cameFromShop is cleared for the next opening.
        if (LuckyWheelCanvas.activeInHierarchy && Input.GetKeyUp(KeyCode.Escape))
        {
            LuckyWheel_Setup(false);
            if (CALVILIO_LuckyWheel.cameFromShop)
            {
                CALVILIO_LuckyWheel.cameFromShop = false;
                setScreenMode(6);
            }
            else
                homeScreenButtonEvents();
        }

        // Modes 1, 20 and 21 run the game; outside them a hint still up is taken down, except in
        // pause (2) and the shop (6).
        if (nScreenMode == 1 || nScreenMode == 20 || nScreenMode == 21)
            updateRun();
        // A run that ended during the intro (not paused, nor in the pause's shop) takes its hint down.
        else if (TutorialHandTapCanvas.activeSelf && nScreenMode != 2 && nScreenMode != 6)
            endTutorialIntro();
    }

    /// <summary>
    /// A run in progress: the back key pauses, the energy meter drains, and the run ends when the
    /// out-of-energy alert has finished or the hero has taken the game-over hit. A caught robber
    /// (the hit) first shows the "Tap to continue" prompt, whose tap (mode 20) brings the result.
    /// </summary>
    void updateRun()
    {
        // Checked before the pause and freeze tests, so the result appears as soon as the flag is
        // seen, even with the game frozen.
        if (pHero.bLevelUpButtonPressed)
        {
            pHero.bLevelUpButtonPressed = false;
            showChaseResult();
            return;
        }
        // The pause records its start time for ResumeButtonEvents and returns before any draining;
        // the back key does not pause while the distance alert or the mission briefing is up.
        if (Input.GetKeyUp(KeyCode.Escape) && !DistanceAlertCanvas.activeInHierarchy && !MissionInfoCanvas.activeInHierarchy)
        {
            CALVILIO_Hero.bPauseButton = true;
            CALVILIO_Constants.fPauseScreenStrtTime = Time.time;
            PauseAlertCanvas.SetActive(true);
            setScreenMode(2);
            return;
        }
        // A frozen run keeps its screens but drains no energy, counts no distance and does not
        // advance the intro.
        if (bGameFrozen)
            return;
        CALVILIO_Player player = pHero.PlayerObj;
        // A meter of 1 empties after 60 seconds of unfrozen running; at 30 frames per second each
        // frame takes 1/1800.
        player.nEnergyMeter -= Time.deltaTime / RUN_ENERGY_SECS;
        // The street run of both modes: the distance grows, and a coin lies every COIN_EVERY_METRES.
        player.fTotDistTraveled += RUN_SPEED_MPS * Time.deltaTime;
        // Coins are recomputed from the whole distance every frame, not added: 25 m gives 2 coins,
        // 30 m gives 3.
        CALVILIO_Constants.nNoOfCollectedCoins = (int)(player.fTotDistTraveled / COIN_EVERY_METRES);
        // The hand hints play only in mode 21 while the intro flag is set.
        if (nScreenMode == 21 && CALVILIO_Hero.bMissionIntro)
            updateTutorialIntro();
        // Running out of energy raises the alert only once per run, guarded by
        // bOutOfEnergyTextAlert, and marks a manual ending; the run itself ends below once
        // nGameOverAnimFinshd reads 1.
        if (player.nEnergyMeter <= 0 && !bOutOfEnergyTextAlert && CALVILIO_AnimStatesCntrler.nGameOverAnimFinshd == 0)
        {
            player.nEnergyMeter = 0;
            bOutOfEnergyTextAlert = true;
            pHero.bMissionManualEnding = true;
            sAlertText = CALVILIO_Constants.OutOfEnergy;
            DistanceAlertCanvas.SetActive(true);
        }
        Animator heroAnimator = CALVILIO_AnimStatesCntrler.HeroAnimator;
        // In chase mode, reaching the GameOverHit state on animator layer 1 counts as the hit.
        bool bGameOverHit = pHero.nGameMode == (int)GameType.GAME_CHASE && heroAnimator != null
            && heroAnimator.GetCurrentAnimatorStateInfo(1).IsName("GameOverHit");
        if (CALVILIO_AnimStatesCntrler.nGameOverAnimFinshd == 1 || bGameOverHit)
        {
            // The finish flag is cleared and layer 1 sent back to Idle before branching, so the
            // same ending is not taken again when updateRun next runs, e.g. in mode 20 after the
            // tap.
            CALVILIO_AnimStatesCntrler.nGameOverAnimFinshd = 0;
            if (heroAnimator != null)
                heroAnimator.Play("Idle", 1);
            if (bGameOverHit)
            {
                // The hit leaves the run modes for mode 5 and waits for the tap-to-continue
                // prompt.
                setScreenMode((int)SCRN_MSG.SCR_INTERMISSION);
                ChaseTapToContinueCanvas.SetActive(true);
            }
            else if (pHero.nGameMode == (int)GameType.GAME_CHASE)
                showChaseResult();
            else
            {
                // Outside chase mode, a finished game-over fails the mission.
                pHero.setData_MissionFailed();
                setScreenMode((int)SCRN_MSG.GameInProgress);
                MissionEndCanvas.SetActive(true);
            }
        }
    }

    void showChaseResult()
    {
        pHero.setData_ChaseEnded();
        // Only the chase board is reloaded, and the result screen opens in mode 5.
        getScoreFromInternet(0);
        setScreenMode((int)SCRN_MSG.GameInProgress);
        ChaseEndCanvas.SetActive(true);
    }

    /// <summary>
    /// A tutorial mission's intro: the hand hints in TutorialHandTapType order, HAND_HINT_SECS each.
    /// They stand for the tutorial obstacles of the 3D run, which is not rebuilt. The last one ends it.
    /// </summary>
    void updateTutorialIntro()
    {
        // The hint index is taken before the time advances: 0 to just under 3 s gives hint 0, 3 to
        // 6 s hint 1, and so on; the first index past Tap ends the intro.
        int nHint = (int)(fIntroTime / HAND_HINT_SECS);
        fIntroTime += Time.deltaTime;
        if (nHint <= (int)TutorialHandTapScript.TutorialHandTapType.Tap)
            TutorialHandTapScript.enableHandTap(nHint);
        else
            endTutorialIntro();
    }

    void endTutorialIntro()
    {
        TutorialHandTapCanvas.SetActive(false);
        CALVILIO_Hero.bMissionIntro = false;
        // Clearing the time makes the next intro start again at the first hint.
        fIntroTime = 0;
    }

    /// <summary>
    /// Shifts the three-step history (no de-duplication) and brings up the screens of the modes
    /// whose callers don't: the shop, the mission map, the tutorial intro's first hint and the daily
    /// challenges.
    /// </summary>
    public static void setScreenMode(int mode)
    {
        // Each call pushes the history, even for a repeated mode: going 0, 9, 6 leaves 0, 9, 6 in
        // the three fields, and setting 6 again makes nPrevScreenMode 6.
        nBeforePrevScreenMode = nPrevScreenMode;
        nPrevScreenMode = nScreenMode;
        nScreenMode = mode;
        // Modes not listed change only the numbers; their callers bring up the screens.
        switch (mode)
        {
            case 6:
                ShopScreenCanvas.SetActive(true);
                break;
            case 9:
                MapScreenCanvas.SetActive(true);
                pMapObj.showMapButtons();
                // Opening the map sets the hero's mission new-badge flag to 1.
                pHero.nMissionNewBadge = 1;
                break;
            // Mode 21 shows the first hand hint, Left; updateTutorialIntro then steps through the
            // rest.
            case 21:
                TutorialHandTapScript.enableHandTap((int)TutorialHandTapScript.TutorialHandTapType.Left);
                break;
            case 22:
                DailyChallengeScreenCanvas.SetActive(true);
                break;
        }
    }

    public static void homeScreenButtonEvents()
    {
        setScreenMode((int)SCRN_MSG.HomeScreen);
        // Returning home clears the daily-challenge flag, resets the hero's street scene and
        // re-evaluates the daily-challenge hand animation before the home canvas shows.
        pHero.ReducingPlayerAlphaWhileUsingUseKey(true);
        pHero.Chase_RobbScene_DataSel();
        bDailyChallenge = false;
        pHero.PlayerObj.ShowGiven_Streets(25, false, false);
        bDailyChallenge_HandAnimEnabled = pHero.bCanPlayDailyChallenges();
        HomeScreenCanvas.SetActive(true);
    }

    public static void HS_ShowNoInternetAlert()
    {
        NoInternetConnectionAlert.SetActive(true);
    }

    /// <summary>
    /// An instance method, unlike the static show, so it needs a CALVILIO_GameView to be called on.
    /// </summary>
    public void HS_CloseNoInternetAlert()
    {
        NoInternetConnectionAlert.SetActive(false);
    }

    /// <summary>
    /// The toast restarts its fade only in OnEnable, so a shown toast is hidden and shown again.
    /// </summary>
    public static void Start_Toast(string msg)
    {
        ToastCanvas.transform.Find("ToastBg/Tst_Txt").GetComponent<Text>().text = msg;
        ToastCanvas.SetActive(false);
        ToastCanvas.SetActive(true);
    }

    public static void start_AchievementAlert(string text)
    {
        // The text is set before activation, so the alert opens with it.
        AchievementAlertCanvas.transform.Find("AchievementTxt").GetComponent<Text>().text = text;
        AchievementAlertCanvas.SetActive(true);
    }

    /// <summary>
    /// Replaces every occurrence, matching case exactly.
    /// </summary>
    public static string ReplaceWord(string text, string word, string repl)
    {
        return text.Replace(word, repl);
    }

    /// <summary>
    /// Wall-clock seconds since 2026-01-01, small enough for a float to hold to a few seconds.
    /// </summary>
    public static long currentTimeSecs()
    {
        return (long)(DateTime.UtcNow - timeBase).TotalSeconds;
    }

    public static long currentTimeMins()
    {
        // Whole minutes, rounded down: 125 s gives 2.
        return currentTimeSecs() / 60;
    }

    public static int nGetCurrentPlatform()
    {
        // 1 on iPhone builds, 0 on every other platform.
        return Application.platform == RuntimePlatform.IPhonePlayer ? 1 : 0;
    }

    public static bool canPlayGameUsingLife()
    {
        // A game needs at least one life left.
        return pHero.pCalviLio_LifeCalc.getCurrentLifeCount() > 0;
    }

    public static void Chase_ButtonEvents()
    {
        // The run is started before the mode changes, so Update drives it from the next frame.
        pHero.startChaseRun();
        setScreenMode(1);
    }

    /// <summary>
    /// Loads mission (or daily challenge) index and opens its briefing; the briefing's tap starts
    /// the run.
    /// </summary>
    public static void mission_ButtonEvents(int index)
    {
        pHero.bRestart = false;
        pHero.nGameMode = (int)GameType.GAME_MISSION;
        // In daily-challenge mode the index is a challenge index, remembered and mapped to its
        // mission; otherwise it is the mission index itself.
        if (bDailyChallenge)
            nDailyChallengeCurIndex = index;
        pHero.setMissionData(bDailyChallenge ? pHero.pCALVILIO_DailyChallenge[index].nMissionIndex : index);
        MissionInfo = pHero.pMissionData.sMissionInfo;
        pMissionInfo_TextureName = pHero.pMissionData.sTextureName;
        // The run is set up now, but the map closes and the briefing shows; the run modes begin
        // only when the briefing is tapped.
        pHero.startMissionRun();
        MapScreenCanvas.SetActive(false);
        MissionInfoCanvas.SetActive(true);
    }

    public static void Msn_NextBtnEvent()
    {
        // Daily challenges go home after one mission; otherwise the next mission opens when a life
        // is left or its index is below 10, so from mission 8 mission 9 opens without lives, while
        // from mission 9 the no-lives alert shows.
        if (bDailyChallenge)
            MissionEndManager.homeScreenButtonEvents();
        else if (canPlayGameUsingLife() || pHero.nMissionID + 1 < 10)
            mission_ButtonEvents(pHero.nMissionID + 1);
        else
            NoMoLiveAlertScreen();
    }

    public static void NoMoLiveAlertScreen()
    {
        NoMoreLivesCanvas.SetActive(true);
    }

    /// <summary>
    /// Leaves the pause screen; the paused time does not count toward the run's time.
    /// </summary>
    public static void ResumeButtonEvents()
    {
        PauseAlertCanvas.SetActive(false);
        CALVILIO_Hero.bPauseButton = false;
        bAbortAlert = false;
        // The pause length is added to the run's start time: paused at 40 s and resumed at 55 s
        // moves it 15 s later.
        float fPaused = Time.time - CALVILIO_Constants.fPauseScreenStrtTime;
        if (pHero.nGameMode == (int)GameType.GAME_MISSION)
            pHero.dMissionStrtTime += fPaused;
        else
            pHero.dChaseModeStrtTime += fPaused;
        // A pause during a tutorial intro (its hint up) resumes the intro.
        setScreenMode(TutorialHandTapCanvas.activeSelf ? 21 : 1);
    }

    /// <summary>
    /// Stops the run's clock without Time.timeScale, which would also stop the UI's invokes.
    /// </summary>
    public static void freezeGame(bool freeze)
    {
        bGameFrozen = freeze;
    }

    public static void LuckyWheel_Setup(bool show)
    {
        LuckyWheelCanvas.SetActive(show);
        // The hand animation flag is raised only when showing; hiding leaves it unchanged.
        if (show)
            pHero.nLuckyWheelHandAnim = 1;
    }

    public static void setFreeTabLanguageSwitching()
    {
        // Calls ChangeShopLanguage on every component of the shop canvas through Unity messaging.
        ShopScreenCanvas.SendMessage("ChangeShopLanguage");
    }

    /// <summary>
    /// Startup alerts come at most once a day, so the other start-up popups (the update alert)
    /// get their turn on the later starts.
    /// </summary>
    public bool CanShowStartUpAlerts()
    {
        // Day numbers are whole days since timeBase; the default −1 never matches, so the first
        // start may show an alert.
        return !bIsShowGPluseLoginAlert && CALVILIO_Preference.getInstance()._Get<int>(playerPref_StartupAlertDay, -1) != currentTimeSecs() / 86400;
    }

    /// <summary>
    /// GDPR first while consent is missing and allowed; otherwise the offers and sign-in alerts in
    /// turn, one per start.
    /// </summary>
    public int Select_startupAlertWinType()
    {
        // Today is stored before choosing, so CanShowStartUpAlerts turns false for the rest of the
        // day whichever alert is chosen.
        CALVILIO_Preference.getInstance()._Set<int>(playerPref_StartupAlertDay, (int)(currentTimeSecs() / 86400));
        // GDPR wins while its preference is 0 and the ad system allows it; the rotation index then
        // stays where it was.
        if (CALVILIO_Preference.getInstance()._Get<int>(CALVILIO_Constants.GDPR_String) == 0 && pAds.php_canShowGDPR > 0)
            return (int)StartupAlertType.GDPR;
        int nIdx = CALVILIO_Preference.getInstance()._Get<int>(playerPref_StartupAlertIdx);
        // Advance and wrap: a stored 5 returns the sixth entry, FInvite, and stores 0 for the next
        // time.
        CALVILIO_Preference.getInstance()._Set<int>(playerPref_StartupAlertIdx, (nIdx + 1) % startupAlertRotation.Length);
        return startupAlertRotation[nIdx % startupAlertRotation.Length];
    }

    public void checkAlertScreens_Purchase_for_GivenIDs(int list, int index)
    {
        // Without internet only the alert shows and no purchase starts.
        if (!pHero.isConnectedInternet())
        {
            HS_ShowNoInternetAlert();
            return;
        }
        // list 0 indexes the store items; any other value indexes the deals.
        CALVILIO_PurchaseItemsData item = list == 0 ? pHero.pPurchaseItemsData_Store[index] : pHero.pPurchaseItemsData_Deals[index];
        // The hero's foreground-ad flag is cleared before the purchase starts, then the item's
        // store product id is bought.
        pHero.bCanShowAdOnForeGround = false;
        pHero.StartPurchase(item.ProductID_GooglePlayStore);
    }

    public void clearData()
    {
        // Deletes every preference, not only this class's; the statics in memory keep their values
        // until they are read from preferences again.
        PlayerPrefs.DeleteAll();
        PlayerPrefs.Save();
    }

    //================================== Social: Facebook, leaderboards, mailbox, shares, more games, rewarded video ==================================//
    // InitSocial runs once from Awake, after pHero exists.

    // World scores: one line "id,name,chaseScore,missionScore" per player.
    const string SCORES_URL = "https://vendor.example/apps/unity/unity_leaderboard.php?src=streetchaser";
    const string SHARE_URL = "https://play.google.com/store/apps/details?id=com.example.streetchaser";
    /// <summary>
    /// The friend list is fetched again only after 300 s, unless forced.
    /// </summary>
    const float FRIENDS_REFRESH_SECS = 300f;
    /// <summary>
    /// The more-games badge returns one day after it was last shown.
    /// </summary>
    const float MOREGAMES_BADGE_SECS = 86400f;
    /// <summary>
    /// Preference keys holding each share channel's last rewarded time, in seconds from
    /// currentTimeSecs.
    /// </summary>
    const string WHATSAPP_TIME_KEY = "WhatsappShareTime", TWITTER_TIME_KEY = "TwitterShareTime", SMS_TIME_KEY = "SmsShareTime", MAIL_TIME_KEY = "MailShareTime";

    /// <summary>
    /// An instance field, unlike the other sub-systems, created in InitSocial.
    /// </summary>
    public CALVILIO_SocialShare pSocialShare;

    // Leaderboards: display state 0 loading, 1 no internet, 2 ready, 3 failed.
    public static int nLeaderBoard_Chase_DispState, nLeaderBoard_Mission_DispState;
    /// <summary>
    /// Time a leaderboard load started, and the seconds a screen may wait for it.
    /// </summary>
    public static float fLoadingStrtTime, fLoadingTotTime = 15f;
    public static int nGameoverScrollType, nMC_ScrollType;
    public static bool bFBLBglobal, bDrawInvite_Chase, bDrawInvite_Mission;
    public static List<CALVILIO_ScrollData> pCALVILIO_ScrollData_GameOver_Fb, pCALVILIO_ScrollData_GameOver_Topchase, pCALVILIO_ScrollData_MC_FbFriends, pCALVILIO_ScrollData_MC_FbGlobal;
    public static string strDeviceID;
    public static string fbLogInTxt { get { return CALVILIO_Constants.LoginFBContinue; } }
    public static bool bHS_FBbtnClick, bFBbtnClick, bleaderboardHSbtnClick, bLeaderBoardbtnClick;

    // Facebook friends, mailbox, invites.
    public static Dictionary<string, FBFriendInfoList> fbList;
    public static bool isFbFriendListCompleted;
    /// <summary>
    /// Profile textures by user id; avatar falls back to one shared blank texture for ids without
    /// one.
    /// </summary>
    public static Dictionary<string, Texture2D> userProfilePicDict;
    public static List<MailBoxAskSendInfo> listAskSend, listSendLife, listAskLife;
    /// <summary>
    /// bMailBoxisLoading holds from the app-request call until ProcessAppRequestComplete, and
    /// bProcessDeleteAppReqCall from a delete until its callback; the two ReLogin flags and
    /// bLikeReGamePage mark an action to redo after login.
    /// </summary>
    public static bool bMailBoxisLoading, bProcessDeleteAppReqCall, bInviteReLogin, bShareReLogin, bAppNotInstalledAlert;
    public static string shareMsg, shareTitle, shareURL, whatappShareUrl, twitterShareUrl, smsShareUrl, mailShareUrl;
    public static bool canpostFeedStory;
    public static string feedString;
    public const string kFBLoginfirstTime = "kFBLoginfirstTime", kFBInviteLastUpdateTime = "kFBInviteLastUpdateTime", kNickNameAvailable = "kNickNameAvailable", kGetNickName = "kGetNickName";

    // Free tab: shares, more games, rewarded video.
    public static bool canwhatsappShare, cantwitterShare, cansmsShare, canmailShare;
    /// <summary>
    /// A channel's pending mark is set back to 0 when its share is paid.
    /// </summary>
    public static int isPendingwhatsappShare, isPendingtwitterShare, isPendingsmsShare, isPendingmailShare;
    /// <summary>
    /// Last rewarded share time per channel, loaded in InitSocial and saved by payShare.
    /// </summary>
    public static long whatsappShareTime, twitterShareTime, smsShareTime, mailShareTime;
    public static bool bMoreGameEnableInPurchaseWindow, bHS_moregames, bNewBadgeInMoreGames, bLikeReGamePage, FireBaseStarted;
    public static double dMoregamesLastShownIntervalTimeSec, dRewardedVideoLastShowIntervelSecShop, dRewardedVideoLastShowTimeIntervelSec = 60;
    public static int didClickMoreGames;
    public static float fMoreGamesClickedTime;

    /// <summary>
    /// Lets only one friend request run at a time.
    /// </summary>
    static bool bFriendsLoading;
    /// <summary>
    /// Time.time of the last successful friend fetch.
    /// </summary>
    static float fFriendsLoadedTime;
    /// <summary>
    /// One blank texture shared by every row without a picture, made on first need.
    /// </summary>
    static Texture2D pBlankAvatar;

    void InitSocial()
    {
        pFacebook = new CALVILIO_Facebook();
        pAds = new CALVILIO_Ads();
        pMoregame = new CALVILIO_MoreGames();
        pLeaderBoard = new CALVILIO_LeaderboardAchievements();
        pSocialShare = new CALVILIO_SocialShare();

        // Statics outlive an instance, so every list, dictionary and flag is recreated or reset
        // here before anything loads.
        listAskSend = new List<MailBoxAskSendInfo>();
        listSendLife = new List<MailBoxAskSendInfo>();
        listAskLife = new List<MailBoxAskSendInfo>();
        fbList = new Dictionary<string, FBFriendInfoList>();
        userProfilePicDict = new Dictionary<string, Texture2D>();
        pCALVILIO_ScrollData_GameOver_Fb = new List<CALVILIO_ScrollData>();
        pCALVILIO_ScrollData_GameOver_Topchase = new List<CALVILIO_ScrollData>();
        pCALVILIO_ScrollData_MC_FbFriends = new List<CALVILIO_ScrollData>();
        pCALVILIO_ScrollData_MC_FbGlobal = new List<CALVILIO_ScrollData>();
        nLeaderBoard_Chase_DispState = nLeaderBoard_Mission_DispState = nGameoverScrollType = nMC_ScrollType = 0;
        fLoadingStrtTime = 0;
        fLoadingTotTime = 15f;
        isFbFriendListCompleted = bFriendsLoading = bFBLBglobal = bHS_FBbtnClick = bFBbtnClick = bleaderboardHSbtnClick = bLeaderBoardbtnClick = false;
        bMailBoxisLoading = bProcessDeleteAppReqCall = bInviteReLogin = bShareReLogin = bAppNotInstalledAlert = canpostFeedStory = false;
        bHS_moregames = bLikeReGamePage = bMoreGameEnableInPurchaseWindow = false;
        canwhatsappShare = cantwitterShare = cansmsShare = canmailShare = false;
        isPendingwhatsappShare = isPendingtwitterShare = isPendingsmsShare = isPendingmailShare = 0;
        feedString = string.Empty;
        strDeviceID = SystemInfo.deviceUniqueIdentifier;

        CALVILIO_Preference pPref = CALVILIO_Preference.getInstance();
        // Saved share times are read as ints of seconds, the form payShare writes.
        whatsappShareTime = pPref._Get<int>(WHATSAPP_TIME_KEY);
        twitterShareTime = pPref._Get<int>(TWITTER_TIME_KEY);
        smsShareTime = pPref._Get<int>(SMS_TIME_KEY);
        mailShareTime = pPref._Get<int>(MAIL_TIME_KEY);
        dMoregamesLastShownIntervalTimeSec = pPref._Get<float>(CALVILIO_Constants.playerPref_MoregamesLastShow);
        didClickMoreGames = pPref._Get<int>(CALVILIO_Constants.playerPref_didClickMoreGames);
        // The badge shows when it was never shown, or when a day has passed since its time was
        // saved.
        bNewBadgeInMoreGames = pPref._Get<int>(CALVILIO_Constants.playerPref_isNewBadgeMoreGamesHomeScreenShown) == 0
            || currentTimeSecs() - pPref._Get<float>(CALVILIO_Constants.playerPref_NewBadgeMoreGamesHomeScreen_Time) >= MOREGAMES_BADGE_SECS;
        dRewardedVideoLastShowTimeIntervelSec = 60;

        shareTitle = "Street Chaser";
        shareMsg = "I'm chasing robbers through the streets in Street Chaser! Can you catch more than me?";
        shareURL = SHARE_URL;
        // Each channel gets the store link with its own referrer source.
        whatappShareUrl = SHARE_URL + "&referrer=utm_source%3Dwhatsapp";
        twitterShareUrl = SHARE_URL + "&referrer=utm_source%3Dtwitter";
        smsShareUrl = SHARE_URL + "&referrer=utm_source%3Dsms";
        mailShareUrl = SHARE_URL + "&referrer=utm_source%3Dmail";

        // Intervals in minutes.
        FirebaseRemoteConfig.SetDefaults(new Dictionary<string, object>
        {
            { "shop_whatsapp_interval", 60 }, { "shop_twitter_interval", 60 }, { "shop_msg_interval", 60 }, { "shop_mail_interval", 60 },
            { "shop_moregames_interval", 30 }, { "shop_video_interval", 5 },
            { "shop_whatsapp_coins", 50 }, { "shop_twitter_coins", 50 }, { "shop_msg_coins", 25 }, { "shop_mail_coins", 25 },
            { "shop_moregames_coins", 25 }, { "shop_video_coins", 20 }, { "back_method", 1 }
        });
        // The defaults are set before any GetValue, since moreGamesInterval, called just below,
        // and payShare read these keys; the coin keys hold amounts, not minutes.
        FireBaseStarted = true;
        canEnableMoreGamesButtonInPurchaseWindow();
        // Runs last, once the lists and the Facebook object above exist.
        refreshSocialData();
    }

    // After a login, or at start with a kept session: app requests, friends and both boards.
    void refreshSocialData()
    {
        // The mailbox loads only with a live Facebook session; both boards load either way, by
        // device id when logged out.
        if (pFacebook.isFBLoginSucess())
        {
            bProcessDeleteAppReqCall = false;
            bMailBoxisLoading = true;
            pFacebook.ProcessAppRequest(ProcessAppRequestComplete);
        }
        getScoreFromInternet(2);
    }

    static float moreGamesInterval()
    {
        // Remote minutes become seconds and are then clamped: the default 30 gives 1800 s when
        // that lies in the constants' range.
        return Mathf.Clamp((float)FirebaseRemoteConfig.GetValue("shop_moregames_interval").DoubleValue * 60, CALVILIO_Constants.FireBase_shop_moregames_interval_min, CALVILIO_Constants.FireBase_shop_moregames_interval_max);
    }

    public static bool canEnableMoreGamesButtonInPurchaseWindow()
    {
        // This method only ever raises the flag.
        if (currentTimeSecs() - dMoregamesLastShownIntervalTimeSec >= moreGamesInterval())
        {
            bMoreGameEnableInPurchaseWindow = true;
        }
        return bMoreGameEnableInPurchaseWindow;
    }

    public static string getMoreGamesIntervalinFreeTab()
    {
        // Time left as H : M : S with spaces, rounded up to the second: a 1800 s interval with 600
        // s gone gives 00 : 20 : 00; once elapsed it shows 00:00 without spaces, and hours are
        // total hours, so 26 hours show as 26.
        double dLeft = moreGamesInterval() - (currentTimeSecs() - dMoregamesLastShownIntervalTimeSec);
        if (dLeft <= 0)
        {
            return "00:00";
        }
        TimeSpan pLeft = TimeSpan.FromSeconds(Math.Ceiling(dLeft));
        return ((int)pLeft.TotalHours).ToString("00") + " : " + pLeft.Minutes.ToString("00") + " : " + pLeft.Seconds.ToString("00");
    }

    // ---------------- Leaderboards ----------------

    public void refreshFBListIfneeded()
    {
        // Fetches only when there is no complete list or it is older than 300 s.
        fetchFriends(false);
    }

    static void fetchFriends(bool bForce)
    {
        // Skipped when logged out, when a fetch is running, or, unless forced, when a complete
        // list is under 300 s old.
        if (!pFacebook.isFBLoginSucess() || bFriendsLoading || (!bForce && isFbFriendListCompleted && Time.time - fFriendsLoadedTime < FRIENDS_REFRESH_SECS))
        {
            return;
        }
        bFriendsLoading = true;
        pFacebook.FetchFriends(bOk =>
        {
            // The loading flag drops before the result is checked, so a failed fetch does not
            // block the next one; a logout during the fetch discards the result.
            bFriendsLoading = false;
            if (!bOk || !pFacebook.isFBLoginSucess())
            {
                return;
            }
            string strMe = pFacebook.getMEUserID();
            // The friend data is copied, then the player's own id is added as Me so the player
            // appears among the friends.
            fbList = new Dictionary<string, FBFriendInfoList>(pFacebook.UserFrndsInfo);
            fbList[strMe] = new FBFriendInfoList { userID = strMe, userName = "Me" };
            // Ids without a picture get a 64×64 placeholder texture; pictures already held are
            // kept.
            foreach (string strId in fbList.Keys.Where(s => !userProfilePicDict.ContainsKey(s)).ToList())
            {
                userProfilePicDict[strId] = new Texture2D(64, 64);
            }
            isFbFriendListCompleted = true;
            fFriendsLoadedTime = Time.time;
        });
    }

    /// <summary>Shows the texture on a row's picture; a sprite is made only when the picture changes, not every frame.</summary>
    public static void setProfileSprite(Image pImage, Texture2D pTexture)
    {
        if (pImage.sprite == null || pImage.sprite.texture != pTexture)
            pImage.sprite = Sprite.Create(pTexture, new Rect(0, 0, pTexture.width, pTexture.height), Vector2.zero);
    }

    /// <summary>0 = chase, 1 = mission, 2 = both.</summary>
    public void getScoreFromInternet(int which)
    {
        // which 0 loads chase only, 1 mission only, any other value both.
        bool bChase = which != 1, bMission = which != 0;
        // Boards to load are marked loading, or no-internet without a connection; a board not
        // requested keeps its state.
        int nState = pHero.isConnectedInternet() ? (int)LEADERBOARD_STATES.LB_NOT_DISPLAYED : (int)LEADERBOARD_STATES.LB_NO_INTERNET;
        if (bChase)
        {
            nLeaderBoard_Chase_DispState = nState;
        }
        if (bMission)
        {
            nLeaderBoard_Mission_DispState = nState;
        }
        // With no connection nothing is fetched, but a pending board button still opens the board,
        // now in the no-internet state.
        if (nState == (int)LEADERBOARD_STATES.LB_NO_INTERNET)
        {
            openBoardIfAsked();
            return;
        }
        fLoadingStrtTime = Time.time;
        // The load runs as a coroutine and sets the final states when it ends.
        Coroutiner.StartCoroutine(loadScores(bChase, bMission));
    }

    static IEnumerator loadScores(bool bChase, bool bMission)
    {
        bool bOk = true;
        // When logged in, friends are force-reloaded first and the coroutine waits a frame at a
        // time until that fetch ends; a failed friend fetch fails the boards even if the world
        // list loads.
        if (pFacebook.isFBLoginSucess())
        {
            fetchFriends(true);
            while (bFriendsLoading)
            {
                yield return null;
            }
            bOk = isFbFriendListCompleted;
        }
        // The world list is fetched every time; any error marks the requested boards failed and
        // leaves their previous rows in place.
        WWW pWWW = new WWW(SCORES_URL);
        yield return pWWW;
        bOk = bOk && string.IsNullOrEmpty(pWWW.error);
        if (bOk)
        {
            buildBoards(pWWW.text, bChase, bMission);
        }
        if (bChase)
        {
            nLeaderBoard_Chase_DispState = bOk ? (int)LEADERBOARD_STATES.LB_DATA_READY : (int)LEADERBOARD_STATES.LB_CONNECTION_FAILED;
        }
        if (bMission)
        {
            nLeaderBoard_Mission_DispState = bOk ? (int)LEADERBOARD_STATES.LB_DATA_READY : (int)LEADERBOARD_STATES.LB_CONNECTION_FAILED;
        }
        openBoardIfAsked();
    }

    /// <summary>
    /// The click flags are consumed, so one click opens the board once, after its load has ended or
    /// failed.
    /// </summary>
    static void openBoardIfAsked()
    {
        if (bHS_FBbtnClick || bFBbtnClick)
        {
            bHS_FBbtnClick = bFBbtnClick = false;
            LeaderBoardCanvasAlert.SetActive(true);
        }
    }

    // Fills the four row lists and the score dictionaries. The player is matched by Facebook id when
    // logged in, else by device id, with the better of the fetched and the local score.
    static void buildBoards(string strWorld, bool bChase, bool bMission)
    {
        bool bLogged = pFacebook.isFBLoginSucess();
        // The player's id is the Facebook id when logged in, else the device id.
        string strMe = bLogged ? pFacebook.getMEUserID() : strDeviceID;
        // Lines are trimmed; blank ones and those starting with # are skipped, and rows of fewer
        // than four fields are dropped.
        List<string[]> listRows = strWorld.Split('\n').Select(s => s.Trim()).Where(s => s.Length > 0 && !s.StartsWith("#")).Select(s => s.Split(',')).Where(a => a.Length >= 4).ToList();
        for (int nMode = 0; nMode < 2; nMode++)
        {
            bool bChaseMode = nMode == 0;
            if (bChaseMode ? !bChase : !bMission)
            {
                continue;
            }
            int nLocal = bChaseMode ? pHero.nHigh_Score_Chase : pHero.nTotScore_Mission;
            Dictionary<string, FBFriendInfoList> dictWorld = new Dictionary<string, FBFriendInfoList>();
            foreach (string[] arrRow in listRows)
            {
                int nScore;
                // The chase score is the second-to-last field and the mission score the last; the
                // name is everything between the id and them, rejoined with commas, so 42,Ann,
                // B,900,300 gives id 42, name Ann, B, chase 900, mission 300; an unreadable score
                // counts 0.
                int.TryParse(arrRow[arrRow.Length - (bChaseMode ? 2 : 1)].Trim(), out nScore);
                addBest(dictWorld, arrRow[0].Trim(), string.Join(",", arrRow.Skip(1).Take(arrRow.Length - 3)).Trim(), nScore);
            }
            // The player joins the world board only with a local score above 0 or when the list
            // already has the player; addBest then keeps the higher of the two.
            if (nLocal > 0 || dictWorld.ContainsKey(strMe))
            {
                addBest(dictWorld, strMe, CALVILIO_Constants.Me, nLocal);
            }
            Dictionary<string, FBFriendInfoList> dictFriends = new Dictionary<string, FBFriendInfoList>();
            if (bLogged)
            {
                // A friends board exists only when logged in: the player with the higher of the
                // local and Facebook scores, then each friend with the mode's score.
                addBest(dictFriends, strMe, CALVILIO_Constants.Me, Math.Max(nLocal, pFacebook.getMEScore(bChaseMode)));
                foreach (FBUser pFriend in pFacebook.listFriends ?? new List<FBUser>())
                {
                    addBest(dictFriends, pFriend.id, pFriend.name, bChaseMode ? pFriend.chaseScore : pFriend.missionScore);
                }
            }
            bool bTop5, bUnused;
            List<CALVILIO_ScrollData> listFriendRows = rankBoard(dictFriends, strMe, out bUnused);
            List<CALVILIO_ScrollData> listWorldRows = rankBoard(dictWorld, strMe, out bTop5);
            if (bChaseMode)
            {
                pCALVILIO_ScrollData_GameOver_Fb = listFriendRows;
                pCALVILIO_ScrollData_GameOver_Topchase = listWorldRows;
                // When logged out the friends dictionaries become null, while the world ones are
                // always replaced.
                pFacebook.Chase_Friends = bLogged ? dictFriends : null;
                pFacebook.Chase_Global = dictWorld;
                pFacebook.bGlobalTop5inChase = bTop5;
            }
            else
            {
                pCALVILIO_ScrollData_MC_FbFriends = listFriendRows;
                pCALVILIO_ScrollData_MC_FbGlobal = listWorldRows;
                pFacebook.Mission_Friends = bLogged ? dictFriends : null;
                pFacebook.Mission_Global = dictWorld;
                pFacebook.bGlobalTop5inMission = bTop5;
            }
        }
    }

    static void addBest(Dictionary<string, FBFriendInfoList> dictScores, string strId, string strName, int nScore)
    {
        FBFriendInfoList pEntry;
        // Null or empty ids are dropped; for a repeated id the first name stays and the higher
        // score wins.
        if (string.IsNullOrEmpty(strId))
        {
            return;
        }
        if (!dictScores.TryGetValue(strId, out pEntry))
        {
            dictScores[strId] = new FBFriendInfoList { userID = strId, userName = strName, userScore = nScore };
        }
        else if (nScore > pEntry.userScore)
        {
            pEntry.userScore = nScore;
        }
    }

    // Rows sorted by score, ranks 1..n, at most five: the top five, or, when the player ranks below
    // them, the top three, the row above the player and the player's row (the dotted layout).
    static List<CALVILIO_ScrollData> rankBoard(Dictionary<string, FBFriendInfoList> dictScores, string strMe, out bool bTop5)
    {
        // OrderByDescending is stable, so equal scores keep their insertion order.
        List<FBFriendInfoList> listSorted = dictScores.Values.OrderByDescending(e => e.userScore).ToList();
        int nMe = listSorted.FindIndex(e => e.userID == strMe);
        // True only when the player is among the first five rows.
        bTop5 = nMe >= 0 && nMe < 5;
        // A player at index 9 gives ranks 1, 2, 3, 9 and 10, and at index 5 ranks 1, 2, 3, 5 and
        // 6; a player in the top five, or absent, sees the first five rows or fewer.
        IEnumerable<int> listIdx = nMe >= 5 ? new[] { 0, 1, 2, nMe - 1, nMe } : Enumerable.Range(0, Math.Min(5, listSorted.Count));
        return listIdx.Select(i => new CALVILIO_ScrollData
        {
            Id = listSorted[i].userID,
            Rank = (i + 1).ToString(),
            Name = listSorted[i].userID == strMe ? CALVILIO_Constants.Me : listSorted[i].userName,
            Score = listSorted[i].userScore.ToString(),
            pTexture = avatar(listSorted[i].userID)
        }).ToList();
    }

    static Texture2D avatar(string strId)
    {
        Texture2D pTexture;
        if (userProfilePicDict.TryGetValue(strId, out pTexture) && pTexture != null)
        {
            return pTexture;
        }
        if (pBlankAvatar == null)
        {
            pBlankAvatar = new Texture2D(64, 64);
        }
        return pBlankAvatar;
    }

    // ---------------- Mailbox and app requests ----------------

    public static void processAppReqDataHandling()
    {
        // The list is cleared first, so a logged-out player gets an empty mailbox.
        listAskSend.Clear();
        if (!pFacebook.isFBLoginSucess())
        {
            return;
        }
        foreach (FBAppRequest pReq in pFacebook.listAppRequests)
        {
            // The shown message falls back to the request's data when it has no message.
            listAskSend.Add(new MailBoxAskSendInfo { userID = pReq.fromId, Draw_msg = pReq.message ?? pReq.data, strRequestID = pReq.id, strData = pReq.data });
        }
    }

    public static void ProcessAppRequestComplete()
    {
        processAppReqDataHandling();
        bMailBoxisLoading = false;
    }

    /// <summary>Ticked "life~Send~n": n lives added. Ticked "life~Ask~n": a life sent back. Both deleted.</summary>
    public void MailBoxAcceptEvent()
    {
        // Only ticked rows are handled; with nothing ticked no call is made.
        List<MailBoxAskSendInfo> listDone = listAskSend.Where(m => m.bCheckbox).ToList();
        if (listDone.Count == 0)
        {
            return;
        }
        List<string> listAskers = new List<string>();
        foreach (MailBoxAskSendInfo pInfo in listDone)
        {
            string[] arrData = (pInfo.strData ?? string.Empty).Split('~');
            int nCount;
            // Data reads life~Kind~count; a missing or unreadable count counts 1, so life~Send
            // gives one life and life~Send~3 gives three.
            if (arrData.Length < 3 || !int.TryParse(arrData[2], out nCount))
            {
                nCount = 1;
            }
            // Send adds lives at once; each asking sender is collected once, so three asks from
            // one friend send one life back.
            if (arrData.Length > 1 && arrData[1] == "Send")
            {
                pHero.pCalviLio_LifeCalc.forceAddLifeCount(nCount);
            }
            else if (arrData.Length > 1 && arrData[1] == "Ask" && pInfo.userID != null && !listAskers.Contains(pInfo.userID))
            {
                listAskers.Add(pInfo.userID);
            }
            // The loop walks listDone, a separate list, so rows can leave listAskSend meanwhile.
            listAskSend.Remove(pInfo);
        }
        if (listAskers.Count > 0)
        {
            pFacebook.AppRequestPassToList("Send Life", "sent a life", listAskers, "life~Send~1", sendSucess, sendFailed);
        }
        bProcessDeleteAppReqCall = true;
        // All handled requests are deleted, whatever their kind; bProcessDeleteAppReqCall stays
        // true until the delete callback runs.
        pFacebook.DeleteAppRequests(listDone.Select(m => m.strRequestID).ToList(), () => bProcessDeleteAppReqCall = false);
    }

    public static void postFeedStory(int linkType, string level, string extra)
    {
        // The pending-post flag is cleared even when logged out and nothing is posted.
        canpostFeedStory = false;
        if (!pFacebook.isFBLoginSucess())
        {
            return;
        }
        bool bMission = linkType == (int)deLinkURLtype.MissionScreen;
        // Missions post a fixed text with the level; chases post extra, or the share message when
        // extra is empty or 0.
        string strText = bMission ? "I completed mission " + level + " in Street Chaser!" : (string.IsNullOrEmpty(extra) || extra == "0" ? shareMsg : extra);
        // The link carries the kind and level, e.g. level 7 of a mission adds
        // &deeplink=mission&level=7.
        pFacebook.FBShare(shareTitle, strText, shareURL + "&deeplink=" + (bMission ? "mission" : "chase") + "&level=" + level, null, null, null);
    }

    // ---------------- Callbacks ----------------

    public void FBLoginCompleted()
    {
        // The first-login preference is set on every successful login.
        CALVILIO_Preference.getInstance()._Set<int>(kFBLoginfirstTime, 1);
        // Marking the list incomplete makes the refresh fetch friends whatever their age.
        isFbFriendListCompleted = false;
        refreshSocialData();
        // Actions asked for before login run now: the invite, the share and the page like;
        // bLikeReGamePage is left set here.
        if (bInviteReLogin)
        {
            bInviteReLogin = false;
            pFacebook.inviteAppRequest(CALVILIO_Constants.AllShare, shareMsg + " " + shareURL, "Data", AppInviteSucess, AppInviteFailed);
        }
        if (bShareReLogin)
        {
            bShareReLogin = false;
            pFacebook.FBShare(shareTitle, shareMsg, shareURL, ShareReqSucess, ShareReqFailed, null);
        }
        if (bLikeReGamePage)
        {
            pFacebook.FBLike(CALVILIO_Constants.gamePageID, CALVILIO_Constants.gamePageName, bOpened =>
            {
                if (bOpened && ShopScreenManager.likeWebView != null)
                {
                    ShopScreenManager.likeWebView.SetActive(true);
                }
            });
        }
    }

    public void FBLoginFailed()
    {
        bInviteReLogin = bShareReLogin = bLikeReGamePage = bProcessDeleteAppReqCall = false;
        // Boards still loading turn to failed; boards in any other state keep it.
        nLeaderBoard_Chase_DispState = nLeaderBoard_Chase_DispState == (int)LEADERBOARD_STATES.LB_NOT_DISPLAYED ? (int)LEADERBOARD_STATES.LB_CONNECTION_FAILED : nLeaderBoard_Chase_DispState;
        nLeaderBoard_Mission_DispState = nLeaderBoard_Mission_DispState == (int)LEADERBOARD_STATES.LB_NOT_DISPLAYED ? (int)LEADERBOARD_STATES.LB_CONNECTION_FAILED : nLeaderBoard_Mission_DispState;
        Start_Toast(CALVILIO_Constants.ConnectionFailed);
    }

    public void FBLogoutCompleted()
    {
        // All Facebook data is dropped, and both boards reload with the device id as the player's
        // id.
        fbList = new Dictionary<string, FBFriendInfoList>();
        userProfilePicDict.Clear();
        isFbFriendListCompleted = false;
        listAskSend.Clear();
        listSendLife.Clear();
        listAskLife.Clear();
        getScoreFromInternet(2);
    }

    // Invite reward: two lives, once per CALVILIO_Constants.dFBInviteTime minutes.
    public void AppInviteSucess()
    {
        CALVILIO_Preference pPref = CALVILIO_Preference.getInstance();
        // The minutes since the last rewarded invite must reach dFBInviteTime; the time is stored
        // as a float of minutes and truncated before the comparison.
        if ((long)pPref._Get<float>(kFBInviteLastUpdateTime) + CALVILIO_Constants.dFBInviteTime <= currentTimeMins())
        {
            pHero.pCalviLio_LifeCalc.forceAddLifeCount(2);
            pPref._Set<float>(kFBInviteLastUpdateTime, currentTimeMins());
        }
    }

    public void AppInviteFailed()
    {
        Debug.Log("[Social] invite not sent");
    }

    public void sendSucess()
    {
        Debug.Log("[Social] lives sent");
    }

    public void sendFailed()
    {
        Debug.Log("[Social] lives not sent");
    }

    public void askSucess()
    {
        Debug.Log("[Social] lives asked");
    }

    public void askFailed()
    {
        Debug.Log("[Social] lives not asked");
    }

    public void ShareReqSucess()
    {
        Debug.Log("[Social] shared on Facebook");
    }

    public void ShareReqFailed()
    {
        // A failed Facebook share raises the app-not-installed alert flag.
        bAppNotInstalledAlert = true;
    }

    public void shareWhatsAppSucess()
    {
        // Paid once per success; after paying, the channel's share is disabled and its pending
        // mark cleared.
        payShare("shop_whatsapp_coins", CALVILIO_Constants.FireBase_shop_whatsapp_coins_min, CALVILIO_Constants.FireBase_shop_whatsapp_coins_max, ref whatsappShareTime, WHATSAPP_TIME_KEY);
        canwhatsappShare = false;
        isPendingwhatsappShare = 0;
    }

    public void shareTwitterSucess()
    {
        payShare("shop_twitter_coins", CALVILIO_Constants.FireBase_shop_twitter_coins_min, CALVILIO_Constants.FireBase_shop_twitter_coins_max, ref twitterShareTime, TWITTER_TIME_KEY);
        cantwitterShare = false;
        isPendingtwitterShare = 0;
    }

    public void shareSMSSucess()
    {
        payShare("shop_msg_coins", CALVILIO_Constants.FireBase_shop_msg_coins_min, CALVILIO_Constants.FireBase_shop_msg_coins_max, ref smsShareTime, SMS_TIME_KEY);
        cansmsShare = false;
        isPendingsmsShare = 0;
    }

    public void shareMailSucess()
    {
        payShare("shop_mail_coins", CALVILIO_Constants.FireBase_shop_mail_coins_min, CALVILIO_Constants.FireBase_shop_mail_coins_max, ref mailShareTime, MAIL_TIME_KEY);
        canmailShare = false;
        isPendingmailShare = 0;
    }

    static void payShare(string strCoinsKey, int nMin, int nMax, ref long nShareTime, string strTimeKey)
    {
        CALVILIO_Preference pPref = CALVILIO_Preference.getInstance();
        // The remote amount is clamped to the channel's range: the default 50 pays 50 when it lies
        // between nMin and nMax.
        CALVILIO_Constants.nTotNoOfCoins += Mathf.Clamp((int)FirebaseRemoteConfig.GetValue(strCoinsKey).DoubleValue, nMin, nMax);
        pPref._Set<int>(CALVILIO_Constants.playerPref_TotCoins, CALVILIO_Constants.nTotNoOfCoins);
        // The share time is kept in memory and saved as int seconds, the form InitSocial reads
        // back.
        nShareTime = currentTimeSecs();
        pPref._Set<int>(strTimeKey, (int)nShareTime);
    }
}
