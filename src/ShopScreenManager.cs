/*
 * Runs the shop screen, which has four tabbed panels: store, combo, boost and free. Awake caches
 * the child UI by its hierarchy path and hides the screen. OnEnable reads reward amounts and
 * cooldowns from Firebase Remote Config and clamps them with FirebaseValueChecking. It then fills
 * prices and texts through InitPricesAndValues and ChangeShopLanguage and shows the remembered
 * tab. Update refreshes the counters, runs the tab scroll set up by setScrollValInTab, plays
 * count-up animations, handles Escape and, on the free tab, re-enables cooldown buttons.
 * ShopBtnClick reads the tapped row index from its parent's name and either upgrades a boost
 * through canUpgrade, starts a purchase or runs a free-tab action. Nearly all state is static, so
 * the current tab, the cooldown flags and the scroll survive disabling.
 */
using UnityEngine;
using UnityEngine.UI;
using Facebook.Unity;
using UnityEngine.EventSystems;
using System;
using System.Linq;
using Firebase.RemoteConfig;


/// <summary>
/// Shop screen manager.
/// </summary>
public class ShopScreenManager : MonoBehaviour {

	//-------------------------------------------------------Shop Section--------------------------------------------------------------------------//
	static GameObject storeContent = null;					// Content of the store tab.
	static GameObject comboContent = null;					// Content of the combo tab.
	static GameObject boostContent = null;					// Content of the boost tab.
	static GameObject freeContent = null;					// Content of the free tab.

	/// <summary>
	/// Popup that ShopBtnClick shows when canUpgrade refuses a boost. canUpgrade rewrites its
	/// heading and description with the shortfall, and CloseNotEnoughAlert plays an exit clip on
	/// its Animation before closeAlertAfterTime deactivates it.
	/// </summary>
	private static GameObject notEnoughAlert = null;
	private static Text notEnoughAlert_Heading = null;
	private static Text notEnoughAlert_Description = null;
	private static Animation notEnoughAlertAnim = null;
	/// <summary>
	/// Written by canUpgrade as 0 for coin-priced, 1 for key-priced and 2 for life-priced boosts.
	/// AlertStoreBtnEvent reads it to choose where the store list scrolls to.
	/// </summary>
	private int showItemInShopVal = 0;

	static Text lifeCountObj;		// Text for the life count.
	static Text keyCountObj;		// Text for the key count.
	static Text coinCountObj;		// Text for the coin count.
	/// <summary>
	/// The world positions of these three rects are the end points of the currency fly animation
	/// that ShopBtnClick starts after a boost upgrade.
	/// </summary>
	static RectTransform lifeCountRT;		// RectTransform for life 
	static RectTransform keyCountRT;		// RectTransform for lifekey
	static RectTransform coinCountRT;		// RectTransform for coin
	/// <summary>
	/// Content rects inside each tab's Scroll View/Viewport. During a tab scroll, Update moves the
	/// one selected by scrollInTabVal along y.
	/// </summary>
	static RectTransform StoreScrollRT = null;
	static RectTransform ComboScrollRT = null;
	static RectTransform BoostScrollRT = null;
	static RectTransform FreeScrollRT = null;
	/// <summary>
	/// ScrollRect found under each tab's content. Only the store one is touched, when StorebtnEvent
	/// sets its elasticity to 0.2.
	/// </summary>
	static ScrollRect StoreScrollBar;
	static ScrollRect ComboScrollBar;
	static ScrollRect BoostScrollBar;
	static ScrollRect FreeScrollBar;
	
	/// <summary>
	/// A ShopScreenTab value stored as an int. Because it is static, the tab chosen last is the one
	/// OnEnable reopens. ShopBtnClick compares it with the literals 0 to 3, and those branches use
	/// the store, deals, boost and free data lists in that order.
	/// </summary>
	static int currentTab;

	/// <summary>
	/// Found on the object tagged Player in Awake. It supplies the Facebook login callbacks, the
	/// share-success callbacks, the social share component and the no-internet alert close.
	/// </summary>
	static CALVILIO_GameView gameViewShopObj = null;
	/// <summary>
	/// Shows the remove-ads text. It is active only while the hero's bRemoveAds flag is false;
	/// OnEnable sets this and Update keeps it in step.
	/// </summary>
	static GameObject BlinkerText = null;
	/// <summary>
	/// Collection animation on this object. It is hidden on enable, on disable, on every tab change
	/// and on every row tap, and it flies currency icons after a paid boost upgrade.
	/// </summary>
	static CALVILIO_CollectionAnim pCoinAnim = null;

	/// <summary>
	/// Second-line texts of the free-tab rows. Update rewrites them every frame from the share,
	/// video and more-games state.
	/// </summary>
	private static Text watchvideoHeading2Txt;	//Text for watch video
	private static Text moregamesHeading2Txt;
	private static Text whatsappHeading2Txt;
	private static Text msgHeading2Txt;
	private static Text mailHeading2Txt;
	
	/// <summary>
	/// Price-button labels of the free-tab rows. Each shows either the button caption (dark, Get-it
	/// font) or a countdown (white, LED font).
	/// </summary>
	private static Text moreGamesText;                  // TextUI for More Games Button.
	private static Text watchVideoText;                 // TextUI for watch Video Button.
	private static Text fbText;                 // TextUI for fb Button.
	private static Text whatsappPriceTxt;                 // TextUI for whatsapp Button.
	private static Text msgPriceTxt;                 // TextUI for msg Button.
	private static Text mailPriceTxt;                 // TextUI for mail Button.
	private static GameObject fbDesc;
	
	/// <summary>
	/// Price-button images of the free-tab rows. While a cooldown runs, Update disables the image
	/// and lowers its alpha to 0.3; when the action is available it enables the image again at full
	/// alpha.
	/// </summary>
	private static Image moreGamesBtnImg = null;
	private static Image watchVideoBtnImg = null;
	private static Image whatsappBtnImg = null;
	private static Image mailBtnImg = null;
	private static Image msgBtnImg = null;
	
	private static GameObject ShopBackButton = null;

	/// <summary>
	/// Update swaps the free-tab price labels between these fonts: moreGamesGetitFont when an
	/// action can be used, moreGamesLEDFont while a countdown is shown.
	/// </summary>
	public Font moreGamesGetitFont = null;  // Essential. Font for 'Get it' text.
	public Font moreGamesLEDFont = null;    // Essential. Font for LED text.


	/// <summary>
	/// OnEnable puts one of these on the free row 3 icon: fbConnectImg once Facebook login has
	/// succeeded, fbInviteImg otherwise.
	/// </summary>
	public Sprite fbConnectImg = null;      // Essential. Sprite of FB connected.
	public Sprite fbInviteImg = null;       // Essential. Sprite of FB invite.
	private Image freeTabFBimg = null;      // Private. Image for FB
	//Calc
	float lifetimer = 0f;
	float keytimer = 0f;
	float cointimer = 0f;

	/// <summary>
	/// Tab heading objects. The heading of the current tab is scaled to 1.1 and the others to 1.
	/// InitPricesAndValues sets their Text to the label constants.
	/// </summary>
	static GameObject storeHeadingOBJ;		// GameObject for heading in shop.
	static GameObject comboHeadingOBJ;		// GameObject for heading in combo.
	static GameObject boostHeadingOBJ;		// GameObject for heading in boost.
	static GameObject freeHeadingOBJ;		// GameObject for heading in free.

	/// <summary>
	/// Like-page overlay. LikePageOpened shows it when the Facebook like page opens, and
	/// LikeWebViewClose or Escape hides it again.
	/// </summary>
	public static GameObject likeWebView = null;

	/// <summary>
	/// State of the single tab scroll animation. setScrollValInTab fills it in and Update consumes
	/// it. Because it is static, a scroll started while the shop is hidden plays on the first frame
	/// after it is shown.
	/// </summary>
	static bool isScrolling = false;
	static float srcY = 0,destY = 0;
	static float scrollTimer = 0;
	static float scrollDuration = 0;
	static int scrollInTabVal = 0;

    /// <summary>
    /// Found by name in Awake. OnEnable hides it while the shop is open and OnDisable shows it
    /// again.
    /// </summary>
    static GameObject terrain = null;

    /// <summary>
    /// True once the shop video cooldown has run out. getRewardedVideoTimeIntervelInShop sets it,
    /// and showing a video from the free tab clears it.
    /// </summary>
    static bool bRewardedVideoTimeUpShop = false;

    /// <summary>
    /// Length of the shop video cooldown in minutes. Unlike the other intervals it is not
    /// multiplied by 60, and OnEnable clamps it between the constants' min and max.
    /// </summary>
    static int SHOP_REWARD_VIDEO_TOTAL_TIME = 0;        // Static. From RC.

    /// <summary>
    /// Refreshed from currentTimeSecs at the start of Update and again before the free-tab cooldown
    /// checks.
    /// </summary>
    float timeVal = 0f;                                 // Private Float. To get current time.
    double timeValSeconds = 0;                          // Double. To get current second.
    /// <summary>
    /// Cooldowns in seconds. OnEnable multiplies the remote minutes by 60, and
    /// FirebaseValueChecking then clamps the result.
    /// </summary>
    float moreGameInterVal = 0f;                        // Private Float. moregame interval.
    float whatsAppInterval = 0f;                        // Private Float. whatsapp interval.
    float mailInterval = 0f;                            // Private Float. mail interval.
    float smsInterval = 0f;                             // Private Float. sms interval.
    float twitterInterval = 0f;                         // Private Float. twitter interval.
    /// <summary>
    /// Reward amounts that replace the "999" placeholder in item descriptions, clamped by
    /// FirebaseValueChecking.
    /// </summary>
    int whatsAppcoins = 0;                              // Private Int. whatsapp coins.
    int mailcoins = 0;                                  // Private Int. mail coins.
    int smscoins = 0;                                   // Private Int. sms coins.
    int twittercoins = 0;                               // Private Int. twitter coins.
    int videocoins = 0;                                 // Private Int. video coins.
    /// <summary>
    /// Coin reward for the more-games page. MoreGamesClose adds it to the coin total when the grant
    /// conditions hold.
    /// </summary>
    static int moregamescoins = 0;                      // Private Int. moregame coins.
    /// <summary>
    /// Set to true just before a rewarded video is shown from the free tab, and set back to false
    /// in OnDisable.
    /// </summary>
    public static bool rewardVideoFromShop = false;         // Static bool for reward video.
    /// <summary>
    /// Copy of the rewardvidstatus preference, read again on each OnEnable. When it is 1, Update
    /// shows the coins-added text on the video row unless the cooldown has fully run out.
    /// </summary>
    public static int didRewardVideoWatch = 0;             // Static int for reward video.

//----------------------------------------------------------Start------------------------------------------------------------------------------//

