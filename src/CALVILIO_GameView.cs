using System;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// The game's hub on the object tagged "Player": it creates the hero and the sub-systems, holds
/// the screens and the screen-mode history, and runs the menu carousel and the run state.
/// </summary>
public partial class CALVILIO_GameView : MonoBehaviour
{
    /// <summary>
    /// Screen modes. Several names share a value; the numbers are what the screens compare.
    /// </summary>
    public enum SCRN_MSG
    {
        HomeScreen = 0, SCR_EXIT = 0,
        MissionResultScreen = 5, GameInProgress = 5, SCR_INTERMISSION = 5,
        MissionScreen = 9,
        DailyChallengeScreen = 10, Leaderboard = 10, SCR_WIN_2D = 10,
        ChaseEndScreen = 12, GameResult = 12, SCR_GAMEOVER = 12,
        DailyChallenges = 22
    }

    public enum deLinkURLtype { MissionScreen = 0, ChaseScreen = 1 }

    public static CALVILIO_Hero pHero;
    public static CALVILIO_Facebook pFacebook;
    public static CALVILIO_Ads pAds;
    public static CALVILIO_LeaderboardAchievements pLeaderBoard;
    public static CALVILIO_MoreGames pMoregame;
    public static CALVILIO_Map pMapObj;
    public static Anim_NoSpin pAnim_NoSpin;
    public static Anim_NoSpin pAnim_MissionCompleted_star1;

    public static GameObject AchievementAlertCanvas, AllShareAlert, AskFriendsCanvas, DailyChallengeScreenCanvas,
        EditNickNameCanvas, HomeScreenCanvas, LeaderBoardCanvasAlert, MailBoxCanvas, MapScreenCanvas, MenuScreenCanvas,
        MoreGamesCanvas, NoInternetConnectionAlert, NoMoreLivesCanvas, PauseAlertCanvas, RateItAlertCanvas, SendLifeCanvas,
        SettingsCanvas, ShopScreenCanvas, StartupAlertCanvas, TutorialHandTapCanvas, ChaseEndCanvas, MissionEndCanvas,
        MissionInfoCanvas, ToastCanvas, DistanceAlertCanvas, LuckyWheelCanvas;

    public static Camera HS_selectionCamera;
    public static GameObject heroSelection_onGUICam;
    public static GameObject pOnGUI_3dObj_Camera;
    public static GameObject[] characters_List;
    public static Animator[] CS_hero_anim;
    public static RectTransform HandTapParent;
    public static Text nickNameTxt;

    public static int nScreenMode, nPrevScreenMode, nBeforePrevScreenMode;

    public static float fCoinWatchVideoPrevVal;
    public static bool bCoinWatchVideoEnable, bCoinWatchVideo_Sound, bRewardedVideoTimeUp;

    public static bool bPurchaseWindow_LifeAdd, bPurchaseWindow_KeyAdd, bPurchaseWindow_coinAdd;
    public static int nPurchaseWindow_Anim_Life_Src, nPurchaseWindow_Anim_Life_Des, nPurchaseWindow_Anim_Key_Src,
        nPurchaseWindow_Anim_Key_Des, nPurchaseWindow_Anim_Coin_Src, nPurchaseWindow_Anim_Coin_Des;

    public static int array_size = 5;
    public static float ang_btwn_Characters = 20f;
    public static float HScam_start_angle = 270f;
    public static float HScam_cur_angle, btn_SourceAngle, btn_DestinationAngle, HScam_move_tym, HSbtn_start_tym;
    public static bool mov_btn, canScrollInMenuScreen;
    public static int centre_character, selected_character, playing_character;
    public static int[] ready_character_idx;
    public static int[] Character_Buy_Coins = { 0, 0, 0, 0, 2000, 4000, 6000, 8000, 10000, 12000, 15000, 20000, 25000 };
    public static string[] Character_DisplayString;
    const float CAROUSEL_MOVE_TIME = 0.3f;

    public static int selectedLanguage, previousLanguageIdx, ChangedLanguageIdx;
    public static bool bShowLanguageWindow, bCanLanguageWindowLoadingDraw;
    public static float fLanguageWindowLoadCircleAngle;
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
    static readonly int[] startupAlertRotation = { 1, 2, 3, 4, 5, 7 };
    const string playerPref_StartupAlertIdx = "StartupAlertIdx";
    static readonly DateTime timeBase = new DateTime(2026, 1, 1, 0, 0, 0, DateTimeKind.Utc);

