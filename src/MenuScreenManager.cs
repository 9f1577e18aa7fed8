/*
 * Drives the character-selection menu. On enable, it aims the selection camera at the centred
 * character, fills the counters and labels, and sets up the buy panel and arrow buttons. Each
 * frame, Update repeats that refresh, sends the Escape key to the topmost open panel, turns menu
 * scrolling on or off, and scrolls the About credits. Button handlers open the shop on a chosen
 * tab, leaderboards, achievements, sharing, settings, the more-games and privacy web views, or buy
 * the centred character. All of this reads and writes static fields on CALVILIO_GameView and
 * CALVILIO_Constants, and Awake must run first because it finds the child objects every other
 * method uses.
 */
using UnityEngine;
using UnityEngine.UI;

public class MenuScreenManager : MonoBehaviour {

    /// <summary>
    /// These static references are shared by every instance and are assigned in Awake. The last
    /// instance to wake owns them, and OnEnable, Update and the handlers all use them without a
    /// null check.
    /// </summary>
    static Text lifeCountObj, keyCountObj, coinCountObj;
    static GameObject LeaderBoardAnimOBJ, LeaderBoardTint;
    static CALVILIO_GameView gameViewObj;

    /// <summary>
    /// Label texts are assigned in the inspector. OnEnable and Update rewrite them from
    /// CALVILIO_Constants, so a change to those strings shows on the next frame.
    /// </summary>
    public Text ShopTxt, LeaderBoardTxt, AchievementTxt, FreeLivesTxt, ShareTxt, SettingsTxt, MoreGamesTxt, AboutTxt;

    static GameObject MenuScreen_Left, MenuScreen_Right;

    private GameObject AboutTab;
    private RectTransform AboutRect;
    /// <summary>
    /// Assigned in the inspector. Awake writes Application.version into its Text component.
    /// </summary>
    public GameObject AboutVersionTxt;
    Animation AboutAnim;

    static GameObject PrivacyWebView;

    // Use this for initialization
    void Awake() {
        // Children are found by exact name. If any of them is renamed, Find returns null and the
        // chained .gameObject or GetComponent call throws here.
        MenuScreen_Left = transform.Find("MoveLeft").gameObject;
        MenuScreen_Right = transform.Find("MoveRight").gameObject;

        Price = transform.Find("BuyBut").transform.Find("Price").GetComponent<Text>();
        Icon = transform.Find("BuyBut").transform.Find("Icon").gameObject;
        Description = transform.Find("BuyBut").transform.Find("Description").GetComponent<Text>();
        lifeCountObj = transform.Find("LifeImgBtn").GetComponentInChildren<Text>();
        keyCountObj = transform.Find("KeyImgBtn").GetComponentInChildren<Text>();
        coinCountObj = transform.Find("CoinImgBtn").GetComponentInChildren<Text>();
        LeaderBoardAnimOBJ = transform.Find("LeaderBoardBG").transform.Find("LeaderboardAnimObj").gameObject;
        LeaderBoardTint = transform.Find("LeaderBoardBG").transform.Find("LeaderBoardTint").gameObject;
        // The game view is found through the object tagged "Player". HS_CloseNoInternetAlert and
        // getScoreFromInternet are later called on this instance.
        gameViewObj = GameObject.FindGameObjectWithTag("Player").GetComponent<CALVILIO_GameView>();
        pCoinAnim = GetComponent<CALVILIO_CollectionAnim>();
        AboutTab = transform.Find("AboutTab").gameObject;
        // The About tab and the privacy web view start hidden, so OnEnable, Update and the Escape
        // handling treat them as closed until their buttons open them.
        AboutTab.SetActive(false);
        AboutRect = transform.Find("AboutTab").transform.Find("BG").transform.Find("Scroll View").transform.Find("Viewport").transform.Find("Content").GetComponent<RectTransform>();
        // Places the credits content at y = -470 so the scroll in Update starts from below the
        // view.
        AboutRect.transform.localPosition = new Vector2(AboutRect.transform.localPosition.x, -470);
        AboutAnim = AboutTab.transform.Find("BG").GetComponent<Animation>();
        AboutVersionTxt.GetComponent<Text>().text = Application.version;
        PrivacyWebView = transform.Find("PrivacyWebView").gameObject;
        PrivacyWebView.SetActive(false);
    }

