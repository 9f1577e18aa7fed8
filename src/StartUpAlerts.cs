/*
 * Shows one startup pop-up at a time over the home screen: a coin, key, life or combo offer, a
 * Facebook connect or invite prompt, or a GDPR notice. Awake looks up every panel and label and
 * stores them in static fields, so the static ChooseAlert can switch on the requested panel and
 * record it in CurrentAlert. Update, the button handlers and the back key all branch on
 * CurrentAlert. Update refreshes the remove-ads captions and all twelve price labels every frame.
 * OnEnable hides the home screen's buttons and fills the labels, and OnDisable hides every panel
 * and brings the buttons back.
 */
using UnityEngine;
using System.Diagnostics;
using System.Xml.Serialization;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.EventSystems;

using Firebase.RemoteConfig;


using Facebook.Unity;


public class StartUpAlerts : MonoBehaviour 
{	

	/// <summary>
	/// Instance label references for the shared offer captions; Awake finds them and OnEnable
	/// rewrites their text on each enable.
	/// </summary>
	private  Text TitleTxt;
	private  Text RemoveAdstxt;
	private  Text RemoveAdsCombotxt;
	private  Text ForMoreOffersTxt;
	private  Text StoreTxt;


	/// <summary>
	/// Panel references are static so the static ChooseAlert can reach them without an instance;
	/// they stay null until Awake has run on an instance, so ChooseAlert needs that to have
	/// happened first.
	/// </summary>
	private static GameObject KeyPack;

	private static GameObject LifePack;

	private static GameObject CoinPack;

	private static GameObject ComboPack;

	private  static GameObject FConnect;

	private  static GameObject FInvite;
	private  static GameObject GeneralItems;
	
	// InApp Buttun Texts
	private  static Text KBtnTxt1;
	private  static Text KBtnTxt2;
	private  static Text KBtnTxt3;
	
	/// <summary>
	/// Price labels, three per pack (key, life, coin, combo); Update rewrites all twelve every
	/// frame whichever panel is showing.
	/// </summary>
	private static Text LBtnTxt1;
	private static Text LBtnTxt2;
	private static Text LBtnTxt3;
	
	private static Text CBtnTxt1;
	private static Text CBtnTxt2;
	private static Text CBtnTxt3;
	
	private static Text CMBtnTxt1;
	private static Text CMBtnTxt2;
	private static Text CMBtnTxt3;
	
	private static Text CMBTitleTxt;
	
	// For FB
	private static Text FConnectTxt ;
	private  static Text FConnectFriendsTxt; 
	private  static Text FInviteMoreTxt;
	private  static Text FInviteTxt;
	private  static Text FGetFreeTxt;
	private  static Text FAskFriendsTxt;
	
    // Current Alert
	private static int CurrentAlert;

	// Master Obj
	private GameObject MasterObj;

	// For Chache Anims...
	private Animation currAnim;

	/// <summary>
	/// Found through the "Player" tag in Awake; Update and the purchase and Facebook handlers call
	/// into it.
	/// </summary>
	private static CALVILIO_GameView gameViewObj;

	private static GameObject FBConnectHeartImg;
	private static GameObject FBInviteHeartImg;

	private static GameObject GDPR;

	private static GameObject PrivacyWebView;


