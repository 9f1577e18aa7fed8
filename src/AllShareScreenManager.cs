/*
 * Runs a share-for-reward panel with four channels that carry timed rewards and one that does not.
 * OnEnable reads each channel's coin reward and cooldown from Firebase Remote Config, clamps them,
 * and writes the rewards onto heart badges. Each frame, Update compares the current time from
 * CALVILIO_GameView against each channel's last share time, sets the shared can-share flag once
 * the cooldown has passed, picks a label string kept in CALVILIO_Constants, and swaps between
 * heart and label. The HS_ button handlers start shares through gameViewObj's helpers and pass its
 * success callbacks, and CloseAllShare slides the panel out before deactivating it.
 */
using UnityEngine;
using UnityEngine.UI;

using Firebase.Analytics;
using Firebase.RemoteConfig;

public class AllShareScreenManager : MonoBehaviour
{
	/// <summary>
	/// Child named "MasterOBJ" that holds every panel element and the Animation used for the close
	/// slide.
	/// </summary>
	GameObject MasterObj;
	Text whatsAppText,twitterText,msgText,mailText;
	Text headingText;

	GameObject whatsAppHeart,twitterHeart,msgHeart,mailHeart;
	/// <summary>
	/// Static, so every instance shares the one CALVILIO_GameView found in Awake. It supplies the
	/// share helpers and callbacks.
	/// </summary>
	static CALVILIO_GameView gameViewObj;

	/// <summary>
	/// Holds this frame's currentTimeSecs value, which Update compares against each channel's
	/// stored share time.
	/// </summary>
	float timeVal = 0;
	/// <summary>
	/// Static Animation on MasterObj. Update checks it so that Escape does not start a second close
	/// while a clip is playing.
	/// </summary>
	static Animation AllSharAnim;

	/// <summary>
	/// Cooldowns in the same units as currentTimeSecs. Each is the remote value truncated to int
	/// and then multiplied by 60.
	/// </summary>
	float whatsAppInterval ;
	float mailInterval ;
	float smsInterval ;
	float twitterInterval;

	/// <summary>
	/// Coin rewards, truncated from the remote doubles and clamped by FirebaseValueChecking.
	/// </summary>
	int whatsAppcoins;
	int mailcoins;
	int smscoins;
	int twittercoins;

	void Awake()
	{
		// Child names must match the hierarchy exactly. If one is missing, Transform.Find returns
		// null and the chained call throws.
		MasterObj = transform.Find("MasterOBJ").gameObject;
		AllSharAnim = MasterObj.GetComponent<Animation>();

		whatsAppText = MasterObj.transform.Find("Whatsapp").transform.Find("TextBG").GetComponentInChildren<Text>();
		twitterText = MasterObj.transform.Find("Twitter").transform.Find("TextBG").GetComponentInChildren<Text>();
		msgText = MasterObj.transform.Find("Message").transform.Find("TextBG").GetComponentInChildren<Text>();
		mailText = MasterObj.transform.Find("Mail").transform.Find("TextBG").GetComponentInChildren<Text>();

		whatsAppHeart = MasterObj.transform.Find("Whatsapp").transform.Find("HeartIMG").gameObject;
		twitterHeart = MasterObj.transform.Find("Twitter").transform.Find("HeartIMG").gameObject;
		msgHeart = MasterObj.transform.Find("Message").transform.Find("HeartIMG").gameObject;
		mailHeart = MasterObj.transform.Find("Mail").transform.Find("HeartIMG").gameObject;

		// On the first Awake the coin fields still hold their default 0, so the badges read "+0"
		// until OnEnable sets real values.
		whatsAppHeart.GetComponentInChildren<Text>().text = "+"+whatsAppcoins;
		twitterHeart.GetComponentInChildren<Text>().text = "+"+twittercoins;
		msgHeart.GetComponentInChildren<Text>().text = "+"+smscoins;
		mailHeart.GetComponentInChildren<Text>().text = "+"+mailcoins;

		headingText = MasterObj.transform.Find("Heading").GetComponent<Text>();
		// Requires a scene object tagged "Player" that carries CALVILIO_GameView.
		gameViewObj = GameObject.FindGameObjectWithTag("Player").GetComponent<CALVILIO_GameView>();

		timeVal = 0;
	}

