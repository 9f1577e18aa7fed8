/*
 * Runs the home screen. Awake finds the child objects by name and caches them, many in static
 * fields so that static helpers such as StartLuckyWheelAnim, Hide3Buttons and Hide8Buttons can be
 * called from other screens. OnEnable resets badges, counters, popups and hand-tap hints each time
 * the screen is shown, and Start runs the startup alert and version check once. Update redraws
 * counts and labels every frame, sends the Escape key to whichever home popup is open, moves the
 * lucky wheel flight image and the unlock toast, and picks at most one hand-tap hint. Button
 * handlers play a tap sound, then open canvases owned by the game view, switch screen mode or post
 * analytics. Several popups share LeaderBoardTint as a backdrop and finish closing one second
 * later through Invoke, so their exit animation can play first.
 */
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

using System.Diagnostics;
using Debug = System.Diagnostics.Debug;

/// <summary>
/// Expects a fixed child hierarchy. transform.Find returns null for a missing name, so any renamed
/// child makes Awake throw when it reads .gameObject or calls GetComponent on the result.
/// </summary>
public class HomeScreenManager : MonoBehaviour {
    /// <summary>
    /// New badge on the More Games button. OnEnable and Update show it only while the Chase
    /// button's New badge is not visible.
    /// </summary>
    private GameObject MoreGamesNew;
    private GameObject ChaseBtnNew;
    private GameObject MailBoxBGImage;
    private GameObject FBLogged;
    private GameObject FBNotLogged;
    private GameObject FBInviteHeartImg;
    /// <summary>
    /// Shows how many entries listAskSend holds; it is drawn only while logged in and the list is
    /// non-empty.
    /// </summary>
    private Text MailBoxCount;
    private Text ChaseBtnNewText;
    private Text MoreGamesNewText;

    /// <summary>
    /// Static, so every instance shares one leaderboard popup and one tint. The tint also dims the
    /// screen behind the chase-unlocked, update and exit alerts, so closing any of them hides it.
    /// </summary>
    static GameObject LeaderBoardAnimOBJ = null;
    static GameObject LeaderBoardTint = null;

    static GameObject ExitAlert;
    static Text ExitAlertOk;
    static Text ExitAlertCancel;
    static Text ExitAlertDesc;

    /// <summary>
    /// Found in Awake through the object tagged "Player"; instance methods on it handle startup
    /// alerts, login callbacks and the no-internet alert.
    /// </summary>
    static CALVILIO_GameView gameViewObj;

    /// <summary>
    /// Static button references, so Hide3Buttons and Hide8Buttons work without an instance. They
    /// hold whatever the most recent Awake assigned.
    /// </summary>
    private static GameObject DailyChallengeBtn;
    private static GameObject MissionBtn;
    private static GameObject ChaseBtn;
    private static Text keyCount;
    private static Text coinCount;
    private static Text lifeCount;
    private static Text luckyWheelCount;
    private static Text dailychallengeText;
    private static Text missionText;
    private static Text chaseText ;
    private static Text shopText;
    private static Text menuText;
    
    /// <summary>
    /// Image that flies from the heart (life) icon to the lucky wheel icon; StartLuckyWheelAnim
    /// shows it and Update moves it.
    /// </summary>
    private static GameObject LuckyWheenAnimImg;
    private static RectTransform heartTransform;
    private static RectTransform luckyWheelTransform;
    private static RectTransform animWheelTransform;
    /// <summary>
    /// Seconds the flight has run. It is cleared when the flight ends in Update or when the screen
    /// is disabled mid-flight.
    /// </summary>
    private static float luckyWheelAnimTimer = 0.0f;
    private static bool bLuckyWheelAnim = false;
    

    private static GameObject MoreGamesBtn = null;
    private static GameObject AllShareBtn = null;
    private static GameObject AchievementBtn = null;
    private static GameObject LuckyWheelBtn = null;
    private static GameObject FreeLivesBtn = null;
    private static GameObject LuckyWheelCount = null;
    /// <summary>
    /// Stays false for the first second after each enable. EnableLuckyWheelNo sets it, and Update
    /// shows the spin count only while it is true.
    /// </summary>
    private bool canShowLuckyWheelCount = false;


    /// <summary>
    /// Hand-tap hint objects. Update keeps at most one of them active and clears all four when its
    /// idle conditions fail.
    /// </summary>
    private static GameObject HandTapObjDailyChal = null;
    private static GameObject HandTapObjMission = null;
    private static GameObject HandTapObjChase = null;
    private static GameObject HandTapObjLuckyWheel = null;
    
    private static GameObject UnlockToast = null;
    private static Image UnlockToastImg;
    private static Text UnlockToastText;
    
    /// <summary>
    /// Seconds the unlock toast has been visible. The daily challenge and chase handlers reset it
    /// to 0 when they show the toast.
    /// </summary>
    private static float UnlockToastTime = 0.0f;

    private static GameObject ChaseUnlockedAlert = null;
    private static GameObject UpdateAlert = null;

    private static Text UpdateAlertText;
    private static Text UpdateAlertBtnText;
    Animation ExitAlertAnim;

    /// <summary>
    /// Time of the last enable or button show/hide; hand hints appear only once more than 5 seconds
    /// have passed since it.
    /// </summary>
    private static double AnimStartTime = 0;

    // Use this for initialization