	//Awake
	void Awake()
	{
		//Initialize gameView object here...
		gameViewObj = GameObject.FindGameObjectWithTag("Player").GetComponent<CALVILIO_GameView>();

		// Every lookup below uses Transform.Find by child name, which returns null when no child
		// has that name, so renaming or moving a child in the hierarchy makes the chained
		// .gameObject or GetComponent call throw here.
		MasterObj = transform.Find("MasterObj").gameObject;

		currAnim = MasterObj.GetComponent<Animation>(); // Animation for AlertBox

		KeyPack = MasterObj.transform.Find("KeyPack").gameObject; //KeyPackBG
		
		KBtnTxt1 = KeyPack.transform.Find("1").transform.Find("Price1").transform.Find("BtnTxt1").GetComponent<Text>();
		KBtnTxt2 = KeyPack.transform.Find("2").transform.Find("Price2").transform.Find("BtnTxt2").GetComponent<Text>();
		KBtnTxt3 = KeyPack.transform.Find("3").transform.Find("Price3").transform.Find("BtnTxt3").GetComponent<Text>();


		LifePack= MasterObj.transform.Find("LifePack").gameObject; //LifePackBG
		
		LBtnTxt1 = LifePack.transform.Find("1").transform.Find("Price1").transform.Find("BtnTxt1").GetComponent<Text>();
		LBtnTxt2 = LifePack.transform.Find("2").transform.Find("Price2").transform.Find("BtnTxt2").GetComponent<Text>();
		LBtnTxt3 = LifePack.transform.Find("3").transform.Find("Price3").transform.Find("BtnTxt3").GetComponent<Text>();


		CoinPack = MasterObj.transform.Find("CoinPack").gameObject; //CoinPackBG


		CBtnTxt1 = CoinPack.transform.Find("1").transform.Find("Price1").transform.Find("BtnTxt1").GetComponent<Text>();
		CBtnTxt2 = CoinPack.transform.Find("2").transform.Find("Price2").transform.Find("BtnTxt2").GetComponent<Text>();
		CBtnTxt3 = CoinPack.transform.Find("3").transform.Find("Price3").transform.Find("BtnTxt3").GetComponent<Text>();


		ComboPack = MasterObj.transform.Find("ComboPack").gameObject; // ComboPackBG
		
		CMBtnTxt1 = ComboPack.transform.Find("1").transform.Find("Price1").transform.Find("BtnTxt1").GetComponent<Text>();
		CMBtnTxt2 = ComboPack.transform.Find("2").transform.Find("Price2").transform.Find("BtnTxt2").GetComponent<Text>();
		CMBtnTxt3 = ComboPack.transform.Find("3").transform.Find("Price3").transform.Find("BtnTxt3").GetComponent<Text>();


		CMBTitleTxt = ComboPack.transform.Find("TitleTxt").GetComponent<Text>();


		FConnect = MasterObj.transform.Find("FaceBookConnect").gameObject; // FB Connect


		FConnectTxt = FConnect.transform.Find("FBConnect").transform.Find("ConnectTxt").GetComponent<Text>();
		FConnectFriendsTxt = FConnect.transform.Find("TitleTxt").GetComponent<Text>();
		FBConnectHeartImg = FConnect.transform.Find("FBConnect").transform.Find("LifeIcon").gameObject;


		
		RemoveAdsCombotxt = ComboPack.transform.Find("RemoveAdsTxt").GetComponent<Text>();


		FInvite = MasterObj.transform.Find("FaceBookInviteAskFriends").gameObject; // FB Invite

	    FInviteMoreTxt = FInvite.transform.Find("TitleTxt").GetComponent<Text>();

		FInviteTxt= FInvite.transform.Find("FBConnect").transform.Find("InviteTxt").GetComponent<Text>();
		FGetFreeTxt= FInvite.transform.Find("GetFreeTxt").GetComponent<Text>();
		FAskFriendsTxt= FInvite.transform.Find("FEngAskFriends").transform.Find("FAskFriendsTxt").GetComponent<Text>();
		FBInviteHeartImg = FInvite.transform.Find("FBConnect").transform.Find("LifeIcon").gameObject;

		//general items references....
		GeneralItems = MasterObj.transform.Find ("GeneralItems").gameObject;//General CommonBg

		TitleTxt = GeneralItems.transform.Find ("TitleTxt").GetComponent<Text>(); 
		RemoveAdstxt = GeneralItems.transform.Find ("RemoveAdsTxt").GetComponent<Text>(); 
		ForMoreOffersTxt = GeneralItems.transform.Find ("ForMoreOffersTxt").GetComponent<Text>(); 
		StoreTxt = GeneralItems.transform.Find ("StoreBtn").transform.Find ("StoreTxt").GetComponent<Text>(); 

		GDPR = MasterObj.transform.Find ("GDPR").gameObject;
		PrivacyWebView = transform.Find ("PrivacyWebView").gameObject;
		// Both start hidden; only ChooseAlert turns GDPR on and only HS_PrivacyPolicy turns the
		// web view on.
		PrivacyWebView.SetActive (false);
		GDPR.SetActive (false);
	}