    void OnEnable() {
        // The camera angle is 20 per character index plus 270, so centre_character 3 gives 3 * 20
        // + 270 = 330. HS_CharLeftBtn and HS_CharRightBtn use the same 270 and 20 figures for
        // their end stops.
        CALVILIO_GameView.HScam_cur_angle = (CALVILIO_GameView.centre_character * 20) + 270;

        // Runs only when the selection camera object exists. It switches that camera on and
        // activates every character model; the centred one gets its own index as "animate" and
        // every other gets 50.
        if (CALVILIO_GameView.heroSelection_onGUICam != null) {
            CALVILIO_GameView.heroSelection_onGUICam.SetActive(true);
            for (int i = 0; i < CALVILIO_GameView.array_size; i++) {
               CALVILIO_GameView.characters_List[i].SetActive(true);

                if (i == CALVILIO_GameView.centre_character)
                    CALVILIO_GameView.CS_hero_anim[i].SetInteger("animate", CALVILIO_GameView.centre_character);
                else
                    CALVILIO_GameView.CS_hero_anim[i].SetInteger("animate", 50);
            }
        }

        // Hides any coin-collection canvas left over from an earlier purchase.
        if (pCoinAnim != null)
            pCoinAnim.HideCanvas();
        // The canvas is bound to the selection camera only while worldCamera is still null, so
        // later enables keep whatever camera is already set.
        if (gameObject.GetComponent<Canvas>().worldCamera == null) {
            gameObject.GetComponent<Canvas>().worldCamera = CALVILIO_GameView.HS_selectionCamera;
            gameObject.GetComponent<Canvas>().planeDistance = 2.14f;
        }
        // The leaderboard popup and its tint are reset to closed each time the menu reappears.
        LeaderBoardAnimOBJ.SetActive(false);
        LeaderBoardTint.SetActive(false);
        CALVILIO_GameView.canScrollInMenuScreen = true;

        // This is the same counter and label refresh that Update repeats every frame; doing it
        // here fills them before the first frame is drawn.
        lifeCountObj.text = CALVILIO_GameView.pHero.pCalviLio_LifeCalc.getCurrentLifeCount().ToString();
        keyCountObj.text = CALVILIO_Constants.nTotKeysCount.ToString();
        coinCountObj.text = CALVILIO_Constants.nTotNoOfCoins.ToString();
        ShopTxt.text = CALVILIO_Constants.HS_Shop_Name;
        LeaderBoardTxt.text = CALVILIO_Constants.Leaderboard;
        AchievementTxt.text = CALVILIO_Constants.Achievement;
        FreeLivesTxt.text = CALVILIO_Constants.FreeLableName;
        ShareTxt.text = CALVILIO_Constants.Share;
        SettingsTxt.text = CALVILIO_Constants.Settings;
        MoreGamesTxt.text = CALVILIO_Constants.MoreGames;
        AboutTxt.text = CALVILIO_Constants.About;

        // The left arrow is hidden on index 0 and the right arrow on array_size - 1, and SetActive
        // is called only when the state differs. With array_size 1, both arrows are hidden.
        if (CALVILIO_GameView.centre_character == 0 && MenuScreen_Left.activeInHierarchy)
            MenuScreen_Left.SetActive(false);
        else if (CALVILIO_GameView.centre_character != 0 && !MenuScreen_Left.activeInHierarchy)
            MenuScreen_Left.SetActive(true);


        if (CALVILIO_GameView.centre_character == CALVILIO_GameView.array_size - 1 && MenuScreen_Right.activeInHierarchy)
            MenuScreen_Right.SetActive(false);
        else if (CALVILIO_GameView.centre_character != CALVILIO_GameView.array_size - 1 && !MenuScreen_Right.activeInHierarchy)
            MenuScreen_Right.SetActive(true);

        // Advances the credits one scroll step, using the same rule as Update.
        if (AboutTab.activeInHierarchy) {
            if (AboutRect.transform.localPosition.y > 325)
                AboutRect.transform.localPosition = new Vector2(AboutRect.transform.localPosition.x, -480);

            AboutRect.transform.localPosition = new Vector2(AboutRect.transform.localPosition.x, AboutRect.transform.localPosition.y + 0.9f);
        }

        // A character whose ready_character_idx entry is 1 shows the Ready text unless
        // bCollectAnim is set. If ready_character_idx is null, it falls to the price branch; if
        // Character_Buy_Coins is also null, neither branch runs.
        if (CALVILIO_GameView.ready_character_idx != null && pCoinAnim != null && CALVILIO_GameView.ready_character_idx[CALVILIO_GameView.centre_character] == 1 && !pCoinAnim.bCollectAnim) {
            Price.text = CALVILIO_Constants.Ready;
            // The coin icon stays visible while GetAnimStatus returns true.
            if (!pCoinAnim.GetAnimStatus())
                Icon.SetActive(false);
            // GetComponentInParent checks the object itself first, so this returns Price's own
            // RectTransform and moves the label to (0, 0.7).
            RectTransform rect = Price.GetComponentInParent<RectTransform>();
            if (rect != null)
                rect.transform.localPosition = new Vector2(0.0f, 0.7f);
        }
        else if (CALVILIO_GameView.Character_Buy_Coins != null) {
            // The price is indexed by charDisplayMapping of the centre index, while ownership uses
            // the raw index. The label moves to (7.5, 0) and the icon is shown again.
            Price.text = CALVILIO_GameView.Character_Buy_Coins[CALVILIO_GameView.charDisplayMapping(CALVILIO_GameView.centre_character)].ToString();
            Price.GetComponentInParent<RectTransform>().transform.localPosition = new Vector2(7.5f, 0.0f);
            Icon.SetActive(true);
        }
    }