    void Awake ()
    {
        // Cleared so that the spin count stays hidden until the delayed EnableLuckyWheelNo runs
        // after OnEnable.
        canShowLuckyWheelCount = false;

        // The New badge is a child of the More Games button; its label is the first Text found
        // under the badge.
        MoreGamesNew = transform.Find("MoreGames").transform.Find("MoreGamesNewIMG").gameObject;
        MoreGamesNewText = MoreGamesNew.GetComponentInChildren<Text>();

        ChaseBtnNew = transform.Find("ChaseBtn").transform.Find("ChaseNewIMG").gameObject;
        ChaseBtnNewText = ChaseBtnNew.GetComponentInChildren<Text>();

        MailBoxBGImage = transform.Find("mailbox").transform.Find("MailBoxBGImage").gameObject;
        MailBoxCount = MailBoxBGImage.transform.Find("MailBoxCount").GetComponent<Text>();
        FBLogged = transform.Find("FB_Icon_Logged").gameObject;
        FBNotLogged = transform.Find("FB_Icon_NotLogged").gameObject;
        FBInviteHeartImg = FBLogged.transform.Find("HeartImg").gameObject;
        // The invite heart starts hidden, and no path in this class shows it again.
        FBInviteHeartImg.SetActive(false);

        LeaderBoardAnimOBJ = transform.Find("LeaderBoardAnimObj").gameObject;
        LeaderBoardAnimOBJ.SetActive(false);
        LeaderBoardTint = transform.Find("LeaderBoardTint").gameObject;
        LeaderBoardTint.SetActive(false);
        // Throws if no object carries the Player tag or if that object has no game view component.
        gameViewObj = GameObject.FindGameObjectWithTag("Player").GetComponent<CALVILIO_GameView>();

        UpdateAlert = transform.Find("UpdateAlert").gameObject;
        UpdateAlertText = (UpdateAlert.transform.Find("UpdateBg").transform.Find("TitleTxt")).GetComponent<Text>();
        UpdateAlertBtnText = (UpdateAlert.transform.Find("UpdateBg").transform.Find("OkBtn")).GetComponentInChildren<Text>();
        // Each alert is looked up first and then deactivated. Find only searches active children
        // during Awake when the objects are inactive? No: Find also reaches inactive children, so
        // the alerts are simply cached and then hidden until needed.
        UpdateAlert.SetActive(false);

        ExitAlert = transform.Find("ExitAlert").gameObject;
        ExitAlertDesc = ExitAlert.transform.Find("Text").GetComponent<Text>();
        ExitAlertOk = ExitAlert.transform.Find("Ok").GetComponentInChildren<Text>(); 
        ExitAlertCancel = ExitAlert.transform.Find("Cancel").GetComponentInChildren<Text>(); 
        ExitAlert.SetActive(false);
        // Update reads isPlaying on this Animation so that Escape does not cancel the exit alert
        // while its appear or disappear animation is running.
        ExitAlertAnim = ExitAlert.GetComponent<Animation>();


        DailyChallengeBtn = transform.Find("DailyChallengeBtn").gameObject;
        MissionBtn = transform.Find("Missions").gameObject;
        ChaseBtn = transform.Find("ChaseBtn").gameObject;
        MoreGamesBtn = transform.Find("MoreGames").gameObject;
        AllShareBtn = transform.Find("AllShare").gameObject;
        AchievementBtn = transform.Find("Achievement").gameObject;
        LuckyWheelBtn = transform.Find("LuckyWheel_Icon").gameObject;
        // The same object is toggled as a GameObject by Hide8Buttons, and its Text component is
        // enabled or disabled by the spin-count logic; both must be on for the count to show.
        LuckyWheelCount = transform.Find("LuckyWheelCnt").gameObject;
        FreeLivesBtn = transform.Find("WatchVideo").gameObject;


        keyCount = transform.Find("HS_KeyCount").GetComponent<Text>();
        coinCount = transform.Find("HS_CoinCount").GetComponent<Text>();
        lifeCount = transform.Find("LifeIcon").transform.Find("LifeCount").GetComponent<Text>();
        luckyWheelCount = LuckyWheelCount.GetComponent<Text>();

        dailychallengeText = DailyChallengeBtn.GetComponentInChildren<Text>();
        missionText = MissionBtn.GetComponentInChildren<Text>();
        chaseText = ChaseBtn.GetComponentInChildren<Text>();
        shopText = transform.Find("Shop_Icon").GetComponentInChildren<Text>();
        menuText = transform.Find("menu_Icon").GetComponentInChildren<Text>();
        
        // The heart and wheel RectTransforms are the start and end points that Update reads for
        // the flight every frame.
        heartTransform = transform.Find("LifeIcon").GetComponent<RectTransform>();
        luckyWheelTransform = transform.Find("LuckyWheel_Icon").GetComponent<RectTransform>();

        LuckyWheenAnimImg = transform.Find("LuckyWheenAnimImg").gameObject;
        animWheelTransform = LuckyWheenAnimImg.GetComponent<RectTransform>();
        LuckyWheenAnimImg.SetActive(false);

        HandTapObjDailyChal = transform.Find("HandTapAnimationDailyChal").gameObject;
        HandTapObjMission = transform.Find("HandTapAnimationMission").gameObject;
        HandTapObjChase = transform.Find("HandTapAnimationChase").gameObject;
        HandTapObjLuckyWheel = transform.Find("HandTapAnimationLuckyWheel").gameObject;
        
        UnlockToast = transform.Find("UnlockToast").gameObject;
        // GetComponentInChildren also checks the toast object itself, so these are the first Image
        // and Text found, searching from the toast down.
        UnlockToastImg = UnlockToast.GetComponentInChildren<Image>();
        UnlockToastText = UnlockToast.GetComponentInChildren<Text>();
        UnlockToast.SetActive(false);

        ChaseUnlockedAlert = transform.Find("ChaseUnlockedAlert").gameObject;
        ChaseUnlockedAlert.SetActive(false);

    }

    void OnEnable()
    {

        // Restarts the 5-second wait before any hand hint appears.
        AnimStartTime = Time.time;
        // Shows every home button each time the screen opens, undoing any Hide8Buttons(true) left
        // by a popup.
        Hide8Buttons(false);
        // nChaseNewBadge of 0 means the Chase New badge is shown; any other value hides it here.
        if (CALVILIO_GameView.pHero.nChaseNewBadge == 0)
        {
            ChaseBtnNewText.text = CALVILIO_Constants.New;
            if (!ChaseBtnNew.activeInHierarchy)
                ChaseBtnNew.SetActive(true);
        }
        else
        {
            if (ChaseBtnNew.activeInHierarchy)
                ChaseBtnNew.SetActive(false);
        }
        // Reads the Chase badge state set just above, so the order matters. For example, with
        // nChaseNewBadge 0 and a More Games badge pending, only the Chase badge appears.
        if (CALVILIO_GameView.bNewBadgeInMoreGames && !ChaseBtnNew.activeInHierarchy)
        {
            MoreGamesNewText.text = CALVILIO_Constants.New;
            if (!MoreGamesNew.activeInHierarchy)
                MoreGamesNew.SetActive(true);
        }
        else
        {
            if (MoreGamesNew.activeInHierarchy)
                MoreGamesNew.SetActive(false);
        }
        // The mailbox count appears only when logged in and listAskSend is non-empty; otherwise
        // the badge is hidden.
        if (CALVILIO_GameView.pFacebook.isFBLoginSucess() && CALVILIO_GameView.listAskSend.Count > 0)
        {
            MailBoxBGImage.SetActive(true);
            MailBoxCount.text = CALVILIO_GameView.listAskSend.Count.ToString();
        }
        else
        {
            if (MailBoxBGImage.activeInHierarchy)
                MailBoxBGImage.SetActive(false);
        }
        // The not-logged icon is shown only when not logged in and the first-time login preference
        // is still 0. In every other case the logged icon is shown with the invite heart hidden.
        if (!CALVILIO_GameView.pFacebook.isFBLoginSucess() && CALVILIO_Preference.getInstance()._Get<int>(CALVILIO_GameView.kFBLoginfirstTime) == 0)
        {
            FBLogged.SetActive(false);
            FBNotLogged.SetActive(true);
        }
        else
        {
            // The last invite time is stored as a float, truncated to long, and then compared with
            // currentTimeMins after dFBInviteTime is added.
            if (CALVILIO_GameView.pFacebook.isFBLoginSucess() && (long)CALVILIO_Preference.getInstance()._Get<float>(CALVILIO_GameView.kFBInviteLastUpdateTime) + CALVILIO_Constants.dFBInviteTime <= CALVILIO_GameView.currentTimeMins())
            {
                FBLogged.SetActive(true);
                FBNotLogged.SetActive(false);
                FBInviteHeartImg.SetActive(false);
            }
            else
            {
                FBLogged.SetActive(true);
                FBNotLogged.SetActive(false);
                FBInviteHeartImg.SetActive(false);
            }
        }
        // Fills the counters immediately on enable; Update rewrites the same fields every frame
        // afterwards.
        keyCount.text = CALVILIO_Constants.nTotKeysCount.ToString();
        coinCount.text = CALVILIO_Constants.nTotNoOfCoins.ToString();
        lifeCount.text = CALVILIO_GameView.pHero.pCalviLio_LifeCalc.getCurrentLifeCount().ToString();

        dailychallengeText.text = CALVILIO_Constants.DailyChallenges;
        missionText.text = CALVILIO_Constants.HomeScreen_MissionLableName;
        chaseText.text = CALVILIO_Constants.HomeScreen_ChaseLableName;
        shopText.text = CALVILIO_Constants.HS_Shop_Name;
        menuText.text = CALVILIO_Constants.HS_Menu_Name;

        
        // Clears any toast left from the last visit; UnlockToastTime is then set to Time.time, and
        // the next show resets it to 0.
        if (UnlockToast.activeInHierarchy)
            UnlockToast.SetActive(false);
        
        UnlockToastTime = Time.time;

        // The chase-unlocked alert appears once, after the tutorial is finished (nTutorial 1). The
        // flag is set and persisted here, so later enables skip it.
        if (CALVILIO_GameView.pHero.nChaseUnlockAlert == 0 && CALVILIO_GameView.pHero.nTutorial == 1)
        {
            LeaderBoardTint.SetActive(true);
            ChaseUnlockedAlert.SetActive(true);
            CALVILIO_GameView.pHero.nChaseUnlockAlert = 1;
            CALVILIO_Preference.getInstance()._Set<int>(CALVILIO_Constants.playerPref_ChaseUnlockAlert, CALVILIO_GameView.pHero.nChaseUnlockAlert);
        }
        else
        {
            LeaderBoardTint.SetActive(false);
            ChaseUnlockedAlert.SetActive(false);
        }
        
        // Hides the spin count and schedules EnableLuckyWheelNo one second later. OnDisable's
        // CancelInvoke drops that call if the screen closes first.
        luckyWheelCount.enabled = false;
        Invoke("EnableLuckyWheelNo", 1f);

        // All hand hints start hidden; Update may show one after the 5-second delay.
        if (HandTapObjDailyChal.activeInHierarchy)
            HandTapObjDailyChal.SetActive(false);
        if (HandTapObjMission.activeInHierarchy)
            HandTapObjMission.SetActive(false);
        if (HandTapObjChase.activeInHierarchy)
            HandTapObjChase.SetActive(false);
        if (HandTapObjLuckyWheel.activeInHierarchy)
            HandTapObjLuckyWheel.SetActive(false);
    }

