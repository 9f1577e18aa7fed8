/*
 * Runs a settings panel. Awake finds the UI parts by fixed child paths, stores them in static
 * fields, hides the language tab and its loading overlay, then deactivates the panel. OnEnable,
 * and then every Update, fills labels from CALVILIO_Constants and picks toggle sprites from the
 * 0/1 flags on CALVILIO_GameView.pHero, so translated text shows up while the panel is open. The
 * toggle buttons flip a flag, store it through CALVILIO_Preference and save. A language change
 * runs from HS_Language through OnLanguageSelected to OnLanguageOkay, which starts a coroutine
 * that reloads translations and then fires loadingCompleted.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System.Collections;

public class SettingsScreenManager : MonoBehaviour
{
    /// <summary>
    /// These are static and shared by every instance, so each Awake overwrites them with references
    /// from its own hierarchy.
    /// </summary>
    static Text musicTxt, soundTxt, notificationTxt, editnameText, connectTxt, languagesTxt,
                restorePurchaseTxt, settingsTxt, languageTxt, okTxt;
    static Image musicImg, soundImg, notificationImg;
    public Sprite ToggleOnIMG, ToggleOffIMG, LanguageToggleOn, LanguageToggleOff;
    static GameObject heartImgOBJ, restorePurchaseObj;
    static CALVILIO_GameView 	gameViewObj;
    static GameObject LanguageTab;

    /// <summary>
    /// Awake fills both this field and currAnim from the same MasterObj Animation. Update checks
    /// this one with isPlaying, and HS_CloseSettings plays the other.
    /// </summary>
    static Animation SettingAnim;

    Animation currAnim;
    private Toggle[] langToggles;
    private ToggleGroup langToggleGroup;
    /// <summary>
    /// Awake binds this to OnLanguageLoadSuccess, and OnLanguageOkay passes it to the loading
    /// coroutine as the completion callback.
    /// </summary>
    public System.Action loadingCompleted;

    public static GameObject loadingBG;

    void Awake()
    {
        // Every lookup here follows a fixed child path. If a child is renamed or missing, Find
        // returns null and the chained .gameObject or GetComponent call throws.
        GameObject settingsScreenObj = transform.Find ("MasterObj").gameObject;
		SettingAnim = settingsScreenObj.GetComponent<Animation> ();
        GameObject mainObj = settingsScreenObj.transform.Find ("BG").transform.Find ("LayoutGroup").gameObject;
        // This needs an active object tagged Player that carries CALVILIO_GameView. HS_FB and the
        // Escape path call into it.
        gameViewObj = GameObject.FindGameObjectWithTag("Player").GetComponent<CALVILIO_GameView>();

        musicTxt                = mainObj.transform.Find("Music").transform.Find("Text").GetComponent<Text>();
        soundTxt                = mainObj.transform.Find("Sound").transform.Find("Text").GetComponent<Text>();
        notificationTxt         = mainObj.transform.Find("Notification").transform.Find("Text").GetComponent<Text>();
        editnameText            = mainObj.transform.Find("Edit Name").transform.Find("Text").GetComponent<Text>();
        connectTxt              = mainObj.transform.Find("FB").transform.Find("Text").GetComponent<Text>();
        languagesTxt            = mainObj.transform.Find("Languages").transform.Find("Text").GetComponent<Text>();
        settingsTxt             = settingsScreenObj.transform.Find("BG").transform.Find("Settings").GetComponent<Text>();

        musicImg                = mainObj.transform.Find("Music").transform.Find("Toggle").GetComponentInChildren<Image>();
        soundImg                = mainObj.transform.Find("Sound").transform.Find("Toggle").GetComponentInChildren<Image>();
        notificationImg         = mainObj.transform.Find("Notification").transform.Find("Toggle").GetComponentInChildren<Image>();

        heartImgOBJ             = mainObj.transform.Find("FB").transform.Find("HeartIMG").gameObject;

        restorePurchaseObj      = mainObj.transform.Find("RestorePurchase").gameObject;

        // restorePurchaseTxt is only assigned when restore is enabled. OnEnable and Update only
        // touch it behind the same flag.
        if(CALVILIO_GameView.bRestoreEnabled){
            restorePurchaseObj.SetActive(true);
            restorePurchaseTxt      = restorePurchaseObj.transform.Find("Text").GetComponent<Text>();
        }else{
            restorePurchaseObj.SetActive(false);
        }

        LanguageTab = transform.Find("LanguageTab").gameObject;
        LanguageTab.SetActive(false);

        currAnim = settingsScreenObj.GetComponent<Animation>();

        // OnEnable treats a toggle's position in this array as the language index it stands for.
        langToggles = LanguageTab.transform.Find("BG").transform.Find("LayoutGroup").GetComponentsInChildren<Toggle>();
        langToggleGroup = LanguageTab.transform.Find("BG").transform.Find("LayoutGroup").GetComponent<ToggleGroup>();

        languageTxt             = LanguageTab.transform.Find("BG").transform.Find("Heading").GetComponent<Text>();

        okTxt                   = LanguageTab.transform.Find("OkButton").GetComponentInChildren<Text>();
        loadingBG               = LanguageTab.transform.Find("LoadingBG").gameObject;
        loadingBG.SetActive(false);
        // A bound delegate is kept here so the coroutine can report completion without knowing
        // about this class.
        loadingCompleted = new System.Action(OnLanguageLoadSuccess);

        // The panel starts hidden. The references found above stay cached for later OnEnable and
        // Update calls.
        gameObject.SetActive(false);
    }

    void OnEnable()
    {
        musicTxt.text           = CALVILIO_Constants.Music;
        soundTxt.text           = CALVILIO_Constants.Sound;
        notificationTxt.text    = CALVILIO_Constants.Notification;
        editnameText.text       = CALVILIO_Constants.EditName;
        settingsTxt.text        = CALVILIO_Constants.Settings;

        // A toggle is on only when its position equals selectedLanguage. For example, with
        // selectedLanguage = 2 the third toggle turns on and all others turn off.
        int i = 0;
        foreach (Toggle toggle in langToggles)
        {
            if(i == CALVILIO_GameView.selectedLanguage){
                toggle.isOn = true;
            }else{
                toggle.isOn = false;
            }
            i++;
        }

        languageTxt.text    = CALVILIO_Constants.Languages;
        okTxt.text          = CALVILIO_Constants.OK;

        //For Fb
        if (!CALVILIO_GameView.pFacebook.isFBLoginSucess())
            connectTxt.text = CALVILIO_Constants.FbConnect;
        else
            connectTxt.text = CALVILIO_Constants.FbLogOut;

        heartImgOBJ.SetActive(false);

        languagesTxt.text = CALVILIO_Constants.Languages;

        // A flag value of 0 means enabled. nMusic == 0 shows ToggleOnIMG, and any other value
        // shows ToggleOffIMG. Sound and notifications below follow the same rule.
        if (CALVILIO_GameView.pHero.nMusic == 0)
            musicImg.sprite = ToggleOnIMG;
        else
            musicImg.sprite = ToggleOffIMG;

        if (CALVILIO_GameView.pHero.nSound == 0)
            soundImg.sprite = ToggleOnIMG;
        else
            soundImg.sprite = ToggleOffIMG;

        if (CALVILIO_GameView.pHero.nGameNotification == 0)
            notificationImg.sprite = ToggleOnIMG;
        else
            notificationImg.sprite = ToggleOffIMG;
        
        if(CALVILIO_GameView.bRestoreEnabled){
            restorePurchaseObj.SetActive(true);
            restorePurchaseTxt.text = CALVILIO_Constants.RestorePurchase;
        }
    }

    void OnDisable()
    {

    }

    void Update()
    {
        // Escape is ignored while the nickname or achievement canvas is active. Otherwise it
        // closes the first open layer in this order: the no-internet alert, the language tab, then
        // the panel itself.
        if (Input.GetKeyUp(KeyCode.Escape) == true && CALVILIO_GameView.EditNickNameCanvas.activeInHierarchy == false && CALVILIO_GameView.AchievementAlertCanvas.activeInHierarchy == false)
        {
            if (CALVILIO_GameView.NoInternetConnectionAlert.activeInHierarchy == true)
                gameViewObj.HS_CloseNoInternetAlert();
            else if (CALVILIO_GameView.EditNickNameCanvas.activeInHierarchy == true)
                CALVILIO_GameView.EditNickNameCanvas.SetActive(false);
            else if (LanguageTab.activeInHierarchy == true)
            {
                // Leaving without OK drops the unapplied choice.
                CALVILIO_GameView.selectedLanguage = CALVILIO_GameView.previousLanguageIdx;
                // Language selections that were not confirmed with OK are dropped here.
                // previousLanguageIdx is the value HS_Language saved when the tab opened.
                LanguageTab.SetActive(false);
            }
            else if (!SettingAnim.isPlaying)
                HS_CloseSettings(false);
        }

        // Labels and sprites are reassigned every frame. This makes new strings from the language
        // coroutine, and Facebook state changes from login or logout callbacks, appear without
        // reopening the panel.
        musicTxt.text           = CALVILIO_Constants.Music;
        soundTxt.text           = CALVILIO_Constants.Sound;
        notificationTxt.text    = CALVILIO_Constants.Notification;
        editnameText.text       = CALVILIO_Constants.EditName;
        settingsTxt.text        = CALVILIO_Constants.Settings;
        languageTxt.text        = CALVILIO_Constants.Languages;

        //For FB Connect
        if (!CALVILIO_GameView.pFacebook.isFBLoginSucess())
            connectTxt.text = CALVILIO_Constants.FbConnect;
        else
            connectTxt.text = CALVILIO_Constants.FbLogOut;

        heartImgOBJ.SetActive(false);

        languagesTxt.text   = CALVILIO_Constants.Languages;
        okTxt.text          = CALVILIO_Constants.OK;

        if (CALVILIO_GameView.pHero.nMusic == 0)
            musicImg.sprite = ToggleOnIMG;
        else
            musicImg.sprite = ToggleOffIMG;

        if (CALVILIO_GameView.pHero.nSound == 0)
            soundImg.sprite = ToggleOnIMG;
        else
            soundImg.sprite = ToggleOffIMG;

        if (CALVILIO_GameView.pHero.nGameNotification == 0)
            notificationImg.sprite = ToggleOnIMG;
        else
            notificationImg.sprite = ToggleOffIMG;
        
        if(CALVILIO_GameView.bRestoreEnabled){
            restorePurchaseTxt.text = CALVILIO_Constants.RestorePurchase;
        }
    }

    public void HS_MusicBtn()
    {
        CALVILIO_GameView.pHero.playSound(CALVILIO_Sound_Enums.ID_TapButton_1, 1.0f, false);
        // Music is on when the flag is 0. Turning it off sets 1, stores it, and makes pHero call
        // StopMusicWithFade every 0.1 seconds starting now.
        if (CALVILIO_GameView.pHero.nMusic == 0)
        {
            CALVILIO_GameView.pHero.nMusic = 1;
            CALVILIO_Preference.getInstance()._Set<int>(CALVILIO_Constants.playerPref_Music, 1);
            CALVILIO_GameView.pHero.InvokeRepeating("StopMusicWithFade", 0.0f, 0.1f);
        }
        else
        {
            // Turning music back on first picks a track with MusicAudioSelector, then starts the
            // repeating fade-and-switch on pHero.
            CALVILIO_GameView.pHero.nMusic = 0;
            CALVILIO_Preference.getInstance()._Set<int>(CALVILIO_Constants.playerPref_Music, 0);
            
            CALVILIO_GameView.pHero.MusicAudioSelector();
            CALVILIO_GameView.pHero.InvokeRepeating("StopMusicWithFadeAndPlayAnother", 0.0f, 0.1f);
        }
        
        // _Set only stages the value. _SaveAll writes the staged values out.
        CALVILIO_Preference.getInstance()._SaveAll();
        CALVILIO_GameView.pHero.post_Analytics_Screen_Button_Datas("Settings", "Music", true);
    }

    public void HS_SoundBtn()
    {
        CALVILIO_GameView.pHero.playSound(CALVILIO_Sound_Enums.ID_TapButton_1, 1.0f, false);
        // This uses the same 0 = on convention as music. The tap sound above plays before the flag
        // changes.
        if (CALVILIO_GameView.pHero.nSound == 0)
        {
            CALVILIO_GameView.pHero.nSound = 1;
            CALVILIO_Preference.getInstance()._Set<int>(CALVILIO_Constants.playerPref_Sound, 1);
        }
        else
        {
            CALVILIO_GameView.pHero.nSound = 0;
            CALVILIO_Preference.getInstance()._Set<int>(CALVILIO_Constants.playerPref_Sound, 0);
		}

        CALVILIO_Preference.getInstance()._SaveAll();
        CALVILIO_GameView.pHero.post_Analytics_Screen_Button_Datas("Settings", "Sound", true);
    }

    public void HS_NotificationBtn()
    {
        CALVILIO_GameView.pHero.playSound(CALVILIO_Sound_Enums.ID_TapButton_1, 1.0f, false);
        if (CALVILIO_GameView.pHero.nGameNotification == 0)
        {
            // Turning notifications off also cancels every scheduled local notification.
            CALVILIO_GameView.pHero.nGameNotification = 1;
            CALVILIO_Preference.getInstance()._Set<int>(CALVILIO_Constants.playerPref_Notification, 1);
            CALVILIO_AndroidLocalNotificationManager.getInstance().cancelAllNotification();
        }
        else
        {
            CALVILIO_GameView.pHero.nGameNotification = 0;
            CALVILIO_Preference.getInstance()._Set<int>(CALVILIO_Constants.playerPref_Notification, 0);
            //Send Notification
            CALVILIO_AndroidLocalNotificationManager.getInstance().setGameNotification(3, 7, 14); //2 weeks
        }

        CALVILIO_Preference.getInstance()._SaveAll();
    }

    public void HS_FB()
    {
        CALVILIO_GameView.pHero.playSound(CALVILIO_Sound_Enums.ID_TapButton_1, 1.0f, false);

        // When online, the button logs in if there is no session and logs out if there is one.
        // When offline, logout still runs, and a login attempt shows the no-internet alert.
        if (CALVILIO_GameView.pHero.isConnectedInternet())
        {
            if (CALVILIO_GameView.pFacebook.isFBLoginSucess() == false)
            {
                // Both flags are set before FBLogin starts, so they are already in place when
                // FBLoginCompleted or FBLoginFailed runs.
                CALVILIO_GameView.bProcessDeleteAppReqCall = true;

                CALVILIO_GameView.pHero.bCanShowAdOnForeGround = false;

                CALVILIO_GameView.pFacebook.FBLogin(gameViewObj.FBLoginCompleted, gameViewObj.FBLoginFailed);
            }
            else
            {
                CALVILIO_GameView.pFacebook.FBLogout(gameViewObj.FBLogoutCompleted);
            }
        }
        else
        {
            if (CALVILIO_GameView.pFacebook.isFBLoginSucess())
            {
                CALVILIO_GameView.pFacebook.FBLogout(gameViewObj.FBLogoutCompleted);
            }
            else
                CALVILIO_GameView.HS_ShowNoInternetAlert();
        }
    }

    public void HS_Language()
    {
        CALVILIO_GameView.pHero.playSound(CALVILIO_Sound_Enums.ID_TapButton_1, 1.0f, false);
        // This snapshot lets Escape put back the old language. OnLanguageOkay also uses it to skip
        // the reload when nothing changed.
        CALVILIO_GameView.previousLanguageIdx = CALVILIO_GameView.selectedLanguage;
        OnLanguageTabOpen();
    }

    public void OnLanguageTabOpen()
    {
        
		Text[] texts = LanguageTab.transform.Find("BG").transform.Find("LayoutGroup").GetComponentsInChildren<Text>();

        foreach(Text text in texts)
		{
            // A label turns white when its parent object's name matches the selected index as
            // decimal text. For example, selectedLanguage 3 highlights labels under an object
            // named "3". All other labels turn yellow.
            if(string.Equals(text.transform.parent.name,CALVILIO_GameView.selectedLanguage.ToString()))
            {
                text.color = Color.white;
            }
			else{
                text.color = Color.yellow;
            }
        }

        LanguageTab.SetActive(true);
    }

    public void OnLanguageSelected()
    {
        CALVILIO_GameView.pHero.playSound(CALVILIO_Sound_Enums.ID_TapButton_1, 1.0f, false);
        // The clicked object comes from the EventSystem, so this has to be invoked from a UI
        // click. The object's name must parse as an integer. A name such as "Lang" fails TryParse,
        // and the method returns with nothing changed.
        GameObject selectedObj = EventSystem.current.currentSelectedGameObject;
        int idx = 0;
        bool parsed = int.TryParse(selectedObj.name,out idx);

        if(parsed == false)
        {
            return;
        }

        // Only the in-memory selection changes here. Nothing is stored until OnLanguageOkay.
        CALVILIO_GameView.selectedLanguage = idx;

        Text[] texts = LanguageTab.transform.Find("BG").transform.Find("LayoutGroup").GetComponentsInChildren<Text>();

        foreach(Text text in texts)
		{
            if(string.Equals(text.transform.parent.name, selectedObj.name))
            {
                text.color = Color.white;
            }
			else{
                text.color = Color.yellow;
            }
        }
    }

    public void OnLanguageOkay()
    {
        CALVILIO_GameView.pHero.playSound(CALVILIO_Sound_Enums.ID_TapButton_1, 1.0f, false);

        // The index is stored as a string, for example selectedLanguage 4 is stored as "4".
        CALVILIO_Preference.getInstance()._Set<string>(CALVILIO_Constants.playerPref_Language_Idx, CALVILIO_GameView.selectedLanguage.ToString());

        CALVILIO_GameView.fLanguageWindowLoadCircleAngle = 0;
        CALVILIO_GameView.ChangedLanguageIdx = CALVILIO_GameView.selectedLanguage;

        // Confirming the same language closes the tab at once, with no overlay and no reload.
        if(CALVILIO_GameView.previousLanguageIdx == CALVILIO_GameView.ChangedLanguageIdx)
        {
            LanguageTab.SetActive(false);
            CALVILIO_GameView.bShowLanguageWindow = false;

            return;
        }

        // When the language differs, the overlay is shown and the loading flag is raised before
        // the coroutine starts.
        loadingBG.SetActive(true);
        CALVILIO_GameView.bCanLanguageWindowLoadingDraw = true;
        StartCoroutine(LoadLangugaeDatas(loadingCompleted));
    }

    IEnumerator LoadLangugaeDatas(Action onLoaded)
    {
        // Waiting one frame lets the overlay that was just activated be drawn before the reload
        // work runs on the main thread.
        yield return 0;
        CALVILIO_GameView.pHero.MultiLanguageDataSel();
        CALVILIO_GameView.pHero.PurchaseItemsDataSelectionFromFile();

        // If there is no translator, these constants keep their previous values, and the tab still
        // closes after the delay.
        if(CALVILIO_Hero.pCalvilioTranslator!=null){
            CALVILIO_Constants.SuperAgile    = CALVILIO_Hero.pCalvilioTranslator.getString("SuperAgile");
            CALVILIO_Constants.MoreStamina   = CALVILIO_Hero.pCalvilioTranslator.getString("MoreStamina");
            CALVILIO_Constants.Champion      = CALVILIO_Hero.pCalvilioTranslator.getString("Champion");
            CALVILIO_Constants.SpecialOne    = CALVILIO_Hero.pCalvilioTranslator.getString("SpecialOne");
            CALVILIO_Constants.Mercurial     = CALVILIO_Hero.pCalvilioTranslator.getString("Mercurial");
            CALVILIO_Constants.Gifted        = CALVILIO_Hero.pCalvilioTranslator.getString("Gifted");
            CALVILIO_Constants.ThiefBuster   = CALVILIO_Hero.pCalvilioTranslator.getString("ThiefBuster");
            CALVILIO_Constants.Classic       = CALVILIO_Hero.pCalvilioTranslator.getString("Classic");
            CALVILIO_Constants.Athletic      = CALVILIO_Hero.pCalvilioTranslator.getString("Athletic");
            CALVILIO_Constants.RoboChaser    = CALVILIO_Hero.pCalvilioTranslator.getString("RoboChaser");

            // Entries are read by position, so this order decides which name each index gets, not
            // the assignment order above. For example, index 4 gets Mercurial and index 11 gets
            // Champion. Slots 0 to 2 are empty strings.
            CALVILIO_GameView.Character_DisplayString = new string[] 
            {
                string.Empty, string.Empty, string.Empty, 
                CALVILIO_Constants.SuperAgile, 
                CALVILIO_Constants.Mercurial, 
                CALVILIO_Constants.MoreStamina, 
                CALVILIO_Constants.Gifted,
                CALVILIO_Constants.ThiefBuster,
                CALVILIO_Constants.Classic, 
                CALVILIO_Constants.Athletic,
                CALVILIO_Constants.RoboChaser,
                CALVILIO_Constants.Champion, 
                CALVILIO_Constants.SpecialOne
            };
        }

        // The overlay stays up for a fixed 1.5 seconds after the reload, however long the reload
        // itself took.
        yield return new WaitForSeconds(1.5f);
        onLoaded();
    }

    /// <summary>
    /// This hides the overlay and the tab together. The new selection stays in effect.
    /// </summary>
    public void OnLanguageLoadSuccess()
    {
        loadingBG.SetActive(false);
        LanguageTab.SetActive(false);
    }

    /// <summary>
    /// This handler only plays the tap sound.
    /// </summary>
    public void HS_RestorePurchase(){
        CALVILIO_GameView.pHero.playSound(CALVILIO_Sound_Enums.ID_TapButton_1, 1.0f, false);
    }


    public void HS_EditNickName()
    {
        CALVILIO_GameView.pHero.playSound(CALVILIO_Sound_Enums.ID_TapButton_1, 1.0f, false);
        // Opening this canvas also stops Update from reacting to Escape until the canvas is
        // closed.
        CALVILIO_GameView.EditNickNameCanvas.SetActive(true);
    }

    /// <summary>
    /// Runs through Invoke after the close animation starts. It deactivates the panel and restores
    /// the home screen buttons only when the home canvas is showing.
    /// </summary>
    void closeAlertAfterTime()
    {
        gameObject.SetActive(false);
        if (CALVILIO_GameView.HomeScreenCanvas.activeInHierarchy)
        {
            HomeScreenManager.Hide8Buttons(false);
        }
    }

    /// <summary>
    /// The Escape path passes false, so closing with the back key plays no tap sound.
    /// </summary>
    public void HS_CloseSettings(bool sound = true)
    {
        if(sound)
            CALVILIO_GameView.pHero.playSound(CALVILIO_Sound_Enums.ID_TapButton_1, 1.0f, false);

        currAnim.Play("AlertDisappearToLeft");
        // The panel deactivates 1.1 seconds after this call. The delay is fixed and does not read
        // the clip's length.
        Invoke("closeAlertAfterTime", 1.1f);
    }
}
