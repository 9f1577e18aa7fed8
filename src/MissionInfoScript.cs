/*
 * Shows a mission briefing popup that fills one panel from the current mission data in
 * CALVILIO_GameView.pHero, then waits for a tap. OnEnable schedules two timed steps: the tap
 * prompt at one second and a hand hint at three seconds. A tap is accepted only once the MasterObj
 * animation has stopped. It cancels those timers and plays the slide-out animation, and one second
 * later MissionInfoBottomToTopComplete moves the game to its next screen mode, restarts the hero
 * animation and music, and deactivates the popup. Escape instead returns to the mission or daily
 * challenge screen, and OnDisable hides every panel and cancels pending timed calls so none
 * carries over to the next showing.
 */
using UnityEngine;
using UnityEngine.UI;

public class MissionInfoScript : MonoBehaviour
{
	/// <summary>
	/// Root of the popup's content; Awake finds every other reference under it, and its Animation
	/// component gates both taps and Escape.
	/// </summary>
	private GameObject MasterObj;

	private Animation currAnim;

	private GameObject CatchRobber;

	private GameObject FindWord;

	private GameObject BringBack;

	private GameObject DoubleCollection;

	private GameObject TripleCollection;

	private GameObject SingleCollectionAndMore;

	private Text CatchRobTxt;

	private Image Ai_Face;

	public Sprite[] AiFaceImg;

	private Text FindTheWord;

	private Text Word;

	private Text BringBackTxt;

	private Image BB_Img;

	private Text S_CollectBelowTxt;

	private Text S_NumObj;

	private Image S_CollectImg;

	private Text D_CollectBelowTxt;

	private Text D_NumObj1;

	private Text D_NumObj2;

	private Image D_CollectImg1;

	private Image D_CollectImg2;

	private Text T_CollectBelowTxt;

	private Text T_NumObj1;

	private Text T_NumObj2;

	private Text T_NumObj3;

	private Image T_CollectImg1;

	private Image T_CollectImg2;

	private Image T_CollectImg3;

	/// <summary>
	/// Indexed directly by item-type numbers from the mission data (column 0 of
	/// nMultipleCollectionDatas and nCollectionInnerItemType), so its order must match those
	/// numbers.
	/// </summary>
	public Sprite[] CollecttionImage;

	/// <summary>
	/// These four sprites are picked by mission ID or by nChallengesInnerItemType in
	/// ChooseMissionType rather than through CollecttionImage.
	/// </summary>
	public Sprite Jump_img;

	public Sprite Slide_img;

	public Sprite Ball_img;

	public Sprite Bottle_img;

	public Sprite GameIcon_img;

	private GameObject TapToContinueObj;

	private GameObject HandTapAnim;

	/// <summary>
	/// Caches every child reference once by hierarchy path; a renamed or missing child makes Find
	/// return null and the chained call fail, so prefab object names must match these strings.
	/// </summary>
	private void Awake()
	{
		MasterObj = transform.Find("MasterObj").gameObject;
		currAnim = MasterObj.GetComponent<Animation>();
		CatchRobber = MasterObj.transform.Find("CatchRobber").gameObject;
		CatchRobTxt = CatchRobber.transform.Find("CatchTxt").GetComponent<Text>();
		Ai_Face = CatchRobber.transform.Find("AI_Face").GetComponent<Image>();
		FindWord = MasterObj.transform.Find("FindWord").gameObject;
		FindTheWord = FindWord.transform.Find("FindTheWord").GetComponent<Text>();
		Word = FindWord.transform.Find("Word").GetComponent<Text>();
		BringBack = MasterObj.transform.Find("BringBack").gameObject;
		BringBackTxt = BringBack.transform.Find("BringBackTxt").GetComponent<Text>();
		BB_Img = BringBack.transform.Find("BB_Img").GetComponent<Image>();
		DoubleCollection = MasterObj.transform.Find("DoubleCollection").gameObject;
		D_CollectBelowTxt = DoubleCollection.transform.Find("CollectBelow").GetComponent<Text>();
		D_NumObj1 = DoubleCollection.transform.Find("NumObj1").GetComponent<Text>();
		D_CollectImg1 = DoubleCollection.transform.Find("CollectImg1").GetComponent<Image>();
		D_NumObj2 = DoubleCollection.transform.Find("NumObj2").GetComponent<Text>();
		D_CollectImg2 = DoubleCollection.transform.Find("CollectImg2").GetComponent<Image>();
		TripleCollection = MasterObj.transform.Find("TripleCollection").gameObject;
		T_CollectBelowTxt = TripleCollection.transform.Find("CollectBelow").GetComponent<Text>();
		T_NumObj1 = TripleCollection.transform.Find("NumObj1").GetComponent<Text>();
		T_CollectImg1 = TripleCollection.transform.Find("CollectImg1").GetComponent<Image>();
		T_NumObj2 = TripleCollection.transform.Find("NumObj2").GetComponent<Text>();
		T_CollectImg2 = TripleCollection.transform.Find("CollectImg2").GetComponent<Image>();
		T_NumObj3 = TripleCollection.transform.Find("NumObj3").GetComponent<Text>();
		T_CollectImg3 = TripleCollection.transform.Find("CollectImg3").GetComponent<Image>();
		SingleCollectionAndMore = MasterObj.transform.Find("SingleCollection").gameObject;
		S_CollectBelowTxt = SingleCollectionAndMore.transform.Find("CollectBelow").GetComponent<Text>();
		S_NumObj = SingleCollectionAndMore.transform.Find("NumObj").GetComponent<Text>();
		S_CollectImg = SingleCollectionAndMore.transform.Find("CollectImg").GetComponent<Image>();
		TapToContinueObj = MasterObj.transform.Find("TapToContinue").gameObject;
		HandTapAnim = MasterObj.transform.Find("HandTapMissionInfo").gameObject;
	}