    void OnDisable()
    {
        // CancelInvoke drops every pending Invoke on this behaviour, including delayed popup
        // closes such as ForceCloseLeaderBoard, CloseExitAlert and UpdateAlertClose, so those do
        // not run while the screen is hidden.
        CancelInvoke();
        canShowLuckyWheelCount = false;
        
        if (UnlockToast.activeInHierarchy)
            UnlockToast.SetActive(false);
        
        UnlockToastTime = Time.time;

        // A flight cut off by disabling is reset, so the next StartLuckyWheelAnim starts from the
        // heart again.
        if (bLuckyWheelAnim) {
            LuckyWheenAnimImg.SetActive(false);
            bLuckyWheelAnim = false;
            luckyWheelAnimTimer = 0;
        }
    }
    
    /// <summary>
    /// Unity calls Start once, after the first Awake and OnEnable, so the cached references and
    /// game view are already set.
    /// </summary>
    void Start ()
    {
        if (gameViewObj.CanShowStartUpAlerts())
        {
            // On first launch the preference is 0. The code tries the leaderboard sign-in if
            // online, sets the flag to 1, and shows a startup alert only when the stored GDPR
            // value is 0 and the ad config's php_canShowGDPR is positive.
            if (CALVILIO_Preference.getInstance()._Get<int>(CALVILIO_Constants.playerPref_GSignInOnGameFirstOpen) == 0)
            {
                if (CALVILIO_GameView.pHero.isConnectedInternet())
                    CALVILIO_GameView.pLeaderBoard.LeaderAchivLoginOnStart();
                CALVILIO_Preference.getInstance()._Set<int>(CALVILIO_Constants.playerPref_GSignInOnGameFirstOpen, 1);
                if (CALVILIO_Preference.getInstance()._Get<int>(CALVILIO_Constants.GDPR_String) == 0)
                {
                    if (CALVILIO_GameView.pAds.php_canShowGDPR > 0)
                    {
                        int nshowAlertwinType = gameViewObj.Select_startupAlertWinType();
                        StartUpAlerts.ChooseAlert(nshowAlertwinType);
                        CALVILIO_GameView.StartupAlertCanvas.SetActive(true);
                        CALVILIO_GameView.nAlertWin = nshowAlertwinType;
                        // The chosen alert type indexes the StartupAlertType enum names to get the
                        // analytics label, so it must lie within that enum's range.
                        CALVILIO_GameView.pHero.post_Analytics_Popup(Enum.GetNames(typeof(StartupAlertType)).GetValue(nshowAlertwinType).ToString());
                    }
                }
            }
            else
            {
                // On later launches a startup alert is chosen unless bIsShowGPluseLoginAlert is
                // set.
                if (!CALVILIO_GameView.bIsShowGPluseLoginAlert && CALVILIO_Preference.getInstance()._Get<int>(CALVILIO_Constants.playerPref_GSignInOnGameFirstOpen) == 1)
                {
                    int nshowAlertwinType = gameViewObj.Select_startupAlertWinType();
                    StartUpAlerts.ChooseAlert(nshowAlertwinType);
                    CALVILIO_GameView.StartupAlertCanvas.SetActive(true);
                    CALVILIO_GameView.nAlertWin = nshowAlertwinType;
                    CALVILIO_GameView.pHero.post_Analytics_Popup(Enum.GetNames(typeof(StartupAlertType)).GetValue(nshowAlertwinType).ToString());
                }
            }
        }

        // Runs after the startup alert logic, so its StartupAlertCanvas check sees an alert opened
        // just above and holds back the update alert.
        checkVersionUpdate();
    }