    void Update() {
        lifeCountObj.text = CALVILIO_GameView.pHero.pCalviLio_LifeCalc.getCurrentLifeCount().ToString();
        keyCountObj.text = CALVILIO_Constants.nTotKeysCount.ToString();
        coinCountObj.text = CALVILIO_Constants.nTotNoOfCoins.ToString();
        ShopTxt.text = CALVILIO_Constants.HS_Shop_Name;
        LeaderBoardTxt.text = CALVILIO_Constants.Leaderboard;
        AchievementTxt.text = CALVILIO_Constants.Achievement;
        FreeLivesTxt.text = CALVILIO_Constants.FreeLableName;
        ShareTxt.text = CALVILIO_Constants.Share;
        SettingsTxt.text = CALVILIO_Constants.Settings;
        MoreGamesTxt.text = CALVILIO_Constants.MoreGames;
        AboutTxt.text = CALVILIO_Constants.About;


        // Escape does nothing while the share, settings, nickname, leaderboard or achievement
        // overlay is open. Otherwise each press closes one panel in this priority order:
        // no-internet alert, leaderboard popup, more-games, privacy view, About tab, and finally
        // the menu itself. Close handlers get false, so no tap sound plays.
        if (Input.GetKeyUp(KeyCode.Escape) && !CALVILIO_GameView.AllShareAlert.activeInHierarchy
            && !CALVILIO_GameView.SettingsCanvas.activeInHierarchy
            && !CALVILIO_GameView.EditNickNameCanvas.activeInHierarchy
            && !CALVILIO_GameView.LeaderBoardCanvasAlert.activeInHierarchy
            && !CALVILIO_GameView.AchievementAlertCanvas.activeInHierarchy) {
            if (CALVILIO_GameView.NoInternetConnectionAlert.activeInHierarchy)
                gameViewObj.HS_CloseNoInternetAlert();
            else if (LeaderBoardAnimOBJ.activeInHierarchy)
                HS_LeaderBoardClose(false);
            else if (CALVILIO_GameView.MoreGamesCanvas.activeInHierarchy)
                MoreGamesClose(false);
            else if (PrivacyWebView.activeInHierarchy)
                HS_PrivacyClose();
            else if (AboutTab.activeInHierarchy)
                HS_CloseAbout(false);
            else
                HS_Menubackbtnevent(false);
        }

        // Scrolling between characters is blocked while any listed overlay is open or the coin
        // animation runs. It is re-enabled on the first frame where none of these holds.
        if (CALVILIO_GameView.NoInternetConnectionAlert.activeInHierarchy || LeaderBoardAnimOBJ.activeInHierarchy || CALVILIO_GameView.MoreGamesCanvas.activeInHierarchy || pCoinAnim.bCollectAnim || AboutTab.activeInHierarchy || CALVILIO_GameView.SettingsCanvas.activeInHierarchy || CALVILIO_GameView.AllShareAlert.activeInHierarchy || CALVILIO_GameView.LeaderBoardCanvasAlert.activeInHierarchy)
            CALVILIO_GameView.canScrollInMenuScreen = false;
        else
            CALVILIO_GameView.canScrollInMenuScreen = true;


        // Repeats the buy-panel logic from OnEnable every frame, so a purchase or a carousel move
        // updates the label at once. This copy has no null checks on the arrays.
        if (CALVILIO_GameView.ready_character_idx[CALVILIO_GameView.centre_character] == 1 && !pCoinAnim.bCollectAnim) {
            Price.text = CALVILIO_Constants.Ready;
            if (!pCoinAnim.GetAnimStatus())
                Icon.SetActive(false);
            RectTransform rect = Price.GetComponentInParent<RectTransform>();
            if (rect != null)
                rect.transform.localPosition = new Vector2(0.0f, 0.7f);
        }
        else {
            Price.text = CALVILIO_GameView.Character_Buy_Coins[CALVILIO_GameView.charDisplayMapping(CALVILIO_GameView.centre_character)].ToString();
            Price.GetComponentInParent<RectTransform>().transform.localPosition = new Vector2(7.5f, 0.0f);
            Icon.SetActive(true);
        }

        if (CALVILIO_GameView.centre_character == 0 && MenuScreen_Left.activeInHierarchy)
            MenuScreen_Left.SetActive(false);
        else if (CALVILIO_GameView.centre_character != 0 && !MenuScreen_Left.activeInHierarchy)
            MenuScreen_Left.SetActive(true);


        if (CALVILIO_GameView.centre_character == CALVILIO_GameView.array_size - 1 && MenuScreen_Right.activeInHierarchy)
            MenuScreen_Right.SetActive(false);
        else if (CALVILIO_GameView.centre_character != CALVILIO_GameView.array_size - 1 && !MenuScreen_Right.activeInHierarchy)
            MenuScreen_Right.SetActive(true);

        // The description uses the same display-mapped index as the price.
        Description.text = CALVILIO_GameView.Character_DisplayString[CALVILIO_GameView.charDisplayMapping(CALVILIO_GameView.centre_character)];

        // The credits rise 0.9 units per frame and wrap from above 325 back to -480, so the scroll
        // speed follows the frame rate.
        if (AboutTab.activeInHierarchy) {
            if (AboutRect.transform.localPosition.y > 325)
                AboutRect.transform.localPosition = new Vector2(AboutRect.transform.localPosition.x, -480);

            AboutRect.transform.localPosition = new Vector2(AboutRect.transform.localPosition.x, AboutRect.transform.localPosition.y + 0.9f);
        }

    }