	/// <summary>
	/// Turning every panel off here matters because ChooseMissionType only switches one panel on
	/// and never turns the others off; without this, the previous mission's panel would stay
	/// visible beside the new one. CancelInvoke also drops a pending closeAlertAfterTime, tap
	/// prompt or hand hint call.
	/// </summary>
	private void OnDisable()
	{
		HandTapAnim.SetActive(false);
		CatchRobber.SetActive(false);
		FindWord.SetActive(false);
		BringBack.SetActive(false);
		DoubleCollection.SetActive(false);
		TripleCollection.SetActive(false);
		SingleCollectionAndMore.SetActive(false);
		CancelInvoke();
	}

	/// <summary>
	/// Each showing restarts the sequence: both prompts start hidden, the tap prompt appears after
	/// one second, and the hand hint appears after three unless HS_TapToContinue has cancelled it
	/// first.
	/// </summary>
	private void OnEnable()
	{
		HandTapAnim.SetActive(false);
		TapToContinueObj.SetActive(false);
		Invoke("MissionInfoTopToBottomComplete", 1f);
		Invoke("ShowHandTapAnim", 3f);
		ChooseMissionType(4);
	}

	private void ShowHandTapAnim()
	{
		HandTapAnim.SetActive(true);
	}

	/// <summary>
	/// Closes without starting the mission and returns to the daily challenge list or, otherwise,
	/// to the mission screen, where nLastLoadedLevel is also reset to 0.
	/// </summary>
	private void MissionInfoBack()
	{
		gameObject.SetActive(false);
		if (CALVILIO_GameView.bDailyChallenge)
		{
			CALVILIO_GameView.setScreenMode((int)CALVILIO_GameView.SCRN_MSG.DailyChallenges);
		}
		else
		{
			CALVILIO_GameView.setScreenMode((int)CALVILIO_GameView.SCRN_MSG.MissionScreen);
			CALVILIO_GameView.pHero.nLastLoadedLevel = 0;
		}
	}

	/// <summary>
	/// Reads CALVILIO_Constants.Tap on every showing rather than once, and hides the hand hint in
	/// case it is already visible.
	/// </summary>
	private void MissionInfoTopToBottomComplete()
	{
		TapToContinueObj.GetComponent<Text>().text = CALVILIO_Constants.Tap + "...";
		TapToContinueObj.SetActive(true);
		HandTapAnim.SetActive(false);
	}