    void Update ()
    {
        // Rewritten every frame so that changes made by other screens to keys, coins, lives or
        // label strings appear without any notification.
        keyCount.text = CALVILIO_Constants.nTotKeysCount.ToString();
        coinCount.text = CALVILIO_Constants.nTotNoOfCoins.ToString();
        lifeCount.text = CALVILIO_GameView.pHero.pCalviLio_LifeCalc.getCurrentLifeCount().ToString();

        dailychallengeText.text = CALVILIO_Constants.DailyChallenges;
        missionText.text = CALVILIO_Constants.HomeScreen_MissionLableName;
        chaseText.text = CALVILIO_Constants.HomeScreen_ChaseLableName;
        shopText.text = CALVILIO_Constants.HS_Shop_Name;
        menuText.text = CALVILIO_Constants.HS_Menu_Name;

        // Escape does nothing while any listed canvas is open or while in daily challenges mode.
        // Otherwise it closes one home popup in a fixed priority order, and when none is open it
        // goes to HS_ExitAlert. For example, with the chase-unlocked alert and the update alert
        // both open, the chase alert closes first.
        if (Input.GetKeyUp(KeyCode.Escape))
        {
            if (!CALVILIO_GameView.AllShareAlert.activeInHierarchy &&
                !CALVILIO_GameView.SettingsCanvas.activeInHierarchy &&
                !CALVILIO_GameView.EditNickNameCanvas.activeInHierarchy &&
                !CALVILIO_GameView.LeaderBoardCanvasAlert.activeInHierarchy &&
                !CALVILIO_GameView.NoMoreLivesCanvas.activeInHierarchy &&
                !CALVILIO_GameView.StartupAlertCanvas.activeInHierarchy &&
                !CALVILIO_GameView.AskFriendsCanvas.activeInHierarchy &&
                !CALVILIO_GameView.SendLifeCanvas.activeInHierarchy &&
                !CALVILIO_GameView.MailBoxCanvas.activeInHierarchy &&
                !CALVILIO_GameView.AchievementAlertCanvas.activeInHierarchy &&
                CALVILIO_GameView.nScreenMode != (int)CALVILIO_GameView.SCRN_MSG.DailyChallenges)
            {
                if (ChaseUnlockedAlert.activeInHierarchy)
                {
                    ChaseUnlockedAlert.SetActive(false);
                    LeaderBoardTint.SetActive(false);
                }
                else if (CALVILIO_GameView.NoInternetConnectionAlert.activeInHierarchy)
                {
                    gameViewObj.HS_CloseNoInternetAlert();
                }
                else if (LeaderBoardAnimOBJ.activeInHierarchy)
                {
                    HS_LeaderBoardClose(false);
                }
                else if (CALVILIO_GameView.MoreGamesCanvas.activeInHierarchy)
                {
                    MoreGamesClose(false);
                }
                else if (ExitAlert.activeInHierarchy && !ExitAlertAnim.isPlaying)
                {
                    HS_ExitAlert_Cancel(false);
                }
                else if (UpdateAlert.activeInHierarchy)
                {
                    HS_UpdateAlertClose(false);
                }
                else
                {
                    HS_ExitAlert();
                }
            }
        }

        // The spin count needs both a positive count and the one-second gate from
        // EnableLuckyWheelNo; otherwise the Text component is turned off.
        if (CALVILIO_GameView.pHero.nLuckyWheel_SpinCount > 0 && canShowLuckyWheelCount)
        {
            luckyWheelCount.text = CALVILIO_GameView.pHero.nLuckyWheel_SpinCount.ToString();
            if (!luckyWheelCount.isActiveAndEnabled)
                luckyWheelCount.enabled = true;
        }
        else
        {
            if (luckyWheelCount.isActiveAndEnabled) {
                luckyWheelCount.enabled = false;
            }
        }

        if (CALVILIO_GameView.pFacebook.isFBLoginSucess() && CALVILIO_GameView.listAskSend.Count > 0)
        {
            MailBoxBGImage.SetActive(true);
            MailBoxCount.text = CALVILIO_GameView.listAskSend.Count.ToString();
        }
        else
        {
            if (MailBoxBGImage.activeInHierarchy)
                MailBoxBGImage.SetActive(false);
        }

        // This only ever switches to the logged-in icon; the reverse switch happens only in
        // OnEnable.
        if (CALVILIO_GameView.pFacebook.isFBLoginSucess() && (long)CALVILIO_Preference.getInstance()._Get<float>(CALVILIO_GameView.kFBInviteLastUpdateTime) + CALVILIO_Constants.dFBInviteTime <= CALVILIO_GameView.currentTimeMins()) {
            FBLogged.SetActive(true);
            FBNotLogged.SetActive(false);
            FBInviteHeartImg.SetActive(false);
        }  

        // A value of 0 shows the Chase badge and 1 hides it; any other value leaves the badge as
        // it is.
        if (CALVILIO_GameView.pHero.nChaseNewBadge == 0) {
            if (!ChaseBtnNew.activeInHierarchy)
            {
                ChaseBtnNewText.text = CALVILIO_Constants.New;
                ChaseBtnNew.SetActive(true);
            }
        }
        else if (CALVILIO_GameView.pHero.nChaseNewBadge == 1)
        {
            if (ChaseBtnNew.activeInHierarchy)
                ChaseBtnNew.SetActive(false);
        }
        
        // Runs after the Chase badge block, so a Chase badge shown this frame stops the More Games
        // badge from appearing. It can still stay up if it was already showing.
        if (CALVILIO_GameView.bNewBadgeInMoreGames) {
            if (!MoreGamesNew.activeInHierarchy && !ChaseBtnNew.activeInHierarchy)
            {
                MoreGamesNewText.text = CALVILIO_Constants.New;
                MoreGamesNew.SetActive(true);
            }
        }
        else {
            if (MoreGamesNew.activeInHierarchy)
                MoreGamesNew.SetActive(false);
        }

        // The flight advances only while the wheel button is visible and no no-internet,
        // more-games or leaderboard overlay is open; otherwise it pauses and keeps its timer.
        if (bLuckyWheelAnim && LuckyWheelBtn.activeInHierarchy &&
            !CALVILIO_GameView.NoInternetConnectionAlert.activeInHierarchy &&
            !CALVILIO_GameView.MoreGamesCanvas.activeInHierarchy &&
            !LeaderBoardAnimOBJ.activeInHierarchy) {
            luckyWheelAnimTimer += Time.deltaTime;

            const float totalTime = 1f;

            // timeFac runs from 0 to 1 over totalTime seconds; for example, 0.5 s into the flight
            // it is 0.5.
            float timeFac = luckyWheelAnimTimer / totalTime;

            // Each anchor and position value comes from getBezierCurve, given the heart icon's
            // value, a fixed middle value, the wheel icon's value and timeFac.
            animWheelTransform.anchorMin = CALVILIO_EaseFunction.getBezierCurve(heartTransform.anchorMin, new Vector2(0.330375f, 0.6021667f), luckyWheelTransform.anchorMin, timeFac);
            animWheelTransform.anchorMax = CALVILIO_EaseFunction.getBezierCurve(heartTransform.anchorMax, new Vector2(0.330375f, 0.6021667f), luckyWheelTransform.anchorMax, timeFac);
            animWheelTransform.anchoredPosition = CALVILIO_EaseFunction.getBezierCurve(heartTransform.anchoredPosition, Vector2.zero, luckyWheelTransform.anchoredPosition, timeFac);
            animWheelTransform.localPosition = CALVILIO_EaseFunction.getBezierCurve((Vector2)heartTransform.localPosition, Vector2.zero, (Vector2)luckyWheelTransform.localPosition, timeFac);
            // Scale is passed 0.5, 0.8 and 1 as its three points, so it grows while the image
            // flies.
            animWheelTransform.localScale = CALVILIO_EaseFunction.getBezierCurve(new Vector2(0.5f, 0.5f), new Vector2(0.8f, 0.8f), new Vector2(1f, 1f), timeFac);

            // Once timeFac reaches 1 the image hides and the state resets, ready for the next
            // StartLuckyWheelAnim.
            if (timeFac >= 1)
            {
                LuckyWheenAnimImg.SetActive(false);
                bLuckyWheelAnim = false;
                luckyWheelAnimTimer = 0;
            }
        }
        
        // Hints appear only after more than 5 seconds since AnimStartTime with none of the listed
        // overlays open. The checks run in priority order: mission, then chase, then daily
        // challenge, then lucky wheel. If no branch matches, the current hints stay as they are.
        if (Time.time - AnimStartTime > 5 && 
            !CALVILIO_GameView.EditNickNameCanvas.activeInHierarchy &&
            !CALVILIO_GameView.StartupAlertCanvas.activeInHierarchy && 
            !CALVILIO_GameView.SettingsCanvas.activeInHierarchy &&
            !CALVILIO_GameView.NoMoreLivesCanvas.activeInHierarchy &&
            !CALVILIO_GameView.AskFriendsCanvas.activeInHierarchy &&
            !CALVILIO_GameView.SendLifeCanvas.activeInHierarchy &&
            !CALVILIO_GameView.NoInternetConnectionAlert.activeInHierarchy &&
            !CALVILIO_GameView.MailBoxCanvas.activeInHierarchy)
        {
            // An unseen mission badge (nMissionNewBadge 0) wins over every other hint.
            if (CALVILIO_GameView.pHero.nMissionNewBadge == 0)
            {
                if (HandTapObjDailyChal.activeInHierarchy)
                    HandTapObjDailyChal.SetActive(false);
                if (!HandTapObjMission.activeInHierarchy)
                    HandTapObjMission.SetActive(true);
                if (HandTapObjChase.activeInHierarchy)
                    HandTapObjChase.SetActive(false);
                if (HandTapObjLuckyWheel.activeInHierarchy)
                    HandTapObjLuckyWheel.SetActive(false);
            }
            else if (CALVILIO_GameView.pHero.nChaseNewBadge == 0 && CALVILIO_GameView.pHero.nMissionNewBadge == 1)
            {
                if (HandTapObjDailyChal.activeInHierarchy)
                    HandTapObjDailyChal.SetActive(false);
                if (HandTapObjMission.activeInHierarchy)
                    HandTapObjMission.SetActive(false);
                if (!HandTapObjChase.activeInHierarchy)
                    HandTapObjChase.SetActive(true);
                if (HandTapObjLuckyWheel.activeInHierarchy)
                    HandTapObjLuckyWheel.SetActive(false);
            }
            else if (CALVILIO_GameView.bDailyChallenge_HandAnimEnabled && CALVILIO_GameView.pHero.nDailyChalleng_HandAnim == 0 && CALVILIO_GameView.pHero.nChaseNewBadge == 1 && CALVILIO_GameView.pHero.nMissionNewBadge == 1 && CALVILIO_GameView.pHero.nLuckyWheelHandAnim == 1)
            {
                if (!HandTapObjDailyChal.activeInHierarchy)
                    HandTapObjDailyChal.SetActive(true);
                if (HandTapObjMission.activeInHierarchy)
                    HandTapObjMission.SetActive(false);
                if (HandTapObjChase.activeInHierarchy)
                    HandTapObjChase.SetActive(false);
                if (HandTapObjLuckyWheel.activeInHierarchy)
                    HandTapObjLuckyWheel.SetActive(false);
            }
            else if (CALVILIO_GameView.pHero.nChaseNewBadge == 1 && CALVILIO_GameView.pHero.nMissionNewBadge == 1 && CALVILIO_GameView.pHero.nLuckyWheelHandAnim == 0 && !bLuckyWheelAnim)
            {
                if (HandTapObjDailyChal.activeInHierarchy)
                    HandTapObjDailyChal.SetActive(false);
                if (HandTapObjMission.activeInHierarchy)
                    HandTapObjMission.SetActive(false);
                if (HandTapObjChase.activeInHierarchy)
                    HandTapObjChase.SetActive(false);
                if (!HandTapObjLuckyWheel.activeInHierarchy)
                    HandTapObjLuckyWheel.SetActive(true);
            }
        }
        else
        {
            if (HandTapObjDailyChal.activeInHierarchy)
                HandTapObjDailyChal.SetActive(false);
            if (HandTapObjMission.activeInHierarchy)
                HandTapObjMission.SetActive(false);
            if (HandTapObjChase.activeInHierarchy)
                HandTapObjChase.SetActive(false);
            if (HandTapObjLuckyWheel.activeInHierarchy)
                HandTapObjLuckyWheel.SetActive(false);
        }

        // UnlockToastTime counts seconds since the toast was shown. During the first second the
        // image alpha is 0.75 and the text alpha is 1. After that, both fade with alpha =
        // Lerp(1.07, 0, t / 3); for example, at t = 1.5 the alpha is 0.535. Because startTime is
        // 1, timeFac equals t, so the toast hides at t >= 3, where Lerp's clamped factor has
        // already reached alpha 0.
        if (UnlockToast.activeInHierarchy) {
            UnlockToastTime += Time.deltaTime;
            const float startTime = 1f;
            const float totalTime = 3f;

            float timeFac = UnlockToastTime / startTime;
            
            if (timeFac > 1) {
                float fadeFac = UnlockToastTime / totalTime;

                float imgFadeFac = Mathf.Lerp(1.07f, 0f, fadeFac);

                UnlockToastImg.color = new Color(UnlockToastImg.color.r, UnlockToastImg.color.g, UnlockToastImg.color.b, imgFadeFac);
                UnlockToastText.color = new Color(UnlockToastText.color.r, UnlockToastText.color.g, UnlockToastText.color.b, imgFadeFac);

                if (timeFac >= totalTime) {
                    UnlockToastTime = 0;
                    UnlockToast.SetActive(false);
                }
            }
            else
            {
                // (1 / 100) * 75 gives 0.75 alpha for the image while the text stays fully opaque.
                UnlockToastImg.color = new Color(UnlockToastImg.color.r, UnlockToastImg.color.g, UnlockToastImg.color.b, (1.0f / 100.0f) * 75);
                UnlockToastText.color = new Color(UnlockToastText.color.r, UnlockToastText.color.g, UnlockToastText.color.b, 1);
            }
        }
    }
    