	void OnEnable()
	{
		// When Firebase has not started or pHero is null, the method returns at once. Intervals,
		// coins and badges then keep their earlier values, which are zero on the first enable.
		if(!CALVILIO_GameView.FireBaseStarted || CALVILIO_GameView.pHero == null)
			return ;
		
		// The cast applies before the multiply, so a remote 2.5 becomes 2 and then 120, and any
		// fractional part is lost.
		whatsAppInterval = (int)FirebaseRemoteConfig.GetValue("shop_whatsapp_interval", null).DoubleValue * 60 ;
		smsInterval = (int)FirebaseRemoteConfig.GetValue("shop_msg_interval", null).DoubleValue * 60 ;
		mailInterval = (int)FirebaseRemoteConfig.GetValue("shop_mail_interval", null).DoubleValue * 60 ; 
		twitterInterval = (int)FirebaseRemoteConfig.GetValue("shop_twitter_interval", null).DoubleValue * 60 ; 

		whatsAppcoins = (int)FirebaseRemoteConfig.GetValue("shop_whatsapp_coins", null).DoubleValue ;
		twittercoins = (int)FirebaseRemoteConfig.GetValue("shop_twitter_coins", null).DoubleValue ;
		smscoins = (int)FirebaseRemoteConfig.GetValue("shop_msg_coins", null).DoubleValue ;
		mailcoins = (int)FirebaseRemoteConfig.GetValue("shop_mail_coins", null).DoubleValue ;
		
		// Clamping runs before the badge text is written, so the badges show the same amounts the
		// labels use.
		FirebaseValueChecking();
		
		whatsAppHeart.GetComponentInChildren<Text>().text = "+"+whatsAppcoins;
		twitterHeart.GetComponentInChildren<Text>().text = "+"+twittercoins;
		msgHeart.GetComponentInChildren<Text>().text = "+"+smscoins;
		mailHeart.GetComponentInChildren<Text>().text = "+"+mailcoins;
		
		headingText.text = CALVILIO_Constants.AllShare;
	}