	/// <summary>
	/// Runs one second after a tap, before closeAlertAfterTime's 1.1-second call; it deactivates
	/// the object itself, and OnDisable's CancelInvoke then drops that later call.
	/// </summary>
	private void MissionInfoBottomToTopComplete()
	{
		// Early missions outside daily challenges go to screen mode 21 instead of 1: with
		// nTutorialLevelCount 5, mission IDs 0 to 3 take this branch and mission 4 onward take the
		// else branch.
		if (CALVILIO_GameView.pHero.nMissionID < CALVILIO_GameView.pHero.nTutorialLevelCount - 1 && !CALVILIO_GameView.bDailyChallenge)
		{
			CALVILIO_GameView.nArrowAnimType = -1;
			CALVILIO_GameView.setScreenMode(21);
			CALVILIO_Hero.bMissionIntro = true;
		}
		else
		{
			CALVILIO_GameView.setScreenMode(1);
			// Mission type 4 is the type that gets the BringBack panel; its in-game alert is armed
			// here with both alert start times set to now.
			if (CALVILIO_GameView.pHero.pMissionData.nMissionType == 4)
			{
				CALVILIO_GameView.bBringBackAlert = true;
				CALVILIO_GameView.bBringBackAlert_Alpha = false;
				CALVILIO_GameView.fBringBack_Alert_StrtTime = Time.time;
				CALVILIO_GameView.sBringBackAlertText = CALVILIO_Constants.GoForIt;
				CALVILIO_GameView.sBringBackDemoText = CALVILIO_Constants.MapToItem;
				CALVILIO_GameView.fBringBack_Alert_Alpha_StartTime = Time.time;
			}
		}
		// The hero, and the AI player when present, are put into the running state only once the
		// robbing scene has finished; Play starts IdleToRun on layer 0 at 35 percent of its
		// length.
		if (CALVILIO_Hero.bRobbingSceneFinished)
		{
			CALVILIO_Hero.bMissionIntro = true;
			CALVILIO_AnimStatesCntrler.HeroAnimator.Play("IdleToRun", 0, 0.35f);
			CALVILIO_GameView.pAnim_MissionCompleted_star1.resetAllValues();
			CALVILIO_AnimStatesCntrler.nHeroAnimState = 1;
			if (CALVILIO_GameView.pHero.isAIplayerAvailable)
			{
				CALVILIO_AIPlayer.pAIPlayerAnimController.nHeroAnimState = 1;
			}
		}
		CALVILIO_GameView.pHero.MusicAudioSelector();
		CALVILIO_GameView.pHero.InvokeRepeating("StopMusicWithFadeAndPlayAnother", 0f, 0.1f);
		// The start time is set one second in the past, so elapsed mission time already reads
		// about one second on the first frame.
		CALVILIO_GameView.pHero.dMissionStrtTime = Time.time - 1f;
		gameObject.SetActive(false);
	}

	/// <summary>
	/// Chooses and fills one panel. A pMissionInfo_TextureName equal to the literal string "Null"
	/// selects the find-word or catch-robber panel; otherwise mission type 5 gets the double or
	/// triple collection panel, type 4 the bring-back panel, and every other type the single
	/// collection panel.
	/// </summary>
	private void ChooseMissionType(int r)
	{
		if (CALVILIO_GameView.pMissionInfo_TextureName == "Null")
		{
			if (CALVILIO_GameView.pHero.pMissionData.nMissionType == 3)
			{
				FindWord.SetActive(true);
				FindTheWord.text = CALVILIO_GameView.MissionInfo;
				Word.text = CALVILIO_GameView.pHero.pMissionData.WordTobeFind;
			}
			else if (CALVILIO_GameView.pHero.nMissionID == 0)
			{
				// Mission ID 0 uses a fixed chase image; later catch missions show the face at
				// nAIPlayerIndex in enemyFaceSprite.
				CatchRobTxt.text = CALVILIO_GameView.MissionInfo;
				Ai_Face.sprite = CALVILIO_GameView.pHero.LearnToChase_Img;
				CatchRobber.SetActive(true);
			}
			else
			{
				Ai_Face.sprite = CALVILIO_GameView.pHero.enemyFaceSprite[CALVILIO_GameView.pHero.nAIPlayerIndex];
				CatchRobTxt.text = CALVILIO_GameView.MissionInfo;
				CatchRobber.SetActive(true);
			}
		}
		else if (CALVILIO_GameView.pHero.pMissionData.nMissionType == 5)
		{
			// A count of exactly 3 gives the triple panel; any other count, not only 2, falls to
			// the double panel, which reads rows 0 and 1 only.
			if (CALVILIO_GameView.pHero.pMissionData.nNumOfMultipleCollection == 3)
			{
				TripleCollection.SetActive(true);
				T_CollectBelowTxt.text = CALVILIO_GameView.MissionInfo;
				// Each row of nMultipleCollectionDatas holds a sprite index in column 0 and the
				// displayed target count in column 2; a row with 4 in column 0 and 10 in column 2
				// shows CollecttionImage[4] beside the text "10".
				T_NumObj1.text = CALVILIO_GameView.pHero.pMissionData.nMultipleCollectionDatas[0, 2].ToString();
				T_NumObj2.text = CALVILIO_GameView.pHero.pMissionData.nMultipleCollectionDatas[1, 2].ToString();
				T_NumObj3.text = CALVILIO_GameView.pHero.pMissionData.nMultipleCollectionDatas[2, 2].ToString();
				T_CollectImg1.sprite = CollecttionImage[CALVILIO_GameView.pHero.pMissionData.nMultipleCollectionDatas[0, 0]];
				T_CollectImg2.sprite = CollecttionImage[CALVILIO_GameView.pHero.pMissionData.nMultipleCollectionDatas[1, 0]];
				T_CollectImg3.sprite = CollecttionImage[CALVILIO_GameView.pHero.pMissionData.nMultipleCollectionDatas[2, 0]];
			}
			else
			{
				DoubleCollection.SetActive(true);
				D_CollectBelowTxt.text = CALVILIO_GameView.MissionInfo;
				D_NumObj1.text = CALVILIO_GameView.pHero.pMissionData.nMultipleCollectionDatas[0, 2].ToString();
				D_NumObj2.text = CALVILIO_GameView.pHero.pMissionData.nMultipleCollectionDatas[1, 2].ToString();
				D_CollectImg1.sprite = CollecttionImage[CALVILIO_GameView.pHero.pMissionData.nMultipleCollectionDatas[0, 0]];
				D_CollectImg2.sprite = CollecttionImage[CALVILIO_GameView.pHero.pMissionData.nMultipleCollectionDatas[1, 0]];
			}
		}
		else if (CALVILIO_GameView.pHero.pMissionData.nMissionType != 4)
		{
			SingleCollectionAndMore.SetActive(true);
			S_CollectBelowTxt.text = CALVILIO_GameView.MissionInfo;
			S_NumObj.text = CALVILIO_GameView.pHero.pMissionData.nTargetCount.ToString();
			// The first two missions outside daily challenges have fixed sprites, checked before
			// the mission type.
			if (CALVILIO_GameView.pHero.nMissionID == 1 && !CALVILIO_GameView.bDailyChallenge)
			{
				S_CollectImg.sprite = Bottle_img;
			}
			else if (CALVILIO_GameView.pHero.nMissionID == 2 && !CALVILIO_GameView.bDailyChallenge)
			{
				S_CollectImg.sprite = Ball_img;
			}
			else if (CALVILIO_GameView.pHero.pMissionData.nMissionType == 1)
			{
				// Values outside 0 to 3 match no case and leave the sprite the Image already had
				// from an earlier showing.
				switch (CALVILIO_GameView.pHero.pMissionData.nChallengesInnerItemType)
				{
				case 2:
					S_CollectImg.sprite = Jump_img;
					break;
				case 0:
					S_CollectImg.sprite = Ball_img;
					break;
				case 3:
					S_CollectImg.sprite = Slide_img;
					break;
				case 1:
					S_CollectImg.sprite = Bottle_img;
					break;
				}
			}
			else
			{
				S_CollectImg.sprite = CollecttionImage[CALVILIO_GameView.pHero.pMissionData.nCollectionInnerItemType];
			}
		}
		else
		{
			// Reached only for mission type 4 when the texture name is not "Null".
			BB_Img.sprite = CALVILIO_GameView.pHero.CanvasBringBack[CALVILIO_GameView.pHero.pMissionData.nBringBackItemInnerType];
			BringBack.SetActive(true);
			BringBackTxt.text = CALVILIO_GameView.MissionInfo;
		}
	}