    /// <summary>
    /// Called from other screens to start the heart-to-wheel flight. It relies on Awake having set
    /// the static image, and Update moves the image from where luckyWheelAnimTimer currently
    /// stands.
    /// </summary>
    public static void StartLuckyWheelAnim() {
        bLuckyWheelAnim = true;
        LuckyWheenAnimImg.SetActive(true);
    }
    

    /// <summary>
    /// Starts a request for the server's game version when online, then compares the app version
    /// with the version saved in preferences. The comparison reads the saved value right away and
    /// does not wait for the request.
    /// </summary>
    private void checkVersionUpdate()
    {
        // One week in seconds: 60 * 60 * 24 * 7 = 604800.
        float dToDisplayVersion = (float)(60 * 60 * 24 * 7);
        if (CALVILIO_GameView.pHero.isConnectedInternet())
        {
            // Platforms 0 and 1 query with different source parameters; any other platform value
            // skips the request.
            if (CALVILIO_GameView.nGetCurrentPlatform() == 0)
            {
                Coroutiner.StartCoroutine(CALVILIO_GameView.pHero.get_GameVersion_fromPHP(new WWW("https://vendor.example/apps/unity/unity_gamever.php?src=streetchaser_an")));
            }
            else if (CALVILIO_GameView.nGetCurrentPlatform() == 1)
            {
                Coroutiner.StartCoroutine(CALVILIO_GameView.pHero.get_GameVersion_fromPHP(new WWW("https://vendor.example/apps/unity/unity_gamever.php?src=streetchaser_ios")));
            }
        }
        // The version must have at least three dot-separated integer parts, or the indexing or
        // int.Parse throws. For example, "1.2.10" gives 1, 2 and 10.
        string[] GameVersionSplit = Application.version.Split('.');
        float nMajor = int.Parse(GameVersionSplit[0]);
        float nMinor = int.Parse(GameVersionSplit[1]);
        float nBuild = int.Parse(GameVersionSplit[2]);
        // Defaults to the app's own version, so with nothing saved the two versions are equal and
        // no alert shows.
        string saveVersion = CALVILIO_Preference.getInstance()._Get<string>(CALVILIO_Constants.playerPref_Game_Version_Php, Application.version);

        GameVersionSplit = saveVersion.Split('.');
        float nMajorPhp = int.Parse(GameVersionSplit[0]);
        float nMinorPhp = int.Parse(GameVersionSplit[1]);
        float nBuildPhp = int.Parse(GameVersionSplit[2]);
        // Compares major, then minor, then build. For example, saved 1.3.0 against app 1.2.10
        // counts as newer because minor 3 > 2.
        if (nMajorPhp > nMajor || (nMajorPhp == nMajor && nMinorPhp > nMinor) || (nMajorPhp == nMajor && nMinorPhp == nMinor && nBuildPhp > nBuild))
        {
            // Shows the update alert at most once per week, and not over an open startup alert or
            // while bSorry is set. The show time is saved so the next week is measured from now.
            if (((CALVILIO_GameView.currentTimeSecs() - CALVILIO_Preference.getInstance()._Get<float>(CALVILIO_Constants.playerPref_Game_Updatae_LastShownTime)) > dToDisplayVersion) &&
                !CALVILIO_GameView.StartupAlertCanvas.activeInHierarchy && !CALVILIO_GameView.bSorry)
            {
                UpdateAlertBtnText.text = CALVILIO_Constants.Update;
                UpdateAlertText.text = CALVILIO_Constants.NewVersion;

                LeaderBoardTint.SetActive(true);
                UpdateAlert.SetActive(true);

                CALVILIO_Preference.getInstance()._Set<float>(CALVILIO_Constants.playerPref_Game_Updatae_LastShownTime, CALVILIO_GameView.currentTimeSecs());
            }
        }
    }

    /// <summary>
    /// Sets the store tab's scroll position and tab before the shop canvas is activated. It then
    /// hides the home screen, which runs OnDisable and cancels any pending Invoke.
    /// </summary>
    public void HS_KeyAdd()
    {
        CALVILIO_GameView.pHero.playSound(CALVILIO_Sound_Enums.ID_TapButton_1, 1, false);
        ShopScreenManager.setScrollValInTab(570f, 322.5917f, 0.6f, (int)ShopScreenTab.STORETAB);
        ShopScreenManager.SetCurrentTab((int)ShopScreenTab.STORETAB);
        CALVILIO_GameView.setScreenMode(6);
        gameObject.SetActive(false);
        CALVILIO_GameView.ShopScreenCanvas.SetActive(true);
        CALVILIO_GameView.pHero.post_Analytics_Screen_Button_Datas("HomeScreen", "AddKey");
    }

    public void HS_CoinAdd()
    {
        CALVILIO_GameView.pHero.playSound(CALVILIO_Sound_Enums.ID_TapButton_1, 1, false);
        ShopScreenManager.setScrollValInTab(570f, 0f, 0.6f, (int)ShopScreenTab.STORETAB);
        ShopScreenManager.SetCurrentTab((int)ShopScreenTab.STORETAB);
        CALVILIO_GameView.setScreenMode(6);
        gameObject.SetActive(false);
        CALVILIO_GameView.ShopScreenCanvas.SetActive(true);
        CALVILIO_GameView.pHero.post_Analytics_Screen_Button_Datas("HomeScreen", "AddCoin");
    }

    /// <summary>
    /// Hides the home buttons so they do not show under settings; Hide8Buttons also restarts the
    /// hint delay.
    /// </summary>
    public void HS_SettingsBtn()
    {
        CALVILIO_GameView.pHero.playSound(CALVILIO_Sound_Enums.ID_TapButton_1, 1, false);
        Hide8Buttons(true);
        CALVILIO_GameView.SettingsCanvas.SetActive(true);
    }

    /// <summary>
    /// Unlike the store handlers, this sets the tab before the scroll, and it runs the free tab's
    /// language switching after the shop canvas is active.
    /// </summary>
    public void HS_FreeLives()
    {
        CALVILIO_GameView.pHero.playSound(CALVILIO_Sound_Enums.ID_TapButton_1, 1, false);
        ShopScreenManager.SetCurrentTab((int)ShopScreenTab.FREETAB);
        ShopScreenManager.setScrollValInTab(30f, 0f, 0.6f, (int)ShopScreenTab.FREETAB);
        CALVILIO_GameView.setScreenMode(6);
        gameObject.SetActive(false);
        CALVILIO_GameView.ShopScreenCanvas.SetActive(true);
        CALVILIO_GameView.pHero.post_Analytics_Screen_Button_Datas("HomeScreen", "FreeLives");
        CALVILIO_GameView.setFreeTabLanguageSwitching();
    }