	void Update() 
	{
		timeVal = CALVILIO_GameView.currentTimeSecs();
		// Cooldown example: with an interval of 120 and a share time of 1000, the flag turns true
		// at 1120. Because the branch requires the flag to be false, it runs once per cooldown.
		// After that, later frames fall to the pending test or the coin-added label.
		if ( timeVal - CALVILIO_GameView.whatsappShareTime >= whatsAppInterval && !CALVILIO_GameView.canwhatsappShare )
		{
			CALVILIO_GameView.canwhatsappShare = true ;              
			// Builds the offer label from a purchase item's description with the "999" marker and
			// the coin count. WhatsApp and Twitter both read index 4, SMS reads 5 and mail reads
			// 6.
			CALVILIO_Constants.whatsAppText = CALVILIO_GameView.ReplaceWord(CALVILIO_GameView.pHero.pPurchaseItemsData_Free[4].ProductDescription,"999",whatsAppcoins.ToString());
		}
		else if(CALVILIO_GameView.isPendingwhatsappShare == 1)
			CALVILIO_Constants.whatsAppText = CALVILIO_Constants.Processing;
		else
			CALVILIO_Constants.whatsAppText = CALVILIO_GameView.ReplaceWord(CALVILIO_Constants.CoinAdded,"999",whatsAppcoins.ToString());

		if ( timeVal - CALVILIO_GameView.twitterShareTime >= twitterInterval && !CALVILIO_GameView.cantwitterShare )
		{
			CALVILIO_GameView.cantwitterShare = true ;
			CALVILIO_Constants.twitterText = CALVILIO_GameView.ReplaceWord(CALVILIO_GameView.pHero.pPurchaseItemsData_Free[4].ProductDescription,"999",twittercoins.ToString());
		}
		else if(CALVILIO_GameView.isPendingtwitterShare == 1)
			CALVILIO_Constants.twitterText = CALVILIO_Constants.Processing;
		else
			CALVILIO_Constants.twitterText = CALVILIO_GameView.ReplaceWord(CALVILIO_Constants.CoinAdded,"999",twittercoins.ToString());

		if ( timeVal - CALVILIO_GameView.smsShareTime >= smsInterval && !CALVILIO_GameView.cansmsShare )
		{
			CALVILIO_GameView.cansmsShare = true ; 
			CALVILIO_Constants.smsText = CALVILIO_GameView.ReplaceWord(CALVILIO_GameView.pHero.pPurchaseItemsData_Free[5].ProductDescription,"999",smscoins.ToString());
		}
		else if(CALVILIO_GameView.isPendingsmsShare == 1)
			CALVILIO_Constants.smsText = CALVILIO_Constants.Processing;
		else
			CALVILIO_Constants.smsText = CALVILIO_GameView.ReplaceWord(CALVILIO_Constants.CoinAdded,"999",smscoins.ToString());

		if ( timeVal - CALVILIO_GameView.mailShareTime >= mailInterval && !CALVILIO_GameView.canmailShare )
		{
			CALVILIO_GameView.canmailShare = true ;
			CALVILIO_Constants.mailText = CALVILIO_GameView.ReplaceWord(CALVILIO_GameView.pHero.pPurchaseItemsData_Free[6].ProductDescription,"999",mailcoins.ToString());
		}
		else if(CALVILIO_GameView.isPendingmailShare == 1)
			CALVILIO_Constants.mailText = CALVILIO_Constants.Processing;
		else
			CALVILIO_Constants.mailText = CALVILIO_GameView.ReplaceWord(CALVILIO_Constants.CoinAdded,"999",mailcoins.ToString());

		// While a channel can share, its heart shows and its label is hidden. Otherwise the heart
		// is hidden and the label shows. The third branch hides the label again if it became
		// enabled while the heart was already visible.
		if (CALVILIO_GameView.canwhatsappShare && !whatsAppHeart.activeInHierarchy)
		{
			whatsAppHeart.SetActive(true);
			whatsAppText.enabled = false;
		}
		else if (!CALVILIO_GameView.canwhatsappShare && whatsAppHeart.activeInHierarchy)
		{
			whatsAppHeart.SetActive(false);
			whatsAppText.enabled = true;
		}
		else if (CALVILIO_GameView.canwhatsappShare && whatsAppHeart.activeInHierarchy && whatsAppText.isActiveAndEnabled)
		{
			whatsAppText.enabled = false;
		}

		if (CALVILIO_GameView.cantwitterShare && !twitterHeart.activeInHierarchy)
		{
			twitterHeart.SetActive(true);
			twitterText.enabled = false;
		}
		else if (!CALVILIO_GameView.cantwitterShare && twitterHeart.activeInHierarchy)
		{
			twitterHeart.SetActive(false);
			twitterText.enabled = true;
		}
		else if (CALVILIO_GameView.cantwitterShare && twitterHeart.activeInHierarchy && twitterText.isActiveAndEnabled)
		{
			twitterText.enabled = false;
		}
		if (CALVILIO_GameView.cansmsShare && !msgHeart.activeInHierarchy)
		{
			msgHeart.SetActive(true);
			msgText.enabled = false;
		}
		else if (!CALVILIO_GameView.cansmsShare && msgHeart.activeInHierarchy)
		{
			msgHeart.SetActive(false);
			msgText.enabled = true;
		}
		else if (CALVILIO_GameView.cansmsShare && msgHeart.activeInHierarchy && msgText.isActiveAndEnabled)
		{
			msgText.enabled = false;
		}

		if (CALVILIO_GameView.canmailShare && !mailHeart.activeInHierarchy)
		{
			mailHeart.SetActive(true);
			mailText.enabled = false;
		}
		else if (!CALVILIO_GameView.canmailShare && mailHeart.activeInHierarchy)
		{
			mailHeart.SetActive(false);
			mailText.enabled = true;
		}
		else if (CALVILIO_GameView.canmailShare && mailHeart.activeInHierarchy && mailText.isActiveAndEnabled)
		{
			mailText.enabled = false;
		}
		// Escape is ignored while the achievement alert is showing. An open no-internet alert is
		// closed first, and only otherwise does the panel close silently, and only if no animation
		// is running.
		if(Input.GetKeyUp(KeyCode.Escape) && !CALVILIO_GameView.AchievementAlertCanvas.activeInHierarchy)
		{
			if(CALVILIO_GameView.NoInternetConnectionAlert.activeInHierarchy)
			{
				gameViewObj.HS_CloseNoInternetAlert();
			}
			else
			{
				if(!AllSharAnim.isPlaying)
				{
					CloseAllShare(false);
				}
			}
		}

		// Labels are copied from the shared strings every frame, so whatever was last set into
		// CALVILIO_Constants is what the screen shows.
		whatsAppText.text = CALVILIO_Constants.whatsAppText ;
		twitterText.text = CALVILIO_Constants.twitterText;
		msgText.text = CALVILIO_Constants.smsText;
		mailText.text = CALVILIO_Constants.mailText;
	}