	/// <summary>
	/// Taps are ignored while the MasterObj animation plays. CancelInvoke must come before the new
	/// Invoke calls, or it would cancel them too.
	/// </summary>
	public void HS_TapToContinue()
	{
		if (!currAnim.isPlaying)
		{
			CancelInvoke();
			TapToContinueObj.SetActive(false);
			HandTapAnim.SetActive(false);
			Invoke("MissionInfoBottomToTopComplete", 1f);
			HS_CloseMissionInfo();
			CALVILIO_GameView.bShowMissionTapToContinue = false;
			// For mission 13 in mission mode outside daily challenges, this tap also clears the
			// bring-back demo alert flag and unfreezes the game.
			if (CALVILIO_GameView.pHero.nGameMode == (int)GameType.GAME_MISSION && CALVILIO_GameView.pHero.nMissionID == 13 && !CALVILIO_GameView.bDailyChallenge)
			{
				CALVILIO_GameView.bBringBackDemoTapToContinueAlert = false;
				CALVILIO_GameView.freezeGame(false);
			}
		}
	}

	private void Update()
	{
		// Escape is ignored while an animation plays or while the achievement alert is open.
		if (Input.GetKeyUp(KeyCode.Escape) && !currAnim.isPlaying && !CALVILIO_GameView.AchievementAlertCanvas.activeInHierarchy)
		{
			MissionInfoBack();
		}
	}

	/// <summary>
	/// Plays the slide-out animation and deactivates the object 1.1 seconds later; when reached
	/// through HS_TapToContinue, the one-second MissionInfoBottomToTopComplete runs first.
	/// </summary>
	public void HS_CloseMissionInfo(bool sound = true)
	{
		if (sound)
		{
			CALVILIO_GameView.pHero.playSound(CALVILIO_Sound_Enums.ID_TapButton_1);
		}
		currAnim.Play("AlertDisappearToTop");
		Invoke("closeAlertAfterTime", 1.1f);
	}

	private void closeAlertAfterTime()
	{
		gameObject.SetActive(false);
	}
}