    /// <summary>
    /// Opens the no-more-lives popup on top of the home screen without hiding it, and posts both a
    /// button and a popup analytics event.
    /// </summary>
    public void HS_AddLife()
    {
        CALVILIO_GameView.pHero.playSound(CALVILIO_Sound_Enums.ID_TapButton_1, 1, false);
        CALVILIO_GameView.NoMoreLivesCanvas.SetActive(true);
        CALVILIO_GameView.pHero.post_Analytics_Screen_Button_Datas("HomeScreen", "AddLife");
        CALVILIO_GameView.pHero.post_Analytics_Popup("NoMoreLives");
    }

    public void HS_AllShare()
    {
        CALVILIO_GameView.pHero.playSound(CALVILIO_Sound_Enums.ID_TapButton_1, 1, false);
        CALVILIO_GameView.AllShareAlert.SetActive(true);
    }

    /// <summary>
    /// When online, loads the more-games list with the installed-app list added to the query and
    /// opens its canvas. The New badge is cleared and its time and shown flag are saved only when
    /// this happens in home screen mode. When offline it shows the no-internet alert, and analytics
    /// are posted either way.
    /// </summary>
    public void HS_MoreGames()
    {
        CALVILIO_GameView.pHero.playSound(CALVILIO_Sound_Enums.ID_TapButton_1, 1, false);
        if (CALVILIO_GameView.pHero.isConnectedInternet())
        {
            CALVILIO_GameView.bHS_moregames = true;
            string finalWWWString = "https://www.vendor.example/mobileads/moregames/an/an_moregames_v2.php?src=streetchaser&insts=" + CALVILIO_GameView.pMoregame.androidInstalledApps();
            Coroutiner.StartCoroutine(CALVILIO_GameView.pMoregame.LoadUrl(finalWWWString));
            CALVILIO_GameView.MoreGamesCanvas.SetActive(true);
            if (CALVILIO_GameView.bNewBadgeInMoreGames && CALVILIO_GameView.nScreenMode == (int)CALVILIO_GameView.SCRN_MSG.HomeScreen)
            {
                CALVILIO_Preference.getInstance()._Set<float>(CALVILIO_Constants.playerPref_NewBadgeMoreGamesHomeScreen_Time, CALVILIO_GameView.currentTimeSecs());
                CALVILIO_Preference.getInstance()._Set<int>(CALVILIO_Constants.playerPref_isNewBadgeMoreGamesHomeScreenShown, 1);
                CALVILIO_Preference.getInstance()._SaveAll();
                CALVILIO_GameView.bNewBadgeInMoreGames = false;
            }
        }
        else
        {
            CALVILIO_GameView.HS_ShowNoInternetAlert();
        }
        CALVILIO_GameView.pHero.post_Analytics_Screen_Button_Datas("HomeScreen", "MoreGames");
    }

    public void HS_Achievement()
    {
        CALVILIO_GameView.pHero.playSound(CALVILIO_Sound_Enums.ID_TapButton_1, 1, false);
        // The leaderboard helper is created on first use if nothing has set it yet.
        if (CALVILIO_GameView.pLeaderBoard == null)
            CALVILIO_GameView.pLeaderBoard = new CALVILIO_LeaderboardAchievements();

        // When not signed in and online, the foreground ad is suppressed, then login and the
        // achievements display are requested one after the other.
        if (CALVILIO_GameView.pLeaderBoard.isLogInSucess()) {
            CALVILIO_GameView.pLeaderBoard.OnShowAchievements();
        } else {
            if (CALVILIO_GameView.pHero.isConnectedInternet()) {
                CALVILIO_GameView.pHero.bCanShowAdOnForeGround = false;
                CALVILIO_GameView.pLeaderBoard.LeaderAchivLogin();
                CALVILIO_GameView.pLeaderBoard.OnShowAchievements();
            } else {
                CALVILIO_GameView.HS_ShowNoInternetAlert();
            }
        }

    }

    /// <summary>
    /// Same store entry as HS_CoinAdd but with no analytics event; the sound plays after the tab is
    /// set.
    /// </summary>
    public void HS_ShopBtn()
    {
        ShopScreenManager.setScrollValInTab(570f, 0f, 0.6f, (int)ShopScreenTab.STORETAB);
        ShopScreenManager.SetCurrentTab((int)ShopScreenTab.STORETAB);
        CALVILIO_GameView.pHero.playSound(CALVILIO_Sound_Enums.ID_TapButton_1, 1, false);
        gameObject.SetActive(false);
        CALVILIO_GameView.setScreenMode(6);
        CALVILIO_GameView.ShopScreenCanvas.SetActive(true);
    }

