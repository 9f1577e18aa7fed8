/*
 * Shows the out-of-lives popup with the current life count, a live countdown to the next life,
 * three life packs with prices, and buttons to get free lives or ask friends. OnEnable fills
 * everything once, and Update refreshes the heading, count and countdown every frame. Opening
 * hides three home-screen buttons, and closing restores them after the slide-out animation. Escape
 * first closes the no-internet alert or the ask-friends canvas when either is open, and only then
 * this popup.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class NoMoreLives : MonoBehaviour
{
	private GameObject MasterObj;

	private Animation CurrAnim;

	private Text RemainingLivesTxt;

	private Text LifeTxt;

	private Text TimeTxt;

	private Text Pricetxt1;

	private Text Pricetxt2;

	private Text Pricetxt3;

	private Text AskFriendstxt;

	private Text GetFreeTxt;

	private GameObject LifePlusOne;

	/// <summary>
	/// Static, so it is shared by all instances; found through the "Player" tag in Awake and used
	/// for the no-internet alert and the friend list refresh.
	/// </summary>
	private static CALVILIO_GameView gameViewObj;

	public Font EnglishLangFont;

	public Font NonEnglishLangFont;

	/// <summary>
	/// Holds the same Animation component as CurrAnim.
	/// </summary>
	private Animation NoMoreLifeAnim;

	private void Awake()
	{
		MasterObj = base.transform.Find("MasterObj").gameObject;
		NoMoreLifeAnim = MasterObj.GetComponent<Animation>();
		CurrAnim = MasterObj.GetComponent<Animation>();
		RemainingLivesTxt = MasterObj.transform.Find("RemainingLives").GetComponent<Text>();
		LifeTxt = MasterObj.transform.Find("Life").transform.Find("LifeCnt").GetComponent<Text>();
		TimeTxt = MasterObj.transform.Find("TimeForNextLife").GetComponent<Text>();
		Pricetxt1 = MasterObj.transform.Find("1").transform.Find("Price1").GetComponent<Text>();
		Pricetxt2 = MasterObj.transform.Find("2").transform.Find("Price1").GetComponent<Text>();
		Pricetxt3 = MasterObj.transform.Find("3").transform.Find("Price1").GetComponent<Text>();
		AskFriendstxt = MasterObj.transform.Find("AskFriendsBtn").transform.Find("AskFriendsTxt").GetComponent<Text>();
		GetFreeTxt = MasterObj.transform.Find("WatchVideoBtn").transform.Find("GetFreeTxt").GetComponent<Text>();
		LifePlusOne = MasterObj.transform.Find("LifePlusOne").gameObject;
		gameViewObj = GameObject.FindGameObjectWithTag("Player").GetComponent<CALVILIO_GameView>();
	}

	private void OnEnable()
	{
		// Without the IAP helper nothing below runs: the texts keep their previous values and
		// Hide3Buttons(true) is not called.
		if (CALVILIO_GameView.pHero.pCALVILIO_IAPManagerAssist == null)
		{
			return;
		}
		HomeScreenManager.Hide3Buttons(true);
		if (CALVILIO_GameView.pHero.pCalviLio_LifeCalc.getCurrentLifeCount() <= 0)
		{
			RemainingLivesTxt.text = CALVILIO_Constants.NoMoreLives;
		}
		else
		{
			RemainingLivesTxt.text = CALVILIO_Constants.RemainingLives;
		}
		// Language 0 uses EnglishLangFont; every other value uses NonEnglishLangFont.
		if (CALVILIO_GameView.selectedLanguage == 0)
		{
			AskFriendstxt.font = EnglishLangFont;
			GetFreeTxt.font = EnglishLangFont;
		}
		else
		{
			AskFriendstxt.font = NonEnglishLangFont;
			GetFreeTxt.font = NonEnglishLangFont;
		}
		AskFriendstxt.text = CALVILIO_Constants.AskFriends;
		GetFreeTxt.text = CALVILIO_Constants.GetFree;
		// Store entries 9, 10 and 11 supply price labels 1, 2 and 3. Store prices are used once
		// the IAP helper reports success; otherwise each entry's DefaultPrice is shown.
		if ((bool)CALVILIO_GameView.pHero && CALVILIO_GameView.pHero.pCALVILIO_IAPManagerAssist != null && CALVILIO_GameView.pHero.pCALVILIO_IAPManagerAssist.isInitialisedSuccess())
		{
			Pricetxt1.text = CALVILIO_GameView.pHero.pCALVILIO_IAPManagerAssist.GetPriceforEachProduct(CALVILIO_GameView.pHero.pPurchaseItemsData_Store[9].ProductID_GooglePlayStore);
			Pricetxt2.text = CALVILIO_GameView.pHero.pCALVILIO_IAPManagerAssist.GetPriceforEachProduct(CALVILIO_GameView.pHero.pPurchaseItemsData_Store[10].ProductID_GooglePlayStore);
			Pricetxt3.text = CALVILIO_GameView.pHero.pCALVILIO_IAPManagerAssist.GetPriceforEachProduct(CALVILIO_GameView.pHero.pPurchaseItemsData_Store[11].ProductID_GooglePlayStore);
		}
		else
		{
			Pricetxt1.text = CALVILIO_GameView.pHero.pPurchaseItemsData_Store[9].DefaultPrice;
			Pricetxt2.text = CALVILIO_GameView.pHero.pPurchaseItemsData_Store[10].DefaultPrice;
			Pricetxt3.text = CALVILIO_GameView.pHero.pPurchaseItemsData_Store[11].DefaultPrice;
		}
		LifeTxt.text = CALVILIO_GameView.pHero.pCalviLio_LifeCalc.getCurrentLifeCount().ToString();
		// The countdown and the +1 marker show only while lives are below the total. The remaining
		// value is split into whole minutes and zero-padded seconds, so 125 becomes "2 : 05".
		if (CALVILIO_GameView.pHero.pCalviLio_LifeCalc.getCurrentLifeCount() < CALVILIO_GameView.pHero.pCalviLio_LifeCalc.getTotalGivenLifeCount())
		{
			TimeTxt.enabled = true;
			LifePlusOne.SetActive(true);
			TimeTxt.text = Mathf.Floor(CALVILIO_GameView.pHero.pCalviLio_LifeCalc.getRemainingTimeFrLifeAdding() / 60f).ToString("0") + " : " + Mathf.Floor(CALVILIO_GameView.pHero.pCalviLio_LifeCalc.getRemainingTimeFrLifeAdding() % 60f).ToString("00");
		}
		else
		{
			TimeTxt.enabled = false;
			LifePlusOne.SetActive(false);
		}
	}

	/// <summary>
	/// Repeats OnEnable's life display every frame so the count and the countdown stay current
	/// while the popup is open.
	/// </summary>
	private void Update()
	{
		if (CALVILIO_GameView.pHero.pCalviLio_LifeCalc.getCurrentLifeCount() <= 0)
		{
			RemainingLivesTxt.text = CALVILIO_Constants.NoMoreLives;
		}
		else
		{
			RemainingLivesTxt.text = CALVILIO_Constants.RemainingLives;
		}
		// Escape closes only the topmost layer: the no-internet alert first, then the ask-friends
		// canvas (restoring the eight home buttons), then this popup once its animation has
		// stopped.
		if (Input.GetKeyUp(KeyCode.Escape) && !CALVILIO_GameView.AchievementAlertCanvas.activeInHierarchy)
		{
			if (CALVILIO_GameView.NoInternetConnectionAlert.activeInHierarchy)
			{
				gameViewObj.HS_CloseNoInternetAlert();
			}
			else if (CALVILIO_GameView.AskFriendsCanvas.activeInHierarchy)
			{
				HomeScreenManager.Hide8Buttons(false);
				CALVILIO_GameView.AskFriendsCanvas.SetActive(false);
			}
			else if (!NoMoreLifeAnim.isPlaying)
			{
				CloseNoMoreLives(sound: false);
			}
		}
		LifeTxt.text = CALVILIO_GameView.pHero.pCalviLio_LifeCalc.getCurrentLifeCount().ToString();
		if (CALVILIO_GameView.pHero.pCalviLio_LifeCalc.getCurrentLifeCount() < CALVILIO_GameView.pHero.pCalviLio_LifeCalc.getTotalGivenLifeCount())
		{
			TimeTxt.enabled = true;
			LifePlusOne.SetActive(true);
			TimeTxt.text = Mathf.Floor(CALVILIO_GameView.pHero.pCalviLio_LifeCalc.getRemainingTimeFrLifeAdding() / 60f).ToString("0") + " : " + Mathf.Floor(CALVILIO_GameView.pHero.pCalviLio_LifeCalc.getRemainingTimeFrLifeAdding() % 60f).ToString("00");
		}
		else
		{
			TimeTxt.enabled = false;
			LifePlusOne.SetActive(false);
		}
	}

	/// <summary>
	/// Plays the slide-out animation; CloseAlertAfterTime runs one second later to restore the home
	/// buttons and deactivate the popup.
	/// </summary>
	public void CloseNoMoreLives(bool sound = true)
	{
		if (sound)
		{
			CALVILIO_GameView.pHero.playSound(CALVILIO_Sound_Enums.ID_TapButton_1);
		}
		CurrAnim.Play("AlertDisappearToTop");
		Invoke("CloseAlertAfterTime", 1f);
	}

	public void CloseAlertAfterTime()
	{
		HomeScreenManager.Hide3Buttons(false);
		base.gameObject.SetActive(false);
	}

	/// <summary>
	/// Each pack button's GameObject name must parse as an integer: "1" buys store entry 9, "2"
	/// entry 10, and any other number entry 11.
	/// </summary>
	public void HS_ShopBtnClick()
	{
		int buttonNumber = int.Parse(EventSystem.current.currentSelectedGameObject.name);
		int num2 = (buttonNumber == 1) ? 9 : ((buttonNumber != 2) ? 11 : 10);
		if (CALVILIO_GameView.pHero.isConnectedInternet())
		{
			CALVILIO_GameView.pHero.StartPurchase(CALVILIO_GameView.pHero.pPurchaseItemsData_Store[num2].ProductID_GooglePlayStore);
			CALVILIO_GameView.pHero.post_Analytics_PopupWithDetails("Name", "NoMoreLifeInApp", "ProductID", num2.ToString());
		}
		else
		{
			CALVILIO_GameView.HS_ShowNoInternetAlert();
		}
	}

	/// <summary>
	/// Opens the shop on its free tab. The tab and its scroll position are set before the shop
	/// canvas is shown, and this popup, the map and the home screen are hidden.
	/// </summary>
	public void HS_GetFree()
	{
		CALVILIO_GameView.pHero.playSound(CALVILIO_Sound_Enums.ID_TapButton_1);
		ShopScreenManager.SetCurrentTab((int)ShopScreenTab.FREETAB);
		ShopScreenManager.setScrollValInTab(30f, 0f, 0.6f, (int)ShopScreenTab.FREETAB);
		CALVILIO_GameView.setScreenMode(6);
		base.gameObject.SetActive(false);
		CALVILIO_GameView.MapScreenCanvas.SetActive(false);
		CALVILIO_GameView.HomeScreenCanvas.SetActive(false);
		CALVILIO_GameView.ShopScreenCanvas.SetActive(true);
		CALVILIO_GameView.pHero.post_Analytics_Screen_Button_Datas("HomeScreen", "FreeLives", isPopUp: true);
		CALVILIO_GameView.setFreeTabLanguageSwitching();
	}

	/// <summary>
	/// When logged in to Facebook, listAskLife is rebuilt from fbList with one unchecked entry per
	/// friend, skipping the entry whose userName is "Me"; when not logged in, the list is left as
	/// it was. Offline, only the no-internet alert appears.
	/// </summary>
	public void HS_AskFriends()
	{
		CALVILIO_GameView.pHero.playSound(CALVILIO_Sound_Enums.ID_TapButton_1);
		gameViewObj.refreshFBListIfneeded();
		if (CALVILIO_GameView.pHero.isConnectedInternet())
		{
			HomeScreenManager.Hide8Buttons(true);
			if (CALVILIO_GameView.pFacebook.isFBLoginSucess())
			{
				CALVILIO_GameView.listAskLife.Clear();
				foreach (KeyValuePair<string, FBFriendInfoList> item in CALVILIO_GameView.fbList)
				{
					if (!item.Value.userName.Equals("Me"))
					{
						MailBoxAskSendInfo mailBoxAskSendInfo = new MailBoxAskSendInfo();
						mailBoxAskSendInfo.userID = item.Key;
						mailBoxAskSendInfo.bCheckbox = false;
						CALVILIO_GameView.listAskLife.Add(mailBoxAskSendInfo);
					}
				}
			}
			base.gameObject.SetActive(false);
			HomeScreenManager.Hide8Buttons(true);
			CALVILIO_GameView.AskFriendsCanvas.SetActive(true);
		}
		else
		{
			CALVILIO_GameView.HS_ShowNoInternetAlert();
		}
	}
}