	/// <summary>
	/// Checks the connection first, then clears bCanShowAdOnForeGround before the share starts. The
	/// result is reported through gameViewObj's WhatsApp success callback.
	/// </summary>
	public void HS_WhatsApp()
	{
		CALVILIO_GameView.pHero.playSound(CALVILIO_Sound_Enums.ID_TapButton_1, 1.0f, false);
		if (CALVILIO_GameView.pHero.isConnectedInternet())
		{
			CALVILIO_GameView.pHero.bCanShowAdOnForeGround = false;
			gameViewObj.pSocialShare.shareToWhatsApp(CALVILIO_GameView.shareTitle, CALVILIO_GameView.shareMsg, CALVILIO_GameView.whatappShareUrl, gameViewObj.shareWhatsAppSucess);
		}
		else
		{
			CALVILIO_GameView.HS_ShowNoInternetAlert();
		}
	}

	/// <summary>
	/// Same flow as HS_WhatsApp, but it uses the Twitter URL and callback.
	/// </summary>
	public void HS_Twitter()
	{
        CALVILIO_GameView.pHero.playSound(CALVILIO_Sound_Enums.ID_TapButton_1, 1.0f, false);
		if (CALVILIO_GameView.pHero.isConnectedInternet())
		{
			CALVILIO_GameView.pHero.bCanShowAdOnForeGround = false;
			gameViewObj.pSocialShare.shareToTwitter(CALVILIO_GameView.shareTitle, CALVILIO_GameView.shareMsg, CALVILIO_GameView.twitterShareUrl, gameViewObj.shareTwitterSucess);
		}
		else
		{
			CALVILIO_GameView.HS_ShowNoInternetAlert();
		}
	}

	/// <summary>
	/// Unlike the other handlers, this one makes no internet check. It sends an empty first
	/// argument and appends the SMS URL to the message after a space.
	/// </summary>
	public void HS_Message()
	{
        CALVILIO_GameView.pHero.playSound(CALVILIO_Sound_Enums.ID_TapButton_1, 1.0f, false);
        CALVILIO_GameView.pHero.bCanShowAdOnForeGround = false;
        gameViewObj.pSocialShare.shareToMessage(string.Empty, CALVILIO_GameView.shareMsg + " " + CALVILIO_GameView.smsShareUrl, gameViewObj.shareSMSSucess);
	}
	
	public void HS_Mail()
	{
        CALVILIO_GameView.pHero.playSound(CALVILIO_Sound_Enums.ID_TapButton_1, 1.0f, false);
		if (CALVILIO_GameView.pHero.isConnectedInternet())
		{
			CALVILIO_GameView.pHero.bCanShowAdOnForeGround = false;
			// The mail body is "Hi," followed by the message and then the mail URL, with a blank
			// line between each part. The first argument is empty.
			gameViewObj.pSocialShare.shareToMail(string.Empty, CALVILIO_GameView.shareTitle, "Hi, \n\n" + CALVILIO_GameView.shareMsg + "\n\n" +CALVILIO_GameView.mailShareUrl, gameViewObj.shareMailSucess);
		}
		else
		{
			CALVILIO_GameView.HS_ShowNoInternetAlert();
		}
	}

	/// <summary>
	/// Clears bAppNotInstalledAlert before anything else. If Facebook is not logged in, it sets
	/// bShareReLogin and starts a login with gameViewObj's callbacks instead of sharing. If already
	/// logged in, it shares directly.
	/// </summary>
	public void HS_FB()
	{
        CALVILIO_GameView.pHero.playSound(CALVILIO_Sound_Enums.ID_TapButton_1, 1.0f, false);
		CALVILIO_GameView.bAppNotInstalledAlert = false;
		if (CALVILIO_GameView.pHero.isConnectedInternet())
		{
			if (!CALVILIO_GameView.pFacebook.isFBLoginSucess())
			{
				CALVILIO_GameView.bShareReLogin = true;
				CALVILIO_GameView.pHero.bCanShowAdOnForeGround = false;
				CALVILIO_GameView.pFacebook.FBLogin(gameViewObj.FBLoginCompleted, gameViewObj.FBLoginFailed);
			}
			else 
			{
				CALVILIO_GameView.pHero.bCanShowAdOnForeGround = false;
				CALVILIO_GameView.pFacebook.FBShare(CALVILIO_GameView.shareTitle, CALVILIO_GameView.shareMsg, CALVILIO_GameView.shareURL, gameViewObj.ShareReqSucess, gameViewObj.ShareReqFailed, null);
			}
		}
		else
		{
			CALVILIO_GameView.HS_ShowNoInternetAlert();	
		}
	}