    /// <summary>
    /// Sets the store tab and its scroll values before hiding this object and showing the shop
    /// canvas. Screen mode 6 is the value every shop-opening handler here passes.
    /// </summary>
    public void HS_ShopBtn() {
        ShopScreenManager.SetCurrentTab((int)ShopScreenTab.STORETAB);
        CALVILIO_GameView.pHero.playSound(CALVILIO_Sound_Enums.ID_TapButton_1, 1.0f, false);
        ShopScreenManager.setScrollValInTab(570f, 0f, 0.6f, (int)ShopScreenTab.STORETAB);
        gameObject.SetActive(false);
        CALVILIO_GameView.setScreenMode(6);
        CALVILIO_GameView.ShopScreenCanvas.SetActive(true);
    }

    /// <summary>
    /// Opens the leaderboard choice popup with its tint; HS_LeaderBoardClose or Escape dismisses
    /// it.
    /// </summary>
    public void HS_LeaderBoard() {
        CALVILIO_GameView.pHero.playSound(CALVILIO_Sound_Enums.ID_TapButton_1, 1.0f, false);
        LeaderBoardAnimOBJ.SetActive(true);
        LeaderBoardTint.SetActive(true);
    }

    public void HS_LeaderBoardClose(bool sound = true) {
        if(sound)
            CALVILIO_GameView.pHero.playSound(CALVILIO_Sound_Enums.ID_TapButton_1, 1.0f, false);

        // The reverse animation plays first, and deactivation follows 1 second later, so the popup
        // stays active and keeps scrolling blocked while it animates out. Invoke looks the method
        // up by name, so renaming ForceCloseLeaderBoard would stop the close without a compile
        // error.
        LeaderBoardAnimOBJ.GetComponent<Animation>().Play("BobbleReverseEffect");
        Invoke("ForceCloseLeaderBoard", 1.0f);
        
    }

    private void ForceCloseLeaderBoard() {
        LeaderBoardAnimOBJ.SetActive(false);
        LeaderBoardTint.SetActive(false);
    }

    public void HS_AllShare() {
        CALVILIO_GameView.pHero.playSound(CALVILIO_Sound_Enums.ID_TapButton_1, 1.0f, false);
        CALVILIO_GameView.AllShareAlert.SetActive(true);
    }

    /// <summary>
    /// Creates the leaderboard helper on first use. If login has succeeded, it shows the board. If
    /// online, it clears bCanShowAdOnForeGround, logs in and asks to show the board in the same
    /// call. If offline, it shows the no-internet alert. Both click flags are cleared first.
    /// </summary>
    public void HS_GoogleLeaderBoard() {
        CALVILIO_GameView.pHero.playSound(CALVILIO_Sound_Enums.ID_TapButton_1, 1.0f, false);

        CALVILIO_GameView.bleaderboardHSbtnClick = false;
        CALVILIO_GameView.bLeaderBoardbtnClick = false;
        if (CALVILIO_GameView.pLeaderBoard == null)
            CALVILIO_GameView.pLeaderBoard = new CALVILIO_LeaderboardAchievements();
        if (CALVILIO_GameView.pLeaderBoard.isLogInSucess()) {
            CALVILIO_GameView.pLeaderBoard.OnShowLeaderBoard();
        }
        else if (CALVILIO_GameView.pHero.isConnectedInternet()) {
            CALVILIO_GameView.pHero.bCanShowAdOnForeGround = false;
            CALVILIO_GameView.pLeaderBoard.LeaderAchivLogin();
            CALVILIO_GameView.pLeaderBoard.OnShowLeaderBoard();
        }
        else {
            CALVILIO_GameView.HS_ShowNoInternetAlert();
        }
    }