	//Awake is called when the script instance is being loaded.
	void Awake () {
        // Every reference here is looked up by name or path. If a child is renamed, Find returns
        // null and the chained .gameObject or GetComponent call throws, so hierarchy names and
        // these strings must change together.
        terrain = GameObject.Find("Terrian").gameObject;
        // Each load of this component starts on the store tab; after that, the tab buttons and
        // SetCurrentTab change it.
        currentTab = (int)ShopScreenTab.STORETAB;

        // On first run the key is written as 0 so that later reads find it; on later runs the
        // saved value is loaded.
        if (CALVILIO_Preference.getInstance()._isKey_AlreadyPresent(CALVILIO_Constants.playerPref_rewardvidstatus))
        {
            didRewardVideoWatch = CALVILIO_Preference.getInstance()._Get(CALVILIO_Constants.playerPref_rewardvidstatus, 0);
        }
        else
        {
            CALVILIO_Preference.getInstance()._Set(CALVILIO_Constants.playerPref_rewardvidstatus, 0);
            didRewardVideoWatch = 0;
        }

        storeHeadingOBJ = transform.Find("StoreHeading").gameObject;											// Sets `Store` Heading.
		comboHeadingOBJ = transform.Find("ComboHeading").gameObject;											// Sets `Combo` Heading.
		boostHeadingOBJ = transform.Find("BoostHeading").gameObject;											// Sets `Boost` Heading.
		freeHeadingOBJ = transform.Find("FreeHeading").gameObject;												// Sets `Free` Heading.

//--------------------------------------------------------For Store Tab-------------------------------------------------------------------------//
		
		storeContent = transform.Find( "StoreTab_Content" ).gameObject;											// Gets gameobject storeContent.
		// Each tab's item rows sit under Scroll View/Viewport/Content. InitPricesAndValues and
		// ChangeShopLanguage walk the same path again.
		StoreScrollRT = storeContent.transform.Find("Scroll View").transform.Find("Viewport").transform.Find("Content").GetComponent<RectTransform>();
		StoreScrollBar = storeContent.GetComponentInChildren<ScrollRect>();
		// Only the store panel starts visible. OnEnable and the tab buttons decide visibility from
		// then on.
		storeContent.SetActive( true );
	//-----------------------------------------------------------------------------------------------------------------//
//--------------------------------------------------------For Combo Tab-------------------------------------------------------------------------//
		
		comboContent = transform.Find( "ComboTab_Content" ).gameObject;											// Gets gameobject comboContent.
		ComboScrollRT = comboContent.transform.Find("Scroll View").transform.Find("Viewport").transform.Find("Content").GetComponent<RectTransform>();
		ComboScrollBar = comboContent.GetComponentInChildren<ScrollRect>();
		comboContent.SetActive( false );
	//-----------------------------------------------------------------------------------------------------------------//
//--------------------------------------------------------For Boost Tab-------------------------------------------------------------------------//
		
		boostContent = transform.Find( "BoostTab_Content" ).gameObject;											// Gets gameobject boostContent.
		BoostScrollRT = boostContent.transform.Find("Scroll View").transform.Find("Viewport").transform.Find("Content").GetComponent<RectTransform>();
		BoostScrollBar = boostContent.GetComponentInChildren<ScrollRect>();
		boostContent.SetActive( false );
	//-----------------------------------------------------------------------------------------------------------------//
//--------------------------------------------------------For Free Tab-------------------------------------------------------------------------//
		
		freeContent = transform.Find( "FreeTab_Content" ).gameObject;											// Gets gameobject freeContent.
		FreeScrollRT = freeContent.transform.Find("Scroll View").transform.Find("Viewport").transform.Find("Content").GetComponent<RectTransform>();
		FreeScrollBar = freeContent.GetComponentInChildren<ScrollRect>();
		freeContent.SetActive( false );
	//-----------------------------------------------------------------------------------------------------------------//
		lifeCountRT = transform.Find("LifeImgBtn").transform.Find("LifeImg").GetComponent<RectTransform>();			  //Referencing the LifeTotalCount
		keyCountRT = transform.Find("KeyImgBtn").transform.Find("KeyImg").GetComponent<RectTransform>();				  //Referencing the KeyTotalCount
		coinCountRT = transform.Find("CoinImgBtn").transform.Find("CoinImg").GetComponent<RectTransform>();				  //Referencing the CoinTotalCount

		// The first Text under each counter button holds the number. OnEnable's scale reset and
		// the animation pulse both act on that Text's parent.
		lifeCountObj = transform.Find("LifeImgBtn").GetComponentInChildren<Text>();
		keyCountObj = transform.Find("KeyImgBtn").GetComponentInChildren<Text>();
		coinCountObj = transform.Find("CoinImgBtn").GetComponentInChildren<Text>();

		notEnoughAlert = transform.Find("NotEnoughAlert").gameObject;
		notEnoughAlert_Heading = notEnoughAlert.transform.Find("Heading").GetComponent<Text>();
		notEnoughAlert_Description = notEnoughAlert.transform.Find("Description").GetComponent<Text>();
		notEnoughAlertAnim = notEnoughAlert.GetComponent<Animation>();
		// The alert starts hidden and appears only after a refused upgrade.
		notEnoughAlert.SetActive(false);

		BlinkerText = transform.Find("BlinkerText").gameObject;

		// The shop starts hidden. The Find calls below still work because Transform.Find also
		// searches inactive children.
		gameObject.SetActive( false );																		// Hides the shop screen.

		pCoinAnim = GetComponent<CALVILIO_CollectionAnim>();
		// Needs exactly one object tagged Player with a CALVILIO_GameView component; the free-tab
		// login and share callbacks come from it.
		gameViewShopObj = GameObject.FindGameObjectWithTag("Player").GetComponent<CALVILIO_GameView>();

		// Free-tab rows are children named "0" to "6". Here 0 is video, 2 is more games, 3 carries
		// the Facebook icon, and 4, 5 and 6 hold the WhatsApp, mail and message price texts.
		watchVideoText = FreeScrollRT.gameObject.transform.Find("0").transform.Find("PriceButton").GetComponentInChildren<Text>();									//Referencing the price text(Watch Video)           
		whatsappPriceTxt = FreeScrollRT.gameObject.transform.Find("4").transform.Find("PriceButton").GetComponentInChildren<Text>();									//Referencing the price text(Whatsapp)           
		mailPriceTxt = FreeScrollRT.gameObject.transform.Find("5").transform.Find("PriceButton").GetComponentInChildren<Text>();									//Referencing the price text(Mail)           
		msgPriceTxt = FreeScrollRT.gameObject.transform.Find("6").transform.Find("PriceButton").GetComponentInChildren<Text>();									//Referencing the price text(Message)           
		fbText = FreeScrollRT.gameObject.transform.Find("1").transform.Find("Heading1").GetComponent<Text>();
		fbDesc = FreeScrollRT.gameObject.transform.Find("1").transform.Find("Heading2").gameObject;
		moreGamesText = FreeScrollRT.gameObject.transform.Find("2").transform.Find("PriceButton").GetComponentInChildren<Text>();									//Referencing the 'Get It' text(More Games)           
		moreGamesBtnImg = FreeScrollRT.gameObject.transform.Find("2").transform.Find("PriceButton").GetComponent<Image>();
		watchVideoBtnImg = FreeScrollRT.gameObject.transform.Find("0").transform.Find("PriceButton").GetComponent<Image>();
		whatsappBtnImg = FreeScrollRT.gameObject.transform.Find("4").transform.Find("PriceButton").GetComponent<Image>();
		mailBtnImg = FreeScrollRT.gameObject.transform.Find("5").transform.Find("PriceButton").GetComponent<Image>();
		msgBtnImg = FreeScrollRT.gameObject.transform.Find("6").transform.Find("PriceButton").GetComponent<Image>();
		freeTabFBimg = FreeScrollRT.gameObject.transform.Find("3").transform.Find("Icon").GetComponent<Image>();

		watchvideoHeading2Txt = FreeScrollRT.gameObject.transform.Find("0").transform.Find("Heading2").GetComponent<Text>();
		moregamesHeading2Txt = FreeScrollRT.gameObject.transform.Find("2").transform.Find("Heading2").GetComponent<Text>();
		whatsappHeading2Txt = FreeScrollRT.gameObject.transform.Find("4").transform.Find("Heading2").GetComponent<Text>();
		msgHeading2Txt = FreeScrollRT.gameObject.transform.Find("6").transform.Find("Heading2").GetComponent<Text>();
		mailHeading2Txt = FreeScrollRT.gameObject.transform.Find("5").transform.Find("Heading2").GetComponent<Text>();

		// The back button object is hidden at start, and nothing in this component shows it again.
		ShopBackButton = transform.Find("ShopBackButton").gameObject;
		ShopBackButton.SetActive(false);

		// The like overlay stays hidden until LikePageOpened receives true.
		likeWebView = transform.Find("LikePageView").gameObject;
		likeWebView.SetActive(false);
	}


	//This function is called when the behavior becomes enable and active.
	void OnEnable()
	{
        // The terrain is hidden only if it is currently active, and OnDisable reverses this.
        if(terrain != null && terrain.activeInHierarchy)
        {
            terrain.SetActive(false);
        }

		if(pCoinAnim != null)
		{
			pCoinAnim.HideCanvas();
		}
        // Re-read on every opening so that a status changed while the shop was closed is picked
        // up.
        didRewardVideoWatch = CALVILIO_Preference.getInstance()._Get(CALVILIO_Constants.playerPref_rewardvidstatus, 0);


        // The counters show the live totals at once; count-up animations in Update may later
        // overwrite them.
        lifeCountObj.text = CALVILIO_GameView.pHero.pCalviLio_LifeCalc.getCurrentLifeCount().ToString();
		keyCountObj.text = CALVILIO_Constants.nTotKeysCount.ToString();
		coinCountObj.text = CALVILIO_Constants.nTotNoOfCoins.ToString();

        // Remote values arrive as doubles. Interval minutes become seconds through ×60, so 30
        // becomes 1800. Coin values are truncated by the int cast, so 2.9 becomes 2.
        moreGameInterVal = ((float)(FirebaseRemoteConfig.GetValue("shop_moregames_interval").DoubleValue)) * 60;
        whatsAppInterval = ((float)(FirebaseRemoteConfig.GetValue("shop_whatsapp_interval").DoubleValue)) * 60;
        smsInterval = ((float)(FirebaseRemoteConfig.GetValue("shop_msg_interval").DoubleValue)) * 60;
        mailInterval = ((float)(FirebaseRemoteConfig.GetValue("shop_mail_interval").DoubleValue)) * 60;
        twitterInterval = ((float)(FirebaseRemoteConfig.GetValue("shop_twitter_interval").DoubleValue)) * 60;
        whatsAppcoins = (int)FirebaseRemoteConfig.GetValue("shop_whatsapp_coins").DoubleValue;
        twittercoins = (int)FirebaseRemoteConfig.GetValue("shop_twitter_coins").DoubleValue;
        smscoins = (int)FirebaseRemoteConfig.GetValue("shop_msg_coins").DoubleValue;
        mailcoins = (int)FirebaseRemoteConfig.GetValue("shop_mail_coins").DoubleValue;
        moregamescoins = (int)FirebaseRemoteConfig.GetValue("shop_moregames_coins").DoubleValue;
        videocoins = (int)FirebaseRemoteConfig.GetValue("shop_video_coins").DoubleValue;
        // The video interval is clamped here in minutes. All the other values are clamped in
        // FirebaseValueChecking.
        SHOP_REWARD_VIDEO_TOTAL_TIME = (int)FirebaseRemoteConfig.GetValue("shop_video_interval").DoubleValue;
        if (SHOP_REWARD_VIDEO_TOTAL_TIME < CALVILIO_Constants.FireBase_shop_video_interval_min)
        {
            SHOP_REWARD_VIDEO_TOTAL_TIME = CALVILIO_Constants.FireBase_shop_video_interval_min;
        }
        else if (SHOP_REWARD_VIDEO_TOTAL_TIME > CALVILIO_Constants.FireBase_shop_video_interval_max)
        {
            SHOP_REWARD_VIDEO_TOTAL_TIME = CALVILIO_Constants.FireBase_shop_video_interval_max;
        }

        // Clamping has to come first, because InitPricesAndValues and ChangeShopLanguage write the
        // coin amounts into the row texts. ChangeShopLanguage runs last, so its price-label writes
        // on free rows 0, 2, 4, 5 and 6 stay until Update rewrites them while the free tab is
        // shown.
        FirebaseValueChecking();
        InitPricesAndValues();
		ChangeShopLanguage();
		// Only the panel of the stored tab is shown. A value set through SetCurrentTab or
		// setScrollValInTab while the shop was hidden therefore decides which tab opens.
		if (currentTab == (int)ShopScreenTab.STORETAB)
		{
			storeContent.SetActive(true);
			comboContent.SetActive(false);
			boostContent.SetActive(false);
			freeContent.SetActive(false);
		}
		else if(currentTab == (int)ShopScreenTab.COMBOTAB)
		{
			storeContent.SetActive(false);
			comboContent.SetActive(true);
			boostContent.SetActive(false);
			freeContent.SetActive(false);
		}
		else if (currentTab == (int)ShopScreenTab.BOOSTTAB)
		{
			storeContent.SetActive(false);
			comboContent.SetActive(false);
			boostContent.SetActive(true);
			freeContent.SetActive(false);
		}
		else if (currentTab == (int)ShopScreenTab.FREETAB)
		{
			storeContent.SetActive(false);
			comboContent.SetActive(false);
			boostContent.SetActive(false);
			freeContent.SetActive(true);
		}
		// The current tab's heading is enlarged to 1.1; all other headings go back to 1.
		storeHeadingOBJ.transform.localScale = currentTab == (int)ShopScreenTab.STORETAB ? new Vector3(1.1f,1.1f,1.1f) : new Vector3(1,1,1);
		comboHeadingOBJ.transform.localScale = currentTab == (int)ShopScreenTab.COMBOTAB ? new Vector3(1.1f,1.1f,1.1f) : new Vector3(1,1,1);
		boostHeadingOBJ.transform.localScale = currentTab == (int)ShopScreenTab.BOOSTTAB ? new Vector3(1.1f,1.1f,1.1f) : new Vector3(1,1,1);
		freeHeadingOBJ.transform.localScale = currentTab == (int)ShopScreenTab.FREETAB ? new Vector3(1.1f,1.1f,1.1f) : new Vector3(1,1,1);
		
		// The blinker shows the RemoveAds text only while ads have not been removed.
		if (!CALVILIO_GameView.pHero.bRemoveAds)
		{
			BlinkerText.SetActive(true);
			BlinkerText.GetComponent<Text>().text = CALVILIO_Constants.RemoveAds;
		}
		else
		{
			BlinkerText.SetActive(false);
		}

		// The more-games overlay is always closed when the shop opens, so Escape handling starts
		// with it hidden.
		CALVILIO_GameView.MoreGamesCanvas.SetActive(false);
		
		// The like row icon reflects the Facebook login state at the moment the shop opens.
		if(!CALVILIO_GameView.pFacebook.isFBLoginSucess())
		{
			freeTabFBimg.sprite = fbInviteImg;
		}
		else
		{
			freeTabFBimg.sprite = fbConnectImg;
		}

		//Reset for animations.
		lifeCountObj.transform.parent.gameObject.transform.localScale= new Vector3(1f,1f,1f);
		// Resets the key and coin buttons along with the life button, in case an earlier count-up
		// pulse left a 1.1 scale.
		keyCountObj.transform.parent.gameObject.transform.localScale= new Vector3(1f,1f,1f);
		coinCountObj.transform.parent.gameObject.transform.localScale= new Vector3(1f,1f,1f);

		// Pushes the share texts as last computed. Update computes them again on every frame.
		whatsappHeading2Txt.text = CALVILIO_Constants.whatsAppText;
		mailHeading2Txt.text = CALVILIO_Constants.mailText;
		msgHeading2Txt.text = CALVILIO_Constants.smsText;
		
	}