	/// <summary>
	/// Labels are refreshed on every enable so that they follow the current CALVILIO_Constants
	/// text.
	/// </summary>
	void OnEnable()
	{
		// Paired with the Hide8Buttons(false) call in OnDisable, so the home buttons come back
		// whenever the alert goes away.
		HomeScreenManager.Hide8Buttons (true);

		TitleTxt.text = CALVILIO_Constants.GrabOffer + "!!!";
		RemoveAdstxt.text = CALVILIO_Constants.RemoveAds;
		RemoveAdsCombotxt.text = CALVILIO_Constants.RemoveAds;
		ForMoreOffersTxt.text = CALVILIO_Constants.MoreOffer;
		StoreTxt.text = CALVILIO_Constants.StoreLableName;


		// Remove-ads captions show only while the player hasn't bought ad removal; Update repeats
		// this check every frame, so a purchase made while the alert is open hides them.
		if(!CALVILIO_GameView.pHero.bRemoveAds)
		{
			RemoveAdstxt.enabled = true;

			RemoveAdsCombotxt.enabled = true;
		}
		else
		{
			RemoveAdstxt.enabled = false;
	
			RemoveAdsCombotxt.enabled = false;
		}
		

		FConnectTxt.text = CALVILIO_Constants.FbConnect;
		FConnectFriendsTxt.text = CALVILIO_Constants.ConnectAndEarn;
		FInviteMoreTxt.text = CALVILIO_Constants.InviteMore;

		FInviteTxt.text = CALVILIO_Constants.Invite;
		FGetFreeTxt.text = CALVILIO_Constants.GetFreeLives;
		FAskFriendsTxt.text= CALVILIO_Constants.AskFriends;


		// Both hearts start hidden; Update keeps the heart of the current Facebook panel hidden on
		// every frame as well.
		FBConnectHeartImg.SetActive (false);
		FBInviteHeartImg.SetActive (false);
	}

	void OnDisable()
	{
		// ChooseAlert turns panels on but never off, so hiding all of them here makes the next
		// ChooseAlert show only the panel it picks.
		FConnect.SetActive(false);
		FInvite.SetActive(false);
		CoinPack.SetActive(false);
		LifePack.SetActive(false);
		KeyPack.SetActive(false);
		ComboPack.SetActive(false);
		GeneralItems.SetActive (false);
		GDPR.SetActive (false);

		HomeScreenManager.Hide8Buttons (false);
	}

	//Choose Alert...
	public static void ChooseAlert(int alertType)
	{
		// Facebook requests are redirected by login state: for example, ChooseAlert(FInvite) while
		// not logged in shows the connect panel, and ChooseAlert(FConnect) while logged in shows
		// the invite panel.
		if(alertType == (int)StartupAlertType.FConnect || alertType == (int)StartupAlertType.FInvite)
		{
			if(!CALVILIO_GameView.pFacebook.isFBLoginSucess())
			{
				alertType = (int)StartupAlertType.FConnect; // Go to FB Connect 
			}
			else
			{
				alertType = (int)StartupAlertType.FInvite; // Go to FB Invite AskFriends
			}
		}
		// Any value that matches no case below is still stored here but turns on no panel.
		CurrentAlert = alertType;

		switch(alertType)
		{
		case (int)StartupAlertType.CoinPack:
			CurrentAlert = (int)StartupAlertType.CoinPack;
			CoinPack.SetActive(true);
			GeneralItems.SetActive (true);
			break;
			
		case (int)StartupAlertType.KeyPack:
			CurrentAlert = (int)StartupAlertType.KeyPack;
			KeyPack.SetActive(true);
			GeneralItems.SetActive (true);
			break;

		case (int)StartupAlertType.LifePack:
			CurrentAlert = (int)StartupAlertType.LifePack;
			LifePack.SetActive(true);
			GeneralItems.SetActive (true);
			break;

			
		// The combo panel carries its own title, remove-ads caption and store button, which are
		// relabelled on every call, so the shared GeneralItems captions are hidden.
		case (int)StartupAlertType.ComboPack:
			CurrentAlert = (int)StartupAlertType.ComboPack;
			ComboPack.SetActive(true);
			ComboPack.transform.Find("TitleTxt").GetComponent<Text>().text = CALVILIO_Constants.GrabOffer+"!!!";
			ComboPack.transform.Find("RemoveAdsTxt").GetComponent<Text>().text = CALVILIO_Constants.RemoveAds;			
			ComboPack.transform.Find("ForMoreOffersTxt").GetComponent<Text>().text = CALVILIO_Constants.MoreOffer;			
			ComboPack.transform.Find("StoreBtn").transform.Find("StoreTxt").GetComponent<Text>().text = CALVILIO_Constants.StoreLableName;
			GeneralItems.SetActive (false);
			break;

		case (int)StartupAlertType.FConnect:
			CurrentAlert = (int)StartupAlertType.FConnect;
			FConnect.SetActive(true);
			GeneralItems.SetActive (false);
			break;
			
		case (int)StartupAlertType.FInvite:
			CurrentAlert = (int)StartupAlertType.FInvite;
			FInvite.SetActive(true);
			GeneralItems.SetActive (false);
			break;
		// GDPR leaves GeneralItems as it is; since OnDisable hides it, it stays off unless
		// something else turns it on.
		case (int)StartupAlertType.GDPR:
			CurrentAlert = (int)StartupAlertType.GDPR;
			GDPR.SetActive (true);
			break;


		}
	}

