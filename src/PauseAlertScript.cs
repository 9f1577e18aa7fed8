/*
 * Runs a pause panel: Awake finds its text labels, the confirm-quit box and two Animation
 * components by fixed child paths, and OnEnable fills the labels from CALVILIO_Constants each time
 * the panel shows. Button handlers go to quit, the boost shop or resume through static
 * CALVILIO_GameView and CALVILIO_Hero state. Quit either leaves at once or opens the confirm box,
 * which QuitOk finishes and QuitCancel dismisses. Update maps the Escape key onto cancelling the
 * box, closing the shop canvas or resuming.
 */
using UnityEngine;
using UnityEngine.UI;

public class PauseAlertScript : MonoBehaviour {
    private GameObject ParentObj;
    private Text PauseTitle;
    private Text QuitTxt;
    private Text BoostTxt;
    private Text ResumeTxt;
    private Text QuitTitletxt;
    private Text QuitOkTxt;
    private Text QuitCancelTxt;
    /// <summary>
    /// Static so that isAnimFinished can read them without an instance; every Awake overwrites
    /// them, so they hold the most recently awakened instance's components.
    /// </summary>
    private static Animation AbortAlertAnim;
    private static Animation PauseAlertAnim;
    private GameObject ConfirmQuit;
    void Awake() {
        // Each Find uses an exact child name; if a child is renamed, Find returns null and the
        // next access throws.
        ParentObj = transform.Find("ParentObj").transform.Find("PauseBg").gameObject;
        PauseTitle = ParentObj.transform.Find("PauseTitleTxt").GetComponent<Text>();
        QuitTxt = ParentObj.transform.Find("QuitTxt").GetComponent<Text>();
        BoostTxt = ParentObj.transform.Find("BoostTxt").GetComponent<Text>();
        ResumeTxt = ParentObj.transform.Find("ResumeTxt").GetComponent<Text>();
        ConfirmQuit = ParentObj.transform.Find("ConfirmQuit").gameObject;
        QuitTitletxt = ConfirmQuit.transform.Find("QuitTitle").GetComponent<Text>();
        QuitOkTxt = ConfirmQuit.transform.Find("QuitOk").transform.Find("OkTxt").GetComponent<Text>();
        QuitCancelTxt = ConfirmQuit.transform.Find("QuitCancel").transform.Find("CancelTxt").GetComponent<Text>();
        AbortAlertAnim = ConfirmQuit.GetComponent<Animation>();
        PauseAlertAnim = transform.Find("ParentObj").GetComponent<Animation>();
    }
    void OnEnable() {
        QuitTxt.text = CALVILIO_Constants.Quit;
        BoostTxt.text = CALVILIO_Constants.BoostLableName;
        ResumeTxt.text = CALVILIO_Constants.Resume;
        QuitOkTxt.text = CALVILIO_Constants.OK;
        PauseTitle.text = CALVILIO_Constants.Paused;
        QuitCancelTxt.text = CALVILIO_Constants.Cancel;
        // Hiding the box here means reopening the pause panel never shows a confirm box left open
        // from before.
        ConfirmQuit.SetActive(false);
    }
    public void QuitOk() {
        CALVILIO_Hero.bPauseButton = false;
        CALVILIO_Hero.bStrtButton = false;
        CALVILIO_GameView.pHero.playSound(CALVILIO_Sound_Enums.ID_TapButton_1, 1, isSoundLoop:false);
        gameObject.SetActive(false);
        // Runs after the panel is hidden and both flags are cleared, then routes by game mode; a
        // mode other than chase or mission gets no screen change.
        CALVILIO_GameView.pHero.canDecrease_Life();
        if (CALVILIO_GameView.pHero.nGameMode == (int)GameType.GAME_CHASE) {
            CALVILIO_GameView.homeScreenButtonEvents();
        }
        else if (CALVILIO_GameView.pHero.nGameMode == (int)GameType.GAME_MISSION) {
            CALVILIO_GameView.setScreenMode((int)CALVILIO_GameView.SCRN_MSG.MissionScreen);
        } 
    }
    public void HS_BackBtnEvent() {
    }
    public void QuitCancel(bool sound = true) {
        if (sound) {
            CALVILIO_GameView.pHero.playSound(CALVILIO_Sound_Enums.ID_TapButton_1, 1, isSoundLoop:false);
        }
        AbortAlertAnim.Play("AlertDisappearToRight");
        // The one-second delay lets the disappear clip play before the box is hidden, and Quit
        // ignores taps while that clip runs.
        Invoke("closeQuitCancelAfterTIme", 1.0f);
    }
    private void closeQuitCancelAfterTIme() {
        ConfirmQuit.SetActive(false);
    }
    public void Quit() {
        // These guards stop repeated taps from adding the pause time to the start times more than
        // once.
        if (AbortAlertAnim.isPlaying == true) { return; }
        if (ConfirmQuit.activeInHierarchy == true) { return; }
        CALVILIO_GameView.pHero.playSound(CALVILIO_Sound_Enums.ID_TapButton_1, 1, isSoundLoop:false);
        if (CALVILIO_GameView.pHero.nGameMode == (int)GameType.GAME_MISSION) {
            CALVILIO_GameView.pHero.nLastLoadedLevel = 0;
            // Moves the start time later by the time spent paused, so elapsed play time leaves the
            // pause out: with fPauseScreenStrtTime at 100 and Time.time at 130, dMissionStrtTime
            // grows by 30.
            CALVILIO_GameView.pHero.dMissionStrtTime += Time.time - CALVILIO_Constants.fPauseScreenStrtTime;
        } 
        else {
            CALVILIO_GameView.pHero.dChaseModeStrtTime += Time.time - CALVILIO_Constants.fPauseScreenStrtTime;
        }
        // A daily challenge always leaves without asking for confirmation.
        if (CALVILIO_GameView.bDailyChallenge) {
            CALVILIO_Hero.bPauseButton = false;
            CALVILIO_Hero.bStrtButton = false;
            gameObject.SetActive(false);
            CALVILIO_GameView.homeScreenButtonEvents();
            CALVILIO_GameView.HomeScreenCanvas.SetActive(false);
            CALVILIO_GameView.setScreenMode((int)CALVILIO_GameView.SCRN_MSG.DailyChallenges);
        }
        else if ((CALVILIO_GameView.pHero.nGameMode == (int)GameType.GAME_MISSION && CALVILIO_GameView.pHero.nMissionID < 10)
            || ((Time.time - CALVILIO_GameView.pHero.dMissionStrtTime <= CALVILIO_Constants.LIFE_DECREASE_MIN_TIME )&& CALVILIO_GameView.pHero.nGameMode == (int)GameType.GAME_MISSION)) {
            // Reached in a mission whose nMissionID is below 10, or when no more than
            // LIFE_DECREASE_MIN_TIME has passed since the adjusted start; the player goes to the
            // mission screen with no confirm box.
            CALVILIO_Hero.bPauseButton =false;
            CALVILIO_Hero.bStrtButton = false;
            gameObject.SetActive(false);
            CALVILIO_GameView.setScreenMode((int)CALVILIO_GameView.SCRN_MSG.MissionScreen);
        }
         else if ((CALVILIO_GameView.pHero.nGameMode == (int)GameType.GAME_CHASE && CALVILIO_GameView.pHero.nChaseTotAttemps < 5)
             || ((Time.time - CALVILIO_GameView.pHero.dChaseModeStrtTime <= CALVILIO_Constants.LIFE_DECREASE_MIN_TIME )&& CALVILIO_GameView.pHero.nGameMode == (int)GameType.GAME_CHASE)) {
            // The chase-mode counterpart: fewer than 5 chase attempts, or a short enough run,
            // returns to the home screen directly.
            CALVILIO_Hero.bPauseButton  =false;
            CALVILIO_Hero.bStrtButton  = false;
            gameObject.SetActive(false);
            CALVILIO_GameView.homeScreenButtonEvents();
        }
        else {      
            // The start time has already been advanced, so resetting the pause timestamp keeps a
            // later Quit from counting the same seconds twice.
            CALVILIO_Constants.fPauseScreenStrtTime = Time.time;
            CALVILIO_GameView.bAbortAlert = true;
            ConfirmQuit.SetActive(true);
        }
    }
    /// <summary>
    /// Reports true once the pause panel's own animation has stopped.
    /// </summary>
    public static bool isAnimFinished() {
        if (PauseAlertAnim.isPlaying == true) {
            return false;
        }
        return true;
    }
    public void Boost() {
        gameObject.SetActive(false);
        CALVILIO_GameView.pHero.playSound(CALVILIO_Sound_Enums.ID_TapButton_1, 1, isSoundLoop:false);
        ShopScreenManager.SetCurrentTab((int)ShopScreenTab.BOOSTTAB);//to set boosts tab.
        ShopScreenManager.setScrollValInTab(299f, 0f, 0.6f, (int)ShopScreenTab.BOOSTTAB);//scrolling To boost Tab
        CALVILIO_GameView.setScreenMode(6);
        CALVILIO_GameView.nPurchaseType = 2;
        CALVILIO_GameView.pHero.post_Analytics_Screen_Button_Datas("Pause","Boost", true);
    }
    public void Resume(bool sound = true)
    {
        // Resume is ignored while the confirm box is open, so play cannot restart behind it.
        if (ConfirmQuit.activeInHierarchy == true)
        {
            return;
        }
        if (sound) {
            CALVILIO_GameView.pHero.playSound(CALVILIO_Sound_Enums.ID_TapButton_1, 1, isSoundLoop:false);
        }
        CALVILIO_GameView.ResumeButtonEvents();
    }
    void Update() {
        // Escape is handled only when the achievement alert is hidden and the pause animation has
        // stopped; it goes first to the confirm box, then to the shop, and otherwise resumes, with
        // no tap sound.
        if (Input.GetKeyUp(KeyCode.Escape)
            && !CALVILIO_GameView.AchievementAlertCanvas.activeInHierarchy
            && !PauseAlertAnim.isPlaying
            ) {
            if (ConfirmQuit.activeInHierarchy && !AbortAlertAnim.isPlaying) {
                QuitCancel(sound: false);
            }
            else if (CALVILIO_GameView.ShopScreenCanvas.activeInHierarchy) {
                CALVILIO_GameView.ShopScreenCanvas.SetActive(false);
            }
            else {
                Resume(sound:false);
            }
        }
    }
    }