	/// <summary>
	/// Reverses OnEnable: clears the video-source flag, hides the coin fly canvas and the alert,
	/// and shows the terrain again if it is inactive.
	/// </summary>
	void OnDisable()
	{
		rewardVideoFromShop= false;
        if(pCoinAnim != null)
		{
			pCoinAnim.HideCanvas();
		}
		notEnoughAlert.SetActive(false);
        if (terrain != null && !terrain.activeInHierarchy)
        {
            terrain.SetActive(true);
        }
    }

	//Update is called every frame, if the MonoBehaviour is enabled.
	void Update()
	{

        // Current time in seconds, taken before the free-tab cooldown checks further down.
        timeVal = CALVILIO_GameView.currentTimeSecs();

		//Setting Text : Whatsapp
		if(CALVILIO_GameView.canwhatsappShare)
		{
			// Each share row has three text states. Available shows the item description with the
			// reward amount in place of "999" (50 coins turns "999" into "50"). A pending share
			// shows Processing. Any other state means the cooldown is running and shows the
			// coins-added text.
			CALVILIO_Constants.whatsAppText=CALVILIO_GameView.ReplaceWord(CALVILIO_GameView.pHero.pPurchaseItemsData_Free[4].ProductDescription,"999",whatsAppcoins.ToString());
		}
		else if(CALVILIO_GameView.isPendingwhatsappShare == 1)
		{
			CALVILIO_Constants.whatsAppText = CALVILIO_Constants.Processing;
		}
		else
		{
			CALVILIO_Constants.whatsAppText = CALVILIO_GameView.ReplaceWord(CALVILIO_Constants.CoinAdded,"999",whatsAppcoins.ToString());
		}
		
		//Setting Text : Mail
		if(CALVILIO_GameView.canmailShare)
		{
			CALVILIO_Constants.mailText=CALVILIO_GameView.ReplaceWord(CALVILIO_GameView.pHero.pPurchaseItemsData_Free[6].ProductDescription,"999",mailcoins.ToString());
		}
		else if(CALVILIO_GameView.isPendingmailShare == 1)
		{
			CALVILIO_Constants.mailText = CALVILIO_Constants.Processing;
		}
		else
		{
			CALVILIO_Constants.mailText = CALVILIO_GameView.ReplaceWord(CALVILIO_Constants.CoinAdded,"999",mailcoins.ToString());
		}
		
		//Setting Text : SMS
		if(CALVILIO_GameView.cansmsShare)
		{
			CALVILIO_Constants.smsText=CALVILIO_GameView.ReplaceWord(CALVILIO_GameView.pHero.pPurchaseItemsData_Free[5].ProductDescription,"999",smscoins.ToString());
		}
		else if(CALVILIO_GameView.isPendingsmsShare == 1)
		{
			CALVILIO_Constants.smsText = CALVILIO_Constants.Processing;
		}
		else
		{
			CALVILIO_Constants.smsText = CALVILIO_GameView.ReplaceWord(CALVILIO_Constants.CoinAdded,"999",smscoins.ToString());
		}
		
		// The share texts are written on every frame, whatever tab is showing.
		whatsappHeading2Txt.text = CALVILIO_Constants.whatsAppText;
		mailHeading2Txt.text = CALVILIO_Constants.mailText;
		msgHeading2Txt.text = CALVILIO_Constants.smsText;
		
		//Setting Text : Moregames
		if(CALVILIO_GameView.canEnableMoreGamesButtonInPurchaseWindow())
		{
			// The more-games row shows its description while the button can be enabled, and the
			// coins-added text otherwise.
			moregamesHeading2Txt.text = CALVILIO_GameView.ReplaceWord(CALVILIO_GameView.pHero.pPurchaseItemsData_Free[2].ProductDescription,"999",moregamescoins.ToString());
		}
		else
		{
			moregamesHeading2Txt.text =CALVILIO_GameView.ReplaceWord(CALVILIO_Constants.CoinAdded,"999",moregamescoins.ToString());			   
		}

		//Setting Text : Video
		if(bRewardedVideoTimeUpShop && string.Equals(getRewardedVideoTimeIntervelInShop(),"00:00"))
		{
			// getRewardedVideoTimeIntervelInShop is only called here when the time-up flag is
			// already true, and the call can update that flag itself. The description shows when
			// the timer reads exactly "00:00". If only the flag is set, or the video has been
			// watched, the row shows coins added; otherwise it shows the description.
			watchvideoHeading2Txt.text = CALVILIO_GameView.ReplaceWord(CALVILIO_GameView.pHero.pPurchaseItemsData_Free[0].ProductDescription,"999",videocoins.ToString());
		}
		else if(bRewardedVideoTimeUpShop || didRewardVideoWatch == 1)
		{
			watchvideoHeading2Txt.text =CALVILIO_GameView.ReplaceWord(CALVILIO_Constants.CoinAdded,"999",videocoins.ToString());			   
		}
		else
		{
			watchvideoHeading2Txt.text =CALVILIO_GameView.ReplaceWord(CALVILIO_GameView.pHero.pPurchaseItemsData_Free[0].ProductDescription,"999",videocoins.ToString());			   
		}
		
		// The counters are refreshed every frame. A count-up block below may overwrite them later
		// in the same frame.
		lifeCountObj.text = CALVILIO_GameView.pHero.pCalviLio_LifeCalc.getCurrentLifeCount().ToString();		//Updating the LifeCount in LifeImgBtn.
		keyCountObj.text = CALVILIO_Constants.nTotKeysCount.ToString();		//Updating the KeyCount in KeyImgBtn.
		coinCountObj.text = CALVILIO_Constants.nTotNoOfCoins.ToString();		//Updating the CoinCount in CoinImgBtn.
		
		//Setting Blinker.
		if (!CALVILIO_GameView.pHero.bRemoveAds && !BlinkerText.activeInHierarchy)
		{
			BlinkerText.SetActive(true);
		}
		else if(CALVILIO_GameView.pHero.bRemoveAds && BlinkerText.activeInHierarchy)
		{
			BlinkerText.SetActive(false);
		}
		
		//Scrolling for tabs
		if(isScrolling)
		{
			// Linear scroll with t = elapsed / duration. At 0.3 s into a 0.6 s scroll from 570 to
			// 0, t is 0.5 and y is 285. Mathf.Lerp clamps t to 1, so the panel rests at destY
			// until the first frame with t above 1 ends the scroll.
			scrollTimer +=  Time.deltaTime;
			float t = scrollTimer / scrollDuration;
			
			float tmp = Mathf.Lerp(srcY,destY,t);
			// Only the content rect of the tab stored in scrollInTabVal moves; x is kept
			// unchanged.
			if(scrollInTabVal == (int)ShopScreenTab.STORETAB)
			{
				StoreScrollRT.transform.localPosition = new Vector2(StoreScrollRT.transform.localPosition.x,tmp);
			}
			else if(scrollInTabVal == (int)ShopScreenTab.COMBOTAB)
			{
				ComboScrollRT.transform.localPosition = new Vector2(ComboScrollRT.transform.localPosition.x,tmp);
			}
			else if(scrollInTabVal == (int)ShopScreenTab.BOOSTTAB)
			{
				BoostScrollRT.transform.localPosition = new Vector2(BoostScrollRT.transform.localPosition.x,tmp);
			}
			else if(scrollInTabVal == (int)ShopScreenTab.FREETAB)
			{
				FreeScrollRT.transform.localPosition = new Vector2(FreeScrollRT.transform.localPosition.x,tmp);
			}
			if(t > 1)
			{
				isScrolling = false;
				scrollTimer = 0;
			}
		}

		// Escape closes the topmost overlay in this order: no-internet alert, more games,
		// not-enough alert, like page. With none of them open it leaves the shop. The key is
		// ignored while the achievement alert is showing.
		if(Input.GetKeyUp(KeyCode.Escape) && !CALVILIO_GameView.AchievementAlertCanvas.activeInHierarchy)
		{
			if(CALVILIO_GameView.NoInternetConnectionAlert.activeInHierarchy)
			{
				gameViewShopObj.HS_CloseNoInternetAlert();
			}
			else if(CALVILIO_GameView.MoreGamesCanvas.activeInHierarchy)
			{
				MoreGamesClose(false);
			}
			else if(notEnoughAlert.activeInHierarchy)
			{
				CloseNotEnoughAlert();
			}
			else if(likeWebView.activeInHierarchy)
			{
				LikeWebViewClose();
			}
			else 
			{
				ShopBackBtnEvent();
			}
		}

		//Animation for updating shopcoincount.
		if(CALVILIO_GameView.bPurchaseWindow_LifeAdd)
		{
			// Life count-up. Source and target come from CALVILIO_GameView; when the target is not
			// above the source, the flag is simply cleared.
			if(CALVILIO_GameView.nPurchaseWindow_Anim_Life_Src>=CALVILIO_GameView.nPurchaseWindow_Anim_Life_Des)
			{
				CALVILIO_GameView.bPurchaseWindow_LifeAdd=false;
				return;
			}
			else
			{
				// The count runs for 1 second. The scale pulse grows from 1 to 1.1 in the first
				// 0.1 s and stays there until the end. With source 3 and target 5, at 0.5 s tmp is
				// (int)4.0 = 4.
				int countUpTime=1;
				lifetimer += Time.deltaTime;
				float t = lifetimer / (countUpTime);
				int tmp = (int)Mathf.Lerp(CALVILIO_GameView.nPurchaseWindow_Anim_Life_Src,CALVILIO_GameView.nPurchaseWindow_Anim_Life_Des,t);

				float timer2 = lifetimer / (0.1f);
				float scaleValue = Mathf.Lerp(1f,1.1f,timer2);

				// Only when the target is reached is the difference added to the real life count.
				// Until then the label runs ahead of the stored value.
				if(tmp == CALVILIO_GameView.nPurchaseWindow_Anim_Life_Des)
				{
					lifetimer = 0f;
					CALVILIO_GameView.pHero.pCalviLio_LifeCalc.forceAddLifeCount(CALVILIO_GameView.nPurchaseWindow_Anim_Life_Des-CALVILIO_GameView.nPurchaseWindow_Anim_Life_Src);
					scaleValue = 1f;
					CALVILIO_GameView.bPurchaseWindow_LifeAdd = false;
				}

				lifeCountObj.text = tmp.ToString();
				lifeCountObj.transform.parent.gameObject.transform.localScale= new Vector3(scaleValue,scaleValue,scaleValue);
			}
		}
		
		// Key count-up, with the same 1 second count and 0.1 s scale pulse as lives.
		if(CALVILIO_GameView.bPurchaseWindow_KeyAdd)
		{
			if(CALVILIO_GameView.nPurchaseWindow_Anim_Key_Src>=CALVILIO_GameView.nPurchaseWindow_Anim_Key_Des)
			{
				CALVILIO_GameView.bPurchaseWindow_KeyAdd=false;
				return;
			}
			else
			{
				int countUpTime=1;
				keytimer += Time.deltaTime;
				float t = keytimer / (countUpTime);

				float timer2 = keytimer / (0.1f);
				float scaleValue = Mathf.Lerp(1f,1.1f,timer2);

				int tmp = (int)Mathf.Lerp(CALVILIO_GameView.nPurchaseWindow_Anim_Key_Src,CALVILIO_GameView.nPurchaseWindow_Anim_Key_Des,t);
				if(tmp == CALVILIO_GameView.nPurchaseWindow_Anim_Key_Des)
				{
					// The key total is set to the target value rather than incremented, then saved
					// straight away.
					CALVILIO_Constants.nTotKeysCount = CALVILIO_GameView.nPurchaseWindow_Anim_Key_Des;
					CALVILIO_Preference.getInstance()._Set(CALVILIO_Constants.playerPref_TotKeyCount,CALVILIO_Constants.nTotKeysCount);
					CALVILIO_Preference.getInstance()._SaveAll();
					keytimer = 0f;
					scaleValue = 1f;
					CALVILIO_GameView.bPurchaseWindow_KeyAdd=false;
				}
				keyCountObj.text = tmp.ToString();
				keyCountObj.transform.parent.gameObject.transform.localScale= new Vector3(scaleValue,scaleValue,scaleValue);
			}
		}

		// Coin count-up, with the same timing as keys. On completion the coin total is set to the
		// target and saved.
		if(CALVILIO_GameView.bPurchaseWindow_coinAdd)
		{
			if(CALVILIO_GameView.nPurchaseWindow_Anim_Coin_Src>=CALVILIO_GameView.nPurchaseWindow_Anim_Coin_Des)
			{
				CALVILIO_GameView.bPurchaseWindow_coinAdd=false;
				return;
			}
			else
			{
				int countUpTime=1;
				cointimer += Time.deltaTime;
				float t = cointimer / (countUpTime);

				float timer2 = cointimer / (0.1f);
				float scaleValue = Mathf.Lerp(1f,1.1f,timer2);

				int tmp = (int)Mathf.Lerp(CALVILIO_GameView.nPurchaseWindow_Anim_Coin_Src,CALVILIO_GameView.nPurchaseWindow_Anim_Coin_Des,t);
				if(tmp == CALVILIO_GameView.nPurchaseWindow_Anim_Coin_Des)
				{
					CALVILIO_Constants.nTotNoOfCoins = CALVILIO_GameView.nPurchaseWindow_Anim_Coin_Des;
					CALVILIO_Preference.getInstance()._Set(CALVILIO_Constants.playerPref_TotCoins,CALVILIO_Constants.nTotNoOfCoins);
					CALVILIO_Preference.getInstance()._SaveAll();
					cointimer = 0f;
					scaleValue = 1f;
					CALVILIO_GameView.bPurchaseWindow_coinAdd=false;
				}
				coinCountObj.text = tmp.ToString();
				coinCountObj.transform.parent.gameObject.transform.localScale= new Vector3(scaleValue,scaleValue,scaleValue);
			}
		}

		// Everything below only manages free-tab buttons. On other tabs it is skipped, and the
		// share availability flags do not change until the free tab is showing.
		if(currentTab != (int)ShopScreenTab.FREETAB)
		{
			return;
		}

		//Social Sharing in more games part
        timeVal = CALVILIO_GameView.currentTimeSecs();
        

        //Enabling share buttons once their interval has passed
        if ((timeVal - CALVILIO_GameView.whatsappShareTime) >= whatsAppInterval && !CALVILIO_GameView.canwhatsappShare)
        {
            // A share becomes available again once the seconds since the last share reach its
            // interval. With an interval of 1800 and the last share at 1000, it re-enables at
            // 2800.
            CALVILIO_GameView.canwhatsappShare = true;
			CALVILIO_Constants.whatsAppText = CALVILIO_GameView.ReplaceWord(CALVILIO_GameView.pHero.pPurchaseItemsData_Free[4].ProductDescription,"999",whatsAppcoins.ToString());
        }
        
        if ((timeVal - CALVILIO_GameView.smsShareTime) >= smsInterval && !CALVILIO_GameView.cansmsShare)
        {
            CALVILIO_GameView.cansmsShare = true;
			CALVILIO_Constants.smsText = CALVILIO_GameView.ReplaceWord(CALVILIO_GameView.pHero.pPurchaseItemsData_Free[5].ProductDescription,"999",smscoins.ToString());
        }
        
        if ((timeVal - CALVILIO_GameView.mailShareTime) >= mailInterval && !CALVILIO_GameView.canmailShare)
        {
            CALVILIO_GameView.canmailShare = true;
			CALVILIO_Constants.mailText = CALVILIO_GameView.ReplaceWord(CALVILIO_GameView.pHero.pPurchaseItemsData_Free[6].ProductDescription,"999",mailcoins.ToString());
        }

        // Besides producing the label, this call refreshes bRewardedVideoTimeUpShop and may
        // request a video, so the branch just below sees the updated flag.
        string rewardAdTimerString = getRewardedVideoTimeIntervelInShop();
		if(bRewardedVideoTimeUpShop)
		{
			// Image.enabled is only written when it has to change. The colour is set every frame:
			// alpha 1 when available, 0.3 while the countdown runs.
			if(!watchVideoBtnImg.enabled)
			{
				watchVideoBtnImg.enabled = true;
			}
			watchVideoBtnImg.GetComponent<Image>().color = new Color(1,1,1,1);
			watchVideoText.text = CALVILIO_GameView.pHero.pPurchaseItemsData_Free[0].DefaultPrice;
			watchVideoText.color = Color.black;
			watchVideoText.font = moreGamesGetitFont;
		}
		else
		{
			if(watchVideoBtnImg.enabled)
			{
				watchVideoBtnImg.enabled = false;
			}
			watchVideoBtnImg.GetComponent<Image>().color = new Color(1,1,1,0.3f);
			watchVideoText.text = rewardAdTimerString;
			watchVideoText.color = Color.white;
			watchVideoText.font = moreGamesLEDFont;
		}
		
		//Setting Whatsapp Button
		if(CALVILIO_GameView.canwhatsappShare)
		{
			// The WhatsApp button follows the same pattern: while available it shows the item's
			// DefaultPrice caption in black with the Get-it font.
			if(!whatsappBtnImg.enabled)
			{
				whatsappBtnImg.enabled = true;
			}
			whatsappBtnImg.GetComponent<Image>().color = new Color(1,1,1,1);
			whatsappPriceTxt.text = CALVILIO_GameView.pHero.pPurchaseItemsData_Free[4].DefaultPrice;
			whatsappPriceTxt.color = Color.black;
			whatsappPriceTxt.font = moreGamesGetitFont;
		}
		else
		{
			if(whatsappBtnImg.enabled)
			{
				whatsappBtnImg.enabled = false;
			}
			whatsappBtnImg.GetComponent<Image>().color = new Color(1,1,1,0.3f);
			// The countdown takes the clamped interval and the seconds elapsed since the last
			// WhatsApp share; see getTimeStringFromSeconds.
			whatsappPriceTxt.text = getTimeStringFromSeconds(whatsAppInterval,(CALVILIO_GameView.currentTimeSecs()-CALVILIO_GameView.whatsappShareTime));
			whatsappPriceTxt.color = Color.white;
			whatsappPriceTxt.font = moreGamesLEDFont;
		}
		
		//Setting Mail Button
		if(CALVILIO_GameView.canmailShare)
		{
			if(!mailBtnImg.enabled)
			{
				mailBtnImg.enabled = true;
			}
			mailBtnImg.GetComponent<Image>().color = new Color(1,1,1,1);
			mailPriceTxt.text = CALVILIO_GameView.pHero.pPurchaseItemsData_Free[5].DefaultPrice;
			mailPriceTxt.color = Color.black;
			mailPriceTxt.font = moreGamesGetitFont;
		}
		else
		{
			if(mailBtnImg.enabled)
			{
				mailBtnImg.enabled = false;
			}
			mailBtnImg.GetComponent<Image>().color = new Color(1,1,1,0.3f);
			// The mail countdown is measured from mailShareTime against the clamped mailInterval.
			mailPriceTxt.text = getTimeStringFromSeconds(mailInterval,(CALVILIO_GameView.currentTimeSecs()-CALVILIO_GameView.mailShareTime));
			mailPriceTxt.color = Color.white;
			mailPriceTxt.font = moreGamesLEDFont;
		}
		
		//Setting SMS Button
		if(CALVILIO_GameView.cansmsShare)
		{
			if(!msgBtnImg.enabled)
			{
				msgBtnImg.enabled = true;
			}
			msgBtnImg.GetComponent<Image>().color = new Color(1,1,1,1);
			msgPriceTxt.text = CALVILIO_GameView.pHero.pPurchaseItemsData_Free[6].DefaultPrice;
			msgPriceTxt.color = Color.black;
			msgPriceTxt.font = moreGamesGetitFont;
		}
		else
		{
			if(msgBtnImg.enabled)
			{
				msgBtnImg.enabled = false;
			}
			msgBtnImg.GetComponent<Image>().color = new Color(1,1,1,0.3f);
			// The message countdown is measured from smsShareTime against the clamped smsInterval.
			msgPriceTxt.text = getTimeStringFromSeconds(smsInterval,(CALVILIO_GameView.currentTimeSecs()-CALVILIO_GameView.smsShareTime));
			msgPriceTxt.color = Color.white;
			msgPriceTxt.font = moreGamesLEDFont;
		}

		//Setting MoreGames Button
		if(CALVILIO_GameView.bMoreGameEnableInPurchaseWindow)
		{
			// The more-games button follows bMoreGameEnableInPurchaseWindow, which MoreGamesClose
			// clears after granting coins.
			if(!moreGamesBtnImg.enabled)
			{
				moreGamesBtnImg.enabled = true;
			}
			moreGamesText.text = CALVILIO_GameView.pHero.pPurchaseItemsData_Free[2].DefaultPrice; 
			moreGamesText.color = Color.black;
			moreGamesText.font = moreGamesGetitFont;
		}
		else
		{
			if(moreGamesBtnImg.enabled)
			{
				moreGamesBtnImg.enabled = false;
			}
			moreGamesText.color = Color.white;
			// This countdown measures from dMoregamesLastShownIntervalTimeSec, which
			// MoreGamesClose sets to the current time when it grants the reward.
			moreGamesText.text = getTimeStringFromSeconds(moreGameInterVal,(CALVILIO_GameView.currentTimeSecs() - CALVILIO_GameView.dMoregamesLastShownIntervalTimeSec));
			moreGamesText.font = moreGamesLEDFont;
		}
	}
	