	void Update ()
	{
		// Back is ignored while the ask-friends or achievement canvas is active, and the
		// no-internet alert is closed before anything else.
		if(Input.GetKeyUp(KeyCode.Escape) && !CALVILIO_GameView.AskFriendsCanvas.activeInHierarchy && !CALVILIO_GameView.AchievementAlertCanvas.activeInHierarchy)
		{
			if(CALVILIO_GameView.NoInternetConnectionAlert.activeInHierarchy)
			{
				gameViewObj.HS_CloseNoInternetAlert();
			}
			else
			{
				if(CurrentAlert == (int)StartupAlertType.GDPR)
				{
					// On the GDPR notice, back closes an open privacy page without sound.
					// Otherwise the remote config value "back_method" decides: 0 sends the Android
					// task to the background, 1 kills the process, and 2 does both. Any other
					// value does nothing and the notice stays up.
					if(PrivacyWebView.activeInHierarchy)
					{
						HS_PrivacyClose (false);
					}
					else if(FirebaseRemoteConfig.GetValue("back_method", null).DoubleValue == 0)
					{
						AndroidJavaClass unity =  new AndroidJavaClass("com.unity3d.player.UnityPlayer");
						AndroidJavaObject currentActivity= unity.GetStatic<AndroidJavaObject>("currentActivity");
						currentActivity.Call<bool>("moveTaskToBack",true);
					}
					else if(FirebaseRemoteConfig.GetValue("back_method", null).DoubleValue == 1)
					{
						System.Diagnostics.Process.GetCurrentProcess().Kill();
					}
					else if(FirebaseRemoteConfig.GetValue("back_method", null).DoubleValue == 2)
					{
						AndroidJavaClass unity =  new AndroidJavaClass("com.unity3d.player.UnityPlayer");
						AndroidJavaObject currentActivity= unity.GetStatic<AndroidJavaObject>("currentActivity");
						currentActivity.Call<bool>("moveTaskToBack",true);
						
						System.Diagnostics.Process.GetCurrentProcess().Kill(); // kill the app
					}
				}
				else
				{
					// Every other alert closes with its exit animation and no click sound.
					CloseStartUpAlert(false);
				}
			}
		}

		// Keeps the current Facebook panel's heart icon hidden on every frame.
		if(CurrentAlert == (int)StartupAlertType.FConnect)
		{
			FBConnectHeartImg.SetActive (false);
		}
		else if(CurrentAlert == (int)StartupAlertType.FInvite)
		{
			FBInviteHeartImg.SetActive (false);
		}
		
		if(!CALVILIO_GameView.pHero.bRemoveAds)
		{
			RemoveAdstxt.enabled = true;

			RemoveAdsCombotxt.enabled = true;
		}
		else
		{
			RemoveAdstxt.enabled = false;
			
			RemoveAdsCombotxt.enabled = false;
		}

		// When the IAP manager has initialised, each label shows the store price looked up by
		// product ID; otherwise it falls back to that item's DefaultPrice.
		if(CALVILIO_GameView.pHero.pCALVILIO_IAPManagerAssist.isInitialisedSuccess())
		{			// 9, 10, 11
			// Life buttons show store items 9, 10 and 11, the same indices HS_buyOffer buys for
			// alert 3.
			LBtnTxt1.text = CALVILIO_GameView.pHero.pCALVILIO_IAPManagerAssist.GetPriceforEachProduct(CALVILIO_GameView.pHero.pPurchaseItemsData_Store[9].ProductID_GooglePlayStore);
			
			LBtnTxt2.text = CALVILIO_GameView.pHero.pCALVILIO_IAPManagerAssist.GetPriceforEachProduct(CALVILIO_GameView.pHero.pPurchaseItemsData_Store[10].ProductID_GooglePlayStore);
			
			LBtnTxt3.text = CALVILIO_GameView.pHero.pCALVILIO_IAPManagerAssist.GetPriceforEachProduct(CALVILIO_GameView.pHero.pPurchaseItemsData_Store[11].ProductID_GooglePlayStore);
		}
		else
		{
			LBtnTxt1.text = CALVILIO_GameView.pHero.pPurchaseItemsData_Store[9].DefaultPrice;
			
			LBtnTxt2.text = CALVILIO_GameView.pHero.pPurchaseItemsData_Store[10].DefaultPrice;
			
			LBtnTxt3.text = CALVILIO_GameView.pHero.pPurchaseItemsData_Store[11].DefaultPrice;
		}


		if(CALVILIO_GameView.pHero.pCALVILIO_IAPManagerAssist.isInitialisedSuccess())
		{			// 5, 6, 7
			// Key buttons use store items 5, 6 and 7, matching HS_buyOffer's alert 2.
			KBtnTxt1.text = CALVILIO_GameView.pHero.pCALVILIO_IAPManagerAssist.GetPriceforEachProduct(CALVILIO_GameView.pHero.pPurchaseItemsData_Store[5].ProductID_GooglePlayStore);
			
			KBtnTxt2.text = CALVILIO_GameView.pHero.pCALVILIO_IAPManagerAssist.GetPriceforEachProduct(CALVILIO_GameView.pHero.pPurchaseItemsData_Store[6].ProductID_GooglePlayStore);
			
			KBtnTxt3.text = CALVILIO_GameView.pHero.pCALVILIO_IAPManagerAssist.GetPriceforEachProduct(CALVILIO_GameView.pHero.pPurchaseItemsData_Store[7].ProductID_GooglePlayStore);
		}
		else
		{
			KBtnTxt1.text = CALVILIO_GameView.pHero.pPurchaseItemsData_Store[5].DefaultPrice;
			
			KBtnTxt2.text = CALVILIO_GameView.pHero.pPurchaseItemsData_Store[6].DefaultPrice;
			
			KBtnTxt3.text = CALVILIO_GameView.pHero.pPurchaseItemsData_Store[7].DefaultPrice;
		}

		if(CALVILIO_GameView.pHero.pCALVILIO_IAPManagerAssist.isInitialisedSuccess())
		{			//1, 2, 4
			// The third coin button uses store item 4, not 3, matching HS_buyOffer's coin case 3.
			CBtnTxt1.text = CALVILIO_GameView.pHero.pCALVILIO_IAPManagerAssist.GetPriceforEachProduct(CALVILIO_GameView.pHero.pPurchaseItemsData_Store[1].ProductID_GooglePlayStore);
			
			CBtnTxt2.text = CALVILIO_GameView.pHero.pCALVILIO_IAPManagerAssist.GetPriceforEachProduct(CALVILIO_GameView.pHero.pPurchaseItemsData_Store[2].ProductID_GooglePlayStore);
			
			CBtnTxt3.text = CALVILIO_GameView.pHero.pCALVILIO_IAPManagerAssist.GetPriceforEachProduct(CALVILIO_GameView.pHero.pPurchaseItemsData_Store[4].ProductID_GooglePlayStore);
		}
		else
		{
			CBtnTxt1.text = CALVILIO_GameView.pHero.pPurchaseItemsData_Store[1].DefaultPrice;
			
			CBtnTxt2.text = CALVILIO_GameView.pHero.pPurchaseItemsData_Store[2].DefaultPrice;
			
			CBtnTxt3.text = CALVILIO_GameView.pHero.pPurchaseItemsData_Store[4].DefaultPrice;
		}

		
		if(CALVILIO_GameView.pHero.pCALVILIO_IAPManagerAssist.isInitialisedSuccess())
		{			//0, 1, 3
			// Combo prices come from the Deals list (0, 1, 3), not from Store; HS_buyOffer buys
			// these with a first argument of 1 instead of 0.
			CMBtnTxt1.text = CALVILIO_GameView.pHero.pCALVILIO_IAPManagerAssist.GetPriceforEachProduct(CALVILIO_GameView.pHero.pPurchaseItemsData_Deals[0].ProductID_GooglePlayStore);
			
			CMBtnTxt2.text = CALVILIO_GameView.pHero.pCALVILIO_IAPManagerAssist.GetPriceforEachProduct(CALVILIO_GameView.pHero.pPurchaseItemsData_Deals[1].ProductID_GooglePlayStore);
			
			CMBtnTxt3.text = CALVILIO_GameView.pHero.pCALVILIO_IAPManagerAssist.GetPriceforEachProduct(CALVILIO_GameView.pHero.pPurchaseItemsData_Deals[3].ProductID_GooglePlayStore);
		}
		else
		{
			CMBtnTxt1.text = CALVILIO_GameView.pHero.pPurchaseItemsData_Deals[0].DefaultPrice;
			
			CMBtnTxt2.text = CALVILIO_GameView.pHero.pPurchaseItemsData_Deals[1].DefaultPrice;
			
			CMBtnTxt3.text = CALVILIO_GameView.pHero.pPurchaseItemsData_Deals[3].DefaultPrice;
		}
	}
	