    void Awake()
    {
        int.TryParse(CALVILIO_Preference.getInstance()._Get<string>(CALVILIO_Constants.playerPref_Language_Idx, "0"), out selectedLanguage);
        bRestoreEnabled = Application.platform == RuntimePlatform.IPhonePlayer;
        nScreenMode = nPrevScreenMode = nBeforePrevScreenMode = 0;
        bDailyChallenge = false;
        strNickName = "";

        GameObject[] roots = SceneManager.GetActiveScene().GetRootGameObjects();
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
        HandTapParent = TutorialHandTapCanvas.transform.Find("HandTapParent").GetComponent<RectTransform>();
        nickNameTxt = transform.Find("NickNameTxt").GetComponent<Text>();

        // The hero selection stage: a camera and one animated model per carousel character.
        heroSelection_onGUICam = new GameObject("HeroSelection");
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
        foreach (GameObject canvas in new[] { StartupAlertCanvas, TutorialHandTapCanvas, PauseAlertCanvas, LeaderBoardCanvasAlert, MissionEndCanvas })
            canvas.SetActive(false);
    }

    void loadCharacters()
    {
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
        playing_character = CALVILIO_Preference.getInstance()._Get<int>(CALVILIO_Constants.playerPref_hero_menu);
        centre_character = selected_character = playing_character;
        HScam_cur_angle = playing_character * ang_btwn_Characters + HScam_start_angle;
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
        pFps = "FPS: " + (Time.deltaTime > 0 ? Mathf.RoundToInt(1f / Time.deltaTime) : 0);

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

        if (nScreenMode == 1 || nScreenMode == 20 || nScreenMode == 21)
            updateRun();
    }

    /// <summary>
    /// A run in progress: the back key pauses, the energy meter drains, and the run ends when the
    /// out-of-energy alert has finished or the hero has taken the game-over hit.
    /// </summary>
    void updateRun()
    {
        if (Input.GetKeyUp(KeyCode.Escape) && !DistanceAlertCanvas.activeInHierarchy && !MissionInfoCanvas.activeInHierarchy)
        {
            CALVILIO_Hero.bPauseButton = true;
            CALVILIO_Constants.fPauseScreenStrtTime = Time.time;
            PauseAlertCanvas.SetActive(true);
            setScreenMode(2);
            return;
        }
        if (bGameFrozen)
            return;
        CALVILIO_Player player = pHero.PlayerObj;
        player.nEnergyMeter -= Time.deltaTime / RUN_ENERGY_SECS;
        if (player.nEnergyMeter <= 0 && !bOutOfEnergyTextAlert && CALVILIO_AnimStatesCntrler.nGameOverAnimFinshd == 0)
        {
            player.nEnergyMeter = 0;
            bOutOfEnergyTextAlert = true;
            pHero.bMissionManualEnding = true;
            sAlertText = CALVILIO_Constants.OutOfEnergy;
            DistanceAlertCanvas.SetActive(true);
        }
        Animator heroAnimator = CALVILIO_AnimStatesCntrler.HeroAnimator;
        bool bGameOverHit = pHero.nGameMode == (int)GameType.GAME_CHASE && heroAnimator != null
            && heroAnimator.GetCurrentAnimatorStateInfo(1).IsName("GameOverHit");
        if (CALVILIO_AnimStatesCntrler.nGameOverAnimFinshd == 1 || bGameOverHit)
        {
            CALVILIO_AnimStatesCntrler.nGameOverAnimFinshd = 0;
            if (heroAnimator != null)
                heroAnimator.Play("Idle", 1);
            if (pHero.nGameMode == (int)GameType.GAME_CHASE)
            {
                pHero.setData_ChaseEnded();
                setScreenMode((int)SCRN_MSG.GameInProgress);
                ChaseEndCanvas.SetActive(true);
            }
            else
            {
                pHero.setData_MissionFailed();
                setScreenMode((int)SCRN_MSG.GameInProgress);
                MissionEndCanvas.SetActive(true);
            }
        }
    }