	/// <summary>
	/// Writes the tab headings and every row's price label. It walks each tab's content children in
	/// order and pairs the nth child with the nth entry of the matching data list, so child order
	/// must follow list order.
	/// </summary>
	public void InitPricesAndValues()
	{
		GameObject tmpContent = storeContent.transform.Find("Scroll View").transform.Find("Viewport").transform.Find("Content").gameObject;
		int count = 0;
		// totalCount is used only by the combo loop, to find the last two rows.
		int totalCount = CALVILIO_GameView.pHero.pPurchaseItemsData_Store.Count();
		string defaultPrice = "$0";
//----------------------------------------------------Store Prices---------------------------------------------------------//
		storeHeadingOBJ.GetComponent<Text>().text = CALVILIO_Constants.StoreLableName;
		comboHeadingOBJ.GetComponent<Text>().text = CALVILIO_Constants.ComboLableName;
		boostHeadingOBJ.GetComponent<Text>().text = CALVILIO_Constants.BoostLableName;
		freeHeadingOBJ.GetComponent<Text>().text = CALVILIO_Constants.FreeLableName;

		foreach (Transform tmpTrans in tmpContent.transform)
		{
			// While the IAP manager reports success, the shown price is the live price for the
			// item's store product id; otherwise it is the list's DefaultPrice.
			if(CALVILIO_GameView.pHero.pCALVILIO_IAPManagerAssist.isInitialisedSuccess())
			{
				//Prise From server price list
				defaultPrice = CALVILIO_GameView.pHero.pCALVILIO_IAPManagerAssist.GetPriceforEachProduct(CALVILIO_GameView.pHero.pPurchaseItemsData_Store[count].ProductID_GooglePlayStore);
				tmpTrans.transform.Find("PriceButton").GetComponentInChildren<Text>().text = defaultPrice;
				count++;
			}
			else
			{
				//Setting Up from default Static data
				tmpTrans.transform.Find("PriceButton").GetComponentInChildren<Text>().text = CALVILIO_GameView.pHero.pPurchaseItemsData_Store[count].DefaultPrice;
				count++;
			}
		}
//-------------------------------------------------------------------------------------------------------------------//
//----------------------------------------------------Combo Prices---------------------------------------------------------//
		count = 0;
		totalCount = CALVILIO_GameView.pHero.pPurchaseItemsData_Deals.Count();

		tmpContent = comboContent.transform.Find("Scroll View").transform.Find("Viewport").transform.Find("Content").gameObject;
		foreach (Transform tmpTrans in tmpContent.transform)
		{
			// The last two combo rows are the deal offers. When a row's offer flag is 0, its
			// Button is disabled, its image drops to 40% alpha and its price is hidden. Because &&
			// binds tighter than ||, each flag pairs with its own row: with 5 deals and
			// nDealComboOffer_1 at 0, child 3 is disabled.
			if(CALVILIO_GameView.pHero.nDealComboOffer_1 == 0 && (count) == (totalCount-2) || CALVILIO_GameView.pHero.nDealComboOffer_2 == 0 && (count) == (totalCount-1))
			{
				tmpTrans.GetComponent<Button>().enabled = false;
				Color color = tmpTrans.GetComponent<Image>().color;
				tmpTrans.GetComponent<Image>().color = new Color(color.r,color.g,color.b,0.4f);
				tmpTrans.transform.Find("PriceButton").gameObject.SetActive(false);
				count++;
			}
			else if(CALVILIO_GameView.pHero.pCALVILIO_IAPManagerAssist.isInitialisedSuccess())
			{
				defaultPrice = CALVILIO_GameView.pHero.pCALVILIO_IAPManagerAssist.GetPriceforEachProduct(CALVILIO_GameView.pHero.pPurchaseItemsData_Deals[count].ProductID_GooglePlayStore);
				tmpTrans.transform.Find("PriceButton").GetComponentInChildren<Text>().text = defaultPrice;
				count++;
			}
			else
			{
				tmpTrans.transform.Find("PriceButton").GetComponentInChildren<Text>().text = CALVILIO_GameView.pHero.pPurchaseItemsData_Deals[count].DefaultPrice;
				count++;
			}
		}
		
//----------------------------------------------------Boost Prices---------------------------------------------------------//
		count = 0;
		totalCount = CALVILIO_GameView.pHero.pPurchaseItemsData_Boost.Count();
		
		tmpContent = boostContent.transform.Find("Scroll View").transform.Find("Viewport").transform.Find("Content").gameObject;
		foreach (Transform tmpTrans in tmpContent.transform)
		{
			// The fill shows the upgrade level out of 5, so level 3 gives 0.6. Below 5, the label
			// is the Amount of upgrade entry nCurUpgradeState, which is the price of the next
			// step. At 5 the price button is hidden.
			tmpTrans.transform.Find("HeadingFilledImg").GetComponent<Image>().fillAmount = ((float)(CALVILIO_GameView.pHero.pPurchaseItemsData_Boost[count].nCurUpgradeState)/5f);
			if(CALVILIO_GameView.pHero.pPurchaseItemsData_Boost[count].nCurUpgradeState < 5)
			{
                if(CALVILIO_GameView.pHero.pPurchaseItemsData_Boost[count].nCurUpgradeState>0)
				{
					tmpTrans.transform.Find("HeadingFilledImg").GetComponent<Image>().fillAmount = ((float)(CALVILIO_GameView.pHero.pPurchaseItemsData_Boost[count].nCurUpgradeState)/5f);
				}
                tmpTrans.transform.Find("PriceButton").GetComponentInChildren<Text>().text = CALVILIO_GameView.pHero.pPurchaseItemsData_Boost[count].pCALVILIO_UpgradeData.ElementAt(CALVILIO_GameView.pHero.pPurchaseItemsData_Boost[count].nCurUpgradeState).Amount;
			}
			else
			{
				tmpTrans.transform.Find("PriceButton").gameObject.SetActive(false);
			}

            count++;
		}
//-------------------------------------------------------------------------------------------------------------------//
//----------------------------------------------------Free Prices---------------------------------------------------------//
		count = 0;
		totalCount = CALVILIO_GameView.pHero.pPurchaseItemsData_Free.Count();
		
		tmpContent = freeContent.transform.Find("Scroll View").transform.Find("Viewport").transform.Find("Content").gameObject;
		foreach (Transform tmpTrans in tmpContent.transform)
		{
			// Free rows are matched by position: 0 video, 1 hides its second heading, 2 more
			// games, 3 like, and 4 to 6 the shares.
			if(count == 0)
			{
				// The video price shows the item caption in black when the cooldown is up;
				// otherwise it shows the countdown string in white.
				if (bRewardedVideoTimeUpShop)
				{
					GameObject tmp = tmpTrans.transform.Find("PriceButton").gameObject;
					tmp.GetComponentInChildren<Text>().text = CALVILIO_GameView.pHero.pPurchaseItemsData_Free[count].DefaultPrice;
					tmp.GetComponentInChildren<Text>().color = Color.black;
				}
				else
				{
					string rewardAdTimerString = getRewardedVideoTimeIntervelInShop();
					GameObject tmp = tmpTrans.transform.Find("PriceButton").gameObject;
					tmp.GetComponentInChildren<Text>().text = rewardAdTimerString;
					tmp.GetComponentInChildren<Text>().color = Color.white;
				}
			}
			else if(count == 1)
			{
				tmpTrans.transform.Find("Heading2").gameObject.SetActive(false);
				tmpTrans.transform.Find("Heading1").GetComponent<Text>().text = CALVILIO_GameView.pHero.pPurchaseItemsData_Free[count].ProductTitle;
			}
			else if(count == 2)
			{
				// The more-games price image is shown only while the button is enabled; otherwise
				// the label shows the interval text that CALVILIO_GameView supplies.
				if(CALVILIO_GameView.bMoreGameEnableInPurchaseWindow)
				{
					GameObject tmp = tmpTrans.transform.Find("PriceButton").gameObject;
					tmp.GetComponent<Image>().enabled = true;
					tmp.GetComponentInChildren<Text>().text = CALVILIO_GameView.pHero.pPurchaseItemsData_Free[count].DefaultPrice;
					tmp.GetComponentInChildren<Text>().color = Color.black;
				}
				else
				{
                    GameObject tmp = tmpTrans.transform.Find("PriceButton").gameObject;
                    tmp.GetComponent<Image>().enabled = false;
					tmp.GetComponentInChildren<Text>().text = CALVILIO_GameView.getMoreGamesIntervalinFreeTab();
					tmp.GetComponentInChildren<Text>().color = Color.white;
				}
			}
			else if (count == 3 )
			{
				tmpTrans.transform.Find("Heading1").GetComponent<Text>().text = CALVILIO_GameView.pHero.pPurchaseItemsData_Free[count].ProductTitle;
				// The like row's price label takes the Like constant. ChangeShopLanguage skips row
				// 3, so this label is kept.
				tmpTrans.transform.Find("PriceButton").GetComponentInChildren<Text>().text = CALVILIO_Constants.Like;
			}
			else if (count == 4 )
			{
				tmpTrans.transform.Find("Heading1").GetComponent<Text>().text = "Whatsapp";
                // WhatsApp's title is a literal here, and ChangeShopLanguage leaves row 4's title
                // alone.
                tmpTrans.transform.Find("Heading2").GetComponent<Text>().text = CALVILIO_GameView.ReplaceWord(CALVILIO_GameView.pHero.pPurchaseItemsData_Free[4].ProductDescription, "999", whatsAppcoins.ToString());
			}
			else if (count == 5 )
			{
				tmpTrans.transform.Find("Heading1").GetComponent<Text>().text = CALVILIO_Constants.Mail;
                tmpTrans.transform.Find("Heading2").GetComponent<Text>().text = CALVILIO_GameView.ReplaceWord(CALVILIO_GameView.pHero.pPurchaseItemsData_Free[6].ProductDescription, "999", mailcoins.ToString());
			}
			else if (count == 6 )
			{
				tmpTrans.transform.Find("Heading1").GetComponent<Text>().text = CALVILIO_Constants.Message;
				tmpTrans.transform.Find("Heading2").GetComponent<Text>().text = CALVILIO_GameView.ReplaceWord(CALVILIO_GameView.pHero.pPurchaseItemsData_Free[5].ProductDescription, "999", smscoins.ToString());
			}
			count++;
		}
//-------------------------------------------------------------------------------------------------------------------//
	}