	/// <summary>
	/// Opens the shop scrolled to the current pack: the store tab for coins, keys and lives, and
	/// the combo tab for the combo pack. The scroll arguments are passed to setScrollValInTab as
	/// they stand. Any other alert opens the store tab unscrolled.
	/// </summary>
	public void GeneralStore()
	{
		ShopScreenManager.SetCurrentTab((int)ShopScreenTab.STORETAB);
		if(CurrentAlert == (int)StartupAlertType.CoinPack)
		{
			ShopScreenManager.setScrollValInTab(570f, 0f, 0.6f, (int)ShopScreenTab.STORETAB);
		}
		else if(CurrentAlert == (int)StartupAlertType.KeyPack)
		{
			ShopScreenManager.setScrollValInTab(570f, 322.5917f, 0.6f, (int)ShopScreenTab.STORETAB);
		}
		else if(CurrentAlert == (int)StartupAlertType.LifePack)
		{
			ShopScreenManager.setScrollValInTab(570f, 502.1296f, 0.6f, (int)ShopScreenTab.STORETAB);
		}
		else if(CurrentAlert == (int)StartupAlertType.ComboPack)
		{
			// Overrides the store tab set above, so the combo pack opens on its own tab.
			ShopScreenManager.SetCurrentTab((int)ShopScreenTab.COMBOTAB);
			ShopScreenManager.setScrollValInTab(79f, 0f, 0.6f, (int)ShopScreenTab.COMBOTAB);
		}


		CALVILIO_GameView.pHero.playSound(CALVILIO_Sound_Enums.ID_TapButton_1, 1f, false);

		CALVILIO_GameView.setScreenMode(6);//Store

		CALVILIO_GameView.HomeScreenCanvas.SetActive(false);

		// Deactivating runs OnDisable, which hides every panel and restores the home buttons
		// before the shop canvas is shown.
		this.gameObject.SetActive (false);

		CALVILIO_GameView.ShopScreenCanvas.SetActive(true);
	}