    /// <summary>
    /// Sets the HS-screen and general click flags before requesting scores with argument 2, so the
    /// flags are already in place when getScoreFromInternet runs.
    /// </summary>
    public  void HS_FacebookLeaderBoard() {
        CALVILIO_GameView.pHero.playSound(CALVILIO_Sound_Enums.ID_TapButton_1, 1.0f, false);

        //Only in HS_screen:
        CALVILIO_GameView.bHS_FBbtnClick = true;
        CALVILIO_GameView.bleaderboardHSbtnClick = false;

        CALVILIO_GameView.bFBbtnClick = true;
        CALVILIO_GameView.bLeaderBoardbtnClick = false;

        gameViewObj.getScoreFromInternet(2);
    }

    /// <summary>
    /// Follows the same login-or-alert flow as HS_GoogleLeaderBoard, but shows achievements and
    /// leaves the click flags untouched.
    /// </summary>
    public void HS_Achievement() {
        CALVILIO_GameView.pHero.playSound(CALVILIO_Sound_Enums.ID_TapButton_1, 1.0f, false);
        if (CALVILIO_GameView.pLeaderBoard == null)
            CALVILIO_GameView.pLeaderBoard = new CALVILIO_LeaderboardAchievements();
        if (CALVILIO_GameView.pLeaderBoard.isLogInSucess()) {
            CALVILIO_GameView.pLeaderBoard.OnShowAchievements();
        }
        else if (CALVILIO_GameView.pHero.isConnectedInternet()) {
            CALVILIO_GameView.pHero.bCanShowAdOnForeGround = false;
            CALVILIO_GameView.pLeaderBoard.LeaderAchivLogin();
            CALVILIO_GameView.pLeaderBoard.OnShowAchievements();
        }
        else {
            CALVILIO_GameView.HS_ShowNoInternetAlert();
        }
    }

    /// <summary>
    /// Opens the shop on the free tab and posts an analytics event. setFreeTabLanguageSwitching is
    /// called only after the shop canvas is active.
    /// </summary>
    public void HS_FreeLives() {
        CALVILIO_GameView.pHero.playSound(CALVILIO_Sound_Enums.ID_TapButton_1, 1.0f, false);
        ShopScreenManager.SetCurrentTab((int)ShopScreenTab.FREETAB);
        ShopScreenManager.setScrollValInTab(30f, 0f, 0.6f, (int)ShopScreenTab.FREETAB);
        CALVILIO_GameView.setScreenMode(6);
        gameObject.SetActive(false);
        CALVILIO_GameView.ShopScreenCanvas.SetActive(true);
        CALVILIO_GameView.pHero.post_Analytics_Screen_Button_Datas("HomeScreen", "FreeLives", true);
        CALVILIO_GameView.setFreeTabLanguageSwitching();
    }

    /// <summary>
    /// When online, it sets bHS_moregames, appends the installed-apps list from
    /// androidInstalledApps to the page address, starts the load through Coroutiner and shows the
    /// canvas. When offline, it shows the alert. The analytics event is posted in both cases.
    /// </summary>
    public void HS_MoreGames() {
        CALVILIO_GameView.pHero.playSound(CALVILIO_Sound_Enums.ID_TapButton_1, 1.0f, false);

        if (CALVILIO_GameView.pHero.isConnectedInternet()) {
            CALVILIO_GameView.bHS_moregames = true;
            string url = "https://www.meldedor.example/mobileads/moregames/an/an_moregames_v2.php?src=streetchaser&insts="
            + CALVILIO_GameView.pMoregame.androidInstalledApps();
            Coroutiner.StartCoroutine(CALVILIO_GameView.pMoregame.LoadUrl(url));
            CALVILIO_GameView.MoreGamesCanvas.SetActive(true);
        }
        else {
            CALVILIO_GameView.HS_ShowNoInternetAlert();
        }

        CALVILIO_GameView.pHero.post_Analytics_Screen_Button_Datas("HomeScreen", "MoreGames", true);
    }

    /// <summary>
    /// Reverses HS_MoreGames: closes the web view, clears bHS_moregames and hides the canvas.
    /// </summary>
    public void MoreGamesClose(bool sound = true) {
        if(sound)
            CALVILIO_GameView.pHero.playSound(CALVILIO_Sound_Enums.ID_TapButton_1, 1.0f, false);
        CALVILIO_GameView.pMoregame.OnClose();
        CALVILIO_GameView.bHS_moregames = false;
        CALVILIO_GameView.MoreGamesCanvas.SetActive(false);
    }