	/// <summary>
	/// Tapping the tab that is already current does nothing. Otherwise the handler hides the coin
	/// animation, plays the tap sound, shows only its own panel, enlarges its heading and starts a
	/// 0.6 s scroll that ends at y 0.
	/// </summary>
	public void StorebtnEvent()
	{
		if(currentTab == (int)ShopScreenTab.STORETAB)
		{
			return;
		}
		if(pCoinAnim != null)
		{
			pCoinAnim.HideCanvas();
		}
		CALVILIO_GameView.pHero.playSound(CALVILIO_Sound_Enums.ID_TapButton_1, 1f, false );										// Playing sound when the store button is clicked.
		// Before the scroll starts, the store content is placed at y -300 and its ScrollRect
		// elasticity is set to 0.2.
		StoreScrollRT.transform.localPosition = new Vector3(0f,-300,0f);
		StoreScrollBar.elasticity = 0.2f;
		storeContent.SetActive(true);
		comboContent.SetActive(false);
		boostContent.SetActive(false);
		freeContent.SetActive(false);
		storeHeadingOBJ.transform.localScale = new Vector3(1.1f,1.1f,1.1f);
		comboHeadingOBJ.transform.localScale = new Vector3(1,1,1);
		boostHeadingOBJ.transform.localScale = new Vector3(1,1,1);
		freeHeadingOBJ.transform.localScale = new Vector3(1,1,1);
		// setScrollValInTab also sets currentTab, so the assignment on the next line repeats the
		// same value.
		setScrollValInTab(570,0f,0.6f,(int)ShopScreenTab.STORETAB);
		currentTab = (int)ShopScreenTab.STORETAB;
	}
	
	public void CombobtnEvent()
	{
		if(currentTab == (int)ShopScreenTab.COMBOTAB)
		{
			return;
		}
		if(pCoinAnim != null)
		{
			pCoinAnim.HideCanvas();
		}
		// The combo scroll starts from y 79; the boost and free scrolls below start from 299 and
		// 30.
		setScrollValInTab(79f,0f,0.6f,(int)ShopScreenTab.COMBOTAB);
		CALVILIO_GameView.pHero.playSound(CALVILIO_Sound_Enums.ID_TapButton_1, 1f, false );										// Playing sound when the combo button is clicked.
		storeContent.SetActive(false);
		comboContent.SetActive(true);
		boostContent.SetActive(false);
		freeContent.SetActive(false);
		storeHeadingOBJ.transform.localScale = new Vector3(1,1,1);
		comboHeadingOBJ.transform.localScale = new Vector3(1.1f,1.1f,1.1f);
		boostHeadingOBJ.transform.localScale = new Vector3(1,1,1);
		freeHeadingOBJ.transform.localScale = new Vector3(1,1,1);
		currentTab = (int)ShopScreenTab.COMBOTAB;
	}
	
	/// <summary>
	/// Returns the static tab value, which stays valid while the shop is hidden.
	/// </summary>
	public static int getCurrentTab()
	{
		return currentTab;
	}

	public void BoostbtnEvent()
	{
		if(currentTab == (int)ShopScreenTab.BOOSTTAB)
		{
			return;
		}
		if(pCoinAnim != null)
		{
			pCoinAnim.HideCanvas();
		}
		setScrollValInTab(299f,0f,0.6f,(int)ShopScreenTab.BOOSTTAB);
		CALVILIO_GameView.pHero.playSound(CALVILIO_Sound_Enums.ID_TapButton_1, 1f, false );										// Playing sound when the boost button is clicked.
		storeContent.SetActive(false);
		comboContent.SetActive(false);
		boostContent.SetActive(true);
		freeContent.SetActive(false);
		storeHeadingOBJ.transform.localScale = new Vector3(1,1,1);
		comboHeadingOBJ.transform.localScale = new Vector3(1,1,1);
		boostHeadingOBJ.transform.localScale = new Vector3(1.1f,1.1f,1.1f);
		freeHeadingOBJ.transform.localScale = new Vector3(1,1,1);
		currentTab = (int)ShopScreenTab.BOOSTTAB;
	}

	public void FreebtnEvent()
	{
		if(currentTab == (int)ShopScreenTab.FREETAB)
		{
			return;
		}
		if(pCoinAnim != null)
		{
			pCoinAnim.HideCanvas();
		}
		setScrollValInTab(30f,0f,0.6f,(int)ShopScreenTab.FREETAB);
		CALVILIO_GameView.pHero.playSound(CALVILIO_Sound_Enums.ID_TapButton_1, 1f, false );										// Playing sound when the free button is clicked.
		storeContent.SetActive(false);
		comboContent.SetActive(false);
		boostContent.SetActive(false);
		freeContent.SetActive(true);
		storeHeadingOBJ.transform.localScale = new Vector3(1,1,1);
		comboHeadingOBJ.transform.localScale = new Vector3(1,1,1);
		boostHeadingOBJ.transform.localScale = new Vector3(1,1,1);
		freeHeadingOBJ.transform.localScale = new Vector3(1.1f,1.1f,1.1f);
		currentTab = (int)ShopScreenTab.FREETAB;
	}

	/// <summary>
	/// Changes only the stored tab, not panel visibility. OnEnable applies it at the next opening,
	/// and AlertStoreBtnEvent sets the panels itself after calling it.
	/// </summary>
	public static void SetCurrentTab(int val)
	{
		currentTab = val;
	}

	/// <summary>
	/// Hides the shop and returns to the screen it came from. Previous mode 2, or the pause button
	/// flag, reopens the pause alert. Previous and current mode both 6 without pause goes to the
	/// home screen. Any other case restores a mode and then applies the lucky wheel, home screen or
	/// menu follow-up.
	/// </summary>
	public void ShopBackBtnEvent()
	{
		CALVILIO_GameView.ShopScreenCanvas.SetActive(false);
		if(CALVILIO_GameView.nPrevScreenMode == 2 || CALVILIO_Hero.bPauseButton)
		{
			CALVILIO_GameView.PauseAlertCanvas.SetActive(true);
			CALVILIO_GameView.setScreenMode(2);
			CALVILIO_GameView.LuckyWheel_Setup(false);
		}
		else if(CALVILIO_GameView.nPrevScreenMode == 6 && CALVILIO_GameView.nScreenMode == 6 && !CALVILIO_Hero.bPauseButton)
		{
			CALVILIO_GameView.setScreenMode((int)CALVILIO_GameView.SCRN_MSG.HomeScreen);
			CALVILIO_GameView.HomeScreenCanvas.SetActive(true);
		}
		else
		{
			// When the previous mode equals the current one, restoring it would change nothing, so
			// the mode before that is used instead.
			if(CALVILIO_GameView.nPrevScreenMode == CALVILIO_GameView.nScreenMode)
			{
				CALVILIO_GameView. setScreenMode(CALVILIO_GameView.nBeforePrevScreenMode);
			}
			else
			{
				CALVILIO_GameView.setScreenMode(CALVILIO_GameView.nPrevScreenMode);
			}

			// An active lucky wheel overrides the restored mode: the home screen mode is set, the
			// wheel is reopened and this object is deactivated.
			if(CALVILIO_GameView.bLuckyWheel)
			{			 
				CALVILIO_GameView.setScreenMode((int)CALVILIO_GameView.SCRN_MSG.HomeScreen);
				CALVILIO_LuckyWheel.setLuckyWheelActive(true);
				CALVILIO_GameView.LuckyWheel_Setup(true);
				gameObject.SetActive(false);
			}
			else if(CALVILIO_GameView.nScreenMode == (int)CALVILIO_GameView.SCRN_MSG.HomeScreen)
			{
				CALVILIO_GameView.homeScreenButtonEvents();		//Home Screen Buttons Events
			}
			else if(CALVILIO_GameView.nScreenMode == 12)
			{
				CALVILIO_GameView.MenuScreenCanvas.SetActive(true);
			}
			// The activity spinner is turned off and the hero's pending bezier animations are
			// cleared, only on this last branch.
			CALVILIO_GameView.pHero.setActivitySpinner(false);
			CALVILIO_GameView.pHero.pBezierAnimation_Group.Clear();
		}
	}