	/// <summary>
	/// Plays the exit animation and deactivates the object 1.1 s later through Invoke; the method
	/// name is passed as a string, so renaming closeAlertAfterTime breaks the close.
	/// </summary>
	public void CloseStartUpAlert(bool sound = true)
	{
		if(sound)
		{
			CALVILIO_GameView.pHero.playSound(CALVILIO_Sound_Enums.ID_TapButton_1, 1f, false);
		}

		currAnim.Play("AlertDisappearToRight");
		Invoke ("closeAlertAfterTime", 1.1f);
	}

	/// <summary>
	/// Called by name from CloseStartUpAlert's Invoke, and directly by FConnectBtn to close with no
	/// animation.
	/// </summary>
	void closeAlertAfterTime()
	{
		this.gameObject.SetActive (false);
	}

	/// <summary>
	/// Buy handler shared by the three price buttons of every offer panel.
	/// </summary>
	public void HS_buyOffer()
	{
		CALVILIO_GameView.pHero.playSound(CALVILIO_Sound_Enums.ID_TapButton_1, 1f, false);
		
		// Only alerts 1 to 4 are offers; on any other alert, tapping does nothing.
		if(CurrentAlert == 1 || CurrentAlert == 2 || CurrentAlert == 3 || CurrentAlert == 4)
		{
			// The pressed button's object name must be "1", "2" or "3"; int.Parse throws on a name
			// that isn't an integer, and other numbers fall through every switch.
			int Selection = int.Parse(EventSystem.current.currentSelectedGameObject.transform.name);

			// Each pair is (list, index): list 0 is used with the pPurchaseItemsData_Store indices
			// that Update shows on these labels, and list 1 with the pPurchaseItemsData_Deals
			// indices.
			if(CurrentAlert == 1)
			{
				switch(Selection)
				{
				case 1:
					gameViewObj.checkAlertScreens_Purchase_for_GivenIDs (0, 1);
					CALVILIO_GameView.pHero.post_Analytics_Screen_Button_Datas("InAppAlert", "Coin_1", true);
					break;
				case 2:
					gameViewObj.checkAlertScreens_Purchase_for_GivenIDs (0, 2);
					CALVILIO_GameView.pHero.post_Analytics_Screen_Button_Datas("InAppAlert", "Coin_2", true);
					break;
				case 3:
					gameViewObj.checkAlertScreens_Purchase_for_GivenIDs (0, 4);
					CALVILIO_GameView.pHero.post_Analytics_Screen_Button_Datas("InAppAlert", "Coin_3", true);
					break;
				}
			}
			else if(CurrentAlert == 2)
			{
				switch(Selection)
				{
				case 1:
					gameViewObj.checkAlertScreens_Purchase_for_GivenIDs (0, 5);
					CALVILIO_GameView.pHero.post_Analytics_Screen_Button_Datas("InAppAlert", "Key_1", true);
					break;
				case 2:
					gameViewObj.checkAlertScreens_Purchase_for_GivenIDs (0, 6);
					CALVILIO_GameView.pHero.post_Analytics_Screen_Button_Datas("InAppAlert", "Key_2", true);
					break;
				case 3:
					gameViewObj.checkAlertScreens_Purchase_for_GivenIDs (0, 7);
					CALVILIO_GameView.pHero.post_Analytics_Screen_Button_Datas("InAppAlert", "Key_3", true);
					break;
				}
			}
			else if(CurrentAlert == 3)
			{
				switch(Selection)
				{
				case 1:
					gameViewObj.checkAlertScreens_Purchase_for_GivenIDs (0, 9);
					CALVILIO_GameView.pHero.post_Analytics_Screen_Button_Datas("InAppAlert", "Life_1", true);
					break;
				case 2:
					gameViewObj.checkAlertScreens_Purchase_for_GivenIDs (0, 10);
					CALVILIO_GameView.pHero.post_Analytics_Screen_Button_Datas("InAppAlert", "Life_2", true);
					break;
				case 3:
					gameViewObj.checkAlertScreens_Purchase_for_GivenIDs (0, 11);
					CALVILIO_GameView.pHero.post_Analytics_Screen_Button_Datas("InAppAlert", "Life_3", true);
					break;
				}
			}
			else if(CurrentAlert == 4)
			{
				switch(Selection)
				{
				case 1:
					gameViewObj.checkAlertScreens_Purchase_for_GivenIDs (1, 0);
					CALVILIO_GameView.pHero.post_Analytics_Screen_Button_Datas("InAppAlert", "Combo_1", true);
					break;
				case 2:
					gameViewObj.checkAlertScreens_Purchase_for_GivenIDs (1, 1);
					CALVILIO_GameView.pHero.post_Analytics_Screen_Button_Datas("InAppAlert", "Combo_2", true);
					break;
				case 3:
					gameViewObj.checkAlertScreens_Purchase_for_GivenIDs (1, 3);
					CALVILIO_GameView.pHero.post_Analytics_Screen_Button_Datas("InAppAlert", "Combo_3", true);
					break;
				}
			}
		}
	}

