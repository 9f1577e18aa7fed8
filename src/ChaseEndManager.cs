/*
 * Drives the end-of-chase results screen as a Unity UI component. Awake looks up child objects by
 * name and stores them in static fields. OnEnable fills the labels, then randomly picks one of the
 * Friends, Top Chase or Caught tabs. Each frame, Update slides the caught list, handles Escape and
 * redraws the leaderboard rows according to CALVILIO_GameView.nLeaderBoard_Chase_DispState. It
 * also redraws the key, life and coin counts. The button handlers switch tabs or start retry,
 * login, invite and video actions by changing shared CALVILIO_GameView state, which the next
 * Update then draws.
 */
using System.Collections.Generic;
using System.Linq;
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class ChaseEndManager : MonoBehaviour {
    /// <summary>
    /// Every field is static, so all code shares one set of UI references, and each instance's
    /// Awake overwrites them with its own children. Lb_Friends, Lb_TopChase and Lb_Caught are the
    /// three tab panels; the tab-switching code shows one and hides the other two.
    /// </summary>
    public static GameObject Lb_Friends = null ,Lb_TopChase, Lb_Caught, CaughtListScroll;
    //FriendsTab
    public static Text F_FriendsTxt, F_TopChaseTxt, F_CaughtTxt;

    //TopchaseTab
    public static Text T_FriendsTxt, T_TopChaseTxt, T_CaughtTxt;

    //CaughtTab
    public static Text C_FriendsTxt, C_TopChaseTxt, C_CaughtTxt;
    
	/// <summary>
	/// Headings and values for distance and score; OnEnable writes them from pHero each time the
	/// screen opens.
	/// </summary>
	public static Text Chs_Distance, Chs_Meters, Chs_Score, Chs_ScoreNumber, Chs_DistanceNumber;

    /// <summary>
    /// Two alternative coin badges; draw_KeyCoinLife_Datas shows exactly one of them every frame,
    /// chosen by bCoinWatchVideoEnable.
    /// </summary>
    public static GameObject Chs_WatchVideoCoinCntImg, Chs_CoinCntImg;
    public static Text Chs_KeyCount, Chs_CoinCount, Chs_WatchVideoCoinCnt, Chs_LifeCount;

    /// <summary>
    /// CaughtContent is the "Contents" child of the caught scroll; CaughtScrollRT holds its
    /// RectTransform, which Update moves to animate the list.
    /// </summary>
    public static GameObject CaughtContent;
    /// <summary>
    /// Ten caught rows; OnEnable fills row i from pCALVILIO_CaughtDet[i] for i from 0 to 9.
    /// </summary>
    public static GameObject[] CaughtList;
    public static Text[] Chs_Attempt, Chs_Caught, AttemptCount, CaughtCount;
    /// <summary>
    /// Ten enemy face images and ten cross images; Awake sets each face sprite from
    /// pHero.enemyFaceSprite at the same index.
    /// </summary>
    public static Image[] Chs_AI_Faces, Chs_AI_FacesCaught;
    /// <summary>
    /// Four plain leaderboard rows, used when the local player is not found below rank 4.
    /// </summary>
    public static GameObject[] Chs_LB_List;
    public static Image[] Chs_LB_ListImage;
    public static Text[] Chs_LB_ListName, Chs_LB_ListScore, Chs_LB_ListRank;



    /// <summary>
    /// Five leaderboard rows for the dotted layout, used when the local player's rank is above 4;
    /// rows 0, 1, 3 and 4 are filled from the scroll data entries of the same index.
    /// </summary>
    public static GameObject[] Chs_LB_DotList;
    public static Image[] Chs_LB_DotListImage;
    public static Text[] Chs_LB_DotListName, Chs_LB_DotListScore, Chs_LB_DotListRank;

    /// <summary>
    /// Image shown only with the five-row dotted layout and hidden in every other case.
    /// </summary>
    public static Image Chs_LB_Dots;
    /// <summary>
    /// Found through the "Player" tag in Awake; it is used to close the no-internet alert, refetch
    /// scores and receive login and invite callbacks.
    /// </summary>
    private static CALVILIO_GameView gameViewOBJ;
    public static GameObject Chs_FConnectBtn, Chs_FInviteBtn, Chs_RetryBtn, Chs_FCLife, Chs_FILife;
   
	public static Text Chs_FConnectTxt, Chs_FInviteTxt, Chs_RetryTxt, Chs_NoInternetTxt, Chs_LoadingTxt, Chs_HighScrTxt, Chs_HighScrCntTxt,Chs_LoginToContinue;

    /// <summary>
    /// Scroll animation state: setScrollValInTab writes these fields, and Update advances
    /// scrollTimer until the move finishes.
    /// </summary>
    private static bool isScrolling = false;
    private static float srcY = 0, destY = 0;
    private static float scrollTimer = 0, scrollDuration = 0;
    private static RectTransform CaughtScrollRT;
    /// <summary>
    /// Every lookup uses an exact child name. If a child is renamed or missing, Find returns null
    /// and the following .gameObject or GetComponent call throws a NullReferenceException.
    /// </summary>
    void Awake()
    {
        Lb_Friends = this.transform.Find("LB_Frnds").gameObject;
        Lb_TopChase = this.transform.Find("LB_TopChase").gameObject;
        Lb_Caught = this.transform.Find("LB_Caught").gameObject;

        F_FriendsTxt = Lb_Friends.transform.Find("F_FriendsTxt").GetComponent<Text>();
        F_TopChaseTxt = Lb_Friends.transform.Find("F_TopChaseTxt").GetComponent<Text>();
        F_CaughtTxt = Lb_Friends.transform.Find("F_CaughtTxt").GetComponent<Text>();

        T_FriendsTxt = Lb_TopChase.transform.Find("T_FriendsTxt").GetComponent<Text>();
        T_TopChaseTxt = Lb_TopChase.transform.Find("T_TopChaseTxt").GetComponent<Text>();
        T_CaughtTxt = Lb_TopChase.transform.Find("T_CaughtTxt").GetComponent<Text>();

        C_FriendsTxt = Lb_Caught.transform.Find("C_FriendsTxt").GetComponent<Text>();
        C_TopChaseTxt = Lb_Caught.transform.Find("C_TopChaseTxt").GetComponent<Text>();
        C_CaughtTxt = Lb_Caught.transform.Find("C_CaughtTxt").GetComponent<Text>();

        // Initial tab visibility. OnEnable picks the tab again each time the screen is shown.
        Lb_Friends.SetActive(true);
        Lb_TopChase.SetActive(false);

        Lb_Caught.SetActive(false);

        CaughtListScroll = transform.Find("CaughListScroll").gameObject;
        CaughtContent = CaughtListScroll.transform.Find("Contents").gameObject;
        // Rows are named CaughtList1 to CaughtList10, so the name index is i + 1. Inside each row,
        // the four text children all end in "1".
        CaughtList = new GameObject[10];
        Chs_Attempt = new Text[10];
        Chs_Caught = new Text[10];
        AttemptCount = new Text[10];
        CaughtCount = new Text[10];

        for (int i = 0; i < 10; i++)
        {
            CaughtList[i] = CaughtContent.transform.Find("CaughtList" + (i + 1)).gameObject;
            Chs_Attempt[i] = CaughtList[i].transform.Find("AttemptTxt1").GetComponent<Text>();
            Chs_Caught[i] = CaughtList[i].transform.Find("CatchTxt1").GetComponent<Text>();
            AttemptCount[i] = CaughtList[i].transform.Find("AttemptCnt1").GetComponent<Text>();
            CaughtCount[i] = CaughtList[i].transform.Find("CatchCnt1").GetComponent<Text>();
        }

        // Hidden until the Caught tab is chosen, either by OnEnable or by LB_CaughtBtn.
        CaughtListScroll.SetActive(false);

        Chs_Distance = transform.Find("DistanceTxt").GetComponent<Text>();
    	Chs_DistanceNumber = transform.Find("DistanceCountTxt").GetComponent<Text>();
    	Chs_Meters = transform.Find("MetersTxt").GetComponent<Text>();
    	Chs_Score = transform.Find("ScoreTxt").GetComponent<Text>();
    	Chs_ScoreNumber = transform.Find("ScoreCountTxt").GetComponent<Text>();

    	Chs_KeyCount = transform.Find("KeyCnt").transform.Find("KeyTxt").GetComponent<Text>();
        Chs_LifeCount = transform.Find("LifeCnt").transform.Find("LifeTxt").GetComponent<Text>();

        Chs_WatchVideoCoinCntImg = transform.Find("CoinCntWatchVideo").gameObject;
        Chs_CoinCntImg = transform.Find("CoinCnt").gameObject;
        Chs_WatchVideoCoinCnt = Chs_WatchVideoCoinCntImg.transform.Find("CoinTextWatchVideo").GetComponent<Text>();
        Chs_CoinCount = Chs_CoinCntImg.transform.Find("CoinText").GetComponent<Text>();
        // Both coin badges start hidden until the first Update picks one.
        Chs_WatchVideoCoinCntImg.SetActive(false);
        Chs_CoinCntImg.SetActive(false);

        Chs_AI_Faces = new Image[10];
        Chs_AI_FacesCaught = new Image[10];
    	// Face children are named AI_0 to AI_9 and CaughtCross_0 to CaughtCross_9, zero-based,
    	// unlike the one-based list names. This loop needs pHero to be set already and
    	// enemyFaceSprite to hold at least ten sprites.
    	for(int i = 0; i < 10; i++)
    	{
    		Chs_AI_Faces[i] = transform.Find("AI_Faces").transform.Find("AI_"+i).GetComponent<Image>();
            Chs_AI_Faces[i].sprite = CALVILIO_GameView.pHero.enemyFaceSprite[i];
            Chs_AI_FacesCaught[i] = transform.Find("AI_Faces").transform.Find("CaughtCross_" + i).GetComponent<Image>();
    	}
    	
    	// Rows List1 to List4 each hold children Image, Name, Rank and Score with the same number.
    	// All start hidden until leaderboard data arrives.
    	Chs_LB_List = new GameObject[4];
    	Chs_LB_ListImage = new Image[4];
    	Chs_LB_ListName = new Text[4];
    	Chs_LB_ListRank = new Text[4];
    	Chs_LB_ListScore = new Text[4];
    	for(int i = 0; i < 4; i++)
    	{
    		Chs_LB_List[i] = transform.Find("List"+(i+1)).gameObject;
    		Chs_LB_ListImage[i] = Chs_LB_List[i].transform.Find("Image"+(i+1)).GetComponent<Image>();
    		Chs_LB_ListName[i] = Chs_LB_List[i].transform.Find("Name"+(i+1)).GetComponent<Text>();
    		Chs_LB_ListRank[i] = Chs_LB_List[i].transform.Find("Rank"+(i+1)).GetComponent<Text>();
    		Chs_LB_ListScore[i] = Chs_LB_List[i].transform.Find("Score"+(i+1)).GetComponent<Text>();
    		Chs_LB_List[i].SetActive(false);
    	}
    	
    	// Rows DotList1 to DotList5, with children prefixed "D"; they also start hidden.
    	Chs_LB_DotList = new GameObject[5];
    	Chs_LB_DotListImage = new Image[5];
    	Chs_LB_DotListName = new Text[5];
    	Chs_LB_DotListRank = new Text[5];
    	Chs_LB_DotListScore = new Text[5];
    	for(int i = 0; i < 5; i++)
    	{
    		Chs_LB_DotList[i] = transform.Find("DotList"+(i+1)).gameObject;
    		Chs_LB_DotListImage[i] = Chs_LB_DotList[i].transform.Find("DImage"+(i+1)).GetComponent<Image>();
    		Chs_LB_DotListName[i] = Chs_LB_DotList[i].transform.Find("DName"+(i+1)).GetComponent<Text>();
    		Chs_LB_DotListRank[i] = Chs_LB_DotList[i].transform.Find("DRank"+(i+1)).GetComponent<Text>();
    		Chs_LB_DotListScore[i] = Chs_LB_DotList[i].transform.Find("DScore"+(i+1)).GetComponent<Text>();
    		Chs_LB_DotList[i].SetActive(false);
    	}
        // Same object as CaughtContent, reached again through its path to get the RectTransform
        // used by the scroll animation.
        CaughtScrollRT = transform.Find("CaughListScroll").transform.Find("Contents").GetComponent<RectTransform>();
        Chs_FConnectBtn = this.transform.Find("FConnectBtn").gameObject;
    	Chs_FInviteBtn = this.transform.Find("FInviteBtn").gameObject;
        // Life icons inside the connect and invite buttons. The invite icon is hidden here, and
        // the connect icon is hidden whenever the login prompt is shown.
        Chs_FCLife = Chs_FConnectBtn.transform.Find("lifeImg").gameObject;
        Chs_FILife = Chs_FInviteBtn.transform.Find("lifeImg").gameObject;
        Chs_FILife.SetActive(false);
    	Chs_RetryBtn = this.transform.Find("RetryBtn").gameObject;
        Chs_LoginToContinue = Chs_FConnectBtn.transform.Find("LoginToContinue").GetComponent<Text>();
        Chs_FConnectTxt = Chs_FConnectBtn.transform.Find("Connect").GetComponent<Text>();
    	Chs_FInviteTxt = Chs_FInviteBtn.transform.Find("Invite").GetComponent<Text>();
    	Chs_RetryTxt = Chs_RetryBtn.transform.Find("retryTxt").GetComponent<Text>();
    	Chs_NoInternetTxt = this.transform.Find("Connection").GetComponent<Text>();
    	Chs_LoadingTxt = this.transform.Find("Loading").GetComponent<Text>();
        Chs_HighScrTxt = Chs_RetryBtn.transform.Find("HighScore").GetComponent<Text>();
        Chs_HighScrCntTxt = Chs_RetryBtn.transform.Find("ScoreCnt").GetComponent<Text>();
    	// Buttons and status texts start hidden; draw_ChaseGameOverScreen turns on only what the
    	// current leaderboard state needs.
    	Chs_FConnectBtn.SetActive(false);
    	Chs_FInviteBtn.SetActive(false);
    	Chs_RetryBtn.SetActive(false);
    	Chs_LoadingTxt.enabled = false;
    	Chs_NoInternetTxt.enabled = false;
    	Chs_LB_Dots = this.transform.Find("DotimageInList").GetComponent<Image>();
    	Chs_LB_Dots.enabled = false;
        

    	// Needs a GameObject tagged "Player" that carries CALVILIO_GameView when Awake runs.
    	gameViewOBJ =  GameObject.FindGameObjectWithTag("Player").GetComponent<CALVILIO_GameView>();
    }

    /// <summary>
    /// Shows the achievement alert with the translated text for the key "Catch_tenthRobber".
    /// </summary>
    void testfunc()
    {
        CALVILIO_GameView.start_AchievementAlert(CALVILIO_Hero.pCalvilioTranslator.getString("Catch_tenthRobber"));
    }
    /// <summary>
    /// Runs every time the screen is activated. When pHero or its caught data is missing, it
    /// returns before any text is written, so the screen keeps whatever it showed before.
    /// </summary>
    void OnEnable() {
        if (CALVILIO_GameView.pHero == null || CALVILIO_GameView.pHero.pCALVILIO_CaughtDet == null)
            return;
        // Plays the level-complete sound at volume 0.6 each time the screen opens.
        CALVILIO_GameView.pHero.playEnvironmentSound(CALVILIO_Sound_Enums.ID_LevelComplete_M, 1, Vector3.zero, 0.6f, false, true, 0.0f, 0.0f);
        // A camera is assigned only when the canvas has none. A plane distance of 1 puts the
        // canvas just in front of that camera. Later activations keep the first camera.
        if ((this.gameObject.GetComponent<Canvas>().worldCamera == null) && (CALVILIO_GameView.pOnGUI_3dObj_Camera != null))
        {
            this.gameObject.GetComponent<Canvas>().worldCamera = CALVILIO_GameView.pOnGUI_3dObj_Camera.GetComponent<Camera>();
            this.gameObject.GetComponent<Canvas>().planeDistance = 1;
        }

        //FriendsTab
        F_FriendsTxt.text = C_FriendsTxt.text = T_FriendsTxt.text = CALVILIO_Constants.Friends;
        F_TopChaseTxt.text = C_TopChaseTxt.text = T_TopChaseTxt.text = CALVILIO_Constants.Topchase;
       F_CaughtTxt.text = C_CaughtTxt.text = T_CaughtTxt.text = CALVILIO_Constants.Caught;

        // Reads pCALVILIO_CaughtDet[0] to [9], so that array must hold at least ten entries.
        for (int i = 0; i < 10; i++)
        {
            Chs_Attempt[i].text = CALVILIO_Constants.Attempt;
            Chs_Caught[i].text = CALVILIO_Constants.Caught +":";
            AttemptCount[i].text = CALVILIO_GameView.pHero.pCALVILIO_CaughtDet[i].nAttempts.ToString();
            CaughtCount[i].text = CALVILIO_GameView.pHero.pCALVILIO_CaughtDet[i].nCaughtCount.ToString();
        }


        Chs_Score.text = CALVILIO_Constants.Score;
        Chs_ScoreNumber.text = CALVILIO_GameView.pHero.nScore_Current.ToString(); 

        Chs_Distance.text = CALVILIO_Constants.Distance;
        // The cast truncates toward zero, so a distance of 123.9 shows as "123".
        Chs_DistanceNumber.text = ((int)CALVILIO_GameView.pHero.PlayerObj.fTotDistTraveled).ToString(); 

        Chs_Meters.text = CALVILIO_Constants.Meters; 

        Chs_KeyCount.text = CALVILIO_Constants.nTotKeysCount.ToString();
        Chs_LifeCount.text = CALVILIO_GameView.pHero.pCalviLio_LifeCalc.getCurrentLifeCount().ToString();
        Chs_WatchVideoCoinCnt.text = CALVILIO_Constants.nNoOfCollectedCoins.ToString();
        Chs_CoinCount.text = CALVILIO_Constants.nNoOfCollectedCoins.ToString();

        // The integer overload of Random.Range excludes its maximum. With three enum names, the
        // result is 0, 1 or 2, and the branches below compare it against the GameoverScrollType
        // values.
        CALVILIO_GameView.nGameoverScrollType = UnityEngine.Random.Range(0, System.Enum.GetNames(typeof(GameoverScrollType)).Length);

        if (CALVILIO_GameView.nGameoverScrollType == (int)GameoverScrollType.CATCH_List)
        {
            // Starts the caught list sliding from local Y 370 to -128 over 0.6 seconds.
            // LB_CaughtBtn uses -118 as the end point instead.
            setScrollValInTab(370, -128, 0.6f);
            Lb_Friends.SetActive(false);
            Lb_TopChase.SetActive(false);
            Lb_Caught.SetActive(true);
            CaughtListScroll.SetActive(true);
            if (Chs_FInviteBtn.activeInHierarchy)
                Chs_FInviteBtn.SetActive(false);

            Chs_NoInternetTxt.enabled = false;
            Chs_RetryBtn.SetActive(false);
            Chs_LoadingTxt.enabled = false;
            Chs_FConnectBtn.SetActive(false);
            Chs_FInviteBtn.SetActive(false);
            if (Chs_FInviteBtn.activeInHierarchy)
                Chs_FInviteBtn.SetActive(false);
        }
        else if (CALVILIO_GameView.nGameoverScrollType == (int)GameoverScrollType.FRIENDS_List)
        {
            Lb_Friends.SetActive(true);
            Lb_TopChase.SetActive(false);
 
            Lb_Caught.SetActive(false);
            CaughtListScroll.SetActive(false);
            Chs_LB_Dots.enabled = false;
        }
        else if (CALVILIO_GameView.nGameoverScrollType == (int)GameoverScrollType.TOPCASE_List)
        {
            Lb_Friends.SetActive(false);
            Lb_TopChase.SetActive(true);
            Lb_Caught.SetActive(false);
            CaughtListScroll.SetActive(false);

            if (Chs_FInviteBtn.activeInHierarchy)
                Chs_FInviteBtn.SetActive(false);
        }
        // Runs for every tab: the dot image and all nine leaderboard rows are hidden here.
        // Alt_gameOverScrollDataSel turns the needed ones back on once data is ready.
        Chs_LB_Dots.enabled = false;

        for (int i = 0; i < 4; i++)
        {
            Chs_LB_List[i].SetActive(false);
            Chs_LB_DotList[i].SetActive(false);
        }

        Chs_LB_DotList[4].SetActive(false);

        Chs_KeyCount.text = CALVILIO_Constants.nTotKeysCount.ToString();
        Chs_LifeCount.text = CALVILIO_GameView.pHero.pCalviLio_LifeCalc.getCurrentLifeCount().ToString();
        Chs_WatchVideoCoinCnt.text = CALVILIO_Constants.nNoOfCollectedCoins.ToString();
        Chs_CoinCount.text = CALVILIO_Constants.nNoOfCollectedCoins.ToString();
        Chs_NoInternetTxt.enabled = false;
    }
    // Update is called once per frame
    void Update ()
    {
        // percent = scrollTimer / scrollDuration; for example, 0.3 s into a 0.6 s move, percent is
        // 0.5 and Y = 370 + (-128 - 370) × 0.5 = 121. Mathf.Lerp clamps percent to 1, so the frame
        // that overshoots lands exactly on destY. With a duration of 0, the division gives
        // infinity, which also lands on destY and stops at once.
        if (isScrolling)
        {
            scrollTimer += Time.deltaTime;
            float percent = scrollTimer / scrollDuration;
            // Only Y is animated and X is kept.
            float curY = Mathf.Lerp(srcY, destY, percent);
            CaughtScrollRT.transform.localPosition = new Vector2(CaughtScrollRT.transform.localPosition.x, curY);
            if (percent > 1.0f)
            {
                isScrolling = false;
                scrollTimer = 0;
            }
        }

        // Each Escape release does only one thing, checked in this order: close the no-internet
        // alert, close the rate alert, leave a daily challenge, or go home. Nothing happens while
        // the achievement alert is up.
        if (Input.GetKeyUp(KeyCode.Escape) && !CALVILIO_GameView.AchievementAlertCanvas.activeInHierarchy)
        {
            if(CALVILIO_GameView.NoInternetConnectionAlert.activeInHierarchy) {
                gameViewOBJ.HS_CloseNoInternetAlert();
            }
            else if(CALVILIO_GameView.RateItAlertCanvas.activeInHierarchy)
            {
                CALVILIO_GameView.RateItAlertCanvas.SetActive(false);
            }
            else if(CALVILIO_GameView.bDailyChallenge)
            {
                // The daily-challenge exit sets the home screen mode itself and plays no tap
                // sound, unlike LevelUpHomeBtn.
                this.gameObject.SetActive(false);
                CALVILIO_GameView.homeScreenButtonEvents();
                CALVILIO_GameView.setScreenMode((int)CALVILIO_GameView.SCRN_MSG.HomeScreen);
            }
            else
                LevelUpHomeBtn();
        }
        // Leaderboard drawing runs before the coin drawing. The count labels below then overwrite
        // parts of what draw_KeyCoinLife_Datas wrote.
        draw_ChaseGameOverScreen();
        draw_KeyCoinLife_Datas();

        // The counts are rewritten every frame after draw_KeyCoinLife_Datas. The plain coin label
        // is left to it while the video offer is off, so its eased count-up shows.
        Chs_KeyCount.text = CALVILIO_Constants.nTotKeysCount.ToString();
        Chs_LifeCount.text = CALVILIO_GameView.pHero.pCalviLio_LifeCalc.getCurrentLifeCount().ToString();
        Chs_WatchVideoCoinCnt.text = CALVILIO_Constants.nNoOfCollectedCoins.ToString();
        if (CALVILIO_GameView.bCoinWatchVideoEnable)
            Chs_CoinCount.text = CALVILIO_Constants.nNoOfCollectedCoins.ToString();

        // postFeedStory is called on every frame the flag is set, with the ChaseScreen link type
        // and the id "0".
        if (CALVILIO_GameView.canpostFeedStory)
        {
            CALVILIO_GameView.postFeedStory((int)CALVILIO_GameView.deLinkURLtype.ChaseScreen, "0", CALVILIO_GameView.feedString);
        }
    }

    /// <summary>
    /// Chooses what the leaderboard area shows based on nLeaderBoard_Chase_DispState. The Caught
    /// tab always takes the first branch, whatever the state, so no status text or retry button
    /// appears over the caught list.
    /// </summary>
    private void draw_ChaseGameOverScreen()
    {
        // When data is ready, the status texts and retry button are cleared before the rows are
        // filled.
        if(CALVILIO_GameView.nLeaderBoard_Chase_DispState == (int)LEADERBOARD_STATES.LB_DATA_READY || CALVILIO_GameView.nGameoverScrollType == (int)GameoverScrollType.CATCH_List)
        {
            if (Chs_NoInternetTxt.enabled)
                Chs_NoInternetTxt.enabled = false;
            Chs_RetryBtn.SetActive(false);
            Chs_LoadingTxt.enabled = false;

            Alt_gameOverScrollDataSel();
        }
        else if(CALVILIO_GameView.nLeaderBoard_Chase_DispState == (int)LEADERBOARD_STATES.LB_NO_INTERNET)
        {
            // The no-internet and connection-failed branches share one label and differ only in
            // its text. Both also show the stored high score.
            Chs_NoInternetTxt.text = CALVILIO_Constants.NoInternet;
            Chs_NoInternetTxt.enabled = true;
            Chs_LoadingTxt.enabled = false;
            
            if (Chs_FConnectBtn.activeInHierarchy)
                Chs_FConnectBtn.SetActive(false);
            
            if(Chs_FInviteBtn.activeInHierarchy)
                Chs_FInviteBtn.SetActive(false);
           draw_GameOverHighScore();
        }
        else if(CALVILIO_GameView.nLeaderBoard_Chase_DispState == (int)LEADERBOARD_STATES.LB_CONNECTION_FAILED) 
        {
            if(Chs_LoadingTxt.enabled)
                Chs_LoadingTxt.enabled = false;
            
            if (Chs_FConnectBtn.activeInHierarchy)
                Chs_FConnectBtn.SetActive(false);
            
            if(Chs_FInviteBtn.activeInHierarchy)
                Chs_FInviteBtn.SetActive(false);

            Chs_NoInternetTxt.text = CALVILIO_Constants.ConnectionFailed;
            Chs_NoInternetTxt.enabled = true;
            
            draw_GameOverHighScore();
        }
        else if(CALVILIO_GameView.nLeaderBoard_Chase_DispState == (int)LEADERBOARD_STATES.LB_NOT_DISPLAYED) 
        {
            if (Chs_FConnectBtn.activeInHierarchy)
                Chs_FConnectBtn.SetActive(false);
            
            if(Chs_FInviteBtn.activeInHierarchy)
                Chs_FInviteBtn.SetActive(false);
            
            Chs_NoInternetTxt.enabled = false;
            
            if(Chs_RetryBtn.activeInHierarchy)
                Chs_RetryBtn.SetActive(false);

            // While the state is still LB_NOT_DISPLAYED, the loading text stays on until the state
            // changes or the timeout below fires.
            Chs_LoadingTxt.text = CALVILIO_Constants.Loading;
            Chs_LoadingTxt.enabled = true;
            
            // Timeout: with fLoadingStrtTime at 10 and fLoadingTotTime at 15, the first frame
            // after time 25 switches the state to LB_CONNECTION_FAILED. The next frame then shows
            // the failure text and the retry button.
            if ((Time.time - CALVILIO_GameView.fLoadingStrtTime) > CALVILIO_GameView.fLoadingTotTime)
                CALVILIO_GameView.nLeaderBoard_Chase_DispState = (int)LEADERBOARD_STATES.LB_CONNECTION_FAILED;
        }

        // The retry button is shown only outside the Caught tab and only in the two failure
        // states. In every other case it is hidden again on each frame.
        if (CALVILIO_GameView.nGameoverScrollType != (int)GameoverScrollType.CATCH_List && (CALVILIO_GameView.nLeaderBoard_Chase_DispState == (int)LEADERBOARD_STATES.LB_NO_INTERNET || CALVILIO_GameView.nLeaderBoard_Chase_DispState == (int)LEADERBOARD_STATES.LB_CONNECTION_FAILED))
        {
            if (Chs_FConnectBtn.activeInHierarchy)
                Chs_FConnectBtn.SetActive(false);
            
            if (Chs_FInviteBtn.activeInHierarchy)
                Chs_FInviteBtn.SetActive(false);
            
            if (Chs_RetryBtn.activeInHierarchy == false)
                Chs_RetryBtn.SetActive(true);

            Chs_RetryTxt.text = CALVILIO_Constants.Retry;
        }
        else
            Chs_RetryBtn.SetActive(false);
    }

    /// <summary>
    /// Shows the heading and pHero.nHigh_Score_Chase inside the retry button; it is called only
    /// from the failure branches.
    /// </summary>
    private void draw_GameOverHighScore()
    {
        Chs_HighScrTxt.text = CALVILIO_Constants.HighScore;
        Chs_HighScrTxt.enabled = true;
        Chs_HighScrCntTxt.text = CALVILIO_GameView.pHero.nHigh_Score_Chase.ToString();
        Chs_HighScrCntTxt.enabled = true;
    }

    /// <summary>
    /// Rebuilds the visible leaderboard rows on every frame from the shared scroll data lists.
    /// bDrawInvite_Chase is reset to false at the start, then set to true only when the Friends
    /// list has fewer entries than the rows being drawn.
    /// </summary>
    private void Alt_gameOverScrollDataSel()  
    {
        string strMeUserID = null;

        // strMeUserID stays null when the login check fails; the identity comparisons below check
        // for null or empty before using it.
        if (CALVILIO_GameView.pFacebook.isFBLoginSucess())
            strMeUserID = CALVILIO_GameView.pFacebook.getMEUserID();
        
        CALVILIO_GameView.bDrawInvite_Chase = false;
        switch (CALVILIO_GameView.nGameoverScrollType)
        {
            case (int) GameoverScrollType.FRIENDS_List:
                if (CALVILIO_GameView.pFacebook.isFBLoginSucess())
                {
                    Chs_FConnectBtn.SetActive(false);

                    int nLstSize;
                    bool bFrnMeInSecPlace = false;
                    
                    // Row layout choice: the dotted five-row layout is used only when the user's
                    // ID is a key in Chase_Friends and the matching entry has a Rank above 4. For
                    // example, ranks 1, 2, 3 and then the user at 7 give five rows. Rank is read
                    // with int.Parse, so a Rank that is not an integer string throws a
                    // FormatException.
                    if ((CALVILIO_GameView.pFacebook.Chase_Friends != null) && !string.IsNullOrEmpty(strMeUserID) && (CALVILIO_GameView.pFacebook.Chase_Friends.ContainsKey(strMeUserID)))
                    {
                        for (int i = 0; i < CALVILIO_GameView.pCALVILIO_ScrollData_GameOver_Fb.Count; i++)
                        {
                            if (CALVILIO_GameView.pCALVILIO_ScrollData_GameOver_Fb.ElementAt(i).Id.Equals(strMeUserID) && (int.Parse(CALVILIO_GameView.pCALVILIO_ScrollData_GameOver_Fb.ElementAt(i).Rank) > 4))
                                bFrnMeInSecPlace = true;
                        }
                    }

                    if (bFrnMeInSecPlace)
                    {
                        nLstSize = 5;
                        Chs_LB_Dots.enabled = true;

                        for (int i = 0; i < 4; i++)
                        {
                            Chs_LB_List[i].SetActive(false);
                            Chs_LB_DotList[i].SetActive(true);
                        }
                        Chs_LB_DotList[4].SetActive(true);
                    }
                    else
                    {
                        nLstSize = 4;
                        Chs_LB_Dots.enabled = false;

                        for (int i = 0; i < 4; i++)
                        {
                            Chs_LB_List[i].SetActive(true);
                            Chs_LB_DotList[i].SetActive(false);
                        }
                        Chs_LB_DotList[4].SetActive(false);
                    }

                    // In five-row mode, row 2 is skipped by the continue below, so rows 0, 1, 3
                    // and 4 show the entries of the same index. Any row index at or past the
                    // list's Count sets the invite flag instead of drawing a row.
                    for (int i = 0; i < nLstSize; i++)
                    {
                        if (i < CALVILIO_GameView.pCALVILIO_ScrollData_GameOver_Fb.Count)
                        {
                            // Changes Name on the shared data entry itself, so later frames and
                            // other readers of the list see the Me text.
                            if (!string.IsNullOrEmpty(strMeUserID) && (CALVILIO_GameView.pCALVILIO_ScrollData_GameOver_Fb.ElementAt(i).Id.Equals(strMeUserID))) // if that user was me
                                CALVILIO_GameView.pCALVILIO_ScrollData_GameOver_Fb.ElementAt(i).Name = CALVILIO_Constants.Me;

                            if (bFrnMeInSecPlace)
                            {
                                if (i == 2)
                                    continue;
                                // The user's own row is drawn in yellow and all other rows in
                                // white. Every frame sets the colour explicitly, so a row never
                                // keeps the colour from a previous frame.
                                CALVILIO_GameView.setProfileSprite(Chs_LB_DotListImage[i], CALVILIO_GameView.pCALVILIO_ScrollData_GameOver_Fb.ElementAt(i).pTexture);
                                
                                Chs_LB_DotListRank[i].text = CALVILIO_GameView.pCALVILIO_ScrollData_GameOver_Fb.ElementAt(i).Rank;

                                if (CALVILIO_GameView.pCALVILIO_ScrollData_GameOver_Fb.ElementAt(i).Id != null && strMeUserID != null && CALVILIO_GameView.pCALVILIO_ScrollData_GameOver_Fb.ElementAt(i).Id.Equals(strMeUserID))
                                {
                                    Chs_LB_DotListRank[i].color = Color.yellow;
                                    Chs_LB_DotListName[i].color = Color.yellow;
                                    Chs_LB_DotListScore[i].color = Color.yellow;
                                }
                                else
                                {
                                    Chs_LB_DotListRank[i].color = Color.white;
                                    Chs_LB_DotListName[i].color = Color.white;
                                    Chs_LB_DotListScore[i].color = Color.white;
                                }

                                if (CALVILIO_GameView.pCALVILIO_ScrollData_GameOver_Fb.ElementAt(i).Name != null)
                                    Chs_LB_DotListName[i].text = CALVILIO_GameView.pCALVILIO_ScrollData_GameOver_Fb.ElementAt(i).Name;
                                else
                                    Chs_LB_DotListName[i].text = "Player_" + (i + 1);
                                
                                Chs_LB_DotListScore[i].text = CALVILIO_GameView.pCALVILIO_ScrollData_GameOver_Fb.ElementAt(i).Score;
                            }
                            else
                            {
                                CALVILIO_GameView.setProfileSprite(Chs_LB_ListImage[i], CALVILIO_GameView.pCALVILIO_ScrollData_GameOver_Fb.ElementAt(i).pTexture);
                                
                                Chs_LB_ListRank[i].text = CALVILIO_GameView.pCALVILIO_ScrollData_GameOver_Fb.ElementAt(i).Rank;

                                if (CALVILIO_GameView.pCALVILIO_ScrollData_GameOver_Fb.ElementAt(i).Id != null && strMeUserID != null && CALVILIO_GameView.pCALVILIO_ScrollData_GameOver_Fb.ElementAt(i).Id.Equals(strMeUserID))
                                {
                                    Chs_LB_ListRank[i].color = Color.yellow;
                                    Chs_LB_ListName[i].color = Color.yellow;
                                    Chs_LB_ListScore[i].color = Color.yellow;
                                }
                                else
                                {
                                    Chs_LB_ListRank[i].color = Color.white;
                                    Chs_LB_ListName[i].color = Color.white;
                                    Chs_LB_ListScore[i].color = Color.white;
                                }

                                if (CALVILIO_GameView.pCALVILIO_ScrollData_GameOver_Fb.ElementAt(i).Name != null)
                                    Chs_LB_ListName[i].text = CALVILIO_GameView.pCALVILIO_ScrollData_GameOver_Fb.ElementAt(i).Name;
                                else
                                    Chs_LB_ListName[i].text = "Player_" + (i + 1);
                                
                                Chs_LB_ListScore[i].text = CALVILIO_GameView.pCALVILIO_ScrollData_GameOver_Fb.ElementAt(i).Score;
                            }
                        }
                        else // if count is less than the list size
                            CALVILIO_GameView.bDrawInvite_Chase = true;
                    }

                    // Short list: for a Count of 2, rows 2 and 3 are hidden while rows 0 and 1
                    // stay, and the invite button appears. With a Count of 4 in five-row mode, the
                    // loop hides nothing, and only DotList[4] is hidden.
                    if (CALVILIO_GameView.bDrawInvite_Chase)
                    {
                        Chs_LB_Dots.enabled = false;
                        for (int i = CALVILIO_GameView.pCALVILIO_ScrollData_GameOver_Fb.Count; i < 4; i++)
                        {
                            Chs_LB_List[i].SetActive(false);
                            Chs_LB_DotList[i].SetActive(false);
                        }
                        Chs_LB_DotList[4].SetActive(false);
                        
                        Chs_FInviteBtn.SetActive(true);
                        Chs_FInviteTxt.text = CALVILIO_Constants.Invite;
                    }
                    else 
                        Chs_FInviteBtn.SetActive(false);
                }
                else
                {
                    // Not logged in: all rows are hidden, and the connect button is shown with the
                    // login text from fbLogInTxt and its life icon hidden.
                    Chs_LB_Dots.enabled = false;
                    for (int i = 0; i < 4; i++)
                    {
                        Chs_LB_List[i].SetActive(false);
                        Chs_LB_DotList[i].SetActive(false);
                    }
                    Chs_LB_DotList[4].SetActive(false);
                    
                    Chs_FConnectBtn.SetActive(true);
                    Chs_LoginToContinue.text = CALVILIO_GameView.fbLogInTxt;
                    Chs_FConnectTxt.text = CALVILIO_Constants.FbConnect;
                    Chs_FCLife.SetActive(false);
                }
                break;
            
            // Top Chase identifies the user by the login ID when logged in, and by strDeviceID
            // otherwise. It matches that ID against Chase_Global to choose the layout, using the
            // same rank-above-4 rule as the Friends tab.
            case (int)GameoverScrollType.TOPCASE_List:
                if (Chs_FConnectBtn.activeInHierarchy)
                    Chs_FConnectBtn.SetActive(false);
                
                if (Chs_FInviteBtn.activeInHierarchy)
                    Chs_FInviteBtn.SetActive(false);

                // When the Top Chase data is null, the row visibility set elsewhere is left as it
                // is.
                if (CALVILIO_GameView.pCALVILIO_ScrollData_GameOver_Topchase != null)
                {
                    bool bMeInSecPlace = false;
                    int nLstSize;
                    string strUniqId = null;
                    if (CALVILIO_GameView.pFacebook.isFBLoginSucess())
                    {
                        strUniqId = strMeUserID;
                    }
                    else
                    {
                        strUniqId = CALVILIO_GameView.strDeviceID;
                    }
                    
                    if ((CALVILIO_GameView.pFacebook.Chase_Global != null) && !string.IsNullOrEmpty(strUniqId) && (CALVILIO_GameView.pFacebook.Chase_Global.ContainsKey(strUniqId)))
                    {
                        for (int i = 0; i < CALVILIO_GameView.pCALVILIO_ScrollData_GameOver_Topchase.Count; i++)
                        {
                            if (CALVILIO_GameView.pCALVILIO_ScrollData_GameOver_Topchase.ElementAt(i).Id.Equals(strUniqId) && (int.Parse(CALVILIO_GameView.pCALVILIO_ScrollData_GameOver_Topchase.ElementAt(i).Rank) > 4))
                                bMeInSecPlace = true;
                        }
                    }

                    if (bMeInSecPlace)
                    {
                        Chs_LB_Dots.enabled = true;
                        for (int i = 0; i < 4; i++)
                        {
                            Chs_LB_DotList[i].SetActive(true);
                            Chs_LB_List[i].SetActive(false);
                        }
                        Chs_LB_DotList[4].SetActive(true);
                        nLstSize = 5;
                    }
                    else
                    {
                        Chs_LB_Dots.enabled = false;
                        for (int i = 0; i < 4; i++)
                        {
                            Chs_LB_List[i].SetActive(true);
                            Chs_LB_DotList[i].SetActive(false);
                        }
                        Chs_LB_DotList[4].SetActive(false);
                        nLstSize = 4;
                    }
                    
                    // The Top Chase list has no invite fallback: rows past Count are left as they
                    // were.
                    for (int i = 0; i < nLstSize; i++)
                    {
                        if (i < CALVILIO_GameView.pCALVILIO_ScrollData_GameOver_Topchase.Count)
                        {
                            // Renames the matching entry to Me in the shared data, the same as on
                            // the Friends tab.
                            if (!string.IsNullOrEmpty(strUniqId) && (CALVILIO_GameView.pCALVILIO_ScrollData_GameOver_Topchase.ElementAt(i).Id.Equals(strUniqId))) // if that user was me
                            {
                                CALVILIO_GameView.pCALVILIO_ScrollData_GameOver_Topchase.ElementAt(i).Name = CALVILIO_Constants.Me;
                                Chs_LB_DotListRank[i].color = Color.yellow;
                            }
                            if (bMeInSecPlace)
                            {
                                if (i == 2)
                                    continue;
                                
                                // Profile images are used only when logged in. A null texture
                                // keeps the image's previous sprite. When logged out, the dotted
                                // rows hide their image, while the plain rows keep theirs
                                // unchanged.
                                if (CALVILIO_GameView.pFacebook.isFBLoginSucess())
                                {
                                    if (!Chs_LB_DotListImage[i].enabled)
                                        Chs_LB_DotListImage[i].enabled = true;
                                    if (CALVILIO_GameView.pCALVILIO_ScrollData_GameOver_Topchase.ElementAt(i).pTexture != null)
                                        CALVILIO_GameView.setProfileSprite(Chs_LB_DotListImage[i], CALVILIO_GameView.pCALVILIO_ScrollData_GameOver_Topchase.ElementAt(i).pTexture);
                                }
                                else
                                {
                                    if (Chs_LB_DotListImage[i].enabled)
                                        Chs_LB_DotListImage[i].enabled = false;
                                }
                                Chs_LB_DotListRank[i].text = CALVILIO_GameView.pCALVILIO_ScrollData_GameOver_Topchase.ElementAt(i).Rank;
                                
                                if (CALVILIO_GameView.pCALVILIO_ScrollData_GameOver_Topchase.ElementAt(i).Id != null && strUniqId != null && CALVILIO_GameView.pCALVILIO_ScrollData_GameOver_Topchase.ElementAt(i).Id.Equals(strUniqId))
                                {
                                    Chs_LB_DotListRank[i].color = Color.yellow;
                                    Chs_LB_DotListName[i].color = Color.yellow;
                                    Chs_LB_DotListScore[i].color = Color.yellow;
                                }
                                else
                                {
                                    Chs_LB_DotListRank[i].color = Color.white;
                                    Chs_LB_DotListName[i].color = Color.white;
                                    Chs_LB_DotListScore[i].color = Color.white;
                                }
                                
                                if (CALVILIO_GameView.pCALVILIO_ScrollData_GameOver_Topchase.ElementAt(i).Name != null)
                                    Chs_LB_DotListName[i].text = CALVILIO_GameView.pCALVILIO_ScrollData_GameOver_Topchase.ElementAt(i).Name;
                                else
                                    Chs_LB_DotListName[i].text = "Player_" + (i + 1);
                                
                                Chs_LB_DotListScore[i].text = CALVILIO_GameView.pCALVILIO_ScrollData_GameOver_Topchase.ElementAt(i).Score;
                            }
                            else
                            {
                                if (CALVILIO_GameView.pFacebook.isFBLoginSucess())
                                {
                                    if (CALVILIO_GameView.pCALVILIO_ScrollData_GameOver_Topchase.ElementAt(i).pTexture != null)
                                        CALVILIO_GameView.setProfileSprite(Chs_LB_ListImage[i], CALVILIO_GameView.pCALVILIO_ScrollData_GameOver_Topchase.ElementAt(i).pTexture);
                                }
                                Chs_LB_ListRank[i].text = CALVILIO_GameView.pCALVILIO_ScrollData_GameOver_Topchase.ElementAt(i).Rank;
                                
                                if (CALVILIO_GameView.pCALVILIO_ScrollData_GameOver_Topchase.ElementAt(i).Id != null && strUniqId != null && CALVILIO_GameView.pCALVILIO_ScrollData_GameOver_Topchase.ElementAt(i).Id.Equals(strUniqId))
                                {
                                    Chs_LB_ListRank[i].color = Color.yellow;
                                    Chs_LB_ListName[i].color = Color.yellow;
                                    Chs_LB_ListScore[i].color = Color.yellow;
                                }
                                else
                                {
                                    Chs_LB_ListRank[i].color = Color.white;
                                    Chs_LB_ListName[i].color = Color.white;
                                    Chs_LB_ListScore[i].color = Color.white;
                                }
                                
                                if (CALVILIO_GameView.pCALVILIO_ScrollData_GameOver_Topchase.ElementAt(i).Name != null)
                                    Chs_LB_ListName[i].text = CALVILIO_GameView.pCALVILIO_ScrollData_GameOver_Topchase.ElementAt(i).Name;
                                else
                                    Chs_LB_ListName[i].text = "Player_" + (i + 1);
                                
                                Chs_LB_ListScore[i].text = CALVILIO_GameView.pCALVILIO_ScrollData_GameOver_Topchase.ElementAt(i).Score;
                            }
                        }
                    }
                }
                break;
            
            // The Caught tab has nothing to fill here; its rows hold the texts written in
            // OnEnable.
            case (int)GameoverScrollType.CATCH_List:
                break;
        }
    }
    
    /// <summary>
    /// Does nothing, not even the tap sound, when the Friends tab is already selected. Otherwise it
    /// hides all rows, and the next Update refills them through Alt_gameOverScrollDataSel.
    /// </summary>
    public void LB_friendsBtn()
    {
        if (CALVILIO_GameView.nGameoverScrollType == (int) GameoverScrollType.FRIENDS_List)
            return;
        CALVILIO_GameView.pHero.playSound(CALVILIO_Sound_Enums.ID_TapButton_1, 1f, false); 	

        Lb_Friends.SetActive(true);
        Lb_TopChase.SetActive(false);

        Lb_Caught.SetActive(false);
        CALVILIO_GameView.nGameoverScrollType = (int)GameoverScrollType.FRIENDS_List;
        CaughtListScroll.SetActive(false);
        Chs_LB_Dots.enabled = false;
        for (int i = 0; i < 4; i++)
        {
            Chs_LB_List[i].SetActive(false);
            Chs_LB_DotList[i].SetActive(false);
        }
        Chs_LB_DotList[4].SetActive(false);
    }
    /// <summary>
    /// Same pattern as LB_friendsBtn for the Top Chase tab; it also hides the invite button, which
    /// only the Friends tab uses.
    /// </summary>
    public void LB_TopChaseBtn()
    {

        if (CALVILIO_GameView.nGameoverScrollType == (int) GameoverScrollType.TOPCASE_List)
            return;
        CALVILIO_GameView.pHero.playSound(CALVILIO_Sound_Enums.ID_TapButton_1, 1f, false); 	

        Lb_Friends.SetActive(false);
        Lb_TopChase.SetActive(true);
        Lb_Caught.SetActive(false);
        CALVILIO_GameView.nGameoverScrollType = (int)GameoverScrollType.TOPCASE_List;
        CaughtListScroll.SetActive(false);
        Chs_LB_Dots.enabled = false;
        for (int i = 0; i < 4; i++)
        {
            Chs_LB_List[i].SetActive(false);
            Chs_LB_DotList[i].SetActive(false);
        }
        Chs_LB_DotList[4].SetActive(false);

        if(Chs_FInviteBtn.activeInHierarchy)
            Chs_FInviteBtn.SetActive(false);

    }
    /// <summary>
    /// Returns early if the Caught tab is already open. Otherwise it starts the list sliding from
    /// 370 to -118 over 0.6 seconds and clears every leaderboard status element, since
    /// draw_ChaseGameOverScreen leaves them untouched for this tab.
    /// </summary>
    public void LB_CaughtBtn()
    {
        if (CALVILIO_GameView.nGameoverScrollType == (int) GameoverScrollType.CATCH_List)
            return;

        setScrollValInTab(370, -118, 0.6f);
        CALVILIO_GameView.pHero.playSound(CALVILIO_Sound_Enums.ID_TapButton_1, 1f, false); 	

        Chs_NoInternetTxt.enabled = false;
        Chs_RetryBtn.SetActive(false);
        Chs_LoadingTxt.enabled = false;
        Chs_FConnectBtn.SetActive(false);
        Chs_FInviteBtn.SetActive(false);

        Lb_Friends.SetActive(false);
        Lb_TopChase.SetActive(false);

        Lb_Caught.SetActive(true);
        CALVILIO_GameView.nGameoverScrollType = (int)GameoverScrollType.CATCH_List;
        CaughtListScroll.SetActive(true);
        Chs_LB_Dots.enabled = false;
        for (int i = 0; i < 4; i++)
        {
            Chs_LB_List[i].SetActive(false);
            Chs_LB_DotList[i].SetActive(false);
        }
        Chs_LB_DotList[4].SetActive(false);

        if (Chs_FInviteBtn.activeInHierarchy)
            Chs_FInviteBtn.SetActive(false);
    }

    /// <summary>
    /// Hides this screen before calling homeScreenButtonEvents; the Escape key takes this path
    /// outside daily challenges.
    /// </summary>
    public void LevelUpHomeBtn()
    {
        CALVILIO_GameView.pHero.playSound(CALVILIO_Sound_Enums.ID_TapButton_1, 1f, false); 	

        this.gameObject.SetActive(false);
        CALVILIO_GameView.homeScreenButtonEvents();
    }

    /// <summary>
    /// Outside daily challenges, a retry is allowed when canPlayGameUsingLife is true, or in chase
    /// mode with fewer than 5 attempts, or in mission mode with a mission ID below 10. For example,
    /// a chase with nChaseTotAttemps at 4 restarts, while one at 5 with no life shows the
    /// no-more-lives alert and leaves this screen open.
    /// </summary>
    public void LevelUpRetryBtn()
    {
        CALVILIO_GameView.pHero.playSound(CALVILIO_Sound_Enums.ID_TapButton_1, 1f, false); 	
        if (CALVILIO_GameView.bDailyChallenge)
        {
            CALVILIO_GameView.pHero.bRestart = true;
            CALVILIO_GameView.mission_ButtonEvents(CALVILIO_GameView.nDailyChallengeCurIndex);
            this.gameObject.SetActive(false);
        }
        else if (CALVILIO_GameView.canPlayGameUsingLife() ||
                 (CALVILIO_GameView.pHero.nGameMode == (int)GameType.GAME_CHASE &&
                  CALVILIO_GameView.pHero.nChaseTotAttemps < 5) ||
                 (CALVILIO_GameView.pHero.nGameMode == (int)GameType.GAME_MISSION && CALVILIO_GameView.pHero.nMissionID < 10))
        {
            if (CALVILIO_GameView.pHero.nGameMode == (int)GameType.GAME_CHASE)
            {
                // A chase retry first selects new robbery scene data and then starts the chase. A
                // mission retry sets bRestart and reopens the same mission ID.
                CALVILIO_GameView.pHero.Chase_RobbScene_DataSel();
                CALVILIO_GameView.Chase_ButtonEvents();
            }
            else if (CALVILIO_GameView.pHero.nGameMode == (int)GameType.GAME_MISSION)
            {
                CALVILIO_GameView.pHero.bRestart = true;
                CALVILIO_GameView.mission_ButtonEvents(CALVILIO_GameView.pHero.nMissionID);
            }
            this.gameObject.SetActive(false);
        }
        else
            CALVILIO_GameView.NoMoLiveAlertScreen();
    }

    /// <summary>
    /// Posts the analytics event before checking the connection. If a video is ready it is shown
    /// and bRewardedVideoTimeUp is cleared; otherwise a new video is requested and a toast says
    /// none is available.
    /// </summary>
    public void WatchVideoBtnEvent()
    {
        CALVILIO_GameView.pHero.playSound(CALVILIO_Sound_Enums.ID_TapButton_1, 1f, false);

        CALVILIO_GameView.pHero.post_Analytics_Screen_Button_Datas("CoinMultiplier", "RewardVideo", true);

        if (CALVILIO_GameView.pHero.isConnectedInternet())
        {
            if (CALVILIO_GameView.pAds.isRewardBasedVideoAvailable())
            {
                CALVILIO_GameView.pAds.ShowRewardBasedVideo();
                CALVILIO_GameView.bRewardedVideoTimeUp = false;
            }
            else
            {
                CALVILIO_GameView.pAds.RequestRewardBasedVideo();
                CALVILIO_GameView.Start_Toast(CALVILIO_Constants.NoVideoAvailable);
            }
        }
        else
        {
            CALVILIO_GameView.HS_ShowNoInternetAlert();
        }
        // The hand-animation flag goes from 0 to 1 and is saved to preferences on the first tap,
        // whether or not a video could be shown.
        if (CALVILIO_GameView.pHero.nCoinWatchVideoHandAnim == 0)
        {
            CALVILIO_GameView.pHero.nCoinWatchVideoHandAnim = 1;
            CALVILIO_Preference.getInstance()._Set<int>(CALVILIO_Constants.playerPref_CoinWatchvideo_HandAnim,CALVILIO_GameView.pHero.nCoinWatchVideoHandAnim);
        }
    }
    /// <summary>
    /// Refreshes the friend list if needed, then refetches scores with leaderboard type 0.
    /// </summary>
    public void HS_LBRetry()
    {
        CALVILIO_GameView.pHero.playSound(CALVILIO_Sound_Enums.ID_TapButton_1, 1f, false); 	
        gameViewOBJ.refreshFBListIfneeded();
        int leaderBoardType = 0;
        gameViewOBJ.getScoreFromInternet(leaderBoardType);
    }

    /// <summary>
    /// With a connection, starts login and blocks foreground ads. On the four listed screens, both
    /// leaderboard states go back to LB_NOT_DISPLAYED and the loading clock restarts, so
    /// draw_ChaseGameOverScreen shows Loading until results arrive or fLoadingTotTime passes.
    /// </summary>
    public void FB_ConnectionBtn()
    {
        CALVILIO_GameView.pHero.playSound(CALVILIO_Sound_Enums.ID_TapButton_1, 1f, false);

        if (CALVILIO_GameView.pHero.isConnectedInternet())
        {
            CALVILIO_GameView.pFacebook.FBLogin(gameViewOBJ.FBLoginCompleted, gameViewOBJ.FBLoginFailed);
            CALVILIO_GameView.pHero.bCanShowAdOnForeGround = false;

            if ((CALVILIO_GameView.nScreenMode == (int) CALVILIO_GameView.SCRN_MSG.HomeScreen) || 
                (CALVILIO_GameView.nScreenMode == (int) CALVILIO_GameView.SCRN_MSG.ChaseEndScreen) || 
                (CALVILIO_GameView.nScreenMode == (int) CALVILIO_GameView.SCRN_MSG.MissionResultScreen) ||
                (CALVILIO_GameView.nScreenMode == (int) CALVILIO_GameView.SCRN_MSG.DailyChallengeScreen))
            {
                // The chained assignment sets both the chase and the mission state to the same
                // value.
                CALVILIO_GameView.nLeaderBoard_Chase_DispState = CALVILIO_GameView.nLeaderBoard_Mission_DispState = (int)LEADERBOARD_STATES.LB_NOT_DISPLAYED;
                CALVILIO_GameView.fLoadingStrtTime = Time.time;
            }
        }

        else
            CALVILIO_GameView.HS_ShowNoInternetAlert();

        // The analytics event is sent with the "HomeScreen" label whether or not a connection was
        // present.
        CALVILIO_GameView.pHero.post_Analytics_Screen_Button_Datas("HomeScreen","FConnect", true);
    }

    /// <summary>
    /// With friend-list permission, sends the invite with the text shareMsg, a space, and shareURL.
    /// Without it, sets bInviteReLogin and runs login again.
    /// </summary>
    public void FB_InviteBtn()
    {
        CALVILIO_GameView.pHero.playSound(CALVILIO_Sound_Enums.ID_TapButton_1, 1f, false);

        if (CALVILIO_GameView.pHero.isConnectedInternet())
        {
            if (CALVILIO_GameView.pFacebook.HaveFrndListPermission)
            {
                CALVILIO_GameView.pHero.bCanShowAdOnForeGround = false;
                
                CALVILIO_GameView.pFacebook.inviteAppRequest(CALVILIO_Constants.AllShare,CALVILIO_GameView.shareMsg + " " + CALVILIO_GameView.shareURL, "Data", gameViewOBJ.AppInviteSucess, gameViewOBJ.AppInviteFailed);
            }
            else
            {
                CALVILIO_GameView.bInviteReLogin = true;
                CALVILIO_GameView.pHero.bCanShowAdOnForeGround = false;
                CALVILIO_GameView.pFacebook.FBLogin(gameViewOBJ.FBLoginCompleted, gameViewOBJ.FBLoginFailed);
            }
        }
        
        else
            CALVILIO_GameView.HS_ShowNoInternetAlert();
    }

    /// <summary>
    /// With the video offer on, the watch-video badge shows the full coin count. Otherwise the
    /// plain badge shows an eased count from fCoinWatchVideoPrevVal to nNoOfCollectedCoins over
    /// 1.0, truncated by the int cast (124.7 shows as "124").
    /// </summary>
    private void draw_KeyCoinLife_Datas()
    {
        if (CALVILIO_GameView.bCoinWatchVideoEnable)
        {
            Chs_WatchVideoCoinCnt.text = CALVILIO_Constants.nNoOfCollectedCoins.ToString();
            Chs_WatchVideoCoinCntImg.SetActive(true);
            Chs_CoinCntImg.SetActive(false);
        }
        else
        {
            Chs_CoinCount.text =((int)CALVILIO_GameView.pAnim_NoSpin.easeFunctions(
                CALVILIO_GameView.fCoinWatchVideoPrevVal, CALVILIO_Constants.nNoOfCollectedCoins, 1.0f, 
                (int)Anim_NoSpin.Ease_Types.linear)).ToString();

            // While bCoinWatchVideo_Sound is set and pHero.nSound is 0, the coin-count clip loops
            // on _AudioSource2 at the player's position. Once the animation reports finished, the
            // source stops and the flag is cleared, so the sound does not start again.
            if (CALVILIO_GameView.bCoinWatchVideo_Sound && CALVILIO_GameView.pHero.nSound == 0)
            {
                if (!CALVILIO_GameView.pHero._AudioSource2.isPlaying)
                {
                    CALVILIO_GameView.pHero._AudioSource2.clip = CALVILIO_GameView.pHero._AudioClips[CALVILIO_Sound_Enums.ID_Coin_Count_UI_Animation];
                    CALVILIO_GameView.pHero._AudioSource2.loop = true;
                    CALVILIO_GameView.pHero._AudioSource2.Play();
                    CALVILIO_GameView.pHero._AudioSource2.transform.position =
                        CALVILIO_GameView.pHero.player.transform.position;
                }
                else if (CALVILIO_GameView.pAnim_NoSpin.isAnimFinished() &&
                         CALVILIO_GameView.pHero._AudioSource2.isPlaying)
                {
                    CALVILIO_GameView.pHero._AudioSource2.Stop();
                    CALVILIO_GameView.bCoinWatchVideo_Sound = false;
                }
            }

            Chs_WatchVideoCoinCntImg.SetActive(false);
            Chs_CoinCntImg.SetActive(true);
        }
    }
    /// <summary>
    /// Restarts the slide from src on every call, even mid-move. Update then moves CaughtScrollRT's
    /// Y to dest over duration seconds. Being static, it can be called without an instance, but it
    /// needs CaughtScrollRT already set by Awake.
    /// </summary>
    public static void setScrollValInTab(float src,float dest,float duration)
    {
        isScrolling = true;
        scrollTimer = 0;
        srcY = src;
        destY = dest;
        scrollDuration = duration;
    }
}