	/// <summary>
	/// Changes the shop language.
	/// </summary>
	private void ChangeShopLanguage()
	{
		// Fills titles and descriptions the same way InitPricesAndValues fills prices, pairing the
		// nth child with the nth data entry.
		GameObject tmpContent = storeContent.transform.Find("Scroll View").transform.Find("Viewport").transform.Find("Content").gameObject;
		int count = 0;
		foreach (Transform tmpTrans in tmpContent.transform)
		{
			tmpTrans.transform.Find("Heading1").GetComponent<Text>().text = CALVILIO_GameView.pHero.pPurchaseItemsData_Store[count].ProductTitle;
			tmpTrans.transform.Find("Heading2").GetComponent<Text>().text = CALVILIO_GameView.pHero.pPurchaseItemsData_Store[count].ProductDescription;
			count++;
		}
		
		////////////////////////////////////////////////////////////////////////////////////////
		///////////////////For Combo Language.
		////////////////////////////////////////////////////////////////////////////////////////
		
		count = 0;
		tmpContent = comboContent.transform.Find("Scroll View").transform.Find("Viewport").transform.Find("Content").gameObject;
		foreach (Transform tmpTrans in tmpContent.transform)
		{
			tmpTrans.transform.Find("Heading1").GetComponent<Text>().text = CALVILIO_GameView.pHero.pPurchaseItemsData_Deals[count].ProductTitle;
			tmpTrans.transform.Find("Heading2").GetComponent<Text>().text = CALVILIO_GameView.pHero.pPurchaseItemsData_Deals[count].ProductDescription;
			count++;
		}
		
		////////////////////////////////////////////////////////////////////////////////////////
		///////////////////For Boost Language.
		////////////////////////////////////////////////////////////////////////////////////////
		
		count = 0;
		tmpContent = boostContent.transform.Find("Scroll View").transform.Find("Viewport").transform.Find("Content").gameObject;
		foreach (Transform tmpTrans in tmpContent.transform)
		{
			tmpTrans.transform.Find("Heading1").GetComponent<Text>().text = CALVILIO_GameView.pHero.pPurchaseItemsData_Boost[count].ProductTitle;
            // Boost rows below level 5 show the next upgrade's description; at level 5 the second
            // heading is hidden.
            if (CALVILIO_GameView.pHero.pPurchaseItemsData_Boost[count].nCurUpgradeState < 5)
            {
                tmpTrans.transform.Find("Heading2").GetComponent<Text>().text = CALVILIO_GameView.pHero.pPurchaseItemsData_Boost[count].pCALVILIO_UpgradeData.ElementAt(CALVILIO_GameView.pHero.pPurchaseItemsData_Boost[count].nCurUpgradeState).Description;
            }
            else
            {
                tmpTrans.transform.Find("Heading2").gameObject.SetActive(false);
            }
            count++;
		}
		
		////////////////////////////////////////////////////////////////////////////////////////
		///////////////////For Free Language.
		////////////////////////////////////////////////////////////////////////////////////////
		
		count = 0;
		tmpContent = freeContent.transform.Find("Scroll View").transform.Find("Viewport").transform.Find("Content").gameObject;
		foreach (Transform tmpTrans in tmpContent.transform)
		{

			// Row 4 keeps the title set by InitPricesAndValues, and row 3 keeps its price and
			// description. Row 4 gets the Invite caption and the WhatsApp description. Every other
			// row gets DefaultPrice and a description with its reward amount in place of "999".
			if(count != 4) {
				tmpTrans.transform.Find("Heading1").GetComponent<Text>().text = CALVILIO_GameView.pHero.pPurchaseItemsData_Free[count].ProductTitle;
			}

			if(count != 3)
			{
				if(count == 4 )
				{
					tmpTrans.transform.Find("PriceButton").GetComponentInChildren<Text>().text = CALVILIO_Constants.Invite;
					tmpTrans.transform.Find("Heading2").GetComponent<Text>().text = CALVILIO_Constants.whatsAppText;
					if(count == 4)
					{
	                    tmpTrans.transform.Find("Heading2").GetComponent<Text>().text = CALVILIO_GameView.ReplaceWord(CALVILIO_GameView.pHero.pPurchaseItemsData_Free[count].ProductDescription, "999", whatsAppcoins.ToString());
					}
				}
				else
				{
					tmpTrans.transform.Find("PriceButton").GetComponentInChildren<Text>().text = CALVILIO_GameView.pHero.pPurchaseItemsData_Free[count].DefaultPrice;
					if(count == 0)
					{
						tmpTrans.transform.Find("Heading2").GetComponent<Text>().text = CALVILIO_GameView.ReplaceWord(CALVILIO_GameView.pHero.pPurchaseItemsData_Free[count].ProductDescription, "999", videocoins.ToString());
					}
					else if(count == 2)
					{
						tmpTrans.transform.Find("Heading2").GetComponent<Text>().text = CALVILIO_GameView.ReplaceWord(CALVILIO_GameView.pHero.pPurchaseItemsData_Free[count].ProductDescription, "999", moregamescoins.ToString());				
					}
					else if(count == 5)
					{
						tmpTrans.transform.Find("Heading2").GetComponent<Text>().text = CALVILIO_GameView.ReplaceWord(CALVILIO_GameView.pHero.pPurchaseItemsData_Free[count].ProductDescription, "999", mailcoins.ToString());				
					}
					else if(count == 6)
					{
						tmpTrans.transform.Find("Heading2").GetComponent<Text>().text = CALVILIO_GameView.ReplaceWord(CALVILIO_GameView.pHero.pPurchaseItemsData_Free[count].ProductDescription, "999", smscoins.ToString());				
					}
					else
					{
						tmpTrans.transform.Find("Heading2").GetComponent<Text>().text = CALVILIO_GameView.pHero.pPurchaseItemsData_Free[count].ProductDescription;				
					}
				}
			}
			count++;
		}
		
	}

	//==================================Purchase Methods==================================//
	
	private bool canUpgrade(int idx)
	{
		// Checks and charges the next upgrade's price in the currency tied to the boost index:
		// coins for 1, 4, 5, 6 and 7, keys for 0 and 8, lives for 2 and 3. Any other index returns
		// false without charging. On success the new total is stored, and ShopBtnClick then calls
		// _SaveAll.
		bool retBool=false;
        string s = CALVILIO_GameView.pHero.pPurchaseItemsData_Boost[idx].pCALVILIO_UpgradeData.ElementAt(CALVILIO_GameView.pHero.pPurchaseItemsData_Boost[idx].nCurUpgradeState).Amount.Replace(",", string.Empty);
        s.Trim();
        // Commas are removed before parsing, so "1,200" costs 1200. An Amount that is not numeric
        // makes int.Parse throw.
        int price = int.Parse(s);
		
		if(idx == 1 || idx == 4 ||  idx == 5 
		   || idx == 6 ||  idx == 7)
		{
			// The alert text is written whether or not payment succeeds. A price of 500 against
			// 320 coins gives "Need 180 Coins".
			if(CALVILIO_Constants.nTotNoOfCoins >= price)
			{
				CALVILIO_Constants.nTotNoOfCoins -= price;
				CALVILIO_Preference.getInstance()._Set(CALVILIO_Constants.playerPref_TotCoins,CALVILIO_Constants.nTotNoOfCoins);
				retBool = true;
			}
			showItemInShopVal = 0;
			notEnoughAlert_Heading.text = "Need<color=\"yellow\"><b> "+(price-CALVILIO_Constants.nTotNoOfCoins).ToString()+" </b></color>Coins";
			notEnoughAlert_Description.text = "Would you like to get more coins?";
		}
		else if(idx == 0 || idx == 8)
		{
			if(CALVILIO_Constants.nTotKeysCount >= price)
			{
				CALVILIO_Constants.nTotKeysCount -= price;
				CALVILIO_Preference.getInstance()._Set(CALVILIO_Constants.playerPref_TotKeyCount,CALVILIO_Constants.nTotKeysCount);
				retBool = true;
			}
			// 1 makes AlertStoreBtnEvent scroll the store to 322.5917.
			showItemInShopVal = 1;

			notEnoughAlert_Heading.text = "Need<color=\"yellow\"><b> "+(price-CALVILIO_Constants.nTotKeysCount).ToString()+" </b></color>Keys";
			notEnoughAlert_Description.text = "Would you like to get more keys?";
		}
		else if(idx == 2 || idx == 3)
		{
			// After paying with lives, setLastLifeAddedTime is called if the count has fallen
			// below getTotalGivenLifeCount.
			if(CALVILIO_GameView.pHero.pCalviLio_LifeCalc.getCurrentLifeCount() >= price)
			{
				CALVILIO_GameView.pHero.pCalviLio_LifeCalc.decreaseLifeCount(price);
				retBool = true;
				if(CALVILIO_GameView.pHero.pCalviLio_LifeCalc.getCurrentLifeCount() < CALVILIO_GameView.pHero.pCalviLio_LifeCalc.getTotalGivenLifeCount())
				{
					CALVILIO_GameView.pHero.pCalviLio_LifeCalc.setLastLifeAddedTime();
				}
			}
			// 2 makes AlertStoreBtnEvent scroll the store to 502.1296.
			showItemInShopVal = 2;

			notEnoughAlert_Heading.text = "Need<color=\"yellow\"><b> "+(price-CALVILIO_GameView.pHero.pCalviLio_LifeCalc.getCurrentLifeCount()).ToString()+" </b></color>Lives";
			notEnoughAlert_Description.text = "Would you like to get more lives?";
		}
		
		return retBool;
	}
	