	/// <summary>
	/// Runs the Facebook step that fits the login state. It logs in if the player isn't logged in,
	/// sends an app invite if the player can read the friend list, and logs in again otherwise.
	/// Before leaving the app it clears bCanShowAdOnForeGround.
	/// </summary>
	public void FConnectBtn()
	{
		CALVILIO_GameView.pHero.playSound(CALVILIO_Sound_Enums.ID_TapButton_1, 1f, false);
		
		if(CALVILIO_GameView.pHero.isConnectedInternet())
		{	
			if(!CALVILIO_GameView.pFacebook.isFBLoginSucess())
			{
				CALVILIO_GameView.pHero.bCanShowAdOnForeGround = false;
				
				CALVILIO_GameView.pFacebook.FBLogin(gameViewObj.FBLoginCompleted, gameViewObj.FBLoginFailed);
				
			}
            else if(CALVILIO_GameView.pFacebook.HaveFrndListPermission)
			{
				
				CALVILIO_GameView.pHero.bCanShowAdOnForeGround = false;
				CALVILIO_GameView.pFacebook.inviteAppRequest(CALVILIO_Constants.AllShare, (CALVILIO_GameView.shareMsg + " " + CALVILIO_GameView.shareURL), "Data", gameViewObj.AppInviteSucess, gameViewObj.AppInviteFailed);
			}
			else
			{
				// Marks this login as a second attempt to gain the friend-list permission; the
				// flag is kept on CALVILIO_GameView.
				CALVILIO_GameView.bInviteReLogin = true;
				
				CALVILIO_GameView.pHero.bCanShowAdOnForeGround = false;
				
				CALVILIO_GameView.pFacebook.FBLogin(gameViewObj.FBLoginCompleted, gameViewObj.FBLoginFailed);
				// Code for Login again that contains Read permission
			}
		}
		else
		{
			CALVILIO_GameView.HS_ShowNoInternetAlert();
		}
		
		// The connect panel closes at once with no animation, whether or not the login started;
		// the invite panel stays open.
		if(CurrentAlert == (int)StartupAlertType.FConnect)
		{
			closeAlertAfterTime ();
		}
	}

