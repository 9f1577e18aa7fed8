/*
 * Runs a leaderboard popup for two game modes, Chase and Mission, each with a World and a Friends
 * view. Awake finds the popup's child objects by hierarchy path and stores them in static fields,
 * and OnEnable relabels the popup and resets it to Chase Friends. Each frame, Update reads the
 * Chase or Mission display state kept in CALVILIO_GameView and shows loading, no-internet or
 * connection-failed text with a retry button, or fills up to five rows from the shared score
 * lists. The button handlers switch views by toggling sub-panels and four b* flags, and the two
 * Assigning* methods read those flags to pick a list. The fill methods choose between two five-row
 * layouts, colour the player's own row yellow and show a Facebook login or invite prompt when
 * needed. Retry and connect hand the fetching and login work to CALVILIO_GameView and its Facebook
 * wrapper.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Facebook.Unity;


/// <summary>
/// Attach to the popup root, whose children must be named as in Awake. Nearly all state is static,
/// so a second instance's Awake would overwrite every reference that the first instance uses.
/// </summary>
public class LeaderBoardAlert : MonoBehaviour {

    /// <summary>
    /// Only one of MissionSet and ChaseSet is active at a time. The mode handlers and OnEnable
    /// switch them together with bMission and bChase.
    /// </summary>
    public static GameObject MissionSet; //Main Parent Object Of Mission UI
    public static GameObject ChaseSet;   //Main Parent Object Of Chase UI

    public static GameObject Msn_World;   //Sub Parent Object Of World Mission UI 
    public static GameObject Msn_Friends; //Sub Parent Object Of Fb Friends Mission Ui 

    public static GameObject Chs_World;   //Sub Parent object 0of World Chase Ui
    public static GameObject Chs_Friends; //Sub Parent object Of Fb Friend Chase 

    /// <summary>
    /// These are two alternative five-row layouts. WD* and WDTab point into TabWithOutDots, and D*
    /// and DTab point into TabWithDots. The fill methods activate one layout and deactivate the
    /// other on every row they draw.
    /// </summary>
    public static GameObject TabWithOutDots;
    public static GameObject TabWithDots;

    /// <summary>
    /// LoginWithFB serves two uses. It is the "log in" prompt when Facebook login has not
    /// succeeded, and the "invite" prompt when a friends list has fewer than five entries. FBText,
    /// FB_ButText and HeartIMG are its parts.
    /// </summary>
    private static GameObject LoginWithFB;
    private static GameObject HeartIMG;
    private static Text FBText;
    private static Text FB_ButText;
    private static Text HeartLifeCountText;

    /// <summary>
    /// All eight arrays have length 5, are allocated in Awake and are indexed by row. Index i maps
    /// to child "Tab"+i and its "Rank"+i, "ProfPic"+i, "Name"+i and "Score"+i objects.
    /// </summary>
    public static Text[] WDRank;
    public static Text[] WDName;
    public static Text[] WDScore;
    public static Image[] WDPic;
    public static Text[] DRank;
    public static Text[] DName;
    public static Text[] DScore;
    public static Image[] DPic;
    public static GameObject Dots;

    public static GameObject[] DTab;
    public static GameObject[] WDTab;

    //Mission Bool Datas
    public static bool bMission;

    //Chase Bool Datas
    public static bool bChase;

    //Mission SubParent Objects
    public static bool bMissionFriends;
    /// <summary>
    /// Each button handler, and both Awake and OnEnable, leaves exactly one of these four flags
    /// true. The Assigning* methods use that flag to pick which list to draw.
    /// </summary>
    public static bool bMissionWorld;

    //Chase SubParent Objects
    public static bool bChaseFriends;
    public static bool bChaseWorld;

    /// <summary>
    /// RetryBtn is shown only while the active display state is no-internet or connection-failed,
    /// from the shared block at the end of each Update branch.
    /// </summary>
    public static GameObject RetryBtn;
    public static Text RetryTxt;
    public static Text LoadingTxt;
    /// <summary>
    /// Awake overwrites loadingTxtRect from LoadingTxt, so any value assigned in the Inspector is
    /// replaced.
    /// </summary>
    public RectTransform loadingTxtRect;

    /// <summary>
    /// Found by the "Player" tag in Awake. If no object has that tag, or it has no
    /// CALVILIO_GameView, Awake throws before the rest of the panel is wired up.
    /// </summary>
    public static CALVILIO_GameView pgameView;

    /// <summary>
    /// Each Assigning* call resets its flag to false. The flag becomes true when the friends list
    /// has fewer than five entries, which switches on the invite prompt.
    /// </summary>
    private bool bDrawInvite_Chase;
    private bool bDrawInvite_Mission;

    public static Text HeadingTxt;
    /// <summary>
    /// currentTab stores a LeaderBoardTab value from the last tab button. OnEnable does not reset
    /// it, although OnEnable does reset the visible tab.
    /// </summary>
    static int currentTab;

    /// <summary>
    /// Every Find and GetComponent here must succeed. A missing child name yields null, the
    /// following .gameObject or GetComponent call throws, and every field after that point stays
    /// unassigned.
    /// </summary>
    void Awake()
    {
        pgameView = GameObject.FindGameObjectWithTag("Player").GetComponent<CALVILIO_GameView>();

        // Find searches only the direct children of this transform, so "MissionSetUp" and
        // "ChaseSetUp" must sit directly under the popup root.
        MissionSet = this.transform.Find("MissionSetUp").gameObject;
        ChaseSet = this.transform.Find("ChaseSetUp").gameObject;

        Msn_World = MissionSet.transform.Find("MissionWorldSetUp").gameObject;
        Msn_Friends = MissionSet.transform.Find("MissionFbSetUp").gameObject;

        Chs_World = ChaseSet.transform.Find("ChaseWorldSetUp").gameObject;
        Chs_Friends = ChaseSet.transform.Find("ChaseFbSetUp").gameObject;

        //Checking Mission IN-Active Condition
        Msn_World.SetActive(false);
        // The starting view is Chase with its Friends sub-panel. The flags set below match it, so
        // Update first draws the Chase Friends list.
        Msn_Friends.SetActive(false);

        //Checking Chase IN-Active Condition
        Chs_World.SetActive(false);
        Chs_Friends.SetActive(true);

        MissionSet.SetActive(false);
        ChaseSet.SetActive(true);

        bMission = false;
        bChase = true;

        bMissionFriends = false;
        bMissionWorld = false;

        bChaseFriends = true;
        bChaseWorld = false;

        // The fixed size of 5 matches the i < 5 loops in the fill methods. Adding rows means
        // changing both the sizes and those loops.
        WDTab = new GameObject[5];
        DTab = new GameObject[5];

        WDRank = new Text[5];
        WDScore = new Text[5];
        WDName = new Text[5];
        WDPic = new Image[5];

        DRank = new Text[5];
        DScore = new Text[5];
        DName = new Text[5];
        DPic = new Image[5];

        TabWithOutDots = this.transform.Find("TabsWithOutDot").gameObject;
        TabWithDots = this.transform.Find("TabsWithDot").gameObject;

        // Worked example: for i = 2, the loop finds "Tab2" under each layout, then "Rank2",
        // "ProfPic2", "Name2" and "Score2" inside it.
        for (int i = 0; i < 5; i++)
        {
            WDTab[i] = TabWithOutDots.transform.Find("Tab" + i).gameObject;

            WDRank[i] = WDTab[i].transform.Find("Rank" + i).GetComponent<Text>();
            WDPic[i] = WDTab[i].transform.Find("ProfPic" + i).GetComponent<Image>();
            WDName[i] = WDTab[i].transform.Find("Name" + i).GetComponent<Text>();
            WDScore[i] = WDTab[i].transform.Find("Score" + i).GetComponent<Text>();

            DTab[i] = TabWithDots.transform.Find("Tab" + i).gameObject;

            DRank[i] = DTab[i].transform.Find("Rank" + i).GetComponent<Text>();
            DPic[i] = DTab[i].transform.Find("ProfPic" + i).GetComponent<Image>();
            DName[i] = DTab[i].transform.Find("Name" + i).GetComponent<Text>();
            DScore[i] = DTab[i].transform.Find("Score" + i).GetComponent<Text>();
        }

        // Both layouts stay hidden until a fill method runs in the data-ready state and activates
        // one of them.
        TabWithDots.SetActive(false);
        TabWithOutDots.SetActive(false);

        RetryBtn = transform.Find("RetryBtn").gameObject;
        RetryTxt = RetryBtn.transform.Find("RetryTxt").GetComponent<Text>();
        LoadingTxt = transform.Find("ConnectionFailedTxt").GetComponent<Text>();
        // loadingTxtRect is the same RectTransform that Update positions every frame.
        loadingTxtRect = LoadingTxt.GetComponent<RectTransform>();
        // The retry button and status text stay hidden until Update chooses what to show from the
        // display state.
        RetryBtn.SetActive(false);
        LoadingTxt.enabled = false;

        // currentTab starts on Chase Friends, matching the sub-panel activated above.
        currentTab = (int)LeaderBoardTab.CHASE_FRIENDS;

        LoginWithFB     = this.transform.Find("LoginWithFB").gameObject;
        // HeartIMG lives under ConnectBtn inside LoginWithFB. Every path that shows LoginWithFB
        // deactivates HeartIMG.
        HeartIMG        = LoginWithFB.transform.Find("ConnectBtn").transform.Find("HeartIMG").gameObject;
        // FBText is the Text component on LoginWithFB itself. It holds the "log in to continue"
        // message and is disabled when LoginWithFB shows the invite form.
        FBText          = LoginWithFB.GetComponent<Text>();
        FB_ButText      = LoginWithFB.transform.Find("ConnectBtn").transform.Find("Text").GetComponent<Text>();
        // GetComponentInChildren also checks HeartIMG itself, so this Text is hidden whenever
        // HeartIMG is deactivated.
        HeartLifeCountText = HeartIMG.GetComponentInChildren<Text>();
        HeadingTxt = this.transform.Find("LBTitle").GetComponent<Text>();
    }

    /// <summary>
    /// Labels are reapplied from CALVILIO_Constants every time the panel opens, so text changes in
    /// the constants take effect without the scene being rebuilt.
    /// </summary>
    void OnEnable()
    {
        // Each label is looked up again by path on every enable, using the same child names Awake
        // relies on. A renamed child throws here as well as in Awake.
        HeadingTxt.text = CALVILIO_Constants.Leaderboard;
        this.transform.Find("ChaseSetUp").transform.Find("Chs_MissionBtn")  .GetComponentInChildren<Text>().text = CALVILIO_Constants.HomeScreen_MissionLableName;
        this.transform.Find("ChaseSetUp").transform.Find("Chase")           .GetComponentInChildren<Text>().text = CALVILIO_Constants.HomeScreen_ChaseLableName;

        this.transform.Find("ChaseSetUp").transform.Find("ChaseWorldSetUp").transform.Find("Chs_WWorld")    .GetComponent<Text>().text = CALVILIO_Constants.World;
        this.transform.Find("ChaseSetUp").transform.Find("ChaseWorldSetUp").transform.Find("Chs_WFaceBook") .GetComponent<Text>().text = CALVILIO_Constants.Friends;
                                                                                                            
        this.transform.Find("ChaseSetUp").transform.Find("ChaseFbSetUp").transform.Find("Chs_FWorld")       .GetComponent<Text>().text = CALVILIO_Constants.World;
        this.transform.Find("ChaseSetUp").transform.Find("ChaseFbSetUp").transform.Find("Chs_FFriends")     .GetComponent<Text>().text = CALVILIO_Constants.Friends;
                                                                                                            
        this.transform.Find("MissionSetUp").transform.Find("Msn_ChaseBtn")      .GetComponentInChildren<Text>().text = CALVILIO_Constants.HomeScreen_ChaseLableName;
        this.transform.Find("MissionSetUp").transform.Find("Missions")          .GetComponentInChildren<Text>().text = CALVILIO_Constants.HomeScreen_MissionLableName;

        this.transform.Find("MissionSetUp").transform.Find("MissionWorldSetUp").transform.Find("Msn_WWorld")    .GetComponent<Text>().text = CALVILIO_Constants.World;
        this.transform.Find("MissionSetUp").transform.Find("MissionWorldSetUp").transform.Find("Msn_WFriends")  .GetComponent<Text>().text = CALVILIO_Constants.Friends;

        this.transform.Find("MissionSetUp").transform.Find("MissionFbSetUp").transform.Find("Msn_FWorld")     .GetComponent<Text>().text = CALVILIO_Constants.World;
        this.transform.Find("MissionSetUp").transform.Find("MissionFbSetUp").transform.Find("Msn_FFriends")   .GetComponent<Text>().text = CALVILIO_Constants.Friends;

        // Reopening the popup always returns it to Chase Friends with both layouts hidden. Awake
        // performs the same reset, and in Unity Awake runs before the first OnEnable, so the first
        // opening applies the reset twice.
        MissionSet.SetActive(false);
        ChaseSet.SetActive(true);

        //Checking Mission IN-Active Condition
        Msn_World.SetActive(false);
        Msn_Friends.SetActive(false);

        //Checking Chase IN-Active Condition
        Chs_World.SetActive(false);
        Chs_Friends.SetActive(true);

        bMission = false;
        bChase = true;

        bChaseFriends = true;
        bChaseWorld = false;

        bMissionFriends = false;
        bMissionWorld = false;

        TabWithDots.SetActive(false);
        TabWithOutDots.SetActive(false);
    }

    // Update is called once per frame
    void Update ()
    {
        // This sets the status text's position every frame before the state checks. Every state
        // branch except data-ready then sets loadingTxtRect, which is the same component, so (0,
        // 100) is kept only in the data-ready state or an unknown state.
        LoadingTxt.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 100);

        // While the achievement canvas is open, Escape is ignored. Otherwise, if the no-internet
        // alert is up, Escape closes it; if not, Escape closes the leaderboard without the tap
        // sound.
        if (Input.GetKeyUp(KeyCode.Escape) && !CALVILIO_GameView.AchievementAlertCanvas.activeInHierarchy)
        {
            if (CALVILIO_GameView.NoInternetConnectionAlert.activeInHierarchy)
            {
                pgameView.HS_CloseNoInternetAlert();
            }
            else
            {
                LeaderBoardCloseBtn(false);
            }
        }

        // The display states, as shown by the texts they set: 0 = loading, 1 = no internet, 2 =
        // data ready, 3 = connection failed. Chase and Mission each keep their own state in
        // CALVILIO_GameView.
        if (bChase)
        {
            // Only the Chase state is read while bChase is true. Mission's state is used only when
            // bChase is false, so Chase takes priority if both flags were ever true.
            if(CALVILIO_GameView.nLeaderBoard_Chase_DispState == (int)LEADERBOARD_STATES.LB_NO_INTERNET)
            {
                loadingTxtRect.anchoredPosition = new Vector2(0, 47.5f);
                LoginWithFB.SetActive(false);
                LoadingTxt.text = CALVILIO_Constants.NoInternet;
                LoadingTxt.enabled = true;
            }
            else if (CALVILIO_GameView.nLeaderBoard_Chase_DispState == (int)LEADERBOARD_STATES.LB_CONNECTION_FAILED)
            {
                loadingTxtRect.anchoredPosition = new Vector2(0, 47.5f);
                LoginWithFB.SetActive(false);
                LoadingTxt.text = CALVILIO_Constants.ConnectionFailed;
                LoadingTxt.enabled = true;
            }
            else if (CALVILIO_GameView.nLeaderBoard_Chase_DispState == (int)LEADERBOARD_STATES.LB_NOT_DISPLAYED)
            {
                loadingTxtRect.anchoredPosition = new Vector2(0, 0);
                LoginWithFB.SetActive(false);
                LoadingTxt.text = CALVILIO_Constants.Loading;
                LoadingTxt.enabled = true;
                RetryBtn.SetActive(false);

                // Timeout example: with fLoadingStrtTime = 10 and fLoadingTotTime = 15, the state
                // becomes connection-failed on the first frame where Time.time passes 25. The
                // shared block below shows Retry in that same frame, and the "connection failed"
                // text appears on the next frame.
                if (Time.time - CALVILIO_GameView.fLoadingStrtTime > CALVILIO_GameView.fLoadingTotTime)
                {
                    CALVILIO_GameView.nLeaderBoard_Chase_DispState = (int)LEADERBOARD_STATES.LB_CONNECTION_FAILED;
                }
            }
            else if(CALVILIO_GameView.nLeaderBoard_Chase_DispState == (int)LEADERBOARD_STATES.LB_DATA_READY)
            {
                // Data is ready, so the prompt, the retry button and the status text are hidden
                // before the rows are drawn.
                LoginWithFB.SetActive(false);
                RetryBtn.SetActive(false);

                LoadingTxt.enabled = false;
                // Called every frame while the state stays 2, so rows and colours are rebuilt each
                // frame from the current lists; a row's sprite is made anew only when its picture changes.
                AssigningChaseDatas();
            }

            // This block runs after the chain above for both failure states. Its position and
            // Retry settings are the final ones for the frame.
            if (CALVILIO_GameView.nLeaderBoard_Chase_DispState == (int)LEADERBOARD_STATES.LB_NO_INTERNET || CALVILIO_GameView.nLeaderBoard_Chase_DispState == (int)LEADERBOARD_STATES.LB_CONNECTION_FAILED)
            {
                loadingTxtRect.anchoredPosition = new Vector2(0, 47.5f);
                LoginWithFB.SetActive(false);
                RetryBtn.SetActive(true);
                RetryTxt.text = CALVILIO_Constants.Retry;
                LoadingTxt.enabled = true;
            }
        }
        else if (bMission)
        {
            // The Mission branch repeats the Chase branch with Mission's own state. In the
            // no-internet case, the (0, 0) position set here is replaced with (0, 47.5) by the
            // shared block at the end of this branch in the same frame.
            if (CALVILIO_GameView.nLeaderBoard_Mission_DispState == (int)LEADERBOARD_STATES.LB_NO_INTERNET)
            {
                loadingTxtRect.anchoredPosition = new Vector2(0, 0);
                LoginWithFB.SetActive(false);
                LoadingTxt.text = CALVILIO_Constants.NoInternet;
                LoadingTxt.enabled = true;
            }
            else if (CALVILIO_GameView.nLeaderBoard_Mission_DispState == (int)LEADERBOARD_STATES.LB_CONNECTION_FAILED)
            {
                loadingTxtRect.anchoredPosition = new Vector2(0, 47.5f);
                LoginWithFB.SetActive(false);
                LoadingTxt.text = CALVILIO_Constants.ConnectionFailed;
                LoadingTxt.enabled = true;
            }
            else if (CALVILIO_GameView.nLeaderBoard_Mission_DispState == (int)LEADERBOARD_STATES.LB_NOT_DISPLAYED)
            {
                loadingTxtRect.anchoredPosition = new Vector2(0, 0);
                LoginWithFB.SetActive(false);
                LoadingTxt.text = CALVILIO_Constants.Loading;
                LoadingTxt.enabled = true;
                RetryBtn.SetActive(false);

                // Chase and Mission share one start time and one timeout from CALVILIO_GameView,
                // but each branch changes only its own display state.
                if (Time.time - CALVILIO_GameView.fLoadingStrtTime > CALVILIO_GameView.fLoadingTotTime)
                {
                    CALVILIO_GameView.nLeaderBoard_Mission_DispState = (int)LEADERBOARD_STATES.LB_CONNECTION_FAILED;
                }
            }
            else if (CALVILIO_GameView.nLeaderBoard_Mission_DispState == (int)LEADERBOARD_STATES.LB_DATA_READY)
            {
                LoginWithFB.SetActive(false);
                RetryBtn.SetActive(false);

                LoadingTxt.enabled = false;
                AssigningMissionDatas();
            }

            // For either Mission failure state, this block shows Retry and puts the status text at
            // (0, 47.5).
            if (CALVILIO_GameView.nLeaderBoard_Mission_DispState == (int)LEADERBOARD_STATES.LB_NO_INTERNET || CALVILIO_GameView.nLeaderBoard_Mission_DispState == (int)LEADERBOARD_STATES.LB_CONNECTION_FAILED)
            {
                loadingTxtRect.anchoredPosition = new Vector2(0, 47.5f);
                LoginWithFB.SetActive(false);
                RetryBtn.SetActive(true);
                RetryTxt.text = CALVILIO_Constants.Retry;
                LoadingTxt.enabled = true;
            }
        }
    }

    /// <summary>
    /// The handler switches the panels and flags back to Chase Friends and fetches nothing. The
    /// next Update renders from the existing Chase display state.
    /// </summary>
    public void ChaseBtn()
    {
        CALVILIO_GameView.pHero.playSound(CALVILIO_Sound_Enums.ID_TapButton_1);
        currentTab = (int)LeaderBoardTab.CHASE_FRIENDS;
        MissionSet.SetActive(false);
        ChaseSet.SetActive(true);

        //Checking Mission IN-Active Condition
        Msn_World.SetActive(false);
        Msn_Friends.SetActive(false);

        //Checking Chase IN-Active Condition
        Chs_World.SetActive(false);
        Chs_Friends.SetActive(true);

        bMission = false;
        bChase = true;

        bChaseFriends = true;
        bChaseWorld = false;

        bMissionFriends = false;
        bMissionWorld = false;

        TabWithDots.SetActive(false);
        TabWithOutDots.SetActive(false);
        LoginWithFB.SetActive(false);
    }

    /// <summary>
    /// Mission opens on its World sub-panel, while Chase opens on Friends. The flags match, with
    /// bMissionWorld the only one true.
    /// </summary>
    public void MissionBtn()
    {
        CALVILIO_GameView.pHero.playSound(CALVILIO_Sound_Enums.ID_TapButton_1);
        currentTab = (int)LeaderBoardTab.MISSION_FRIENDS;

        bMission = true;
        bChase = false;

        MissionSet.SetActive(true);
        ChaseSet.SetActive(false);

        //Checking Mission IN-Active Condition
        Msn_World.SetActive(true);
        Msn_Friends.SetActive(false);

        //Checking Chase IN-Active Condition
        Chs_World.SetActive(false);
        Chs_Friends.SetActive(false);

        bChaseFriends = false;
        bChaseWorld = false;

        bMissionFriends = false;
        bMissionWorld = true;

        LoginWithFB.SetActive(false);
        TabWithDots.SetActive(false);
        TabWithOutDots.SetActive(false);
    }

    /// <summary>
    /// This handler also sets CALVILIO_GameView.nGameoverScrollType, which is shared outside this
    /// popup. The Mission sub-tab handlers leave that value unchanged.
    /// </summary>
    public void ChsWorld()
    {
        CALVILIO_GameView.pHero.playSound(CALVILIO_Sound_Enums.ID_TapButton_1);
        currentTab = (int)LeaderBoardTab.CHASE_WORLD;
        Chs_World.SetActive(true);
        Chs_Friends.SetActive(false);

        // The value set here stays in effect until ChsFriends or other code changes it.
        CALVILIO_GameView.nGameoverScrollType = (int)GameoverScrollType.TOPCASE_List;

        // Both layouts are hidden so that rows from the previous list do not stay visible until
        // the next fill activates a layout.
        TabWithDots.SetActive(false);
        TabWithOutDots.SetActive(false);

        bChaseFriends   = false;
        bChaseWorld     = true;

        bMissionFriends = false;
        bMissionWorld   = false;

        LoginWithFB.SetActive(false);
    }

    /// <summary>
    /// This mirrors ChsWorld with the Friends sub-panel, flag and scroll type.
    /// </summary>
    public void ChsFriends()
    {
        CALVILIO_GameView.pHero.playSound(CALVILIO_Sound_Enums.ID_TapButton_1);
        currentTab = (int)LeaderBoardTab.CHASE_FRIENDS;
        Chs_World.SetActive(false);
        Chs_Friends.SetActive(true);

        CALVILIO_GameView.nGameoverScrollType = (int)GameoverScrollType.FRIENDS_List;

        TabWithDots.SetActive(false);
        TabWithOutDots.SetActive(false);

        bChaseFriends   = true;
        bChaseWorld     = false;

        bMissionFriends = false;
        bMissionWorld   = false;

        LoginWithFB.SetActive(false);
    }

    /// <summary>
    /// This handler changes only the Mission sub-panels and flags. It does not check bMission and
    /// does not touch nGameoverScrollType.
    /// </summary>
    public void MsnWorld()
    {
        CALVILIO_GameView.pHero.playSound(CALVILIO_Sound_Enums.ID_TapButton_1);
        currentTab = (int)LeaderBoardTab.MISSION_WORLD;
        Msn_World.SetActive(true);
        Msn_Friends.SetActive(false);
        TabWithDots.SetActive(false);
        TabWithOutDots.SetActive(false);

        bMissionWorld = true;
        bMissionFriends = false;

        bChaseFriends = false;
        bChaseWorld = false;

        LoginWithFB.SetActive(false);
    }

    /// <summary>
    /// This mirrors MsnWorld but selects the Facebook friends Mission list.
    /// </summary>
    public void MsnFriends()
    {
        CALVILIO_GameView.pHero.playSound(CALVILIO_Sound_Enums.ID_TapButton_1);
        currentTab = (int)LeaderBoardTab.MISSION_FRIENDS;
        Msn_World.SetActive(false);
        Msn_Friends.SetActive(true);
        TabWithDots.SetActive(false);
        TabWithOutDots.SetActive(false);

        bMissionWorld = false;
        bMissionFriends = true;

        bChaseFriends = false;
        bChaseWorld = false;

        LoginWithFB.SetActive(false);
    }

    /// <summary>
    /// The default of true plays the tap sound for the on-screen button. Update passes false when
    /// Escape is pressed.
    /// </summary>
    public void LeaderBoardCloseBtn(bool sound = true)   //Close
    {
        if (sound)
        {
            CALVILIO_GameView.pHero.playSound(CALVILIO_Sound_Enums.ID_TapButton_1);
        }
        // The method hides the canvas referenced by CALVILIO_GameView rather than this object
        // directly.
        CALVILIO_GameView.LeaderBoardCanvasAlert.SetActive(false);
    }

    /// <summary>
    /// Retry refreshes the Facebook friend list if needed, then asks CALVILIO_GameView to fetch
    /// scores. The fetch mode comes from the current screen: 2 fetches both lists, 1 fetches Chase
    /// only and 0 fetches Mission only.
    /// </summary>
    public void RetryButton()
    {
        CALVILIO_GameView.pHero.playSound(CALVILIO_Sound_Enums.ID_TapButton_1);

        pgameView.refreshFBListIfneeded();
        // This method never changes the display states itself, so the popup keeps showing the
        // failure text until other code changes them.
        int nenable = 0;
        if (CALVILIO_GameView.nScreenMode == (int)CALVILIO_GameView.SCRN_MSG.HomeScreen || CALVILIO_GameView.nScreenMode == (int)CALVILIO_GameView.SCRN_MSG.GameResult)
        {
            nenable = 2; //to get both missions and chase datas
        }
        else if (CALVILIO_GameView.nScreenMode == (int)CALVILIO_GameView.SCRN_MSG.Leaderboard)
        {
            nenable = 1; //to get only chases datas
        }
        else if (CALVILIO_GameView.nScreenMode == (int)CALVILIO_GameView.SCRN_MSG.GameInProgress)
        {
            // Example: with nScreenMode set to GameInProgress and nGameMode set to GAME_CHASE,
            // nenable is 0. Any other game mode during play gives 1.
            if (CALVILIO_GameView.pHero.nGameMode == (int)GameType.GAME_CHASE)
            {
                nenable = 0; //to get only missions datas
            }
            else
            {
                nenable = 1; //to get only chases datas
            }
        }
        else
        {
            // Screen modes not listed above fall back to fetching both lists.
            nenable = 2; //to get both missions and chase datas //default
        }
        pgameView.getScoreFromInternet(nenable);
    }

    /// <summary>
    /// This method fills rows from pCALVILIO_ScrollData_GameOver_Fb when bChaseFriends is set, or
    /// from pCALVILIO_ScrollData_GameOver_Topchase when bChaseWorld is set. Update calls it every
    /// frame in the data-ready state.
    /// </summary>
    public void AssigningChaseDatas()
    {
        // LoggedId stays null unless Facebook login succeeded. The friends branch only uses it
        // after that same check.
        string LoggedId = null;

        if (CALVILIO_GameView.pFacebook.isFBLoginSucess())
        {
            LoggedId = CALVILIO_GameView.pFacebook.getMEUserID();
        }

        //Assigning Friends Infos
        bDrawInvite_Chase = false;

        // When neither Chase sub-flag is set, the method draws nothing.
        if (bChaseFriends)
        {
            Debug.Log("1");

            if (CALVILIO_GameView.pFacebook.isFBLoginSucess())
            {

                Debug.Log("2");

                LoginWithFB.SetActive(false);

                // The check looks at the player's rank anywhere in the list, not only in the first
                // five entries.
                bool bcheckTopFive = false;//checking top five score if you are user then dont show toptab show bottom tab
                if (CALVILIO_GameView.pFacebook.Chase_Friends != null && CALVILIO_GameView.pFacebook.Chase_Friends.ContainsKey(LoggedId))
                {
                    // Example: if the player's entry has Rank "7", int.Parse gives 7, which is
                    // greater than 5, so bcheckTopFive becomes true and the TabWithDots rows are
                    // used. A Rank string that is not an integer makes int.Parse throw
                    // FormatException.
                    for (int i = 0; i < CALVILIO_GameView.pCALVILIO_ScrollData_GameOver_Fb.Count; i++)
                    {
                        if (CALVILIO_GameView.pCALVILIO_ScrollData_GameOver_Fb.ElementAt(i).Id.Equals(LoggedId) && int.Parse(CALVILIO_GameView.pCALVILIO_ScrollData_GameOver_Fb.ElementAt(i).Rank) > 5)
                        {
                            bcheckTopFive = true;
                        }
                    }
                }

                //to get only top five players from the list
                for (int i = 0; i < 5; i++)
                {
                    if (i < CALVILIO_GameView.pCALVILIO_ScrollData_GameOver_Fb.Count)
                    {
                        if (CALVILIO_GameView.pCALVILIO_ScrollData_GameOver_Fb.ElementAt(i).Id.Equals(LoggedId))
                        {
                            // Assigning Name through ElementAt changes the object held in the
                            // shared list. The player's name stays replaced with
                            // CALVILIO_Constants.Me for every later reader of that list.
                            CALVILIO_GameView.pCALVILIO_ScrollData_GameOver_Fb.ElementAt(i).Name = CALVILIO_Constants.Me;

                            // Both layouts' Text objects are coloured so that whichever layout is
                            // active is correct. The white branch is needed because a row slot
                            // that was yellow for an earlier list would otherwise stay yellow.
                            DRank[i].color = Color.yellow;
                            WDRank[i].color = Color.yellow;
                            DName[i].color = Color.yellow;
                            WDName[i].color = Color.yellow;
                            DScore[i].color = Color.yellow;
                            WDScore[i].color = Color.yellow;
                        }
                        else
                        {
                            DRank[i].color = Color.white;
                            WDRank[i].color = Color.white;
                            DName[i].color = Color.white;
                            WDName[i].color = Color.white;
                            DScore[i].color = Color.white;
                            WDScore[i].color = Color.white;
                        }

                        // Both layouts are toggled on every row, but the result depends only on
                        // bcheckTopFive, so every row in one call goes to the same layout.
                        if (bcheckTopFive)  // if logged in users rank is more that 5 then drawing logged in users
                        {
                            TabWithOutDots.SetActive(false);
                            TabWithDots.SetActive(true);
                            DTab[i].SetActive(true);

                            DPic[i].enabled = true;
                            // Unlike the World branch, this call has no null check on pTexture
                            // before it is passed on.
                            CALVILIO_GameView.setProfileSprite(DPic[i], CALVILIO_GameView.pCALVILIO_ScrollData_GameOver_Fb.ElementAt(i).pTexture);
                            // Appending string.Empty turns Rank into a string before ToString, so
                            // the text matches the stored rank as it is.
                            DRank[i].text = (CALVILIO_GameView.pCALVILIO_ScrollData_GameOver_Fb.ElementAt(i).Rank + string.Empty).ToString();

                            if (CALVILIO_GameView.pCALVILIO_ScrollData_GameOver_Fb.ElementAt(i).Name != null)
                            {
                                DName[i].text = (CALVILIO_GameView.pCALVILIO_ScrollData_GameOver_Fb.ElementAt(i).Name).ToString();
                            }
                            else
                            {
                                // This is the fallback when the entry has no name. Example: row i
                                // = 0 shows "Player_1".
                                DName[i].text = ("Player_" + (i + 1)).ToString();
                            }


                            DScore[i].text = (CALVILIO_GameView.pCALVILIO_ScrollData_GameOver_Fb.ElementAt(i).Score).ToString();
                        }
                        else //if logged in users are not in top five drawing datas in diffrent ui 
                        {
                            TabWithOutDots.SetActive(true);
                            TabWithDots.SetActive(false);
                            WDTab[i].SetActive(true);

                            WDPic[i].enabled = true;
                            CALVILIO_GameView.setProfileSprite(WDPic[i], CALVILIO_GameView.pCALVILIO_ScrollData_GameOver_Fb.ElementAt(i).pTexture);
                            WDRank[i].text = (CALVILIO_GameView.pCALVILIO_ScrollData_GameOver_Fb.ElementAt(i).Rank + string.Empty).ToString();

                            if (CALVILIO_GameView.pCALVILIO_ScrollData_GameOver_Fb.ElementAt(i).Name != null)
                            {
                                WDName[i].text = (CALVILIO_GameView.pCALVILIO_ScrollData_GameOver_Fb.ElementAt(i).Name).ToString();
                            }
                            else
                            {
                                WDName[i].text = ("Player_" + (i + 1)).ToString();
                            }


                            WDScore[i].text = (CALVILIO_GameView.pCALVILIO_ScrollData_GameOver_Fb.ElementAt(i).Score).ToString();
                        }
                    }
                    else
                    {
                        bDrawInvite_Chase = true;
                    }
                }

                // bDrawInvite_Chase can only be true when Count is at most 4. That keeps the
                // WDTab[Count] index below in range; for example, a Count of 0 uses WDTab[0].
                if (bDrawInvite_Chase)
                {
                    // Rows up to Count stay active in the chosen layout and the rest are hidden.
                    // Example: with a Count of 2, rows 0 and 1 show and rows 2 to 4 are hidden.
                    for (int i = 0; i < 5; i++)
                    {
                        if (bcheckTopFive)
                        {
                            if (i < CALVILIO_GameView.pCALVILIO_ScrollData_GameOver_Fb.Count)
                            {
                                DTab[i].SetActive(true);
                            }
                            else
                            {
                                DTab[i].SetActive(false);
                            }
                        }
                        else
                        {
                            if (i < CALVILIO_GameView.pCALVILIO_ScrollData_GameOver_Fb.Count)
                            {
                                WDTab[i].SetActive(true);
                            }
                            else
                            {
                                WDTab[i].SetActive(false);
                            }
                        }
                    }

                    // The prompt is placed 17 world units below the WDTab row at index Count,
                    // which is the first empty slot. It uses WDTab positions even when the
                    // TabWithDots layout is showing. Example: a Count of 4 places it under
                    // WDTab[4].
                    if (CALVILIO_GameView.pCALVILIO_ScrollData_GameOver_Fb.Count > 3)
                    {
                        LoginWithFB.transform.position = new Vector3(WDTab[CALVILIO_GameView.pCALVILIO_ScrollData_GameOver_Fb.Count].transform.position.x, (WDTab[CALVILIO_GameView.pCALVILIO_ScrollData_GameOver_Fb.Count].transform.position.y) - 17f, WDTab[CALVILIO_GameView.pCALVILIO_ScrollData_GameOver_Fb.Count].transform.position.z);
                    }
                    else
                    {
                        LoginWithFB.transform.position = new Vector3(WDTab[CALVILIO_GameView.pCALVILIO_ScrollData_GameOver_Fb.Count].transform.position.x, (WDTab[CALVILIO_GameView.pCALVILIO_ScrollData_GameOver_Fb.Count].transform.position.y) - 17f, WDTab[CALVILIO_GameView.pCALVILIO_ScrollData_GameOver_Fb.Count].transform.position.z);
                    }
                    // In invite form the login message is hidden and the button reads Invite. The
                    // "+2" is written into HeartIMG's text, but HeartIMG is deactivated below, so
                    // it is not shown.
                    FBText.enabled = false;
                    FB_ButText.text = CALVILIO_Constants.Invite;
                    HeartLifeCountText.text = "+2";

                    LoginWithFB.SetActive(true);
                    HeartIMG.SetActive(false);
                }
            }
            else //if fb login failed drawing LoginFbIcon,txt,btn
            {
                // Without Facebook login, only the prompt is shown, at local position (0, -50).
                // The rows are not touched, so both layouts stay as the last tab handler left
                // them, which is hidden.
                FBText.text = CALVILIO_Constants.LoginFBContinue;
                FB_ButText.text = CALVILIO_Constants.FbConnect;
                FBText.enabled = true;
                LoginWithFB.transform.localPosition = new Vector3(0, -50, 0);
                LoginWithFB.SetActive(true);
                HeartIMG.SetActive(false);
            }
        }
        else if (bChaseWorld)
        {
            // The World list is drawn only when it exists. A null list leaves the display
            // unchanged, with no prompt and no message.
            if (CALVILIO_GameView.pCALVILIO_ScrollData_GameOver_Topchase != null)
            {
                string CheckID = null;

                if (CALVILIO_GameView.pFacebook.isFBLoginSucess())
                {
                    CheckID = LoggedId;
                }
                else
                {
                    // When the player is not logged in to Facebook, the device ID is used for
                    // matching, so a player without Facebook can still have their own row
                    // highlighted.
                    CheckID = CALVILIO_GameView.strDeviceID;
                }

                // No invite prompt is shown for World lists. When Count is below 5, rows at index
                // Count and above keep whatever active state they already had.
                for (int i = 0; i < 5; i++)
                {
                    if (i < CALVILIO_GameView.pCALVILIO_ScrollData_GameOver_Topchase.Count)
                    {
                        if (CALVILIO_GameView.pCALVILIO_ScrollData_GameOver_Topchase.ElementAt(i).Id.Equals(CheckID))
                        {
                            CALVILIO_GameView.pCALVILIO_ScrollData_GameOver_Topchase.ElementAt(i).Name = CALVILIO_Constants.Me;

                            DRank[i].color = Color.yellow;
                            WDRank[i].color = Color.yellow;
                            DName[i].color = Color.yellow;
                            WDName[i].color = Color.yellow;
                            DScore[i].color = Color.yellow;
                            WDScore[i].color = Color.yellow;
                        }
                        else
                        {
                            DRank[i].color = Color.white;
                            WDRank[i].color = Color.white;
                            DName[i].color = Color.white;
                            WDName[i].color = Color.white;
                            DScore[i].color = Color.white;
                            WDScore[i].color = Color.white;
                        }

                        // Here the layout comes from the Facebook wrapper's bGlobalTop5inChase
                        // flag, not from a rank scan as in the Friends branch.
                        if (!CALVILIO_GameView.pFacebook.bGlobalTop5inChase)  //Drawing Top5 in correct Tab if false draw top5 with Tab2(without your naem Displaying) else draw Top5 with Tab1
                        {
                            TabWithDots.SetActive(true);
                            TabWithOutDots.SetActive(false);
                            DTab[i].SetActive(true);

		
											// Profile pictures appear only when the player is
											// logged in to Facebook. Otherwise the image component
											// is disabled for that row.
											if (CALVILIO_GameView.pFacebook.isFBLoginSucess()){
                            DPic[i].enabled = true;
			                					// A null texture leaves whatever sprite the slot
			                					// already had.
			                					if(CALVILIO_GameView.pCALVILIO_ScrollData_GameOver_Topchase.ElementAt(i).pTexture != null){
													CALVILIO_GameView.setProfileSprite(DPic[i], CALVILIO_GameView.pCALVILIO_ScrollData_GameOver_Topchase.ElementAt(i).pTexture);
												}
											}else{
												DPic[i].enabled = false;
											}


                            DRank[i].text = (CALVILIO_GameView.pCALVILIO_ScrollData_GameOver_Topchase.ElementAt(i).Rank + string.Empty).ToString();

                            if (CALVILIO_GameView.pCALVILIO_ScrollData_GameOver_Topchase.ElementAt(i).Name != null)
                            {
                                DName[i].text = (CALVILIO_GameView.pCALVILIO_ScrollData_GameOver_Topchase.ElementAt(i).Name).ToString();
                            }
                            else
                            {
                                DName[i].text = ("Player_" + (i + 1)).ToString();
                            }


                            DScore[i].text = (CALVILIO_GameView.pCALVILIO_ScrollData_GameOver_Topchase.ElementAt(i).Score).ToString();
                        }
                        else
                        {
                            TabWithDots.SetActive(false);
                            TabWithOutDots.SetActive(true);
                            WDTab[i].SetActive(true);

											if (CALVILIO_GameView.pFacebook.isFBLoginSucess()){
                            WDPic[i].enabled = true;
                                                if(CALVILIO_GameView.pCALVILIO_ScrollData_GameOver_Topchase.ElementAt(i).pTexture != null){
													CALVILIO_GameView.setProfileSprite(WDPic[i], CALVILIO_GameView.pCALVILIO_ScrollData_GameOver_Topchase.ElementAt(i).pTexture);
												}
											}else{
												 WDPic[i].enabled = false;
											}


                            // The same row data is written to the TabWithOutDots layout when
                            // bGlobalTop5inChase is true.
                            WDRank[i].text = (CALVILIO_GameView.pCALVILIO_ScrollData_GameOver_Topchase.ElementAt(i).Rank + string.Empty).ToString();

                            if (CALVILIO_GameView.pCALVILIO_ScrollData_GameOver_Topchase.ElementAt(i).Name != null)
                            {
                                WDName[i].text = (CALVILIO_GameView.pCALVILIO_ScrollData_GameOver_Topchase.ElementAt(i).Name).ToString();
                            }
                            else
                            {
                                WDName[i].text = ("Player_" + (i + 1)).ToString();
                            }


                            WDScore[i].text = (CALVILIO_GameView.pCALVILIO_ScrollData_GameOver_Topchase.ElementAt(i).Score).ToString();
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// This method does the same work as AssigningChaseDatas for Mission, reading
    /// pCALVILIO_ScrollData_MC_FbFriends or pCALVILIO_ScrollData_MC_FbGlobal, with a few
    /// differences. The friends list is checked for null, the invite prompt uses WDTab[3] once
    /// Count exceeds 3, and the logged-out branch does not move LoginWithFB.
    /// </summary>
    public void AssigningMissionDatas()
    {
        string LoggedId = null;

        if (CALVILIO_GameView.pFacebook.isFBLoginSucess())
        {
            LoggedId = CALVILIO_GameView.pFacebook.getMEUserID();
        }

        //Assigning Friends Infos
        bDrawInvite_Mission = false;

        // When neither Mission sub-flag is set, nothing is drawn. MissionBtn sets bMissionWorld,
        // so the World branch is drawn first.
        if (bMissionFriends)
        {
            if (CALVILIO_GameView.pFacebook.isFBLoginSucess())
            {
                // A null friends list shows nothing and no invite prompt, even when the player is
                // logged in.
                if (CALVILIO_GameView.pCALVILIO_ScrollData_MC_FbFriends != null)
                {
                    bool bCheckTopFive = false;
                    if (CALVILIO_GameView.pFacebook.Mission_Friends != null && CALVILIO_GameView.pFacebook.Mission_Friends.ContainsKey(LoggedId))
                    {
                        for (int i = 0; i < CALVILIO_GameView.pCALVILIO_ScrollData_MC_FbFriends.Count; i++)
                        {
                            // This applies the same rank-above-5 test as Chase. A player ranked 6
                            // or lower moves the rows into TabWithDots, and a Rank string that is
                            // not an integer throws at int.Parse.
                            if (CALVILIO_GameView.pCALVILIO_ScrollData_MC_FbFriends.ElementAt(i).Id.Equals(LoggedId) && int.Parse(CALVILIO_GameView.pCALVILIO_ScrollData_MC_FbFriends.ElementAt(i).Rank) > 5)
                            {
                                bCheckTopFive = true;
                            }
                        }
                    }

                    //to get only top five players from the list
                    for (int i = 0; i < 5; i++)
                    {
                        if (i < CALVILIO_GameView.pCALVILIO_ScrollData_MC_FbFriends.Count)
                        {
                            // Matching uses the Facebook user ID only. In this branch the player
                            // is always logged in.
                            if (CALVILIO_GameView.pCALVILIO_ScrollData_MC_FbFriends.ElementAt(i).Id.Equals(LoggedId))
                            {
                                CALVILIO_GameView.pCALVILIO_ScrollData_MC_FbFriends.ElementAt(i).Name = CALVILIO_Constants.Me;

                                DRank[i].color = Color.yellow;
                                WDRank[i].color = Color.yellow;
                                DName[i].color = Color.yellow;
                                WDName[i].color = Color.yellow;
                                DScore[i].color = Color.yellow;
                                WDScore[i].color = Color.yellow;
                            }
                            else
                            {
                                DRank[i].color = Color.white;
                                WDRank[i].color = Color.white;
                                DName[i].color = Color.white;
                                WDName[i].color = Color.white;
                                DScore[i].color = Color.white;
                                WDScore[i].color = Color.white;
                            }

                            if (bCheckTopFive) //if logged in users rank is more that 5 then drawing logged in users
                            {
                                TabWithDots.SetActive(true);
                                TabWithOutDots.SetActive(false);
                                DTab[i].SetActive(true);

                                DPic[i].enabled = true;
                                CALVILIO_GameView.setProfileSprite(DPic[i], CALVILIO_GameView.pCALVILIO_ScrollData_MC_FbFriends.ElementAt(i).pTexture);
                                // Rank is shown through ToString alone, without the string.Empty
                                // append used by Chase. The text is the same.
                                DRank[i].text = (CALVILIO_GameView.pCALVILIO_ScrollData_MC_FbFriends.ElementAt(i).Rank).ToString();

                                if (CALVILIO_GameView.pCALVILIO_ScrollData_MC_FbFriends.ElementAt(i).Name != null)
                                {
                                    DName[i].text = (CALVILIO_GameView.pCALVILIO_ScrollData_MC_FbFriends.ElementAt(i).Name).ToString();
                                }
                                else
                                {
                                    // This is the fallback for a missing name. Example: row i = 4
                                    // shows "Player_5".
                                    DName[i].text = "Player_" + (i + 1).ToString();
                                }

                                DScore[i].text = (CALVILIO_GameView.pCALVILIO_ScrollData_MC_FbFriends.ElementAt(i).Score).ToString();
                            }
                            else  //if logged users are not in top five drawing datas in diff ui
                            {
                                TabWithDots.SetActive(false);
                                TabWithOutDots.SetActive(true);
                                WDTab[i].SetActive(true);

                                WDPic[i].enabled = true;
                                CALVILIO_GameView.setProfileSprite(WDPic[i], CALVILIO_GameView.pCALVILIO_ScrollData_MC_FbFriends.ElementAt(i).pTexture);
                                WDRank[i].text = (CALVILIO_GameView.pCALVILIO_ScrollData_MC_FbFriends.ElementAt(i).Rank).ToString();

                                if (CALVILIO_GameView.pCALVILIO_ScrollData_MC_FbFriends.ElementAt(i).Name != null)
                                {
                                    WDName[i].text = (CALVILIO_GameView.pCALVILIO_ScrollData_MC_FbFriends.ElementAt(i).Name).ToString();
                                }
                                else
                                {
                                    WDName[i].text = "Player_" + (i + 1).ToString();
                                }

                                WDScore[i].text = (CALVILIO_GameView.pCALVILIO_ScrollData_MC_FbFriends.ElementAt(i).Score).ToString();
                            }
                        }
                        else
                        {
                            // The flag is set once for each index beyond Count. Example: a Count
                            // of 2 sets it on i = 2, 3 and 4.
                            bDrawInvite_Mission = true;
                        }
                    }
                    // Hiding and showing rows follows the same Count-based pattern as Chase,
                    // within whichever layout bCheckTopFive picked.
                    if (bDrawInvite_Mission)
                    {
                        for (int i = 0; i < 5; i++)
                        {
                            if (bCheckTopFive)
                            {
                                if (i < CALVILIO_GameView.pCALVILIO_ScrollData_MC_FbFriends.Count)
                                {
                                    DTab[i].SetActive(true);
                                }
                                else
                                {
                                    DTab[i].SetActive(false);
                                }
                            }
                            else
                            {
                                if (i < CALVILIO_GameView.pCALVILIO_ScrollData_MC_FbFriends.Count)
                                {
                                    WDTab[i].SetActive(true);
                                }
                                else
                                {
                                    WDTab[i].SetActive(false);
                                }
                            }
                        }

                        // Count is at most 4 here. A Count of 4 anchors the prompt under WDTab[3],
                        // and a smaller Count anchors it under WDTab[Count]; for example, 2 gives
                        // WDTab[2].
                        if (CALVILIO_GameView.pCALVILIO_ScrollData_MC_FbFriends.Count > 3)
                        {
                            LoginWithFB.transform.position = new Vector3(WDTab[3].transform.position.x, (WDTab[3].transform.position.y) - 17f, WDTab[3].transform.position.z);
                        }
                        else
                        {
                            LoginWithFB.transform.position = new Vector3(WDTab[CALVILIO_GameView.pCALVILIO_ScrollData_MC_FbFriends.Count].transform.position.x, (WDTab[CALVILIO_GameView.pCALVILIO_ScrollData_MC_FbFriends.Count].transform.position.y) - 17f, WDTab[CALVILIO_GameView.pCALVILIO_ScrollData_MC_FbFriends.Count].transform.position.z);
                        }
                        // HeartLifeCountText is not changed here, unlike Chase. Hiding HeartIMG
                        // hides it either way.
                        FBText.enabled = false;
                        FB_ButText.text = CALVILIO_Constants.Invite;
                        LoginWithFB.SetActive(true);
                        HeartIMG.SetActive(false);
                    }
                }
            }
            else //if fb login failed drawing LoginFbIcon,txt,btn
            {
                // LoginWithFB keeps whatever position it last had, because this branch never sets
                // it. After a Chase logged-out frame that is local (0, -50).
                FBText.text = CALVILIO_Constants.LoginFBContinue;
                FBText.enabled = true;
                FB_ButText.text = CALVILIO_Constants.FbConnect;
                LoginWithFB.SetActive(true);
                HeartIMG.SetActive(false);
            }
        }
        else if (bMissionWorld)
        {
            // This is the Mission counterpart of the Chase World branch. The layout comes from
            // bGlobalTop5inMission, and matching falls back to the device ID.
            if (CALVILIO_GameView.pCALVILIO_ScrollData_MC_FbGlobal != null)
            {
                string CheckID = null;
                if (CALVILIO_GameView.pFacebook.isFBLoginSucess())
                {
                    CheckID = LoggedId;
                }
                else
                {
                    // strDeviceID is compared with each entry's Id, so World entries for players
                    // without Facebook must store the device ID.
                    CheckID = CALVILIO_GameView.strDeviceID;
                }

                // Rows at index Count and above are not changed, as in the Chase World branch.
                for (int i = 0; i < 5; i++)
                {
                    if (i < CALVILIO_GameView.pCALVILIO_ScrollData_MC_FbGlobal.Count)
                    {
                        if (CALVILIO_GameView.pCALVILIO_ScrollData_MC_FbGlobal.ElementAt(i).Id.Equals(CheckID))
                        {
                            CALVILIO_GameView.pCALVILIO_ScrollData_MC_FbGlobal.ElementAt(i).Name = CALVILIO_Constants.Me;

                            DRank[i].color = Color.yellow;
                            WDRank[i].color = Color.yellow;
                            DName[i].color = Color.yellow;
                            WDName[i].color = Color.yellow;
                            DScore[i].color = Color.yellow;
                            WDScore[i].color = Color.yellow;
                        }
                        else
                        {
                            DRank[i].color = Color.white;
                            WDRank[i].color = Color.white;
                            DName[i].color = Color.white;
                            WDName[i].color = Color.white;
                            DScore[i].color = Color.white;
                            WDScore[i].color = Color.white;
                        }

                        // When bGlobalTop5inMission is false, the rows go to TabWithDots. When it
                        // is true, they go to TabWithOutDots.
                        if (!CALVILIO_GameView.pFacebook.bGlobalTop5inMission) //Drawing Top5 in correct Tab if false draw top5 with Tab2(without your naem Displaying) else draw Top5 with Tab1
                        {
                            TabWithDots.SetActive(true);
                            TabWithOutDots.SetActive(false);
                            DTab[i].SetActive(true);

                                // As on the Chase world rows, a null texture keeps whatever
                                // sprite the slot already had instead of throwing.
                                if (CALVILIO_GameView.pFacebook.isFBLoginSucess()){
                            DPic[i].enabled = true;
                                                    if(CALVILIO_GameView.pCALVILIO_ScrollData_MC_FbGlobal.ElementAt(i).pTexture != null){
                                                        CALVILIO_GameView.setProfileSprite(DPic[i], CALVILIO_GameView.pCALVILIO_ScrollData_MC_FbGlobal.ElementAt(i).pTexture);
                                                    }
												}else{
                                                    DPic[i].enabled = false;
												}

                            DRank[i].text = (CALVILIO_GameView.pCALVILIO_ScrollData_MC_FbGlobal.ElementAt(i).Rank).ToString();

                            if (CALVILIO_GameView.pCALVILIO_ScrollData_MC_FbGlobal.ElementAt(i).Name != null)
                            {
                                DName[i].text = (CALVILIO_GameView.pCALVILIO_ScrollData_MC_FbGlobal.ElementAt(i).Name).ToString();
                            }
                            else
                            {
                                DName[i].text = "Player_" + (i + 1).ToString();
                            }

                            DScore[i].text = (CALVILIO_GameView.pCALVILIO_ScrollData_MC_FbGlobal.ElementAt(i).Score).ToString();
                        }
                        else
                        {
                            TabWithDots.SetActive(false);
                            TabWithOutDots.SetActive(true);
                            WDTab[i].SetActive(true);

                                // Pictures are handled the same way in the TabWithOutDots layout:
                                // enabled only when logged in, with a null texture skipped.
                                if (CALVILIO_GameView.pFacebook.isFBLoginSucess()){
                                    WDPic[i].enabled = true;
                                if(CALVILIO_GameView.pCALVILIO_ScrollData_MC_FbGlobal.ElementAt(i).pTexture != null){
                                    CALVILIO_GameView.setProfileSprite(WDPic[i], CALVILIO_GameView.pCALVILIO_ScrollData_MC_FbGlobal.ElementAt(i).pTexture);
                                }
                            	}else{
								    WDPic[i].enabled = false;
								}

                            WDRank[i].text = (CALVILIO_GameView.pCALVILIO_ScrollData_MC_FbGlobal.ElementAt(i).Rank).ToString();

                            if (CALVILIO_GameView.pCALVILIO_ScrollData_MC_FbGlobal.ElementAt(i).Name != null)
                            {
                                WDName[i].text = (CALVILIO_GameView.pCALVILIO_ScrollData_MC_FbGlobal.ElementAt(i).Name).ToString();
                            }
                            else
                            {
                                WDName[i].text = "Player_" + (i + 1).ToString();
                            }

                            WDScore[i].text = (CALVILIO_GameView.pCALVILIO_ScrollData_MC_FbGlobal.ElementAt(i).Score).ToString();
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// This is the handler for the button on the LoginWithFB prompt, which serves both as login and
    /// as invite. The Facebook path depends on the internet connection, the login state and the
    /// friend-list permission.
    /// </summary>
    public void HS_FB_Connect()
    {
        CALVILIO_GameView.pHero.playSound(CALVILIO_Sound_Enums.ID_TapButton_1);

        if (CALVILIO_GameView.pHero.isConnectedInternet())
        {
            if (CALVILIO_GameView.pFacebook.isFBLoginSucess())
            {
                // With friend-list permission, the method sends an app invite request built from
                // shareMsg and shareURL. The result goes to callbacks on pgameView.
                if (CALVILIO_GameView.pFacebook.HaveFrndListPermission)
                {
                    // Ads on returning to the foreground are turned off before the Facebook flow
                    // takes the player out of the app.
                    CALVILIO_GameView.pHero.bCanShowAdOnForeGround = false;
                    CALVILIO_GameView.pFacebook.inviteAppRequest(CALVILIO_Constants.AllShare, CALVILIO_GameView.shareMsg + " " + CALVILIO_GameView.shareURL, "Data", pgameView.AppInviteSucess, pgameView.AppInviteFailed);
                }
                else
                {
                    // Without friend-list permission, bInviteReLogin is set before logging in
                    // again, so the login callbacks can tell this re-login apart from a first
                    // login.
                    CALVILIO_GameView.bInviteReLogin = true;
                    CALVILIO_GameView.pHero.bCanShowAdOnForeGround = false;
                    CALVILIO_GameView.pFacebook.FBLogin(pgameView.FBLoginCompleted, pgameView.FBLoginFailed);
                }
            }
            else
            {
                CALVILIO_GameView.pFacebook.FBLogin(pgameView.FBLoginCompleted, pgameView.FBLoginFailed);
                CALVILIO_GameView.pHero.bCanShowAdOnForeGround = false;
                
								// Only these four screen modes restart loading. In any other mode
								// the display states stay as they were.
								if (CALVILIO_GameView.nScreenMode == (int)CALVILIO_GameView.SCRN_MSG.HomeScreen || CALVILIO_GameView.nScreenMode == (int)CALVILIO_GameView.SCRN_MSG.GameResult || CALVILIO_GameView.nScreenMode == (int)CALVILIO_GameView.SCRN_MSG.GameInProgress || CALVILIO_GameView.nScreenMode == (int)CALVILIO_GameView.SCRN_MSG.Leaderboard){
									// This chained assignment puts both Chase and Mission into the
									// loading state. Restarting fLoadingStrtTime lets Update time
									// out after fLoadingTotTime and switch to connection-failed if
									// no data arrives.
									CALVILIO_GameView.nLeaderBoard_Chase_DispState = CALVILIO_GameView.nLeaderBoard_Mission_DispState = (int)LEADERBOARD_STATES.LB_NOT_DISPLAYED; 
									CALVILIO_GameView.fLoadingStrtTime = Time.time;
				}
			}
        }
        else
        {
            // The no-internet alert is opened as a static call on CALVILIO_GameView. Update's
            // Escape handling closes it through pgameView.
            CALVILIO_GameView.HS_ShowNoInternetAlert();
        }
        // The analytics event is posted on every path, including when there is no internet
        // connection.
        CALVILIO_GameView.pHero.post_Analytics_Screen_Button_Datas("HomeScreen", "FConnect", true);
    }

}
