/*
 * Runs the end-of-mission results screen. Awake finds every child UI element by name and caches it
 * in static fields. OnEnable resets stars, buttons, counters and leaderboard rows to match the
 * finished mission. Update then redraws scores, counts and the leaderboard on every frame. The
 * leaderboard state is shared with CALVILIO_GameView through nLeaderBoard_Mission_DispState. This
 * class moves it to not-displayed, no-internet or connection-failed but never to data-ready. When
 * the state is data-ready, Alt_missionCompletedScrollDataSel fills the rows from the friends or
 * world scroll data. Each button handler hides the screen and hands control back to
 * CALVILIO_GameView.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System.Linq;

public class MissionEndManager : MonoBehaviour
{
	/// <summary>
	/// The friends and world tab panels are swapped by MsnFriendsTab and MsnWorldTab. Each panel
	/// carries its own pair of tab labels (F_ and W_). All of these fields are static, so if a
	/// second instance ran Awake, its lookups would replace the first one's.
	/// </summary>
	public static GameObject Lb_MsnFriends,Lb_MsnWorld;
	public static Text F_MsnFriendsTxt,F_MsnWorldTxt,W_MsnFriendsTxt,W_MsnWorldTxt;
	
	public static GameObject Msn_WatchVideoCoinCntImg,Msn_CoinCntImg;
	public static Text Msn_KeyCount,Msn_CoinCount,Msn_WatchVideoCoinCnt,Msn_LifeCount;
	/// <summary>
	/// These are the four plain leaderboard rows, used when the player's own entry is not ranked
	/// below 4. The arrays are sized and filled in Awake and indexed 0..3.
	/// </summary>
	public static GameObject[] Msn_LB_List;
	public static Image[] Msn_LB_ListImage ;
	public static Text[] Msn_LB_ListName ,Msn_LB_ListScore ,Msn_LB_ListRank ;
	/// <summary>
	/// These are the five rows used when the player's own entry has a rank above 4. Msn_LB_Dots is
	/// enabled alongside them, and slot 2 is switched on but never written by the fill loops.
	/// </summary>
	public static GameObject[] Msn_LB_DotList;
	public static Image[] Msn_LB_DotListImage ;
	public static Text[] Msn_LB_DotListName ,Msn_LB_DotListScore ,Msn_LB_DotListRank ;
	public static Image Msn_LB_Dots;
	public static Text Msn_MissionFailed,Msn_MissionScoreNumber,Msn_TotalScore,Msn_TotalScoreTxt;
	public static GameObject Star1, Star2, Star3;
	public static Animation Star1Anim,Star2Anim,Star3Anim;
	public static GameObject GreyThreeStars;
	public static GameObject Msn_SkipBtn;
	public static Image Msn_HomeBtn, Msn_RetryBtn,Msn_NextBtn;
	public static Text SkipBtnTxt; 
	/// <summary>
	/// These RectTransforms are re-anchored in OnEnable, depending on whether the Next button is
	/// shown.
	/// </summary>
	public static RectTransform Msn_RetryBtnPosition,Msn_HomeBtnPosition;
	
	public static GameObject Msn_FConnectBtn,Msn_FInviteBtn;
	public static GameObject MsnLB_RetryBtn;
	public static GameObject Msn_FCLife,Msn_FILife;
	public static Text Msn_FConnectTxt,Msn_FInviteTxt;
	public static Text MsnLB_RetryTxt;
	public static Text Msn_NoInternetTxt,Msn_LoadingTxt,Msn_LoginToContinue;

	/// <summary>
	/// This is found in Awake through the "Player" tag. It is used for the instance methods of
	/// CALVILIO_GameView, while everything else goes through its static members.
	/// </summary>
	public static CALVILIO_GameView  gameViewOBJ;

	public static bool showCoinIcon = true;

    /// <summary>
    /// Every lookup uses a fixed child name. Transform.Find returns null for an unknown name, so
    /// renaming a child in the hierarchy makes this method throw a NullReferenceException. Awake
    /// also hides most elements, so the screen starts empty until OnEnable decides what to show.
    /// </summary>
    private void Awake()
    {
		// A GameObject tagged "Player" must exist and carry CALVILIO_GameView when this runs.
		gameViewOBJ = GameObject.FindGameObjectWithTag("Player").GetComponent<CALVILIO_GameView>();
		Lb_MsnFriends = transform.Find("LB_Frnds").gameObject;
        Lb_MsnWorld = transform.Find("LB_World").gameObject;
        F_MsnFriendsTxt = Lb_MsnFriends.transform.Find("F_FriendsTxt").GetComponent<Text>();
        F_MsnWorldTxt = Lb_MsnFriends.transform.Find("F_WorldTxt").GetComponent<Text>();
        W_MsnFriendsTxt = Lb_MsnWorld.transform.Find("W_FriendsTxt").GetComponent<Text>();
        W_MsnWorldTxt = Lb_MsnWorld.transform.Find("W_WorldTxt").GetComponent<Text>();
        Lb_MsnFriends.SetActive(true);
        Lb_MsnWorld.SetActive(false);
        Msn_KeyCount = transform.Find("KeyCnt").transform.Find("KeyTxt").GetComponent<Text>();
        Msn_LifeCount = transform.Find("LifeCnt").transform.Find("LifeTxt").GetComponent<Text>();
        Msn_WatchVideoCoinCntImg = transform.Find("CoinCntWatchVideo").gameObject;
        Msn_CoinCntImg = transform.Find("CoinCnt").gameObject;
        Msn_WatchVideoCoinCnt = Msn_WatchVideoCoinCntImg.transform.Find("CoinTextWatchVideo").GetComponent<Text>();
        Msn_CoinCount = Msn_CoinCntImg.transform.Find("CoinText").GetComponent<Text>();
        Msn_WatchVideoCoinCntImg.SetActive(false);
        Msn_CoinCntImg.SetActive(false);
        // Child names are 1-based while array slots are 0-based. For example, i = 0 looks up
        // "List1", then "Image1", "Name1", "Rank1" and "Score1" under it.
        Msn_LB_List = new GameObject[4];
        Msn_LB_ListImage = new Image[4];
        Msn_LB_ListName = new Text[4];
        Msn_LB_ListRank = new Text[4];
        Msn_LB_ListScore = new Text[4];

        for (int i = 0; i < 4; i++)
        {
            Msn_LB_List[i] = transform.Find("List" + (i + 1).ToString()).gameObject;
            Msn_LB_ListImage[i] = Msn_LB_List[i].transform.Find("Image" + (i + 1).ToString()).GetComponent<Image>();
            Msn_LB_ListName[i] = Msn_LB_List[i].transform.Find("Name" + (i + 1).ToString()).GetComponent<Text>();
            Msn_LB_ListRank[i] = Msn_LB_List[i].transform.Find("Rank" + (i + 1).ToString()).GetComponent<Text>();
            Msn_LB_ListScore[i] = Msn_LB_List[i].transform.Find("Score" + (i + 1).ToString()).GetComponent<Text>();
            Msn_LB_List[i].SetActive(false);
        }
        // The dot layout has one row more than the plain list, so it is built in its own five-step
        // loop ("DotList1".."DotList5").
        Msn_LB_DotList = new GameObject[5];
        Msn_LB_DotListImage = new Image[5];
        Msn_LB_DotListName = new Text[5];
        Msn_LB_DotListRank = new Text[5];
        Msn_LB_DotListScore = new Text[5];
        for (int i = 0; i < 5; i++)
        {
            Msn_LB_DotList[i] = transform.Find("DotList" + (i + 1).ToString()).gameObject;
            Msn_LB_DotListImage[i] = Msn_LB_DotList[i].transform.Find("DImage" + (i + 1).ToString()).GetComponent<Image>();
            Msn_LB_DotListName[i] = Msn_LB_DotList[i].transform.Find("DName" + (i + 1).ToString()).GetComponent<Text>();
            Msn_LB_DotListRank[i] = Msn_LB_DotList[i].transform.Find("DRank" + (i + 1).ToString()).GetComponent<Text>();
            Msn_LB_DotListScore[i] = Msn_LB_DotList[i].transform.Find("DScore" + (i + 1).ToString()).GetComponent<Text>();
            Msn_LB_DotList[i].SetActive(false);
        }

        Msn_LB_Dots = transform.Find("DotimageInList").GetComponent<Image>();
        Msn_LB_Dots.enabled = false;
        Msn_MissionFailed = transform.Find("MissionFailed").GetComponent<Text>();
        Msn_MissionScoreNumber = transform.Find("ScoreMissionCompleted").GetComponent<Text>();
        Msn_TotalScore = transform.Find("TotalScoreTxt").GetComponent<Text>();
        Msn_TotalScoreTxt = transform.Find("TotalScoreCountTxt").GetComponent<Text>();

		GreyThreeStars = transform.Find("GreyStars").gameObject;
        Star1 = transform.Find("Star1").gameObject;
        Star1Anim = Star1.GetComponent<Animation>();
        Star2 = transform.Find("Star2").gameObject;
        Star2Anim = Star2.GetComponent<Animation>();
        Star3 = transform.Find("Star3").gameObject;
		Star3Anim = Star3.GetComponent<Animation>();
		GreyThreeStars.SetActive(false);
        
		Star1.SetActive(false);
        Star2.SetActive(false);
        Star3.SetActive(false);
        Msn_MissionFailed.enabled = false;
        Msn_MissionScoreNumber.enabled = false;
        Msn_SkipBtn = transform.Find("SkipBtn").gameObject;
        SkipBtnTxt = Msn_SkipBtn.transform.Find("Skip").GetComponent<Text>();
        Msn_HomeBtn = transform.Find("Home").GetComponent<Image>();
        Msn_RetryBtn = transform.Find("Retry").GetComponent<Image>();
        Msn_RetryBtnPosition = Msn_RetryBtn.GetComponent<RectTransform>();
        Msn_HomeBtnPosition = Msn_HomeBtn.GetComponent<RectTransform>();
        Msn_NextBtn=transform.Find("NextMsn").GetComponent<Image>();
        Msn_FConnectBtn = transform.Find("FConnectBtn").gameObject;
        Msn_FInviteBtn = transform.Find("FInviteBtn").gameObject;
        Msn_FCLife = Msn_FConnectBtn.transform.Find("LifeIcon").gameObject;
        Msn_FILife = Msn_FInviteBtn.transform.Find("LifeIcon").gameObject;
        MsnLB_RetryBtn = transform.Find("RetryBtn").gameObject;
        Msn_LoginToContinue = Msn_FConnectBtn.transform.Find("LoginToContinue").GetComponent<Text>();
        Msn_FConnectTxt = Msn_FConnectBtn.transform.Find("FConnectTxt").GetComponent<Text>();
        Msn_FInviteTxt = Msn_FInviteBtn.transform.Find("FInviteTxt").GetComponent<Text>();
        MsnLB_RetryTxt = MsnLB_RetryBtn.transform.Find("retryTxt").GetComponent<Text>();
        Msn_NoInternetTxt = transform.Find("Connection").GetComponent<Text>();
        Msn_LoadingTxt = transform.Find("Loading").GetComponent<Text>();
        Msn_FConnectBtn.SetActive(false);
        Msn_FInviteBtn.SetActive(false);
        MsnLB_RetryBtn.SetActive(false);
        Msn_LoadingTxt.enabled = false;
        // The object stays active and only the Text component is turned off. Later code therefore
        // toggles only Msn_NoInternetTxt.enabled.
        Msn_NoInternetTxt.gameObject.SetActive(true);
        Msn_NoInternetTxt.enabled = false;
        Msn_SkipBtn.SetActive(false);
        Msn_NextBtn.enabled=false;
    }
    /// <summary>
    /// OnEnable rebuilds the whole screen each time it is shown. If pHero or strDeviceID is null it
    /// returns at once, and the screen keeps whatever state it had before.
    /// </summary>
    void OnEnable()
    {
        if (CALVILIO_GameView.pHero == null || CALVILIO_GameView.strDeviceID == null)
        {
            return;
        }
        // In mission mode, with screen mode 5 and a star count other than -1, both coin counters
        // are hidden and the watch-video coin offer is switched off. draw_KeyCoinLife_Datas
        // repeats the same test every frame.
        if (CALVILIO_GameView.pHero.nGameMode == (int)GameType.GAME_MISSION && CALVILIO_GameView.nScreenMode == 5 && CALVILIO_GameView.pHero.pMissionData.nLevelStarCount != -1)
        {
            Msn_CoinCntImg.SetActive(false);
            Msn_WatchVideoCoinCntImg.SetActive(false);
            CALVILIO_GameView.bCoinWatchVideoEnable = false;
        }

        else
        {
            Msn_CoinCntImg.SetActive(true);
        }

        // When offline, the state is forced to no-internet. When the connection is back and the
        // state is still no-internet, it drops to not-displayed and a new score request is made,
        // so the board shows Loading instead of the old error.
        if (!CALVILIO_GameView.pHero.isConnectedInternet())
        {
            CALVILIO_GameView.nLeaderBoard_Mission_DispState = (int)LEADERBOARD_STATES.LB_NO_INTERNET;
        }
        else if (CALVILIO_GameView.nLeaderBoard_Mission_DispState == (int)LEADERBOARD_STATES.LB_NO_INTERNET)
        {
            CALVILIO_GameView.nLeaderBoard_Mission_DispState = (int)LEADERBOARD_STATES.LB_NOT_DISPLAYED;
            gameViewOBJ.getScoreFromInternet(1);
        }
		CALVILIO_GameView.pHero.playEnvironmentSound(CALVILIO_Sound_Enums.ID_LevelComplete_M, 1, Vector3.zero, 0.6f, false, true, 0, 0);
		
		// Stars are hidden before the animation chain below starts, so a star from the last
		// showing does not flash up.
		Star1.SetActive(false);
        Star2.SetActive(false);
        Star3.SetActive(false);

		// Screen mode 10 is the branch that shows the current score, the grey stars and the star
		// animation. Every other mode shows the failed text instead.
		if (CALVILIO_GameView.nScreenMode == 10)
		{
			// The player's world entry is looked up by device ID. If that entry's score is no
			// higher than the new total, the total is above zero and the device is online, the
			// board returns to Loading. The timeout clock is restarted from now.
			if(CALVILIO_GameView.pFacebook.Mission_Global!=null && CALVILIO_GameView.pFacebook.Mission_Global.ContainsKey(CALVILIO_GameView.strDeviceID) && CALVILIO_GameView.pHero.nTotScore_Mission > 0 && CALVILIO_GameView.pFacebook.Mission_Global[CALVILIO_GameView.strDeviceID].userScore <= CALVILIO_GameView.pHero.nTotScore_Mission && CALVILIO_GameView.pHero.isConnectedInternet())
			{
				CALVILIO_GameView.nLeaderBoard_Mission_DispState=(int)LEADERBOARD_STATES.LB_NOT_DISPLAYED;
				CALVILIO_GameView.fLoadingStrtTime = Time.time;
			}
			// This starts a chain of Invoke calls spaced 0.4 s apart. With nStar_Current = 3, star
			// 1 plays at once, star 2 at 0.4 s and star 3 at 0.8 s. With 1, only star 1 plays.
			if (CALVILIO_GameView.pHero.nStar_Current > 0)
			{
				playOneStar();
			}
		}

        // The plain list has four rows and the dot list has five, so the fifth dot row is cleared
        // on its own after the shared loop.
        for (int i = 0; i < 4; i++)
        {
            Msn_LB_List[i].SetActive(false);
            Msn_LB_DotList[i].SetActive(false);
        }
        Msn_LB_DotList[4].SetActive(false);
        // The canvas camera is assigned only if it has none and the game view has a 3D GUI camera.
        // planeDistance is set to 1 on every enable.
        if (GetComponent<Canvas>().worldCamera == null && CALVILIO_GameView.pOnGUI_3dObj_Camera != null)
        {
            GetComponent<Canvas>().worldCamera = CALVILIO_GameView.pOnGUI_3dObj_Camera.GetComponent<Camera>();
        }
        GetComponent<Canvas>().planeDistance = 1;
		if (CALVILIO_GameView.nScreenMode == 10) 
		{
			GreyThreeStars.SetActive(true);
			Msn_MissionFailed.enabled = false;
			Msn_MissionScoreNumber.enabled = true;
			Msn_MissionScoreNumber.text = CALVILIO_GameView.pHero.nScore_Current.ToString();
		}
		else 
		{
			GreyThreeStars.SetActive(false);
			// Only the English text is written inline. Other languages take
			// CALVILIO_Constants.MissionFailed.
			if (CALVILIO_GameView.bIsEnglishLanguage) 
			{
				Msn_MissionFailed.text = "Mission\n\t\tFailed";
			}
			else 
			{
				Msn_MissionFailed.text =CALVILIO_Constants.MissionFailed;
			}
			Msn_MissionScoreNumber.enabled = false;
			Msn_MissionFailed.enabled = true;
		}
        // When Next is shown, Retry and Home sit in a column at x ≈ 0.084, with Retry below Home.
        // When Next is hidden, Retry takes Next's anchors and Home moves down to Retry's usual
        // spot. anchoredPosition is zeroed so that each button's position comes from its anchors
        // alone.
        if (CALVILIO_GameView.nScreenMode == 10 || CALVILIO_GameView.pHero.pMissionData.nLevelStarCount != -1)
        {
            Msn_NextBtn.enabled = true;
            Msn_RetryBtnPosition.anchorMin= new Vector2(0.08437501f,0.05766668f);
			Msn_RetryBtnPosition.anchorMax=new Vector2(0.08437501f,0.05766668f);
            Msn_RetryBtnPosition.anchoredPosition = Vector2.zero;
            Msn_HomeBtnPosition.anchorMin = new Vector2(0.08437501f, 0.1536667f);
            Msn_HomeBtnPosition.anchorMax = new Vector2(0.08437501f, 0.1536667f);
            Msn_HomeBtnPosition.anchoredPosition = Vector2.zero;
        }
        else
        {
            Msn_NextBtn.enabled = false;
            Msn_RetryBtnPosition.anchorMin = Msn_NextBtn.GetComponent<RectTransform>().anchorMin;
            Msn_RetryBtnPosition.anchorMax = Msn_NextBtn.GetComponent<RectTransform>().anchorMax;
            Msn_RetryBtnPosition.anchoredPosition = Vector2.zero;
            Msn_HomeBtnPosition.anchorMin = new Vector2(0.08437501f, 0.05766668f);
            Msn_HomeBtnPosition.anchorMax = new Vector2(0.08437501f, 0.05766668f);
            Msn_HomeBtnPosition.anchoredPosition = Vector2.zero;
        }
		F_MsnFriendsTxt.text=CALVILIO_Constants.Friends ;
		F_MsnWorldTxt.text=CALVILIO_Constants.World;
		W_MsnFriendsTxt.text=CALVILIO_Constants.Friends ;
		W_MsnWorldTxt.text=CALVILIO_Constants.World;
		// Skip is offered only on a non-success screen in mission mode, on the newest unlocked
		// mission, after at least four retries. For example, nMissionID 6 with unlocked level 7
		// gives 7 >= 7, so with nRetryCount 4 the button is shown.
		if (CALVILIO_GameView.nScreenMode != 10 && CALVILIO_GameView.pHero.nGameMode == (int)GameType.GAME_MISSION && CALVILIO_GameView.pHero.pMissionData!=null && CALVILIO_GameView.pHero.nMissionID+1 >= CALVILIO_GameView.pMapObj.getUnlockedLevel() && CALVILIO_GameView.pHero.pMissionData.nRetryCount >= 4)
        {
            Msn_SkipBtn.SetActive(true);
        }
        else
        {
            Msn_SkipBtn.SetActive(false);
        }
        Msn_FConnectBtn.SetActive(false);
        Msn_FConnectTxt.enabled = false;
        Msn_LoginToContinue.enabled = false;
        // These counters are seeded here and then refreshed by Update on every frame.
        Msn_KeyCount.text = CALVILIO_Constants.nTotKeysCount.ToString();
        Msn_LifeCount.text = (CALVILIO_GameView.pHero.pCalviLio_LifeCalc.getCurrentLifeCount()).ToString();
        Msn_WatchVideoCoinCnt.text= CALVILIO_Constants.nNoOfCollectedCoins.ToString();
        Msn_CoinCount.text = CALVILIO_Constants.nNoOfCollectedCoins.ToString();
		// On the friends tab, online but not logged in to Facebook, the status texts are cleared
		// and Alt_missionCompletedScrollDataSel shows the connect button. The early return skips
		// the total-score, retry and coin-counter steps below, so the coin counter keeps the
		// choice made near the top.
		if (!CALVILIO_GameView.pFacebook.isFBLoginSucess () && CALVILIO_GameView.nMC_ScrollType == 0 && CALVILIO_GameView.pHero.isConnectedInternet ()) {
			Msn_NoInternetTxt.enabled = false;
			if (Msn_LoadingTxt.enabled)
			{
				Msn_LoadingTxt.enabled = false;
			}
			if (MsnLB_RetryBtn.activeInHierarchy)
			{
				MsnLB_RetryBtn.SetActive(false);
			}

            if (Msn_FInviteBtn.activeInHierarchy)
			{
				Msn_FInviteBtn.SetActive(false);
			}
            Alt_missionCompletedScrollDataSel();
            return;
		}
		else if (CALVILIO_GameView.nLeaderBoard_Mission_DispState == (int)LEADERBOARD_STATES.LB_NO_INTERNET)
        {
            Msn_NoInternetTxt.text = CALVILIO_Constants.NoInternet;
            if (!Msn_NoInternetTxt.enabled)
            {
                Msn_NoInternetTxt.enabled = true;
            }
            if (Msn_LoadingTxt.enabled)
            {
                Msn_LoadingTxt.enabled = false;
            }
            if (Msn_LoginToContinue.enabled)
            {
                Msn_LoginToContinue.enabled = false;
            }
            if (Msn_FConnectBtn.activeInHierarchy)
            {
                Msn_FConnectBtn.SetActive(false);
            }
            if (Msn_FConnectTxt.enabled)
            {
                Msn_FConnectTxt.enabled = false;
            }
            if (Msn_FInviteBtn.activeInHierarchy)
            {
                Msn_FInviteBtn.SetActive(false);
            }
           
			// Only row 1 of each list is tested. When either one is visible, all nine rows are
			// hidden together.
			if(Msn_LB_List[1].activeInHierarchy || Msn_LB_DotList[1].activeInHierarchy)
			{
				for(int j=0;j<4;j++)
				{
					Msn_LB_List[j].SetActive(false);
					Msn_LB_DotList[j].SetActive(false);
				}
				Msn_LB_DotList[4].SetActive(false);
				
			}
        }
        else if (CALVILIO_GameView.nLeaderBoard_Mission_DispState == (int)LEADERBOARD_STATES.LB_CONNECTION_FAILED)
        {
            Msn_NoInternetTxt.text =CALVILIO_Constants.ConnectionFailed;
            if (!Msn_NoInternetTxt.enabled)
            {
                Msn_NoInternetTxt.enabled = true;
            }
            if (Msn_LoadingTxt.enabled)
            {
                Msn_LoadingTxt.enabled = false;
            }
            if (Msn_LoginToContinue.enabled)
            {
                Msn_LoginToContinue.enabled = false;
            }
            if (Msn_FConnectBtn.activeInHierarchy)
            {
                Msn_FConnectBtn.SetActive(false);
            }
            if (Msn_FConnectTxt.enabled)
            {
                Msn_FConnectTxt.enabled = false;
            }
            if (MsnLB_RetryBtn.activeInHierarchy)
            {
                MsnLB_RetryBtn.SetActive(false);
            }
            if (Msn_FInviteBtn.activeInHierarchy)
            {
                Msn_FInviteBtn.SetActive(false);
            }
			if(Msn_LB_List[1].activeInHierarchy || Msn_LB_DotList[1].activeInHierarchy)
			{
				for(int j=0;j<4;j++)
				{
					Msn_LB_List[j].SetActive(false);
					Msn_LB_DotList[j].SetActive(false);
				}
				Msn_LB_DotList[4].SetActive(false);
			}
        }
        else if (CALVILIO_GameView.nLeaderBoard_Mission_DispState == (int)LEADERBOARD_STATES.LB_NOT_DISPLAYED)
        {
			if(Msn_LB_List[1].activeInHierarchy || Msn_LB_DotList[1].activeInHierarchy)
			{
				for(int j=0;j<4;j++)
				{
					Msn_LB_List[j].SetActive(false);
					Msn_LB_DotList[j].SetActive(false);
				}
				Msn_LB_DotList[4].SetActive(false);
				
			}
			if (Msn_FInviteBtn.activeInHierarchy)
			{
				Msn_FInviteBtn.SetActive(false);
			}
            if (Msn_NoInternetTxt.enabled)
            {
                Msn_NoInternetTxt.enabled = false;
            }
            Msn_LoadingTxt.text = CALVILIO_Constants.Loading;
            if (!Msn_LoadingTxt.enabled)
            {
                Msn_LoadingTxt.enabled = true;
            }
            if (Msn_LoginToContinue.enabled)
            {
                Msn_LoginToContinue.enabled = false;
            }
            if (Msn_FConnectBtn.activeInHierarchy)
            {
                Msn_FConnectBtn.SetActive(false);
            }
            if (Msn_FConnectTxt.enabled)
            {
                Msn_FConnectTxt.enabled = false;
            }
            if (MsnLB_RetryBtn.activeInHierarchy)
            {
                MsnLB_RetryBtn.SetActive(false);
            }

            if ((Time.time - CALVILIO_GameView.fLoadingStrtTime) > CALVILIO_GameView.fLoadingTotTime)
            {
                CALVILIO_GameView.nLeaderBoard_Mission_DispState = (int)LEADERBOARD_STATES.LB_CONNECTION_FAILED;
            }
            if (Msn_LB_Dots.enabled)
            {
                Msn_LB_Dots.enabled = false;
            }
        }
        else if (CALVILIO_GameView.nLeaderBoard_Mission_DispState == (int)LEADERBOARD_STATES.LB_DATA_READY)
        {
            Msn_NoInternetTxt.enabled = false;
            if (Msn_LoadingTxt.enabled)
            {
                Msn_LoadingTxt.enabled = false;
            }
            if (MsnLB_RetryBtn.activeInHierarchy)
            {
                MsnLB_RetryBtn.SetActive(false);
            }
            if (Msn_FInviteBtn.activeInHierarchy)
            {
                Msn_FInviteBtn.SetActive(false);
            }
            Alt_missionCompletedScrollDataSel();
        }
		Msn_TotalScore.enabled=true;
		Msn_TotalScore.text=CALVILIO_Constants.TotalScore ;
		Msn_TotalScoreTxt.enabled=true;
        Msn_TotalScoreTxt.text = CALVILIO_GameView.pHero.nTotScore_Mission.ToString();
        // This runs after the state block. A state that turned into connection-failed just above
        // therefore gets its retry button in this same call.
        if (CALVILIO_GameView.nLeaderBoard_Mission_DispState == (int)LEADERBOARD_STATES.LB_CONNECTION_FAILED || CALVILIO_GameView.nLeaderBoard_Mission_DispState == (int)LEADERBOARD_STATES.LB_NO_INTERNET)
        {
            MsnLB_RetryBtn.SetActive(true);
			MsnLB_RetryTxt.text=CALVILIO_Constants.Retry;
			Msn_NoInternetTxt.enabled=true;
		    Msn_LoadingTxt.enabled=false;
        }

        // Only one coin counter is shown: the watch-video one while the offer is on, otherwise the
        // plain one.
        if (CALVILIO_GameView.bCoinWatchVideoEnable)
        {
            Msn_WatchVideoCoinCntImg.SetActive(true);
            Msn_CoinCntImg.SetActive(false);
        }
        else
        {
            Msn_WatchVideoCoinCntImg.SetActive(false);
            Msn_CoinCntImg.SetActive(true);
        }
    }
    /// <summary>
    /// Cancelling here stops a pending playTwoStar or playThreeStar from firing after the screen is
    /// closed, or on a later showing.
    /// </summary>
    void OnDisable()
    {
        CancelInvoke();
    }
    /// <summary>
    /// Each step shows its star, plays its Animation and schedules the next step only while
    /// nStar_Current is higher. With a value of 2, the chain stops after playTwoStar.
    /// </summary>
    void playOneStar()
    {
        Star1.SetActive(true);
        Star1Anim.Play();
        if (CALVILIO_GameView.pHero.nStar_Current > 1)
        {
            Invoke("playTwoStar", 0.4f);
        }
    }

    void playTwoStar()
    {
        Star2.SetActive(true);
        Star2Anim.Play();
        if (CALVILIO_GameView.pHero.nStar_Current > 2)
        {
            Invoke("playThreeStar", 0.4f);
        }
    }

    void playThreeStar()
    {
        Star3.SetActive(true);
        Star3Anim.Play();
	}

	/// <summary>
	/// Update re-applies the total score and the counters on every frame. It also runs the
	/// leaderboard state machine in draw_MissionGameOverScreen, so network results and timeouts
	/// show up without reopening the screen.
	/// </summary>
	void Update()
	{
		Msn_TotalScore.enabled=true;
		Msn_TotalScore.text=CALVILIO_Constants.TotalScore ;
		Msn_TotalScoreTxt.enabled=true;
		Msn_TotalScoreTxt.text=CALVILIO_GameView.pHero.nTotScore_Mission.ToString();
		// Escape is ignored while the achievement alert is open. Otherwise it closes the topmost
		// alert first: the no-internet alert, then the rate-it alert. Only when neither is open
		// does it leave the screen, to daily challenges or to the mission screen.
		if (Input.GetKeyUp(KeyCode.Escape) && !CALVILIO_GameView.AchievementAlertCanvas.activeInHierarchy)
		{
			if (CALVILIO_GameView.NoInternetConnectionAlert.activeInHierarchy)
			{
				gameViewOBJ.HS_CloseNoInternetAlert();
			}
			else if (CALVILIO_GameView.RateItAlertCanvas.activeInHierarchy)
			{
				CALVILIO_GameView.RateItAlertCanvas.SetActive(false);
			}
			else
			{
				if (CALVILIO_GameView.bDailyChallenge)
				{
					homeScreenButtonEvents();
				}
				else
				{
					CALVILIO_GameView.setScreenMode((int)CALVILIO_GameView.SCRN_MSG.MissionScreen);
				}

				gameObject.SetActive(false);
			}
		}
		draw_MissionGameOverScreen();
		draw_KeyCoinLife_Datas();
		if (CALVILIO_GameView.nScreenMode == 10)
			Msn_MissionScoreNumber.text=CALVILIO_GameView.pHero.nScore_Current.ToString() ;
		Msn_KeyCount.text=CALVILIO_Constants.nTotKeysCount.ToString() ;
		Msn_LifeCount.text= (CALVILIO_GameView.pHero.pCalviLio_LifeCalc.getCurrentLifeCount()).ToString();

		Msn_WatchVideoCoinCnt.text=CALVILIO_Constants.nNoOfCollectedCoins.ToString();
		Msn_CoinCount.text=CALVILIO_Constants.nNoOfCollectedCoins.ToString();
        // This is called on every frame for as long as canpostFeedStory stays true. The second
        // argument is the 1-based mission number.
        if (CALVILIO_GameView.canpostFeedStory == true)
        {
            CALVILIO_GameView.postFeedStory((int)CALVILIO_GameView.deLinkURLtype.MissionScreen, (CALVILIO_GameView.pHero.nMissionID + 1).ToString(), "0");
        }
	}
    /// <summary>
    /// This is the Escape route out of a daily challenge. It switches to the daily challenges
    /// screen, swaps the canvases and clears bDailyChallenge. MsnHomeBtn calls the
    /// CALVILIO_GameView method of the same name instead.
    /// </summary>
    public static void homeScreenButtonEvents()
    {
        CALVILIO_GameView.setScreenMode((int)CALVILIO_GameView.SCRN_MSG.DailyChallenges);
        CALVILIO_GameView.HomeScreenCanvas.SetActive(false);
        CALVILIO_GameView.DailyChallengeScreenCanvas.SetActive(true);
        CALVILIO_GameView.pHero.ReducingPlayerAlphaWhileUsingUseKey(true);
        CALVILIO_GameView.pHero.Chase_RobbScene_DataSel();
        CALVILIO_GameView.bDailyChallenge = false;
        CALVILIO_GameView.pHero.PlayerObj.ShowGiven_Streets(25, false, false);
    }
	/// <summary>
	/// This is the per-frame version of OnEnable's state block, and it covers the same four states.
	/// Unlike OnEnable, it hides the invite button in every state except data-ready, where
	/// Alt_missionCompletedScrollDataSel decides.
	/// </summary>
	private void draw_MissionGameOverScreen()
	{
        if (CALVILIO_GameView.nLeaderBoard_Mission_DispState == (int)LEADERBOARD_STATES.LB_NO_INTERNET)
		{
			Msn_FInviteBtn.SetActive(false);
			Msn_NoInternetTxt.text=CALVILIO_Constants.NoInternet;
			if(!Msn_NoInternetTxt.enabled)
			{
				Msn_NoInternetTxt.enabled=true;
			}
			if(Msn_LoadingTxt.enabled)
			{
				Msn_LoadingTxt.enabled=false;
			}
			if(Msn_LoginToContinue.enabled)
			{
				Msn_LoginToContinue.enabled=false;
			}
			if(Msn_FConnectBtn.activeInHierarchy)
			{
				Msn_FConnectBtn.SetActive(false);
			}
			if(Msn_FConnectTxt.enabled)
			{
				Msn_FConnectTxt.enabled=false;
			}
			if(Msn_LB_List[1].activeInHierarchy || Msn_LB_DotList[1].activeInHierarchy)
			{
				for(int i=0;i<4;i++)
				{
					Msn_LB_List[i].SetActive(false);
					Msn_LB_DotList[i].SetActive(false);
				}
				Msn_LB_DotList[4].SetActive(false);
				
			}
		}
		else if (CALVILIO_GameView.nLeaderBoard_Mission_DispState == (int)LEADERBOARD_STATES.LB_CONNECTION_FAILED)
		{
			Msn_FInviteBtn.SetActive(false);
			Msn_NoInternetTxt.text=CALVILIO_Constants.ConnectionFailed;
			if(!Msn_NoInternetTxt.enabled)
			{
				Msn_NoInternetTxt.enabled=true;
			}
			if(Msn_LoadingTxt.enabled)
			{
				Msn_LoadingTxt.enabled=false;
			}
			if(Msn_LoginToContinue.enabled)
			{
				Msn_LoginToContinue.enabled=false;
			}
			if(Msn_FConnectBtn.activeInHierarchy)
			{
				Msn_FConnectBtn.SetActive(false);
			}
			if(Msn_FConnectTxt.enabled)
			{
				Msn_FConnectTxt.enabled=false;
			}
			if(MsnLB_RetryBtn.activeInHierarchy)
			{
				MsnLB_RetryBtn.SetActive(false);
			}
			if(Msn_LB_List[1].activeInHierarchy || Msn_LB_DotList[1].activeInHierarchy)
			{
				for(int i=0;i<4;i++)
				{
					Msn_LB_List[i].SetActive(false);
					Msn_LB_DotList[i].SetActive(false);
				}
				Msn_LB_DotList[4].SetActive(false);
				
			}
		}
		else if (CALVILIO_GameView.nLeaderBoard_Mission_DispState == (int)LEADERBOARD_STATES.LB_NOT_DISPLAYED)
		{
			Msn_FInviteBtn.SetActive(false);
		
			if(Msn_NoInternetTxt.enabled)
			{
				Msn_NoInternetTxt.enabled=false;
			}
			Msn_LoadingTxt.text=CALVILIO_Constants.Loading;
			if(!Msn_LoadingTxt.enabled)
			{
				Msn_LoadingTxt.enabled=true;
			}
			if(Msn_LoginToContinue.enabled)
			{
				Msn_LoginToContinue.enabled=false;
			}
			if(Msn_FConnectBtn.activeInHierarchy)
			{
				Msn_FConnectBtn.SetActive(false);
			}
			if(Msn_FConnectTxt.enabled)
			{
				Msn_FConnectTxt.enabled=false;
			}
			if(MsnLB_RetryBtn.activeInHierarchy)
			{
				MsnLB_RetryBtn.SetActive(false);
			}
			
			// This is the timeout that ends a Loading state that never receives data.
			// fLoadingStrtTime is reset in OnEnable and in FB_ConnectionBtn.
			if ((Time.time - CALVILIO_GameView.fLoadingStrtTime) > CALVILIO_GameView.fLoadingTotTime)
			{
				CALVILIO_GameView.nLeaderBoard_Mission_DispState=(int)LEADERBOARD_STATES.LB_CONNECTION_FAILED;
			}
			if(Msn_LB_Dots.enabled)
			{
				Msn_LB_Dots.enabled=false;
			}
			if(Msn_LB_List[1].activeInHierarchy || Msn_LB_DotList[1].activeInHierarchy)
			{
				for(int i=0;i<4;i++)
				{
					Msn_LB_List[i].SetActive(false);
					Msn_LB_DotList[i].SetActive(false);
				}
				Msn_LB_DotList[4].SetActive(false);
				
			}
		}
		else if (CALVILIO_GameView.nLeaderBoard_Mission_DispState == (int)LEADERBOARD_STATES.LB_DATA_READY) 
		{
			Msn_NoInternetTxt.enabled=false;
			if(Msn_LoadingTxt.enabled)
			{
				Msn_LoadingTxt.enabled=false;
			}
			if(MsnLB_RetryBtn.activeInHierarchy)
			{
				MsnLB_RetryBtn.SetActive(false);
			}

            Alt_missionCompletedScrollDataSel();
		}
		// If the timeout above has just flipped the state, this block already sees
		// connection-failed. It shows the retry button and the error text in the same frame.
		if (CALVILIO_GameView.nLeaderBoard_Mission_DispState == (int)LEADERBOARD_STATES.LB_CONNECTION_FAILED || CALVILIO_GameView.nLeaderBoard_Mission_DispState == (int)LEADERBOARD_STATES.LB_NO_INTERNET)
		{

			MsnLB_RetryBtn.SetActive(true);
			
			MsnLB_RetryTxt.text=CALVILIO_Constants.Retry;
			Msn_NoInternetTxt.enabled=true;
			Msn_LoadingTxt.enabled=false;
		}
	}
    /// <summary>
    /// This fills the leaderboard rows for the active tab (nMC_ScrollType 0 = friends, 1 = world).
    /// It runs from OnEnable and on every frame in the data-ready state. fbUserId stays null unless
    /// the Facebook login succeeded.
    /// </summary>
    public void Alt_missionCompletedScrollDataSel()
    {
        string fbUserId = null;
        if (CALVILIO_GameView.pFacebook.isFBLoginSucess())
		fbUserId = CALVILIO_GameView.pFacebook.getMEUserID ();
        // This is cleared on every call and set again only when the friends list has fewer entries
        // than the rows being filled.
        CALVILIO_GameView.bDrawInvite_Mission = false;
        int icount;
		switch (CALVILIO_GameView.nMC_ScrollType) 
		{
			case 0://Friends
				if (CALVILIO_GameView.pFacebook.isFBLoginSucess ()) 
				{
					if (CALVILIO_GameView.pCALVILIO_ScrollData_MC_FbFriends != null) 
					{

						// The player counts as "below the top" when their own entry in the scroll
						// data has a Rank above 4. Rank is a string read with int.Parse, which
						// throws on a value that is not numeric. The flag stays false when the
						// friends dictionary does not contain fbUserId.
						bool bMeInSecPlace=false;
						if(CALVILIO_GameView.pFacebook.Mission_Friends!=null && !string.IsNullOrEmpty(fbUserId) && CALVILIO_GameView.pFacebook.Mission_Friends.ContainsKey(fbUserId))
						{
							for(int i = 0; i < CALVILIO_GameView.pCALVILIO_ScrollData_MC_FbFriends.Count; i++)
							{
								if (CALVILIO_GameView.pCALVILIO_ScrollData_MC_FbFriends.ElementAt(i).Id.Equals(fbUserId) && int.Parse(CALVILIO_GameView.pCALVILIO_ScrollData_MC_FbFriends.ElementAt(i).Rank)>4)
								{
									bMeInSecPlace=true;
								}
							}
						}

						// In the dot layout, the plain rows are hidden and one dot row is shown
						// for each scroll entry. The fifth dot row is always shown as well. icount
						// becomes 5, so five slots are walked below.
						if(bMeInSecPlace)
						{
							icount=5;
							Msn_LB_Dots.enabled=true;
							for(int i = 0; i < CALVILIO_GameView.pCALVILIO_ScrollData_MC_FbFriends.Count; i++)
							{
								if(i<4)
								{
									Msn_LB_List[i].SetActive(false);
								}
								Msn_LB_DotList[i].SetActive(true);
							}
							Msn_LB_DotList[4].SetActive(true);
						}
						else
						{
							// In the plain layout, rows are shown for the entries that exist, up
							// to four. The dot rows are hidden.
							icount=4;
							Msn_LB_Dots.enabled=false;
							for(int i = 0; i < CALVILIO_GameView.pCALVILIO_ScrollData_MC_FbFriends.Count; i++)
							{
								if(i<4)
									Msn_LB_List[i].SetActive(true);
								Msn_LB_DotList[i].SetActive(false);
							}
							Msn_LB_DotList[4].SetActive(false);
						}
						// Slots past the end of the scroll data are not written. Instead they set
						// bDrawInvite_Mission. For example, with two friends in the plain layout,
						// slots 2 and 3 set the flag.
						for (int i = 0; i < icount; i++) 
						{

							if (i < CALVILIO_GameView.pCALVILIO_ScrollData_MC_FbFriends.Count) 
							{
								if (bMeInSecPlace) 
								{
									// Slot 2 is skipped in the dot layout, so its name, rank and
									// score stay as they were.
									if(i==2)
									continue;
									// An entry without a texture keeps the sprite it had, as on the
									// world tab.
									if (CALVILIO_GameView.pCALVILIO_ScrollData_MC_FbFriends.ElementAt (i).pTexture != null) {
										CALVILIO_GameView.setProfileSprite(Msn_LB_DotListImage [i], CALVILIO_GameView.pCALVILIO_ScrollData_MC_FbFriends.ElementAt (i).pTexture);
									}
									// Rows are reused, so every slot is recoloured. The player's
									// own row is yellow and all others are white.
									if(CALVILIO_GameView.pCALVILIO_ScrollData_MC_FbFriends.ElementAt (i)!=null && CALVILIO_GameView.pCALVILIO_ScrollData_MC_FbFriends.ElementAt (i).Id.Equals(fbUserId))
									{


										Msn_LB_DotListRank [i].color=Color.yellow;
										Msn_LB_DotListName [i].color=Color.yellow;
										Msn_LB_DotListScore [i].color=Color.yellow;
										// This writes the player's name as CALVILIO_Constants.Me back
										// into the shared scroll data, so later reads of that
										// entry see Me, not the stored name.
										CALVILIO_GameView.pCALVILIO_ScrollData_MC_FbFriends.ElementAt (i).Name=CALVILIO_Constants.Me;
										
										
									}
									else
									{
										Msn_LB_DotListRank [i].color=Color.white;
										Msn_LB_DotListName [i].color=Color.white;
										Msn_LB_DotListScore [i].color=Color.white;
									}
									Msn_LB_DotListRank [i].text = CALVILIO_GameView.pCALVILIO_ScrollData_MC_FbFriends.ElementAt (i).Rank.ToString();

									// A missing name is replaced by a 1-based placeholder. For
									// example, slot 0 shows "Player_1".
									if (CALVILIO_GameView.pCALVILIO_ScrollData_MC_FbFriends.ElementAt (i).Name != null) {
										Msn_LB_DotListName [i].text = CALVILIO_GameView.pCALVILIO_ScrollData_MC_FbFriends.ElementAt (i).Name.ToString();

									} else {
										Msn_LB_DotListName [i].text = "Player_" + (i + 1).ToString();
									}
									Msn_LB_DotListScore [i].text = CALVILIO_GameView.pCALVILIO_ScrollData_MC_FbFriends.ElementAt (i).Score.ToString();
								} 
								else 
								{
									if (CALVILIO_GameView.pCALVILIO_ScrollData_MC_FbFriends.ElementAt (i).pTexture != null) {
										CALVILIO_GameView.setProfileSprite(Msn_LB_ListImage [i], CALVILIO_GameView.pCALVILIO_ScrollData_MC_FbFriends.ElementAt (i).pTexture);
									}
									if(CALVILIO_GameView.pCALVILIO_ScrollData_MC_FbFriends.ElementAt (i)!=null && CALVILIO_GameView.pCALVILIO_ScrollData_MC_FbFriends.ElementAt (i).Id.Equals(fbUserId))
									{
										Msn_LB_ListRank [i].color=Color.yellow;
										Msn_LB_ListName [i].color=Color.yellow;
										Msn_LB_ListScore [i].color=Color.yellow;
										CALVILIO_GameView.pCALVILIO_ScrollData_MC_FbFriends.ElementAt (i).Name=CALVILIO_Constants.Me;
										
									}
									else
									{
										Msn_LB_ListRank [i].color=Color.white;
										Msn_LB_ListName [i].color=Color.white;
										Msn_LB_ListScore [i].color=Color.white;
									}

									Msn_LB_ListRank [i].text = CALVILIO_GameView.pCALVILIO_ScrollData_MC_FbFriends.ElementAt (i).Rank.ToString();
									if (CALVILIO_GameView.pCALVILIO_ScrollData_MC_FbFriends.ElementAt (i).Name != null)
									{
										Msn_LB_ListName [i].text = CALVILIO_GameView.pCALVILIO_ScrollData_MC_FbFriends.ElementAt (i).Name.ToString();
									}
									else
									{
										Msn_LB_ListName [i].text = "Player_" + (i + 1).ToString();
									}
									Msn_LB_ListScore [i].text = CALVILIO_GameView.pCALVILIO_ScrollData_MC_FbFriends.ElementAt (i).Score.ToString();
								}
							} 
							else 
							{
								CALVILIO_GameView.bDrawInvite_Mission = true;
							}
						}
						// With fewer friends than rows, the dots image and the unused rows from
						// Count up to 3 are hidden. The fifth dot row is hidden too, and the
						// invite button is shown in their place.
						if (CALVILIO_GameView.bDrawInvite_Mission) 
						{
							Msn_LB_Dots.enabled=false;
							for(int i=CALVILIO_GameView.pCALVILIO_ScrollData_MC_FbFriends.Count ;i<4;i++)
							{
								Msn_LB_List[i].SetActive (false);
								Msn_LB_DotList[i].SetActive (false);
							}
							Msn_LB_DotList[4].SetActive(false);
							Msn_FConnectBtn.SetActive (false);
							Msn_FInviteBtn.SetActive (true);
							Msn_FInviteTxt.text=CALVILIO_Constants.Invite;
							Msn_FInviteTxt.enabled=true;
							Msn_FILife.SetActive (false);
						} 
						else
						{

							Msn_FInviteBtn.SetActive (false);
						}


					}
					// When logged in, the connect button is always hidden, even if the friends
					// scroll data is still null.
					Msn_FConnectBtn.SetActive (false);
				} 
				else 
				{
					// When not logged in, every row is cleared and the connect button is shown
					// with the login prompt.
					Msn_LB_Dots.enabled=false;
					for (int i = 0; i < 4; i++) 
					{
						Msn_LB_List[i].SetActive (false);
						Msn_LB_DotList[i].SetActive (false);
					}
					Msn_LB_DotList[4].SetActive(false);
					Msn_FConnectBtn.SetActive (true);
					Msn_FConnectTxt.text=CALVILIO_Constants.FbConnect;
					Msn_LoginToContinue.text = CALVILIO_GameView.fbLogInTxt;
					Msn_FConnectTxt.enabled=true;
					Msn_LoginToContinue.enabled=true;
					Msn_FCLife.SetActive (false);
				}
				break;
			// The world tab never shows the connect or invite buttons.
			case 1://World
				if (Msn_FConnectBtn.activeInHierarchy)
				{
					Msn_FConnectBtn.SetActive (false);
				}
				if (Msn_FInviteBtn.activeInHierarchy)
				{
					Msn_FInviteBtn.SetActive (false);
				}
				if (CALVILIO_GameView.pCALVILIO_ScrollData_MC_FbGlobal != null) 
				{
					bool bMeInSecPlace=false;
					icount=4;

					// The player's own world entry is looked up by Facebook user ID when logged
					// in, and by device ID otherwise.
					string lbLook=null;
					if(CALVILIO_GameView.pFacebook.isFBLoginSucess())
					{
						lbLook=fbUserId;
					}
					else
					{
						lbLook=CALVILIO_GameView.strDeviceID;
					}
					
					if(CALVILIO_GameView.pFacebook.Mission_Global!=null && CALVILIO_GameView.pFacebook.Mission_Global.ContainsKey(lbLook))
					{

						for(int i = 0; i < CALVILIO_GameView.pCALVILIO_ScrollData_MC_FbGlobal.Count; i++)
						{
							if (CALVILIO_GameView.pCALVILIO_ScrollData_MC_FbGlobal.ElementAt(i).Id.Equals(lbLook) && int.Parse(CALVILIO_GameView.pCALVILIO_ScrollData_MC_FbGlobal.ElementAt(i).Rank)>4)
							{
								bMeInSecPlace=true;
							}
						}
					}

					// Unlike the friends tab, the row switches here always cover all four plain
					// rows, or all five dot rows, whatever the entry count. The fill loop below
					// writes only the slots under Count.
					if(bMeInSecPlace)
					{
						icount=5;
						Msn_LB_Dots.enabled=true;
						for(int i = 0; i < 4; i++)
						{
							Msn_LB_List[i].SetActive(false);
							Msn_LB_DotList[i].SetActive(true);
						}
						Msn_LB_DotList[4].SetActive(true);
					}
					else
					{
						icount=4;
						Msn_LB_Dots.enabled=false;
						for(int i = 0; i < 4; i++)
						{
							Msn_LB_List[i].SetActive(true);
							Msn_LB_DotList[i].SetActive(false);
						}
						Msn_LB_DotList[4].SetActive(false);
					}
					for (int i = 0; i < icount; i++) 
					{
							if (i < CALVILIO_GameView.pCALVILIO_ScrollData_MC_FbGlobal.Count) 
							{
								if (bMeInSecPlace) 
								{
									if(i==2)
									continue;
									// Profile pictures appear only when logged in to Facebook.
									// Otherwise the image component is disabled, so a guest sees
									// names and scores only. An entry without a texture keeps its
									// old sprite.
									if(CALVILIO_GameView.pFacebook.isFBLoginSucess())
									{
										if(!Msn_LB_DotListImage[i].enabled)
											Msn_LB_DotListImage[i].enabled=true;
										if (CALVILIO_GameView.pCALVILIO_ScrollData_MC_FbGlobal.ElementAt (i).pTexture != null) {
											CALVILIO_GameView.setProfileSprite(Msn_LB_DotListImage [i], CALVILIO_GameView.pCALVILIO_ScrollData_MC_FbGlobal.ElementAt (i).pTexture);
										}
									}
									else
									{
										if(Msn_LB_DotListImage[i].enabled)
											Msn_LB_DotListImage[i].enabled=false;
									}

									// The world list is matched on lbLook, so the player's row is
									// found by device ID when not logged in. That row is yellow
									// and renamed to CALVILIO_Constants.Me.
									if(CALVILIO_GameView.pCALVILIO_ScrollData_MC_FbGlobal.ElementAt (i).Id.Equals(lbLook))
									{
										Msn_LB_DotListRank [i].color=Color.yellow;
										Msn_LB_DotListName [i].color=Color.yellow;
										Msn_LB_DotListScore [i].color=Color.yellow;

										CALVILIO_GameView.pCALVILIO_ScrollData_MC_FbGlobal.ElementAt (i).Name=CALVILIO_Constants.Me;
										
									}
									else
									{
										Msn_LB_DotListRank [i].color=Color.white;
										Msn_LB_DotListName [i].color=Color.white;
										Msn_LB_DotListScore [i].color=Color.white;
									}
									Msn_LB_DotListRank [i].text = CALVILIO_GameView.pCALVILIO_ScrollData_MC_FbGlobal.ElementAt (i).Rank.ToString();
									if (CALVILIO_GameView.pCALVILIO_ScrollData_MC_FbGlobal.ElementAt (i).Name != null) {
										Msn_LB_DotListName [i].text = CALVILIO_GameView.pCALVILIO_ScrollData_MC_FbGlobal.ElementAt (i).Name.ToString();

									} else {
										Msn_LB_DotListName [i].text = "Player_" + (i + 1).ToString();
									}
									Msn_LB_DotListScore [i].text = CALVILIO_GameView.pCALVILIO_ScrollData_MC_FbGlobal.ElementAt (i).Score.ToString();
								} 
								else 
								{
									if(CALVILIO_GameView.pFacebook.isFBLoginSucess())
									{
										if(!Msn_LB_ListImage[i].enabled)
											Msn_LB_ListImage[i].enabled=true;
										if (CALVILIO_GameView.pCALVILIO_ScrollData_MC_FbGlobal.ElementAt (i).pTexture != null) {
											CALVILIO_GameView.setProfileSprite(Msn_LB_ListImage [i], CALVILIO_GameView.pCALVILIO_ScrollData_MC_FbGlobal.ElementAt (i).pTexture);
										}
									}
									else
									{
										if(Msn_LB_ListImage[i].enabled)
											Msn_LB_ListImage[i].enabled=false;
									}

									if(CALVILIO_GameView.pCALVILIO_ScrollData_MC_FbGlobal.ElementAt (i).Id.Equals(lbLook))
									{
										Msn_LB_ListRank [i].color=Color.yellow;
										Msn_LB_ListName [i].color=Color.yellow;
										Msn_LB_ListScore [i].color=Color.yellow;
										CALVILIO_GameView.pCALVILIO_ScrollData_MC_FbGlobal.ElementAt (i).Name=CALVILIO_Constants.Me;
										
									}
									else
									{
										Msn_LB_ListRank [i].color=Color.white;
										Msn_LB_ListName [i].color=Color.white;
										Msn_LB_ListScore [i].color=Color.white;
									}
									Msn_LB_ListRank [i].text = CALVILIO_GameView.pCALVILIO_ScrollData_MC_FbGlobal.ElementAt (i).Rank.ToString();
									if (CALVILIO_GameView.pCALVILIO_ScrollData_MC_FbGlobal.ElementAt (i).Name != null) {
										Msn_LB_ListName [i].text = CALVILIO_GameView.pCALVILIO_ScrollData_MC_FbGlobal.ElementAt (i).Name.ToString();

									} else {
										Msn_LB_ListName [i].text = "Player_" + (i + 1).ToString();
									}
									Msn_LB_ListScore [i].text = CALVILIO_GameView.pCALVILIO_ScrollData_MC_FbGlobal.ElementAt (i).Score.ToString();
								}
							} 
					}

				}
				break;
		}
    }
	
	/// <summary>
	/// This runs on every frame. While the watch-video offer is on, the raw coin total is shown.
	/// Otherwise the plain counter shows a value eased linearly from fCoinWatchVideoPrevVal towards
	/// nNoOfCollectedCoins, cast to int.
	/// </summary>
	private void draw_KeyCoinLife_Datas()
	{
		
		if(CALVILIO_GameView.bCoinWatchVideoEnable)
		{
			Msn_WatchVideoCoinCnt.text=CALVILIO_Constants.nNoOfCollectedCoins.ToString();
			Msn_WatchVideoCoinCntImg.SetActive(true);
			Msn_CoinCntImg.SetActive(false);
		}
		else
		{
			Msn_CoinCount.text=((int)CALVILIO_GameView.pAnim_NoSpin.easeFunctions(CALVILIO_GameView.fCoinWatchVideoPrevVal,CALVILIO_Constants.nNoOfCollectedCoins,1,(int)Anim_NoSpin.Ease_Types.linear)).ToString();
			// While bCoinWatchVideo_Sound is set and nSound is 0, a looping coin-count clip plays
			// on _AudioSource2. It is stopped, and the flag cleared, on the first frame where it
			// is playing and pAnim_NoSpin reports the animation finished. Clearing the flag stops
			// it from restarting.
			if(CALVILIO_GameView.bCoinWatchVideo_Sound && CALVILIO_GameView.pHero.nSound==0)
			{
				if(!CALVILIO_GameView.pHero._AudioSource2.isPlaying)
				{
					CALVILIO_GameView.pHero._AudioSource2.clip=CALVILIO_GameView.pHero._AudioClips[CALVILIO_Sound_Enums.ID_Coin_Count_UI_Animation];
					CALVILIO_GameView.pHero._AudioSource2.loop=true;
					CALVILIO_GameView.pHero._AudioSource2.Play();
					CALVILIO_GameView.pHero._AudioSource2.transform.position=CALVILIO_GameView.pHero.player.transform.position;
				}
				else if(CALVILIO_GameView.pAnim_NoSpin.isAnimFinished() && CALVILIO_GameView.pHero._AudioSource2.isPlaying)
				{
					CALVILIO_GameView.pHero._AudioSource2.Stop();
					CALVILIO_GameView.bCoinWatchVideo_Sound=false;
				}
			}
			Msn_WatchVideoCoinCntImg.SetActive(false);
            // This repeats OnEnable's test, so the plain coin counter stays hidden on the
            // screen-mode-5 mission case even after the watch-video offer ends.
            if (CALVILIO_GameView.pHero.nGameMode == (int)GameType.GAME_MISSION && CALVILIO_GameView.nScreenMode == 5 && CALVILIO_GameView.pHero.pMissionData.nLevelStarCount != -1)
            {
                Msn_CoinCntImg.SetActive(false);
            }
            else
            {
                Msn_CoinCntImg.SetActive(true);
            }
		}
	}
	//Click Events

	public void MsnHomeBtn()
	{

		CALVILIO_GameView.pHero.playSound (6, 1, false);
		// The screen is hidden before navigating, so the handler below runs with this canvas
		// already inactive.
		gameObject.SetActive(false);
		CALVILIO_GameView.homeScreenButtonEvents();
	}
	public void MsnNextBtn()
	{
		CALVILIO_GameView.pHero.playSound (6, 1, false);
        
		gameObject.SetActive(false);
		CALVILIO_GameView.Msn_NextBtnEvent();
	}
	public void MsnRetryBtn()
	{
		CALVILIO_GameView.pHero.playSound (6, 1, false);
		// A retry is allowed when a life can be used, or on mission IDs below 10, or in a daily
		// challenge. For example, nMissionID 9 can retry with no lives left. Otherwise the
		// no-more-lives alert is shown and the screen stays open.
		if(CALVILIO_GameView.canPlayGameUsingLife() || CALVILIO_GameView.pHero.nMissionID<10 || CALVILIO_GameView.bDailyChallenge)
		{

			// This starts a repeating fade on pHero every 0.1 s. bRestart is set before the
			// mission is relaunched.
			CALVILIO_GameView.pHero.InvokeRepeating("StopMusicWithFade",0,0.1f);
			CALVILIO_GameView.pHero.bRestart=true;
			if(!CALVILIO_GameView.bDailyChallenge)
			{
				CALVILIO_GameView.mission_ButtonEvents(CALVILIO_GameView.pHero.nMissionID);
			}
			else
			{
				CALVILIO_GameView.mission_ButtonEvents(CALVILIO_GameView.nDailyChallengeCurIndex);
			}
			gameObject.SetActive(false);
		}
		else
		{
			CALVILIO_GameView.NoMoLiveAlertScreen();
		}
	}
	public void MsnSkipBtn()
	{
		// The free range here is tested on nMissionID + 1, not on nMissionID as in MsnRetryBtn. So
		// nMissionID 9 gives 10, which falls outside it, and needs a usable life.
		if(CALVILIO_GameView.canPlayGameUsingLife() || CALVILIO_GameView.pHero.nMissionID+1<10)
		{
			// Skipping costs 1000 coins. The new balance is saved to preferences before the next
			// mission is marked with star data -1 and launched. With fewer coins, a toast is shown
			// and nothing changes.
			if(CALVILIO_Constants.nTotNoOfCoins>=1000)
			{
				gameObject.SetActive(false);
				CALVILIO_Constants.nTotNoOfCoins-=1000;
				CALVILIO_Preference.getInstance()._Set<int>(CALVILIO_Constants.playerPref_TotCoins,CALVILIO_Constants.nTotNoOfCoins);
				CALVILIO_GameView.pMapObj.insertLevelStarData(CALVILIO_GameView.pHero.nMissionID+1,-1);
				CALVILIO_GameView.pHero.InvokeRepeating("StopMusicWithFade",0,0.1f);
				CALVILIO_GameView.mission_ButtonEvents(CALVILIO_GameView.pHero.nMissionID+1);
			}
			else
			{
				CALVILIO_GameView.Start_Toast(CALVILIO_Constants.NotEnoughCoins);
			}

		}
		else
		{
			CALVILIO_GameView.NoMoLiveAlertScreen();
		}
	}
	/// <summary>
	/// Tapping the tab that is already active does nothing, with no sound. Otherwise every row is
	/// cleared so that the next Alt_missionCompletedScrollDataSel call, from Update, refills them
	/// for friends.
	/// </summary>
	public void MsnFriendsTab()
	{
		if (CALVILIO_GameView.nMC_ScrollType == 0)
			return;
		CALVILIO_GameView.pHero.playSound (6, 1, false);
		CALVILIO_GameView.bFBLBglobal = false;
		CALVILIO_GameView.nMC_ScrollType = 0;
		Msn_LB_Dots.enabled=false;
		for (int i = 0; i < 4; i++)
		{
			Msn_LB_List[i].SetActive (false);
			Msn_LB_DotList[i].SetActive (false);
		}
		Msn_LB_DotList[4].SetActive(false);
		Lb_MsnFriends.SetActive(true);
		Lb_MsnWorld.SetActive(false);
	}
	/// <summary>
	/// This mirrors MsnFriendsTab for the world list. It also hides the invite and connect buttons,
	/// which the world tab never shows.
	/// </summary>
	public void MsnWorldTab()
	{

		if (CALVILIO_GameView.nMC_ScrollType == 1)
			return;
		CALVILIO_GameView.pHero.playSound (6, 1, false);
		CALVILIO_GameView.bFBLBglobal = true;
		CALVILIO_GameView.nMC_ScrollType = 1;
		if (Msn_FInviteBtn.activeInHierarchy)
		{
			Msn_FInviteBtn.SetActive (false);
		}
		if (Msn_FConnectBtn.activeInHierarchy)
		{
			Msn_FConnectBtn.SetActive (false);
		}
		Msn_LB_Dots.enabled=false;
		for (int i = 0; i < 4; i++)
		{
			Msn_LB_List[i].SetActive (false);
			Msn_LB_DotList[i].SetActive (false);
		}
		Msn_LB_DotList[4].SetActive(false);
		Lb_MsnFriends.SetActive(false);
		Lb_MsnWorld.SetActive(true);
	}
	/// <summary>
	/// When offline, only the click sound plays. When online, the Facebook list is refreshed and a
	/// new score request is made. The leaderboard state is not changed here.
	/// </summary>
	public void MsnLb_RetryBtn()
	{
		
		CALVILIO_GameView.pHero.playSound (6, 1, false);
		
		if(CALVILIO_GameView.pHero.isConnectedInternet())
		{
			gameViewOBJ.refreshFBListIfneeded();
			gameViewOBJ.getScoreFromInternet(1);
		}
		
	}
	//Mission FB Related Buttons
	public void FB_ConnectionBtn()
	{
		// After starting the Facebook login, both the chase and mission leaderboard states go back
		// to not-displayed on the listed screens, and the loading clock restarts. The board then
		// shows Loading and times out from this moment. The analytics event is posted whether or
		// not the device is online.
		if (CALVILIO_GameView.pHero.isConnectedInternet())
		{
			CALVILIO_GameView.pFacebook.FBLogin(gameViewOBJ.FBLoginCompleted,gameViewOBJ.FBLoginFailed);
			CALVILIO_GameView.pHero.bCanShowAdOnForeGround =false;
            if (CALVILIO_GameView.nScreenMode == (int)CALVILIO_GameView.SCRN_MSG.HomeScreen || CALVILIO_GameView.nScreenMode == (int)CALVILIO_GameView.SCRN_MSG.ChaseEndScreen || CALVILIO_GameView.nScreenMode == (int)CALVILIO_GameView.SCRN_MSG.MissionResultScreen || CALVILIO_GameView.nScreenMode == (int)CALVILIO_GameView.SCRN_MSG.DailyChallengeScreen)
            {
				CALVILIO_GameView.nLeaderBoard_Chase_DispState=CALVILIO_GameView.nLeaderBoard_Mission_DispState=(int)LEADERBOARD_STATES.LB_NOT_DISPLAYED;
				CALVILIO_GameView.fLoadingStrtTime = Time.time;
			}
		}
		else
		{
			CALVILIO_GameView.HS_ShowNoInternetAlert();
		}
		CALVILIO_GameView.pHero.post_Analytics_Screen_Button_Datas ("HomeScreen", "FConnect", true);
	}
	public void FB_InviteBtn()
	{
		if (CALVILIO_GameView.pHero.isConnectedInternet())
		{
			// Without friend-list permission, no invite is sent. bInviteReLogin is set and the
			// login is started again.
			if(CALVILIO_GameView.pFacebook.HaveFrndListPermission)
			{
				CALVILIO_GameView.pHero.bCanShowAdOnForeGround =false;
				CALVILIO_GameView.pFacebook.inviteAppRequest(CALVILIO_Constants.AllShare , CALVILIO_GameView.shareMsg +" "+ CALVILIO_GameView.shareURL, "Data", gameViewOBJ.AppInviteSucess, gameViewOBJ.AppInviteFailed);
			}
			else
			{
				CALVILIO_GameView.bInviteReLogin=true;
				CALVILIO_GameView.pHero.bCanShowAdOnForeGround =false;
				CALVILIO_GameView.pFacebook.FBLogin(gameViewOBJ.FBLoginCompleted,gameViewOBJ.FBLoginFailed);
			}
		}
		else
		{
			CALVILIO_GameView.HS_ShowNoInternetAlert();
		}
	}
	/// <summary>
	/// The analytics event is posted first, whether or not a video plays. Without an available
	/// video, a new one is requested and a toast is shown. The hand-animation preference is set to
	/// 1 and saved on the first tap, even when offline.
	/// </summary>
	public void HS_WatchVideo()
	{
		
		CALVILIO_GameView.pHero.post_Analytics_Screen_Button_Datas ("CoinMultiplier", "RewardVideo", true);

		if(CALVILIO_GameView.pHero.isConnectedInternet())
		{
			if(CALVILIO_GameView.pAds.isRewardBasedVideoAvailable())
			{
				CALVILIO_GameView.pAds.ShowRewardBasedVideo ();
				CALVILIO_GameView.bRewardedVideoTimeUp=false;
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

		if(CALVILIO_GameView.pHero.nCoinWatchVideoHandAnim==0)
		{
			CALVILIO_GameView.pHero.nCoinWatchVideoHandAnim=1;
			CALVILIO_Preference.getInstance()._Set<int>(CALVILIO_Constants.playerPref_CoinWatchvideo_HandAnim,CALVILIO_GameView.pHero.nCoinWatchVideoHandAnim);
		}
	}
}