	/// <summary>
	/// Escape calls this with sound false, and buttons use the default true. The object stays
	/// active for 1.1 seconds so the "AlertDisappearToRight" clip can play.
	/// </summary>
	public void CloseAllShare(bool sound = true)
	{
		if(sound)
			CALVILIO_GameView.pHero.playSound(CALVILIO_Sound_Enums.ID_TapButton_1, 1.0f, false);
			
		MasterObj.GetComponent<Animation>().Play("AlertDisappearToRight");
		// Invoke finds the method by its name string, so renaming closeAlertAfterTime breaks the
		// close.
		Invoke("closeAlertAfterTime",1.1f);
		
	}
	
	void closeAlertAfterTime()
	{
		// Deactivating the object means the next activation runs OnEnable again and rereads the
		// remote values.
		gameObject.SetActive(false);
	}

	/// <summary>
	/// Clamps each remote reward and cooldown to its limits from CALVILIO_Constants. The min test
	/// runs first, so a value below min becomes min and the max test is skipped for it.
	/// </summary>
	void FirebaseValueChecking()
	{
		// Example: with limits of 5 and 50, a remote 0 becomes 5 and a remote 80 becomes 50. A
		// value of 20 is left unchanged.
		if (whatsAppcoins < CALVILIO_Constants.FireBase_shop_whatsapp_coins_min)
			whatsAppcoins = CALVILIO_Constants.FireBase_shop_whatsapp_coins_min ;
		else if (whatsAppcoins > CALVILIO_Constants.FireBase_shop_whatsapp_coins_max)
			whatsAppcoins = CALVILIO_Constants.FireBase_shop_whatsapp_coins_max ;
		
		if (twittercoins < CALVILIO_Constants.FireBase_shop_twitter_coins_min)
			twittercoins = CALVILIO_Constants.FireBase_shop_twitter_coins_min ;
		else if (twittercoins > CALVILIO_Constants.FireBase_shop_twitter_coins_max)
			twittercoins = CALVILIO_Constants.FireBase_shop_twitter_coins_max ;
		
		if (smscoins < CALVILIO_Constants.FireBase_shop_msg_coins_min)
			smscoins = CALVILIO_Constants.FireBase_shop_msg_coins_min ;
		else if (smscoins > CALVILIO_Constants.FireBase_shop_msg_coins_max)
			smscoins = CALVILIO_Constants.FireBase_shop_msg_coins_max ;
		
		if (mailcoins < CALVILIO_Constants.FireBase_shop_mail_coins_min)
			mailcoins = CALVILIO_Constants.FireBase_shop_mail_coins_min ;
		else if (mailcoins > CALVILIO_Constants.FireBase_shop_mail_coins_max)
			mailcoins = CALVILIO_Constants.FireBase_shop_mail_coins_max ;
		

		// Interval limits are compared against the value already multiplied by 60, so they must
		// use those scaled units. For example, a remote 0.5 truncates to 0 and is then raised to
		// the minimum.
		if (whatsAppInterval < CALVILIO_Constants.FireBase_shop_whatsapp_interval_min)
			whatsAppInterval = CALVILIO_Constants.FireBase_shop_whatsapp_interval_min ;
		else if (whatsAppInterval > CALVILIO_Constants.FireBase_shop_whatsapp_interval_max)
			whatsAppInterval = CALVILIO_Constants.FireBase_shop_whatsapp_interval_max ;
		
		if (twitterInterval < CALVILIO_Constants.FireBase_shop_twitter_interval_min)
			twitterInterval = CALVILIO_Constants.FireBase_shop_twitter_interval_min ;
		else if (twitterInterval > CALVILIO_Constants.FireBase_shop_twitter_interval_max)
			twitterInterval = CALVILIO_Constants.FireBase_shop_twitter_interval_max ;
		
		if (smsInterval < CALVILIO_Constants.FireBase_shop_msg_interval_min)
			smsInterval = CALVILIO_Constants.FireBase_shop_msg_interval_min ;
		else if (smsInterval > CALVILIO_Constants.FireBase_shop_msg_interval_max)
			smsInterval = CALVILIO_Constants.FireBase_shop_msg_interval_max ;
		
		if (mailInterval < CALVILIO_Constants.FireBase_shop_mail_interval_min)
			mailInterval = CALVILIO_Constants.FireBase_shop_mail_interval_min ;
		else if (mailInterval > CALVILIO_Constants.FireBase_shop_mail_interval_max)
			mailInterval = CALVILIO_Constants.FireBase_shop_mail_interval_max ;
		
	}
}