	//Shop Button Click
	public void ShopBtnClick()
	{
		//Calc.
		int idx = int.Parse(EventSystem.current.currentSelectedGameObject.transform.parent.name);

		// The row index comes from parsing the tapped button's parent name, so every row must be
		// named with its list index. A non-numeric name throws before anything else runs.
		if(pCoinAnim != null)
		{
			pCoinAnim.HideCanvas();
		}
		
		//Closing combo items.
		if(currentTab == 1)
		{
			// Taps on disabled deal offers are ignored, using the same last-two-rows rule as
			// InitPricesAndValues.
			if(CALVILIO_GameView.pHero.nDealComboOffer_1 == 0 && idx == CALVILIO_GameView.pHero.pPurchaseItemsData_Deals.Count-2 ||
			   CALVILIO_GameView.pHero.nDealComboOffer_2 == 0 && idx == CALVILIO_GameView.pHero.pPurchaseItemsData_Deals.Count-1 )
			{
				return;
			}
		}

		// Boost taps are handled entirely offline and always return here. Rows already at level 5
		// do nothing.
		if(currentTab == 2)
		{
			if(CALVILIO_GameView.pHero.pPurchaseItemsData_Boost.ElementAt(idx).nCurUpgradeState < 5)
			{
				CALVILIO_GameView.pHero.playSound(CALVILIO_Sound_Enums.ID_TapButton_1, 1f, false );
				if(canUpgrade(idx))
				{

					// The level goes up by one and is capped at 5. It is then mirrored into
					// nUpgrade_CurState and the matching preference key, and saved.
					CALVILIO_GameView.pHero.pPurchaseItemsData_Boost.ElementAt(idx).nCurUpgradeState++;

                    if (CALVILIO_GameView.pHero.pPurchaseItemsData_Boost.ElementAt(idx).nCurUpgradeState > 5)
                    {
                        CALVILIO_GameView.pHero.pPurchaseItemsData_Boost.ElementAt(idx).nCurUpgradeState = 5;
                    }
                    CALVILIO_Constants.nUpgrade_CurState[idx] = CALVILIO_GameView.pHero.pPurchaseItemsData_Boost.ElementAt(idx).nCurUpgradeState;
					CALVILIO_Preference.getInstance()._Set(CALVILIO_Constants.playerPref_Upgrade_CurStateKey[idx],CALVILIO_Constants.nUpgrade_CurState[idx]);
					CALVILIO_Preference.getInstance()._SaveAll();
					
					// update_UpgradeInfo runs before the row is redrawn, so the hero applies the
					// new level first.
					CALVILIO_GameView.pHero.update_UpgradeInfo();			//Setting up the new values with updated index.

					// The tapped row is updated in place through the selected object: title, next
					// description or hidden, and fill.
					EventSystem.current.currentSelectedGameObject.transform.parent.transform.Find("Heading1").GetComponent<Text>().text = CALVILIO_GameView.pHero.pPurchaseItemsData_Boost[idx].ProductTitle;
                    if (CALVILIO_GameView.pHero.pPurchaseItemsData_Boost[idx].nCurUpgradeState < 5)
                    {
                        EventSystem.current.currentSelectedGameObject.transform.parent.transform.Find("Heading2").GetComponent<Text>().text = CALVILIO_GameView.pHero.pPurchaseItemsData_Boost[idx].pCALVILIO_UpgradeData.ElementAt(CALVILIO_GameView.pHero.pPurchaseItemsData_Boost[idx].nCurUpgradeState).Description;
                    }
                    else
                    {
                        EventSystem.current.currentSelectedGameObject.transform.parent.transform.Find("Heading2").gameObject.SetActive(false);
                    }
                    EventSystem.current.currentSelectedGameObject.transform.parent.transform.Find("HeadingFilledImg").GetComponent<Image>().fillAmount = ((float)(CALVILIO_GameView.pHero.pPurchaseItemsData_Boost[idx].nCurUpgradeState)/5f);

                    if (CALVILIO_GameView.pHero.pPurchaseItemsData_Boost.ElementAt(idx).nCurUpgradeState < 5)
                    {
                    
				        lifeCountObj.text = CALVILIO_GameView.pHero.pCalviLio_LifeCalc.getCurrentLifeCount().ToString();		//Updating the LifeCount in LifeImgBtn.
				        keyCountObj.text = CALVILIO_Constants.nTotKeysCount.ToString();		//Updating the KeyCount in KeyImgBtn.
				        coinCountObj.text = CALVILIO_Constants.nTotNoOfCoins.ToString();		//Updating the CoinCount in CoinImgBtn.
				        
				        // Icons fly from the price button's image toward a point offset from the
				        // matching counter: 40 left and 30 down for keys and lives, 100 left and
				        // 30 down for coins.
				        Vector2 srcPos = (Vector2)EventSystem.current.currentSelectedGameObject.transform.parent.transform.Find("PriceButton").transform.Find("Image").gameObject.transform.position;
				        Vector2 desPos = Vector2.zero;
				        Vector2 tmpPos = Vector2.zero;
				        Sprite crncyImg = CALVILIO_GameView.pHero.Coin_Img;
				        
				        if(idx == 0 || idx == 8)
				        {
				        	tmpPos = (Vector2)keyCountRT.transform.position;
				        	desPos = new Vector2(tmpPos.x - 40f, tmpPos.y - 30f);
				        	crncyImg = CALVILIO_GameView.pHero.Key_Img;
				        }
				        else if(idx == 2 || idx == 3)
				        {
				        	tmpPos = (Vector2)lifeCountRT.transform.position;
				        	desPos = new Vector2(tmpPos.x - 40f, tmpPos.y - 30f);
				        	crncyImg = CALVILIO_GameView.pHero.Life_Img;
				        }
				        else if(idx == 1 || idx == 4 || idx == 5 ||
				                idx == 6 || idx == 7)
				        {
				        	tmpPos = (Vector2)coinCountRT.transform.position;
				        	desPos = new Vector2(tmpPos.x - 100f, tmpPos.y - 30f);
				        	crncyImg = CALVILIO_GameView.pHero.Coin_Img;
				        }
				        // The price label moves on to the Amount of the new level, which is the
				        // price of the following step.
				        EventSystem.current.currentSelectedGameObject.transform.parent.transform.Find("PriceButton").GetComponentInChildren<Text>().text = CALVILIO_GameView.pHero.pPurchaseItemsData_Boost[idx].pCALVILIO_UpgradeData.ElementAt(CALVILIO_GameView.pHero.pPurchaseItemsData_Boost[idx].nCurUpgradeState).Amount;
				        pCoinAnim.SetCanvas_CollectionAnimData(tmpPos,desPos,srcPos,1f,0.2f,crncyImg,35,35,10,0);
                    }
                    else if (CALVILIO_GameView.pHero.pPurchaseItemsData_Boost.ElementAt(idx).nCurUpgradeState >= 5)
                    {
                        // At level 5 the price button is hidden, so no further upgrades can be
                        // tapped.
                        EventSystem.current.currentSelectedGameObject.transform.parent.transform.Find("PriceButton").gameObject.SetActive(false);
                    }

                }
				else
				{
					// Shows the alert whose text canUpgrade has just written.
					ShowNotEnoughAlert();
				}
			}
			return;
		}
		
		// An internet connection is needed, except for free row 1, free row 6, and free row 0
		// while the video cooldown is still running.
		if(CALVILIO_GameView.pHero.isConnectedInternet() || (currentTab == 3 && idx == 1 || currentTab == 3 && idx == 6 || currentTab == 3 && idx == 0 && !bRewardedVideoTimeUpShop))
		{
			switch(currentTab)
			{
			case 0:
				CALVILIO_GameView.pHero.playSound(CALVILIO_Sound_Enums.ID_TapButton_1, 1f, false );												 // Playing sound when the store button is clicked.
				// Store and combo rows start a purchase with the row's store product id.
				CALVILIO_GameView.pHero.StartPurchase(CALVILIO_GameView.pHero.pPurchaseItemsData_Store[idx].ProductID_GooglePlayStore);
				break;
				
			case 1:
				CALVILIO_GameView.pHero.playSound(CALVILIO_Sound_Enums.ID_TapButton_1, 1f, false );												 // Playing sound when the store button is clicked.
				CALVILIO_GameView.pHero.StartPurchase(CALVILIO_GameView.pHero.pPurchaseItemsData_Deals[idx].ProductID_GooglePlayStore);
				break;
				
			case 2:
				break;
				
			case 3:
				switch(idx)
				{
				case 0:
					// A video is shown only when the cooldown is up and one is loaded; showing it
					// clears the up flag. With no video loaded, a new one is requested and a toast
					// is shown.
					if (bRewardedVideoTimeUpShop)
					{
						if (CALVILIO_GameView.pAds.isRewardBasedVideoAvailable())
						{
						    rewardVideoFromShop = true;
						    CALVILIO_GameView.pHero.playSound(CALVILIO_Sound_Enums.ID_TapButton_1, 1f, false);
						    CALVILIO_GameView.pAds.ShowRewardBasedVideo();
						    bRewardedVideoTimeUpShop = false;
							CALVILIO_GameView.pHero.post_Analytics_PopupWithDetails("Name", "Free Tab", "ID", "Watch Video");
						}
						else
						{
							CALVILIO_GameView.pAds.RequestRewardBasedVideo();
							CALVILIO_GameView.Start_Toast(CALVILIO_Constants.NoVideoAvailable);
						}
					}
					break;
				
				case 1:
					// Marks that the lucky wheel came from the shop, then replaces the shop canvas
					// with the wheel.
					CALVILIO_LuckyWheel.cameFromShop= true;
					CALVILIO_GameView.pHero.playSound(CALVILIO_Sound_Enums.ID_TapButton_1, 1f, false );												 // Playing sound when the spin button is clicked.
					CALVILIO_GameView.ShopScreenCanvas.SetActive(false);
					CALVILIO_LuckyWheel.setLuckyWheelActive(true);
					CALVILIO_GameView.LuckyWheel_Setup(true); 
					CALVILIO_GameView.pHero.post_Analytics_Screen_Button_Datas("LuckyWheel",string.Empty,false);
					break;
				
				case 2:
					// More games opens only while its button is enabled.
					if(CALVILIO_GameView.bMoreGameEnableInPurchaseWindow)
					{
						MoreGamesButtonEvents(); 
						CALVILIO_GameView.pHero.post_Analytics_PopupWithDetails("Name", "Free Tab", "ID","More Game");
					}
					break;
				
				case 3:
					CALVILIO_GameView.pHero.playSound(CALVILIO_Sound_Enums.ID_TapButton_1, 1f, false );												 // Playing sound when the like button is clicked.
					CALVILIO_GameView.bLikeReGamePage= true;
					CALVILIO_GameView.pHero.post_Analytics_PopupWithDetails("Name", "Free Tab", "ID", "FB LIke");
					// Without a Facebook login, the login flow runs through the Player's
					// callbacks; when logged in, the like page opens and LikePageOpened receives
					// the result.
					if(!CALVILIO_GameView.pFacebook.isFBLoginSucess())
					{
						CALVILIO_GameView.pFacebook.FBLogin(gameViewShopObj.FBLoginCompleted,gameViewShopObj.FBLoginFailed);
					}
					else
					{
						CALVILIO_GameView.pFacebook.FBLike(CALVILIO_Constants.gamePageID,CALVILIO_Constants.gamePageName,LikePageOpened);
					}
					break;
				
				case 4:
					// The share is tried only while available. bCanShowAdOnForeGround is cleared
					// before the share starts, and success goes to the Player's callback.
					if(CALVILIO_GameView.canwhatsappShare)
					{
						CALVILIO_GameView.pHero.playSound(CALVILIO_Sound_Enums.ID_TapButton_1, 1f, false );												 // Playing sound when the button is clicked.
						if(CALVILIO_GameView.pHero.isConnectedInternet())
						{
							CALVILIO_GameView.pHero.post_Analytics_PopupWithDetails("Name", "Free Tab", "ID", "WhatsApp");
							CALVILIO_GameView.pHero.bCanShowAdOnForeGround = false;
							gameViewShopObj.pSocialShare.shareToWhatsApp(CALVILIO_GameView.shareTitle,CALVILIO_GameView.shareMsg,CALVILIO_GameView.whatappShareUrl,gameViewShopObj.shareWhatsAppSucess);
						}
						else
						{
							CALVILIO_GameView.HS_ShowNoInternetAlert();
						}
					}
					
					break;	
				case 5:
					// Mail sharing follows the same pattern, with a greeting line and the mail URL
					// appended to the share message.
					if(CALVILIO_GameView.canmailShare)
					{
						CALVILIO_GameView.pHero.playSound(CALVILIO_Sound_Enums.ID_TapButton_1, 1f, false );												 // Playing sound when the button is clicked.
						if(CALVILIO_GameView.pHero.isConnectedInternet())
						{
							CALVILIO_GameView.pHero.post_Analytics_PopupWithDetails("Name", "Free Tab", "ID", "Mail");
							CALVILIO_GameView.pHero.bCanShowAdOnForeGround = false;
							gameViewShopObj.pSocialShare.shareToMail(string.Empty,CALVILIO_GameView.shareTitle,"Hi, \n\n"+CALVILIO_GameView.shareMsg + "\n\n" +CALVILIO_GameView.mailShareUrl, gameViewShopObj.shareMailSucess);
						}
						else
						{
							CALVILIO_GameView.HS_ShowNoInternetAlert();
						}
					}
					break;	
					
				case 6:
					// Message sharing does not check the connection.
					if(CALVILIO_GameView.cansmsShare)
					{
						CALVILIO_GameView.pHero.playSound(CALVILIO_Sound_Enums.ID_TapButton_1, 1f, false );												 // Playing sound when the button is clicked.
						CALVILIO_GameView.pHero.post_Analytics_PopupWithDetails("Name", "Free Tab", "ID", "SMS");
						CALVILIO_GameView.pHero.bCanShowAdOnForeGround = false;
						gameViewShopObj.pSocialShare.shareToMessage(string.Empty,CALVILIO_GameView.shareMsg + " "+CALVILIO_GameView.smsShareUrl, gameViewShopObj.shareSMSSucess);
					}
					break;	
				}
				break;
			}
		}
		else
		{
			if(idx != 2 || idx != 4 || idx != 5 || idx != 6 || currentTab != 3 || CALVILIO_GameView.bMoreGameEnableInPurchaseWindow)
			{
				CALVILIO_GameView.pHero.playSound(CALVILIO_Sound_Enums.ID_TapButton_1, 1f, false );
				CALVILIO_GameView.HS_ShowNoInternetAlert();
			}
		}
	}
	
	//-------------Show Not Enough Alert--------------------------//
	private void ShowNotEnoughAlert()
	{
		// The alert texts have to be filled by canUpgrade before this call.
		notEnoughAlert.SetActive(true);
	}
    /// <summary>
    /// Plays the exit clip and deactivates the alert 1.1 s later through Invoke by method name, so
    /// renaming closeAlertAfterTime breaks the delayed call.
    /// </summary>
    public void CloseNotEnoughAlert()
	{
		CALVILIO_GameView.pHero.playSound(CALVILIO_Sound_Enums.ID_TapButton_1, 1f, false );												 // Playing sound when the button is clicked.
		notEnoughAlertAnim.Play("AlertDisappearToRight");
		Invoke("closeAlertAfterTime",1.1f);
	}
	private void closeAlertAfterTime()
	{
		notEnoughAlert.SetActive(false);
	}
	