    /// <summary>
    /// Resets the selected and centred character to the one currently in play and sets the scale of
    /// each of the first array_size entries in characters_List to 1.085 before the menu opens.
    /// </summary>
    public void HS_MenuBtn()
    {
        CALVILIO_GameView.pHero.playSound(CALVILIO_Sound_Enums.ID_TapButton_1, 1, false);
		CALVILIO_GameView.selected_character = CALVILIO_GameView.playing_character;
		CALVILIO_GameView.centre_character = CALVILIO_GameView.selected_character;
		for( int i=0; i<CALVILIO_GameView.array_size; i++)
		{
			CALVILIO_GameView.characters_List[i].transform.localScale = new Vector3(1.085f, 1.085f, 1.085f);
		}
		CALVILIO_GameView.bLeaderBoardbtnClick = false;
		CALVILIO_GameView.setScreenMode(12);
        CALVILIO_GameView.MenuScreenCanvas.SetActive(true);
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Opens the leaderboard popup with the shared tint behind it.
    /// </summary>
    public void HS_LeaderBoard() {
        CALVILIO_GameView.pHero.playSound(CALVILIO_Sound_Enums.ID_TapButton_1, 1, false);
        LeaderBoardAnimOBJ.SetActive(true);
        LeaderBoardTint.SetActive(true);

    }
    /// <summary>
    /// Does nothing if the popup is already closed. It plays the reverse animation and hides the
    /// popup and tint one second later in ForceCloseLeaderBoard.
    /// </summary>
    public void HS_LeaderBoardClose(bool sound = true) {
        if (!LeaderBoardAnimOBJ.activeInHierarchy)
            return;
        
        if (sound)
            CALVILIO_GameView.pHero.playSound(CALVILIO_Sound_Enums.ID_TapButton_1, 1, false);
        LeaderBoardAnimOBJ.GetComponent<Animation>().Play("BobbleReverseEffect");
        Invoke("ForceCloseLeaderBoard", 1f);
    }

    void ForceCloseLeaderBoard() {
        LeaderBoardAnimOBJ.SetActive(false);
        LeaderBoardTint.SetActive(false);
    }

    /// <summary>
    /// Clears both leaderboard click flags and then follows the same login-or-show path as
    /// HS_Achievement, but shows the leaderboard.
    /// </summary>
    public void HS_GoogleLeaderBoard()
    {
        CALVILIO_GameView.pHero.playSound(CALVILIO_Sound_Enums.ID_TapButton_1, 1, false);
        CALVILIO_GameView.bleaderboardHSbtnClick = false;
        CALVILIO_GameView.bLeaderBoardbtnClick = false;
        if (CALVILIO_GameView.pLeaderBoard == null)
            CALVILIO_GameView.pLeaderBoard = new CALVILIO_LeaderboardAchievements();

        if (CALVILIO_GameView.pLeaderBoard.isLogInSucess()) {
            CALVILIO_GameView.pLeaderBoard.OnShowLeaderBoard();
        } else {
            if (CALVILIO_GameView.pHero.isConnectedInternet()) {
                CALVILIO_GameView.pHero.bCanShowAdOnForeGround = false;
                CALVILIO_GameView.pLeaderBoard.LeaderAchivLogin();
                CALVILIO_GameView.pLeaderBoard.OnShowLeaderBoard();
            } else {
                CALVILIO_GameView.HS_ShowNoInternetAlert();
            }
        }
    }

    public void HS_FBLeaderboardBtn()
    {
        CALVILIO_GameView.pHero.playSound(CALVILIO_Sound_Enums.ID_TapButton_1, 1, false);
        gameViewObj.getScoreFromInternet(2);  // Facebook
        CALVILIO_GameView.LeaderBoardCanvasAlert.SetActive(true);
    }

    /// <summary>
    /// When not logged in, starts login. When logged in with friend-list permission, sends an app
    /// invite with the share message and link. When logged in without that permission, sets
    /// bInviteReLogin and logs in again. Any online path turns off the foreground ad.
    /// </summary>
    public void HS_FaceBookBtn()
    {
        CALVILIO_GameView.pHero.playSound(CALVILIO_Sound_Enums.ID_TapButton_1, 1, false);
        if (CALVILIO_GameView.pHero.isConnectedInternet())
        {
            if (!CALVILIO_GameView.pFacebook.isFBLoginSucess())
            {
                CALVILIO_GameView.pFacebook.FBLogin(gameViewObj.FBLoginCompleted, gameViewObj.FBLoginFailed);
            }
            else
            {
                if (CALVILIO_GameView.pFacebook.HaveFrndListPermission)
                {
                    CALVILIO_GameView.pFacebook.inviteAppRequest(CALVILIO_Constants.AllShare, CALVILIO_GameView.shareMsg + " " + CALVILIO_GameView.shareURL, "Data", gameViewObj.AppInviteSucess, gameViewObj.AppInviteFailed);
                }
                else
                {
                    CALVILIO_GameView.bInviteReLogin = true;
                    CALVILIO_GameView.pFacebook.FBLogin(gameViewObj.FBLoginCompleted, gameViewObj.FBLoginFailed);
                }
            }
            CALVILIO_GameView.pHero.bCanShowAdOnForeGround = false;
        }
        else
        {
            CALVILIO_GameView.HS_ShowNoInternetAlert();
        }
    }

    /// <summary>
    /// When daily challenges are allowed, switches mode, clears the bezier animation group, swaps
    /// canvases, and marks and saves the hand hint as used. Otherwise it shows the unlock toast
    /// with its timer reset to 0, which starts its fade cycle over.
    /// </summary>
    public void HS_dailyCHallenge()
    {
        CALVILIO_GameView.pHero.playSound(CALVILIO_Sound_Enums.ID_TapButton_1, 1, false);
        if (CALVILIO_GameView.pHero.bCanPlayDailyChallenges())
        {
            CALVILIO_GameView.setScreenMode((int)CALVILIO_GameView.SCRN_MSG.DailyChallenges);
            CALVILIO_GameView.pHero.pBezierAnimation_Group.Clear();
            CALVILIO_GameView.DailyChallengeScreenCanvas.SetActive(true);
            CALVILIO_GameView.HomeScreenCanvas.SetActive(false);
            CALVILIO_GameView.pHero.nDailyChalleng_HandAnim = 1;
            CALVILIO_Preference.getInstance()._Set<int>(CALVILIO_Constants.playerPref_DailyChallenge_HandAnim, CALVILIO_GameView.pHero.nDailyChalleng_HandAnim);
            CALVILIO_Preference.getInstance()._SaveAll();
        }
        else
        {
            UnlockToastText.text = CALVILIO_Constants.Complete10Mission;
            UnlockToastTime = 0.0f;
            UnlockToast.SetActive(true);
        }
    }

    /// <summary>
    /// With no nickname flag and no stored nickname key, the nickname editor opens instead of the
    /// mission screen.
    /// </summary>
    public void HS_Missions()
    {
        CALVILIO_GameView.pHero.playSound(CALVILIO_Sound_Enums.ID_TapButton_1, 1, false);
        if (CALVILIO_Preference.getInstance()._Get<int>(CALVILIO_GameView.kNickNameAvailable) == 0 && !PlayerPrefs.HasKey(CALVILIO_GameView.kGetNickName))
        {
            CALVILIO_GameView.EditNickNameCanvas.SetActive(true);
            CALVILIO_GameView.pHero.post_Analytics_Screen_Button_Datas("NickNameOpen");
        }
        else
        {
            CALVILIO_GameView.HomeScreenCanvas.SetActive(false);
            CALVILIO_GameView.pHero.nGameMode = (int)GameType.GAME_MISSION;
            CALVILIO_GameView.setScreenMode((int)CALVILIO_GameView.SCRN_MSG.MissionScreen);
        }
        // Runs whether or not the nickname editor opened. It places the hand-tap parent at the
        // second map point, converted to viewport coordinates (0 to 1), which can be used directly
        // as anchors.
        if (CALVILIO_GameView.pMapObj != null && CALVILIO_GameView.pMapObj.listVectorPos.Count >= 2)
        {
            Vector2 pos = (Vector2)CALVILIO_GameView.pMapObj.listVectorPos[1];
            Vector2 handPos = Camera.main.WorldToViewportPoint(pos);
            CALVILIO_GameView.HandTapParent.anchorMin = handPos;
            CALVILIO_GameView.HandTapParent.anchorMax = handPos;
        }
    }

    public void HS_ChaseBtn()
    {
        CALVILIO_GameView.pHero.playSound(CALVILIO_Sound_Enums.ID_TapButton_1, 1, false);
        // Chase is locked until the tutorial is done (nTutorial 1). After that it starts if a life
        // can be used or fewer than 5 chase attempts have been made; otherwise the no-more-lives
        // alert opens.
        if (CALVILIO_GameView.pHero.nTutorial == 1)
        {
            if (CALVILIO_GameView.canPlayGameUsingLife() || CALVILIO_GameView.pHero.nChaseTotAttemps < 5)
            {
                gameObject.SetActive(false);
                CALVILIO_GameView.Chase_ButtonEvents();
            }
            else
            {
                CALVILIO_GameView.NoMoLiveAlertScreen();
            }
        }
        else
        {
            UnlockToastText.text = CALVILIO_Constants.Complete5Levels;
            UnlockToastTime = 0.0f;
            UnlockToast.SetActive(true);
        }
    }

    /// <summary>
    /// Escape calls this with sound off. It tells the more-games view to close, clears
    /// bHS_moregames and hides the canvas.
    /// </summary>
    public void MoreGamesClose(bool sound = true) {
        if (sound)
            CALVILIO_GameView.pHero.playSound(CALVILIO_Sound_Enums.ID_TapButton_1, 1, false);
        CALVILIO_GameView.pMoregame.OnClose();
        CALVILIO_GameView.bHS_moregames = false;
        CALVILIO_GameView.MoreGamesCanvas.SetActive(false);
    }

    public void HS_ExitAlert() {
        // The "back_method" remote config value controls the behaviour. At 0, the Android activity
        // is moved to the background with no dialog. Above 0, the exit alert opens if it is not
        // already open. Otherwise, such as when the alert is already open, it is cancelled when
        // bExitAlert is set.
        if (Firebase.RemoteConfig.FirebaseRemoteConfig.GetValue("back_method").DoubleValue == 0) {

            AndroidJavaClass activityClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject activity = activityClass.GetStatic<AndroidJavaObject>("currentActivity");
            activity.Call<bool>("moveTaskToBack", true);
        } else {
            if (!ExitAlert.activeInHierarchy && Firebase.RemoteConfig.FirebaseRemoteConfig.GetValue("back_method").DoubleValue > 0)
            {
                ExitAlertDesc.text = CALVILIO_Constants.AreYouLeave;

                ExitAlertOk.text = CALVILIO_Constants.OK;
                ExitAlertCancel.text = CALVILIO_Constants.Cancel;

                LeaderBoardTint.SetActive(true);
                ExitAlert.SetActive(true);
            }
            else if (CALVILIO_GameView.bExitAlert)
            {
                HS_ExitAlert_Cancel(false);
            }
        }
    }

    /// <summary>
    /// Per "back_method": 0 moves the app to the background and hides the alert, 1 kills the
    /// process, and 2 moves the app to the background and then kills it. Any other value does
    /// nothing.
    /// </summary>
    public void HS_ExitAlert_OK()
    {
        if(Firebase.RemoteConfig.FirebaseRemoteConfig.GetValue("back_method").DoubleValue == 0)
        {
            AndroidJavaClass activityClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject activity = activityClass.GetStatic<AndroidJavaObject>("currentActivity");
            activity.Call<bool>("moveTaskToBack", true);
            ExitAlert.SetActive(false);
        }
        else if (Firebase.RemoteConfig.FirebaseRemoteConfig.GetValue("back_method").DoubleValue == 1)
        {          
            Process.GetCurrentProcess().Kill();
        }
        else if(Firebase.RemoteConfig.FirebaseRemoteConfig.GetValue("back_method").DoubleValue == 2)
        {
            AndroidJavaClass activityClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject activity = activityClass.GetStatic<AndroidJavaObject>("currentActivity");
            activity.Call<bool>("moveTaskToBack", true);
            Process.GetCurrentProcess().Kill();
        }
    }

    /// <summary>
    /// Plays the slide-out animation and hides the alert and tint one second later in
    /// CloseExitAlert.
    /// </summary>
    public void HS_ExitAlert_Cancel(bool sound = true)
    {
        if (sound)
            CALVILIO_GameView.pHero.playSound(CALVILIO_Sound_Enums.ID_TapButton_1, 1, false);
        ExitAlert.GetComponent<Animation>().Play("AlertDisappearToBottom");
        Invoke("CloseExitAlert", 1f);
    }

    public void CloseExitAlert()
    {
        LeaderBoardTint.SetActive(false);
        ExitAlert.SetActive(false);
    }

    /// <summary>
    /// Toggles only the three play buttons, and restarts the hand hint delay like Hide8Buttons
    /// does.
    /// </summary>
    public static void Hide3Buttons(bool isHidden)
    {
        DailyChallengeBtn.SetActive(!isHidden);
        MissionBtn.SetActive(!isHidden);
        ChaseBtn.SetActive(!isHidden);
        AnimStartTime = Time.time;
    }

    /// <summary>
    /// Toggles every extra home button and the spin count object together, and restarts the
    /// 5-second hint delay.
    /// </summary>
    public static void Hide8Buttons(bool isHidden)
    {
        DailyChallengeBtn.SetActive(!isHidden);
        MissionBtn.SetActive(!isHidden);
        ChaseBtn.SetActive(!isHidden);
        MoreGamesBtn.SetActive(!isHidden);
        AllShareBtn.SetActive(!isHidden);
        AchievementBtn.SetActive(!isHidden);
        LuckyWheelBtn.SetActive(!isHidden);
        LuckyWheelCount.SetActive(!isHidden);
        FreeLivesBtn.SetActive(!isHidden);
        AnimStartTime = Time.time;

    }

    /// <summary>
    /// Hides the home screen, which cancels any pending Invoke through OnDisable, then activates
    /// and sets up the lucky wheel.
    /// </summary>
    public void HS_LuckyWheel()
    {
        CALVILIO_GameView.pHero.playSound(CALVILIO_Sound_Enums.ID_TapButton_1, 1, false);
        gameObject.SetActive(false);
        CALVILIO_LuckyWheel.setLuckyWheelActive(true);
        CALVILIO_GameView.LuckyWheel_Setup(true);
        CALVILIO_GameView.pHero.post_Analytics_Screen_Button_Datas("LuckyWheel");
    }

    /// <summary>
    /// Closes the alert silently without touching the persisted flag, which OnEnable has already
    /// saved.
    /// </summary>
    public void HS_ChaseUnlockedClose()
    {
        LeaderBoardTint.SetActive(false);
        ChaseUnlockedAlert.SetActive(false);
    }


    /// <summary>
    /// Also plays the tap sound and writes the chase-unlocked flag to preferences again, but does
    /// not start a chase.
    /// </summary>
    public void HS_ChaseUnlockedPlay()
    {
        CALVILIO_GameView.pHero.playSound(CALVILIO_Sound_Enums.ID_TapButton_1, 1, false);
        LeaderBoardTint.SetActive(false);
        ChaseUnlockedAlert.SetActive(false);
        CALVILIO_GameView.pHero.nChaseUnlockAlert = 1;
        CALVILIO_Preference.getInstance()._Set<int>(CALVILIO_Constants.playerPref_ChaseUnlockAlert, CALVILIO_GameView.pHero.nChaseUnlockAlert);
    }

    /// <summary>
    /// Opens the app's store page and turns off the foreground ad first.
    /// </summary>
    public void HS_Update()
    {
        CALVILIO_GameView.pHero.playSound(CALVILIO_Sound_Enums.ID_TapButton_1, 1, false);
        CALVILIO_GameView.pHero.bCanShowAdOnForeGround = false;
        Application.OpenURL("market://details?id=com.example.streetchaser");
    }

    /// <summary>
    /// Animates only the UpdateBg child out to the right, and hides the whole alert and tint one
    /// second later in UpdateAlertClose.
    /// </summary>
    public void HS_UpdateAlertClose(bool sound = true) {
        if (sound)
            CALVILIO_GameView.pHero.playSound(CALVILIO_Sound_Enums.ID_TapButton_1, 1, false);
        UpdateAlert.transform.Find("UpdateBg").GetComponent<Animation>().Play("AlertDisappearToRight");
        Invoke("UpdateAlertClose", 1f);
    }

    public void UpdateAlertClose()
    {
        LeaderBoardTint.SetActive(false);
        UpdateAlert.SetActive(false);
    }

    public void HS_SendLifeBtn()
    {
        CALVILIO_GameView.pHero.playSound(CALVILIO_Sound_Enums.ID_TapButton_1, 1, false);
        // Refreshes the friend list before the connection check, so it runs even when offline.
        gameViewObj.refreshFBListIfneeded();
        if (CALVILIO_GameView.pHero.isConnectedInternet()) {
            Hide8Buttons(true);
            // When logged in, rebuilds listSendLife from fbList, skipping the entry whose user
            // name is "Me", with every checkbox unticked. The canvas opens even when not logged
            // in.
            if (CALVILIO_GameView.pFacebook.isFBLoginSucess())
            {
                CALVILIO_GameView.listSendLife.Clear();
                foreach (var pair in CALVILIO_GameView.fbList)
                {
                    if (!pair.Value.userName.Equals("Me"))
                    {
                        MailBoxAskSendInfo askSend = new MailBoxAskSendInfo();
                        askSend.userID = pair.Key;
                        askSend.bCheckbox = false;
                        CALVILIO_GameView.listSendLife.Add(askSend);
                    }
                }
            }
            CALVILIO_GameView.SendLifeCanvas.SetActive(true);
        } else {
            CALVILIO_GameView.HS_ShowNoInternetAlert();
        }
    }
   
    public void HS_MailBoxBtn()
    {
        CALVILIO_GameView.pHero.playSound(CALVILIO_Sound_Enums.ID_TapButton_1, 1, false);
        gameViewObj.refreshFBListIfneeded();
        if (CALVILIO_GameView.pHero.isConnectedInternet()) {
            // Fetches app requests only when logged in and no delete call is in progress;
            // bMailBoxisLoading is set first. The request data is processed and the mailbox opens
            // in either case.
            if (CALVILIO_GameView.pFacebook.isFBLoginSucess() && !CALVILIO_GameView.bProcessDeleteAppReqCall) {
                CALVILIO_GameView.bMailBoxisLoading = true;
                CALVILIO_GameView.pFacebook.ProcessAppRequest(CALVILIO_GameView.ProcessAppRequestComplete);
            }
            Hide8Buttons(true);
            CALVILIO_GameView.processAppReqDataHandling();
            CALVILIO_GameView.MailBoxCanvas.SetActive(true);
        } else {
            CALVILIO_GameView.HS_ShowNoInternetAlert();
        }
    }

    /// <summary>
    /// Invoked one second after each enable. It opens the gate only if spins are available at that
    /// moment; with zero spins the gate stays closed until the next enable, even if spins arrive
    /// later.
    /// </summary>
    private void EnableLuckyWheelNo()
    {
        if (CALVILIO_GameView.pHero.nLuckyWheel_SpinCount > 0)
        {
            luckyWheelCount.text = CALVILIO_GameView.pHero.nLuckyWheel_SpinCount.ToString();
            luckyWheelCount.enabled = true;
            canShowLuckyWheelCount = true;
        }
        else
        {
            luckyWheelCount.enabled = false;
        }
    }
}