	/// <summary>
	/// Shows the privacy page in the web view only when online, and shows the no-internet alert
	/// otherwise.
	/// </summary>
	public void HS_PrivacyPolicy()
	{
		CALVILIO_GameView.pHero.playSound(CALVILIO_Sound_Enums.ID_TapButton_1, 1f, false);
		
		
		if(CALVILIO_GameView.pHero.isConnectedInternet())
		{
			PrivacyWebView.SetActive(true);

			// The page loads in a coroutine started through Coroutiner; HS_PrivacyClose calls
			// OnClose on the same pMoregame object.
			Coroutiner.StartCoroutine(CALVILIO_GameView.pMoregame.LoadUrl("https://games.example/fb/app_privacy_policy_noscores.html"));
		}
		else
		{
			CALVILIO_GameView.HS_ShowNoInternetAlert();
		}
	}

	/// <summary>
	/// The back key in Update calls this with false, so closing from back plays no click sound.
	/// </summary>
	public void HS_PrivacyClose(bool sound = true)
	{
		if(sound)
		{
			CALVILIO_GameView.pHero.playSound(CALVILIO_Sound_Enums.ID_TapButton_1, 1f, false);
		}


		CALVILIO_GameView.pMoregame.OnClose();

		PrivacyWebView.SetActive(false);
	}

	/// <summary>
	/// While AskFriendsCanvas is active, Update ignores the back key.
	/// </summary>
	public void AskFriendsBtn()
	{	
		CALVILIO_GameView.pHero.playSound(CALVILIO_Sound_Enums.ID_TapButton_1, 1f, false);
		
		// Activate AskFriends Canvas 
		CALVILIO_GameView.AskFriendsCanvas.SetActive(true);
	}

	public void GDPR_OK()
	{
		CALVILIO_GameView.pHero.playSound(CALVILIO_Sound_Enums.ID_TapButton_1, 1f, false);
		// Stores 1 under the GDPR preference key; the click sound has already played, so the close
		// below runs without one.
		CALVILIO_Preference.getInstance()._Set<int>(CALVILIO_Constants.GDPR_String, 1);	
		CloseStartUpAlert (false);
	}
}