	/// <summary>
	/// Switches to the store scrolled to the section for the missing currency. Each scroll starts
	/// at 570 and lasts 0.6 s, ending at 0 for coins, 322.5917 for keys and 502.1296 for lives.
	/// </summary>
	public void AlertStoreBtnEvent()
	{
		CALVILIO_GameView.pHero.playSound(CALVILIO_Sound_Enums.ID_TapButton_1, 1f, false );												 // Playing sound when the button is clicked.
		notEnoughAlert.SetActive(false);
		if(showItemInShopVal == 0)
		{
			setScrollValInTab(570f,0f,0.6f,(int)ShopScreenTab.STORETAB);
			SetCurrentTab((int)ShopScreenTab.STORETAB);
		}
		else if(showItemInShopVal == 1)
		{
			setScrollValInTab(570f,322.5917f,0.6f,(int)ShopScreenTab.STORETAB);
			SetCurrentTab((int)ShopScreenTab.STORETAB);
		}
		else if(showItemInShopVal == 2)
		{
			setScrollValInTab(570f,502.1296f,0.6f,(int)ShopScreenTab.STORETAB);
			SetCurrentTab((int)ShopScreenTab.STORETAB);
		}
		storeContent.SetActive(true);
		comboContent.SetActive(false);
		boostContent.SetActive(false);
		freeContent.SetActive(false);
		storeHeadingOBJ.transform.localScale = new Vector3(1.1f,1.1f,1.1f);
		comboHeadingOBJ.transform.localScale = new Vector3(1,1,1);
		boostHeadingOBJ.transform.localScale = new Vector3(1,1,1);
		freeHeadingOBJ.transform.localScale = new Vector3(1,1,1);
	}
	//---------------More GAMES -----------------------// 
	private static void MoreGamesButtonEvents()
	{
		// When online, sets bHS_moregames, which MoreGamesClose needs before granting coins. It
		// then loads the more-games page through a coroutine runner and shows its canvas. Offline
		// with the button enabled, the no-internet alert appears. Sound and analytics fire in both
		// cases.
		if(CALVILIO_GameView.pHero.isConnectedInternet())
		{
			CALVILIO_GameView.bHS_moregames= true;
			string url = "https://moregames.example/mobileads/moregames/an/an_moregames_v2.php?src=streetchaser&insts="+CALVILIO_GameView.pMoregame.androidInstalledApps();
			Coroutiner.StartCoroutine(CALVILIO_GameView.pMoregame.LoadUrl(url));
			CALVILIO_GameView.MoreGamesCanvas.SetActive(true);
		}
		else if(CALVILIO_GameView.bMoreGameEnableInPurchaseWindow)
		{
			CALVILIO_GameView.HS_ShowNoInternetAlert();
		}
		CALVILIO_GameView.pHero.playSound(CALVILIO_Sound_Enums.ID_TapButton_1, 1f, false );												 // Playing sound when the button is clicked.
		CALVILIO_GameView.pHero.post_Analytics_Screen_Button_Datas("HomeScreen","MoreGames",true);
	}
	
	/// <summary>
	/// Always closes the page, clears bHS_moregames and hides the canvas. Coins are granted only
	/// under the time and mode checks below.
	/// </summary>
	public void MoreGamesClose(bool sound = true)
	{
		if(sound)
		{
			CALVILIO_GameView.pHero.playSound(CALVILIO_Sound_Enums.ID_TapButton_1, 1f, false );												 // Playing sound when the button is clicked.
		}
		// The reward needs more than 2 s between the click and the close. A click at 10.0 and a
		// close at 12.5 gives 2.5, which grants it.
		if ((Time.time - CALVILIO_GameView.fMoreGamesClickedTime) > 2.0f)
		{
			if(CALVILIO_GameView.bHS_moregames && CALVILIO_GameView.nScreenMode == 6)
			{
				// Adds the reward, disables the button and records the close time in memory and in
				// preferences, which restarts the more-games countdown in Update.
				CALVILIO_Constants.nTotNoOfCoins +=moregamescoins;
				CALVILIO_Preference.getInstance()._Set(CALVILIO_Constants.playerPref_TotCoins,CALVILIO_Constants.nTotNoOfCoins);
				CALVILIO_GameView.bMoreGameEnableInPurchaseWindow = false;
				CALVILIO_GameView.dMoregamesLastShownIntervalTimeSec = CALVILIO_GameView.currentTimeSecs(); 
				CALVILIO_Preference.getInstance()._Set<float>(CALVILIO_Constants.playerPref_MoregamesLastShow,(int)CALVILIO_GameView.dMoregamesLastShownIntervalTimeSec);
				CALVILIO_Preference.getInstance()._Set(CALVILIO_Constants.playerPref_didClickMoreGames,1);
				CALVILIO_GameView.didClickMoreGames = 1;
			}
		}
		CALVILIO_GameView.pMoregame.OnClose();
		CALVILIO_GameView.bHS_moregames = false;
		CALVILIO_GameView.MoreGamesCanvas.SetActive(false);
	}


	//------------------------------Facebook like---------------------------------------
	private void LikePageOpened(bool islikeOpened)
	{
		// Callback for FBLike. The overlay is shown only when the page reports that it opened.
		if(islikeOpened)
		{
			likeWebView.SetActive(true);
		}
	}
	
	/// <summary>
	/// Closes the shared web page through the more-games component before hiding the overlay.
	/// </summary>
	public void LikeWebViewClose()
	{
		CALVILIO_GameView.pMoregame.OnClose();
		likeWebView.SetActive(false);
	}
	
	public static void setScrollValInTab(float src,float dest,float duration,int tabVal)
	{
		// Starts or restarts the tab scroll from the beginning. It is static, so it can be called
		// without an instance. It also sets currentTab, which changes the remembered tab without
		// changing which panel is active.
		isScrolling = true;
		scrollTimer = 0f;
		srcY = src;
		destY = dest;
		scrollInTabVal = tabVal;
		scrollDuration = duration;
		currentTab = tabVal;
	}

    public string getRewardedVideoTimeIntervelInShop()
    {
        // Elapsed seconds since the last shop video are divided by 60 and taken from the total,
        // which is in minutes. With a total of 5 and 90 seconds elapsed, that is 5 - 1.5 = 3.5,
        // which shows as "03".
        double minVal = (SHOP_REWARD_VIDEO_TOTAL_TIME - (CALVILIO_GameView.currentTimeSecs() - CALVILIO_GameView.dRewardedVideoLastShowIntervelSecShop)/60);
        double secondVal = ((CALVILIO_GameView.dRewardedVideoLastShowTimeIntervelSec - (CALVILIO_GameView.currentTimeSecs() - CALVILIO_GameView.dRewardedVideoLastShowIntervelSecShop) % 60) % 60);
        // A result of exactly 60 is shown as 0.
        if (secondVal == 60)
        {
            secondVal = 0;
        }

		// With one minute left and the seconds at 0, a video is requested ahead of time if none is
		// loaded.
		if(minVal == 1 && secondVal == 0 )
		{
			if (!CALVILIO_GameView.pAds.isRewardBasedVideoAvailable())
	        {
	            CALVILIO_GameView.pAds.RequestRewardBasedVideo();
	        }
		}

		// With both parts at or below zero, the cooldown is marked up and a video is requested if
		// none is loaded.
		if(minVal <= 0 && secondVal <= 0)
        {
			bRewardedVideoTimeUpShop = true;
        	if (!CALVILIO_GameView.pAds.isRewardBasedVideoAvailable())
	        {
	            CALVILIO_GameView.pAds.RequestRewardBasedVideo();
	        }
        }
        else
        {
            bRewardedVideoTimeUpShop = false;
        }
        // Once the minutes reach 0, the function returns "00:00" and marks the cooldown up
        // whatever the seconds are. Other results use the "MM : SS" format with spaces, and Update
        // compares against "00:00" exactly.
        if(minVal <= 0)
        {
            minVal = 0;
                bRewardedVideoTimeUpShop = true;
            return "00:00";
        }
        return Mathf.Floor((float)minVal).ToString("00") + " : " + Mathf.Floor((float)secondVal).ToString("00");
    }

    public string getTimeStringFromSeconds(double refInterval, double secondsVal)
    {
        // Both arguments are in seconds, and remaining = interval - elapsed. With interval 3600
        // and elapsed 100, remaining is 3500: hours 0.97 → 0, minutes 58.33 → 58, seconds 60 - 40
        // = 20, giving "00 : 58 : 20".
        double hourVal = (refInterval - secondsVal) / 3600;
        double minuteVal = ((refInterval - secondsVal) / 60) % 60;
        double secondVal = 60 - secondsVal % 60;
        if (secondVal == 60)
        {
            secondVal = 0;
        }
        if (hourVal <= 0)
        {
            hourVal = 0;
        }
        // When the minute value is not positive, for example once the remaining time is zero or
        // negative, the result is "00:00".
        if (minuteVal <= 0)
        {
            minuteVal = 0;
                return "00:00";
        }
        return Mathf.Floor((float)hourVal).ToString("00") + " : " + Mathf.Floor((float)minuteVal).ToString("00") + " : " + Mathf.Floor((float)secondVal).ToString("00");
    }

    private void FirebaseValueChecking()
    {

        // Clamps each remote value into its constants' min and max. A value below min becomes min
        // and one above max becomes max: with min 10 and max 100, 250 becomes 100. The intervals
        // are compared after the ×60 conversion, so their bounds apply to seconds.
        if (whatsAppcoins < CALVILIO_Constants.FireBase_shop_whatsapp_coins_min)
        {
            whatsAppcoins = CALVILIO_Constants.FireBase_shop_whatsapp_coins_min;
        }
        else if (whatsAppcoins > CALVILIO_Constants.FireBase_shop_whatsapp_coins_max)
        {
            whatsAppcoins = CALVILIO_Constants.FireBase_shop_whatsapp_coins_max;
        }

        if (twittercoins < CALVILIO_Constants.FireBase_shop_twitter_coins_min)
        {
            twittercoins = CALVILIO_Constants.FireBase_shop_twitter_coins_min;
        }
        else if (twittercoins > CALVILIO_Constants.FireBase_shop_twitter_coins_max)
        {
            twittercoins = CALVILIO_Constants.FireBase_shop_twitter_coins_max;
        }

        if (smscoins < CALVILIO_Constants.FireBase_shop_msg_coins_min)
        {
            smscoins = CALVILIO_Constants.FireBase_shop_msg_coins_min;
        }
        else if (smscoins > CALVILIO_Constants.FireBase_shop_msg_coins_max)
        {
            smscoins = CALVILIO_Constants.FireBase_shop_msg_coins_max;
        }
        
        if (mailcoins < CALVILIO_Constants.FireBase_shop_mail_coins_min)
        {
            mailcoins = CALVILIO_Constants.FireBase_shop_mail_coins_min;
        }
        else if (mailcoins > CALVILIO_Constants.FireBase_shop_mail_coins_max)
        {
            mailcoins = CALVILIO_Constants.FireBase_shop_mail_coins_max;
        }

        if (moregamescoins < CALVILIO_Constants.FireBase_shop_moregames_coins_min)
        {
            moregamescoins = CALVILIO_Constants.FireBase_shop_moregames_coins_min;
        }
        else if (moregamescoins > CALVILIO_Constants.FireBase_shop_moregames_coins_max)
        {
            moregamescoins = CALVILIO_Constants.FireBase_shop_moregames_coins_max;
        }

        if (videocoins < CALVILIO_Constants.FireBase_shop_video_coins_min)
        {
            videocoins = CALVILIO_Constants.FireBase_shop_video_coins_min;
        }
        else if (videocoins > CALVILIO_Constants.FireBase_shop_video_coins_max)
        {
            videocoins = CALVILIO_Constants.FireBase_shop_video_coins_max;
        }

        if(whatsAppInterval < CALVILIO_Constants.FireBase_shop_whatsapp_interval_min)
        {
            whatsAppInterval = CALVILIO_Constants.FireBase_shop_whatsapp_interval_min;
        }
        else if (whatsAppInterval > CALVILIO_Constants.FireBase_shop_whatsapp_interval_max)
        {
            whatsAppInterval = CALVILIO_Constants.FireBase_shop_whatsapp_interval_max;
        }

        if (twitterInterval < CALVILIO_Constants.FireBase_shop_twitter_interval_min)
        {
            twitterInterval = CALVILIO_Constants.FireBase_shop_twitter_interval_min;
        }
        else if (twitterInterval > CALVILIO_Constants.FireBase_shop_twitter_interval_max)
        {
            twitterInterval = CALVILIO_Constants.FireBase_shop_twitter_interval_max;
        }
        
        if (smsInterval < CALVILIO_Constants.FireBase_shop_msg_interval_min)
        {
            smsInterval = CALVILIO_Constants.FireBase_shop_msg_interval_min;
        }
        else if (smsInterval > CALVILIO_Constants.FireBase_shop_msg_interval_max)
        {
            smsInterval = CALVILIO_Constants.FireBase_shop_msg_interval_max;
        }

        if (mailInterval < CALVILIO_Constants.FireBase_shop_mail_interval_min)
        {
            mailInterval = CALVILIO_Constants.FireBase_shop_mail_interval_min;
        }
        else if (mailInterval > CALVILIO_Constants.FireBase_shop_mail_interval_max)
        {
            mailInterval = CALVILIO_Constants.FireBase_shop_mail_interval_max;
        }

        if (moreGameInterVal < CALVILIO_Constants.FireBase_shop_moregames_interval_min)
        {
            moreGameInterVal = CALVILIO_Constants.FireBase_shop_moregames_interval_min;
        }
        else if (moreGameInterVal > CALVILIO_Constants.FireBase_shop_moregames_interval_max)
        {
            moreGameInterVal = CALVILIO_Constants.FireBase_shop_moregames_interval_max;
        }
    }
}