    /// <summary>
    /// Shifts the three-step history (no de-duplication) and brings up the screens of the modes
    /// whose callers don't: the shop, the mission map and the daily challenges.
    /// </summary>
    public static void setScreenMode(int mode)
    {
        nBeforePrevScreenMode = nPrevScreenMode;
        nPrevScreenMode = nScreenMode;
        nScreenMode = mode;
        switch (mode)
        {
            case 6:
                ShopScreenCanvas.SetActive(true);
                break;
            case 9:
                MapScreenCanvas.SetActive(true);
                pMapObj.showMapButtons();
                pHero.nMissionNewBadge = 1;
                break;
            case 22:
                DailyChallengeScreenCanvas.SetActive(true);
                break;
        }
    }

    public static void homeScreenButtonEvents()
    {
        setScreenMode(0);
        pHero.ReducingPlayerAlphaWhileUsingUseKey(true);
        pHero.Chase_RobbScene_DataSel();
        bDailyChallenge = false;
        pHero.PlayerObj.ShowGiven_Streets(25, false, false);
        HomeScreenCanvas.SetActive(true);
    }

    public static void HS_ShowNoInternetAlert()
    {
        NoInternetConnectionAlert.SetActive(true);
    }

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
        AchievementAlertCanvas.transform.Find("AchievementTxt").GetComponent<Text>().text = text;
        AchievementAlertCanvas.SetActive(true);
    }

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
        return currentTimeSecs() / 60;
    }

    public static int nGetCurrentPlatform()
    {
        return Application.platform == RuntimePlatform.IPhonePlayer ? 1 : 0;
    }

    public static bool canPlayGameUsingLife()
    {
        return pHero.pCalviLio_LifeCalc.getCurrentLifeCount() > 0;
    }

    public static void Chase_ButtonEvents()
    {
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
        if (bDailyChallenge)
            nDailyChallengeCurIndex = index;
        pHero.setMissionData(bDailyChallenge ? pHero.pCALVILIO_DailyChallenge[index].nMissionIndex : index);
        MissionInfo = pHero.pMissionData.sMissionInfo;
        pMissionInfo_TextureName = pHero.pMissionData.sTextureName;
        pHero.startMissionRun();
        MapScreenCanvas.SetActive(false);
        MissionInfoCanvas.SetActive(true);
    }

    public static void Msn_NextBtnEvent()
    {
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
        float fPaused = Time.time - CALVILIO_Constants.fPauseScreenStrtTime;
        if (pHero.nGameMode == (int)GameType.GAME_MISSION)
            pHero.dMissionStrtTime += fPaused;
        else
            pHero.dChaseModeStrtTime += fPaused;
        setScreenMode(1);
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
        if (show)
            pHero.nLuckyWheelHandAnim = 1;
    }

    public static void setFreeTabLanguageSwitching()
    {
        ShopScreenCanvas.GetComponent<ShopScreenManager>().SendMessage("ChangeShopLanguage");
    }

    public bool CanShowStartUpAlerts()
    {
        return !bIsShowGPluseLoginAlert;
    }

    /// <summary>
    /// GDPR first while consent is missing and allowed; otherwise the offers and sign-in alerts in
    /// turn, one per start.
    /// </summary>
    public int Select_startupAlertWinType()
    {
        if (CALVILIO_Preference.getInstance()._Get<int>(CALVILIO_Constants.GDPR_String) == 0 && pAds.php_canShowGDPR > 0)
            return (int)StartupAlertType.GDPR;
        int nIdx = CALVILIO_Preference.getInstance()._Get<int>(playerPref_StartupAlertIdx);
        CALVILIO_Preference.getInstance()._Set<int>(playerPref_StartupAlertIdx, (nIdx + 1) % startupAlertRotation.Length);
        return startupAlertRotation[nIdx % startupAlertRotation.Length];
    }

    public void checkAlertScreens_Purchase_for_GivenIDs(int list, int index)
    {
        if (!pHero.isConnectedInternet())
        {
            HS_ShowNoInternetAlert();
            return;
        }
        CALVILIO_PurchaseItemsData item = list == 0 ? pHero.pPurchaseItemsData_Store[index] : pHero.pPurchaseItemsData_Deals[index];
        pHero.bCanShowAdOnForeGround = false;
        pHero.StartPurchase(item.ProductID_GooglePlayStore);
    }

    public void clearData()
    {
        PlayerPrefs.DeleteAll();
        PlayerPrefs.Save();
    }
}