    /// <summary>
    /// Returns to the home screen. The carousel snaps back to selected_character, the angle is
    /// recomputed from playing_character, and playing_character is saved and committed. The hero
    /// model is swapped only if it differs from nHeroIndex, and this menu is hidden last.
    /// </summary>
    public void HS_Menubackbtnevent(bool sound = true) {
        if(sound)
            CALVILIO_GameView.pHero.playSound(CALVILIO_Sound_Enums.ID_TapButton_1, 1.0f, false);

        CALVILIO_GameView.bleaderboardHSbtnClick = false;

        CALVILIO_GameView.centre_character = CALVILIO_GameView.selected_character;
        CALVILIO_GameView.HScam_cur_angle = (CALVILIO_GameView.playing_character * CALVILIO_GameView.ang_btwn_Characters) + CALVILIO_GameView.HScam_start_angle;

        CALVILIO_Preference.getInstance()._Set(CALVILIO_Constants.playerPref_hero_menu, CALVILIO_GameView.playing_character);
        CALVILIO_Preference.getInstance()._SaveAll();
        CALVILIO_GameView.setScreenMode((int)CALVILIO_GameView.SCRN_MSG.HomeScreen);

        if (CALVILIO_GameView.pHero.nHeroIndex != CALVILIO_GameView.playing_character)
            CALVILIO_GameView.pHero.changeCharacter(CALVILIO_GameView.playing_character);

        CALVILIO_GameView.HomeScreenCanvas.SetActive(true);
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Starts a move one ang_btwn_Characters step to the left, unless the angle is already 270,
    /// which is index 0's angle. It only records the source and destination angles and the start
    /// time, and raises mov_btn.
    /// </summary>
    public void HS_CharLeftBtn() {
        if (CALVILIO_GameView.HScam_cur_angle != 270f) {
            CALVILIO_GameView.pHero.playSound(CALVILIO_Sound_Enums.ID_TapButton_1, 1.0f, false);

            CALVILIO_GameView.btn_SourceAngle = CALVILIO_GameView.HScam_cur_angle;
            CALVILIO_GameView.btn_DestinationAngle = CALVILIO_GameView.HScam_cur_angle - CALVILIO_GameView.ang_btwn_Characters;
            CALVILIO_GameView.mov_btn = true;
            CALVILIO_GameView.HScam_move_tym = 0;
            CALVILIO_GameView.HSbtn_start_tym = Time.time;
        }
    }

    /// <summary>
    /// Right-hand counterpart of HS_CharLeftBtn. The stop is the last index's angle; for example,
    /// array_size 5 gives 4 * 20 + 270 = 350.
    /// </summary>
    public void HS_CharRightBtn() {
        if (CALVILIO_GameView.HScam_cur_angle != ((CALVILIO_GameView.array_size - 1) * 20) + 270) {
            CALVILIO_GameView.pHero.playSound(CALVILIO_Sound_Enums.ID_TapButton_1, 1.0f, false);
            CALVILIO_GameView.btn_SourceAngle = CALVILIO_GameView.HScam_cur_angle;
            CALVILIO_GameView.btn_DestinationAngle = CALVILIO_GameView.HScam_cur_angle + CALVILIO_GameView.ang_btwn_Characters;
            CALVILIO_GameView.mov_btn = true;
            CALVILIO_GameView.HScam_move_tym = 0;
            CALVILIO_GameView.HSbtn_start_tym = Time.time;
        }
    }

    /// <summary>
    /// The life, key and coin buttons differ only in the second scroll value and the analytics
    /// label. Unlike HS_ShopBtn, they hide MenuScreenCanvas rather than this object.
    /// </summary>
    public void HS_LifeAdd() {
        CALVILIO_GameView.pHero.playSound(CALVILIO_Sound_Enums.ID_TapButton_1, 1.0f, false);
        ShopScreenManager.setScrollValInTab(570f, 502.1296f, 0.6f, (int)ShopScreenTab.STORETAB);
        ShopScreenManager.SetCurrentTab((int)ShopScreenTab.STORETAB);
        CALVILIO_GameView.setScreenMode(6);
        CALVILIO_GameView.MenuScreenCanvas.SetActive(false);
        CALVILIO_GameView.ShopScreenCanvas.SetActive(true);
        CALVILIO_GameView.pHero.post_Analytics_Screen_Button_Datas("HomeScreen", "AddLife", true);
    }

    public void HS_KeyAdd() {
        CALVILIO_GameView.pHero.playSound(CALVILIO_Sound_Enums.ID_TapButton_1, 1.0f, false);
        ShopScreenManager.setScrollValInTab(570f, 322.5917f, 0.6f, (int)ShopScreenTab.STORETAB);
        ShopScreenManager.SetCurrentTab((int)ShopScreenTab.STORETAB);
        CALVILIO_GameView.setScreenMode(6);
        CALVILIO_GameView.MenuScreenCanvas.SetActive(false);
        CALVILIO_GameView.ShopScreenCanvas.SetActive(true);
        CALVILIO_GameView.pHero.post_Analytics_Screen_Button_Datas("HomeScreen", "AddKey", true);
    }

    public void HS_CoinAdd() {
        CALVILIO_GameView.pHero.playSound(CALVILIO_Sound_Enums.ID_TapButton_1, 1.0f, false);
        ShopScreenManager.setScrollValInTab(570f, 0f, 0.6f, (int)ShopScreenTab.STORETAB);
        ShopScreenManager.SetCurrentTab((int)ShopScreenTab.STORETAB);
        CALVILIO_GameView.setScreenMode(6);
        CALVILIO_GameView.MenuScreenCanvas.SetActive(false);
        CALVILIO_GameView.ShopScreenCanvas.SetActive(true);
        CALVILIO_GameView.pHero.post_Analytics_Screen_Button_Datas("HomeScreen", "AddCoin", true);
    }

    /// <summary>
    /// Opens the About tab. When bTestingTeamPurpose is set, it also adds 1,000,000 coins, 100 keys
    /// and 100 lives, and sets the coin and key totals in preferences without calling _SaveAll
    /// here.
    /// </summary>
    public void HS_About() {
        CALVILIO_GameView.pHero.playSound(CALVILIO_Sound_Enums.ID_TapButton_1, 1.0f, false);
        AboutTab.SetActive(true);

		if (CALVILIO_GameView.pHero.bTestingTeamPurpose) {
			CALVILIO_Constants.nTotNoOfCoins += 1000000;
			CALVILIO_Preference.getInstance()._Set(CALVILIO_Constants.playerPref_TotCoins, CALVILIO_Constants.nTotNoOfCoins);
			CALVILIO_Constants.nTotKeysCount += 100;
			CALVILIO_Preference.getInstance()._Set(CALVILIO_Constants.playerPref_TotKeyCount, CALVILIO_Constants.nTotKeysCount);
			CALVILIO_GameView.pHero.pCalviLio_LifeCalc.forceAddLifeCount(100);
		}
    }

    /// <summary>
    /// Plays the exit animation and hides the tab 1.1 seconds later through Invoke by name, so
    /// HS_AboutClose must keep that name.
    /// </summary>
    public void HS_CloseAbout(bool sound = true) {
        if(sound)
            CALVILIO_GameView.pHero.playSound(CALVILIO_Sound_Enums.ID_TapButton_1, 1.0f, false);

        AboutAnim.Play("AlertDisappearToBottom");
        Invoke("HS_AboutClose", 1.1f);
    }

    public void HS_AboutClose() {
        AboutTab.SetActive(false);
    }

    /// <summary>
    /// There are three outcomes for the centred character. If owned, it returns home with it. If
    /// unowned and affordable, it marks it owned, deducts the mapped price (500 coins and price 300
    /// leaves 200) and starts the coin animation. Otherwise, when the entry is 0, it opens store
    /// tab 0.
    /// </summary>
    public void HS_BuyCharacter() {
        if (CALVILIO_GameView.ready_character_idx[CALVILIO_GameView.centre_character] == 1)
            HS_Menubackbtnevent(true);
        else if (CALVILIO_GameView.Character_Buy_Coins[CALVILIO_GameView.charDisplayMapping(CALVILIO_GameView.centre_character)] <= CALVILIO_Constants.nTotNoOfCoins
            && CALVILIO_GameView.ready_character_idx[CALVILIO_GameView.centre_character] != 1) {
            CALVILIO_GameView.pHero.playSound(CALVILIO_Sound_Enums.ID_TapButton_1, 1.0f, false);
            CALVILIO_GameView.ready_character_idx[CALVILIO_GameView.centre_character] = 1;
            CALVILIO_Constants.nTotNoOfCoins -= CALVILIO_GameView.Character_Buy_Coins[CALVILIO_GameView.charDisplayMapping(CALVILIO_GameView.centre_character)];
            CALVILIO_GameView.pHero.post_Analytics_CharacterPurchase(CALVILIO_GameView.centre_character);

            Sprite Coin_img = CALVILIO_GameView.pHero.Coin_Img;
            Vector3 pIcon_origScale = new Vector3(0.5f, 0.5f, 0.5f);
            Vector3 pIcon_Increasing_scale = new Vector3(0.6f, 0.6f, 0.6f);
            Vector3 pIcon_Final_scale = new Vector3(0.7f, 0.7f, 0.7f);

            // Starts the coin-collection animation on this canvas. While pCoinAnim.bCollectAnim is
            // true, Update keeps the price shown and scrolling blocked.
            pCoinAnim.SetCanvas_CollectionAnimData_WorldSpace(
                gameObject,
                Vector2.zero,
                Vector2.zero,
                new Vector2(-24.9f, 87.2f),
                new Vector2(0.6793202f, 0.9585833f),
                new Vector2(0.3455583f, 0.8f),
                new Vector2(0.5f, 0.5f),
                pIcon_origScale,
                pIcon_Increasing_scale,
                pIcon_Final_scale,
                1.0f, 0.2f, Coin_img,
                35.0f, 35.0f, 10);
        }
        else if (CALVILIO_GameView.ready_character_idx[CALVILIO_GameView.centre_character] == 0) {
            // Opens shop tab 0 with nPurchaseType set to 0, after setting the scroll values and
            // screen mode as the other shop buttons do.
            CALVILIO_GameView.pHero.playSound(CALVILIO_Sound_Enums.ID_TapButton_1, 1.0f, false);
            ShopScreenManager.setScrollValInTab(570f, 0f, 0.6f, 0);
            ShopScreenManager.SetCurrentTab(0);
            CALVILIO_GameView.setScreenMode(6);
            CALVILIO_GameView.nPurchaseType = 0;
            CALVILIO_GameView.MenuScreenCanvas.SetActive(false);
            CALVILIO_GameView.ShopScreenCanvas.SetActive(true);
        }

        // Ownership is saved in every branch, including the one that went home. Each flag goes to
        // its display-mapped slot of a fixed 13-slot array and is joined with "~". Unmapped slots
        // stay null and add nothing, so array_size 2 with identity mapping and flags [1, 0] gives
        // "1~0" followed by eleven more "~".
        string[] temp_name = new string[13];

        for (int i = 0; i < CALVILIO_GameView.array_size; i++) {
            int nIdx = CALVILIO_GameView.charDisplayMapping(i);
            temp_name[nIdx] = CALVILIO_GameView.ready_character_idx[i].ToString();
        }

        string buf_str = string.Empty;

        for (int i = 0; i < temp_name.Length; i++) {
            if (i == 0)
                buf_str += temp_name[i];
            else
                buf_str += ("~" + temp_name[i]);
        }

        // Writes the ownership string and the coin total, then commits both with _SaveAll.
        CALVILIO_Preference.getInstance()._Set(CALVILIO_Constants.playerPref_hero_purchase, buf_str);
        CALVILIO_Preference.getInstance()._Set(CALVILIO_Constants.playerPref_TotCoins, CALVILIO_Constants.nTotNoOfCoins);
        CALVILIO_Preference.getInstance()._SaveAll();
    }

    /// <summary>
    /// Buy-panel references; they are static and assigned in Awake, even though they are declared
    /// down here.
    /// </summary>
    static Text Description, Price;
    static GameObject Icon;

    /// <summary>
    /// Found on this object in Awake and read by the buy-panel, scrolling and purchase logic.
    /// </summary>
    static CALVILIO_CollectionAnim pCoinAnim;

    public void HS_SettingsBtn() {
        CALVILIO_GameView.pHero.playSound(CALVILIO_Sound_Enums.ID_TapButton_1, 1.0f, false);
        CALVILIO_GameView.SettingsCanvas.SetActive(true);
    }

    /// <summary>
    /// Requests scores with argument 2 and shows the leaderboard alert in the same call.
    /// </summary>
    public void HS_FBLeaderboardBtn() {
        CALVILIO_GameView.pHero.playSound(CALVILIO_Sound_Enums.ID_TapButton_1, 1.0f, false);
        gameViewObj.getScoreFromInternet(2);
        CALVILIO_GameView.LeaderBoardCanvasAlert.SetActive(true);
    }

    /// <summary>
    /// When online, it shows the privacy view and loads the policy page through the same loader as
    /// more-games; when offline, it shows the alert.
    /// </summary>
    public void HS_PrivacyPolicy() {
        CALVILIO_GameView.pHero.playSound(CALVILIO_Sound_Enums.ID_TapButton_1, 1.0f, false);
        if (CALVILIO_GameView.pHero.isConnectedInternet()) {
            PrivacyWebView.SetActive(true);
            Coroutiner.StartCoroutine(CALVILIO_GameView.pMoregame.LoadUrl("https://meldedor.example/fb/app_privacy_policy_noscores.html"));
        }
        else {
            CALVILIO_GameView.HS_ShowNoInternetAlert();
        }
    }

    /// <summary>
    /// Always plays the tap sound, even when Escape closes the view, because it takes no sound flag
    /// like the other close handlers do.
    /// </summary>
    public void HS_PrivacyClose() {
        CALVILIO_GameView.pHero.playSound(CALVILIO_Sound_Enums.ID_TapButton_1, 1.0f, false);
        CALVILIO_GameView.pMoregame.OnClose();
        PrivacyWebView.SetActive(false);
    }
}
