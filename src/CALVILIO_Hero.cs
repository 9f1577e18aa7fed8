/*
 * Holds the player's saved progress and the services around it in one component. Awake loads every
 * balance, flag and tally from the preference store, builds the shop lists, the current mission
 * and today's daily challenges, loads sprites and sounds, and starts the menu music. Runs and
 * purchases then change these values in memory and write them back through setPref, and most paths
 * end with _SaveAll to flush them. Many fields here and in CALVILIO_Constants and
 * CALVILIO_GameView are static or public, so the result screens and shop read the state directly.
 * Music fades are driven by InvokeRepeating calls that name the fade methods as strings.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Firebase.Analytics;
using UnityEngine;

/// <summary>
/// The player's game state on the "Player" object: balances, flags and counters (loaded from the
/// preferences at Awake and saved when they change), the shop lists, the current run and mission,
/// the daily challenges, the robbers' tallies, sounds and music, purchases and analytics.
/// </summary>
public class CALVILIO_Hero : MonoBehaviour
{
    /// <summary>
    /// Static flags shared with other screens. bRobbingSceneFinished is set by
    /// Chase_RobbScene_DataSel.
    /// </summary>
    public static bool bPauseButton, bStrtButton, bMissionIntro, bRobbingSceneFinished;
    /// <summary>
    /// Created in MultiLanguageDataSel for the selected language and read through this static
    /// field.
    /// </summary>
    public static CALVILIO_Translator pCalvilioTranslator;

    public bool bCanShowAdOnForeGround = true, bRemoveAds, bRestart, bLevelUpButtonPressed, bMissionManualEnding, bTestingTeamPurpose;
    public bool b10thEnemyCaught;
    /// <summary>
    /// nDealComboOffer_1 and _2 load with a default of 1 and drop to 0 for good once the matching
    /// combo deal is bought.
    /// </summary>
    public int nDealComboOffer_1, nDealComboOffer_2, nGameMode = (int)GameType.GAME_MISSION, nMissionID, nLastLoadedLevel;
    public int nTutorialLevelCount = 4;
    public int nChaseTotAttemps, nScore_Current, nTotScore_Mission, nStar_Current, nHigh_Score_Chase, nTutorial;
    public int nChaseUnlockAlert, nDailyChalleng_HandAnim, nCoinWatchVideoHandAnim, nMusic, nSound, nGameNotification;
    public int nHeroIndex, nAIPlayerIndex;
    public float dMissionStrtTime, dChaseModeStrtTime;

    public Sprite Coin_Img, Key_Img, Life_Img, LuckyWheel_Img, LearnToChase_Img;
    public Sprite[] enemyFaceSprite, CanvasBringBack;
    public AudioSource _AudioSource2;
    public AudioClip[] _AudioClips;
    public GameObject player;

    public List<CALVILIO_PurchaseItemsData> pPurchaseItemsData_Store, pPurchaseItemsData_Deals, pPurchaseItemsData_Boost, pPurchaseItemsData_Free;
    public CALVILIO_IAPManagerAssist pCALVILIO_IAPManagerAssist;
    public CalviLio_LifeCalc pCalviLio_LifeCalc;
    public CALVILIO_Player PlayerObj;
    public CALVILIO_MissionData pMissionData;
    public List<CALVILIO_DailyChallenge> pCALVILIO_DailyChallenge;
    public CALVILIO_CaughtDet[] pCALVILIO_CaughtDet;
    public List<GameObject> pBezierAnimation_Group = new List<GameObject>();

    /* Flags that other parts of the game set: each change is saved at once. */
    public int nChaseNewBadge { get { return m_nChaseNewBadge; } set { m_nChaseNewBadge = value; setPref(kChaseNewBadge, value); } }
    public int nMissionNewBadge { get { return m_nMissionNewBadge; } set { m_nMissionNewBadge = value; setPref(kMissionNewBadge, value); } }
    public int nLuckyWheelHandAnim { get { return m_nLuckyWheelHandAnim; } set { m_nLuckyWheelHandAnim = value; setPref(kLuckyWheelHandAnim, value); } }
    public int nLuckyWheel_SpinCount { get { return m_nLuckyWheel_SpinCount; } set { m_nLuckyWheel_SpinCount = value; setPref(kLuckyWheelSpins, value); } }
    /* A robber runs ahead of the hero in the chase and in the catch-the-robber missions (type 2). */
    public bool isAIplayerAvailable { get { return nGameMode == (int)GameType.GAME_CHASE || (pMissionData != null && pMissionData.nMissionType == 2); } }

    /// <summary>
    /// Preference keys. kDealComboOffer, kCaughtAttempts, kCaughtCount and kLevelScore are
    /// prefixes: a deal, robber or level index is appended, so robber 3's catches are stored under
    /// "CaughtCount_3".
    /// </summary>
    const string kChaseNewBadge = "ChaseNewBadge", kMissionNewBadge = "MissionNewBadge", kLuckyWheelHandAnim = "LuckyWheelHandAnim",
        kLuckyWheelSpins = "LuckyWheelSpinCount", kTutorial = "TutorialDone", kChaseAttempts = "ChaseTotAttempts",
        kHighScoreChase = "HighScoreChase", kRemoveAds = "RemoveAds", kDealComboOffer = "DealComboOffer_", kCaughtAttempts = "CaughtAttempts_",
        kCaughtCount = "CaughtCount_", kAIPlayerIndex = "AIPlayerIndex", k10thEnemyCaught = "TenthEnemyCaught",
        kTotScoreMission = "TotScoreMission", kLevelScore = "LevelScore_", kDailyChallengeDay = "DailyChallengeDay",
        kDailyChallengeState = "DailyChallengeState";
    /// <summary>
    /// NUM_ROBBERS, NUM_SOUNDS, NUM_MUSIC and NUM_BRINGBACK set how many numbered resources Awake
    /// loads and how large the robber tally array is. Sound and music ids must stay below these
    /// counts.
    /// </summary>
    const int NUM_ROBBERS = 10, NUM_SOUNDS = 17, NUM_MUSIC = 3, NUM_BRINGBACK = 3, MAX_LIVES = 5, SECS_PER_DAY = 86400;
    const float MUSIC_FADE_STEP = 0.1f;

    int m_nChaseNewBadge, m_nMissionNewBadge, m_nLuckyWheelHandAnim, m_nLuckyWheel_SpinCount;
    /// <summary>
    /// -1 marks that no daily set is loaded yet, so the first time check loads one.
    /// </summary>
    int nDailyChallengeDay = -1, nMusicTrack;
    float fPlayerAlpha = 1f;
    AudioSource pSoundSource, pMusicSource;
    AudioClip[] pMusicClips;
    CALVILIO_Preference pPref;

    /// <summary>
    /// The order matters: pPref is needed by every load, and the upgrade states must be read before
    /// the shop file is parsed, because that step copies them into the boost rows.
    /// </summary>
    void Awake()
    {
        pPref = CALVILIO_Preference.getInstance();
        MultiLanguageDataSel();
        for (int i = 0; i < CALVILIO_Constants.playerPref_Upgrade_CurStateKey.Length; i++)
        {
            CALVILIO_Constants.nUpgrade_CurState[i] = pPref._Get<int>(CALVILIO_Constants.playerPref_Upgrade_CurStateKey[i], 0);
        }
        PurchaseItemsDataSelectionFromFile();

        CALVILIO_Constants.nTotNoOfCoins = pPref._Get<int>(CALVILIO_Constants.playerPref_TotCoins, 0);
        CALVILIO_Constants.nTotKeysCount = pPref._Get<int>(CALVILIO_Constants.playerPref_TotKeyCount, 0);
        nChaseUnlockAlert = pPref._Get<int>(CALVILIO_Constants.playerPref_ChaseUnlockAlert, 0);
        nDailyChalleng_HandAnim = pPref._Get<int>(CALVILIO_Constants.playerPref_DailyChallenge_HandAnim, 0);
        nCoinWatchVideoHandAnim = pPref._Get<int>(CALVILIO_Constants.playerPref_CoinWatchvideo_HandAnim, 0);
        nMusic = pPref._Get<int>(CALVILIO_Constants.playerPref_Music, 0);
        nSound = pPref._Get<int>(CALVILIO_Constants.playerPref_Sound, 0);
        nGameNotification = pPref._Get<int>(CALVILIO_Constants.playerPref_Notification, 0);
        nHeroIndex = pPref._Get<int>(CALVILIO_Constants.playerPref_hero_menu, 0);
        // The backing fields are assigned directly so that loading does not write each value
        // straight back through the property setters.
        m_nChaseNewBadge = pPref._Get<int>(kChaseNewBadge, 0);
        m_nMissionNewBadge = pPref._Get<int>(kMissionNewBadge, 0);
        m_nLuckyWheelHandAnim = pPref._Get<int>(kLuckyWheelHandAnim, 0);
        m_nLuckyWheel_SpinCount = pPref._Get<int>(kLuckyWheelSpins, 0);
        nTutorial = pPref._Get<int>(kTutorial, 0);
        nChaseTotAttemps = pPref._Get<int>(kChaseAttempts, 0);
        nHigh_Score_Chase = pPref._Get<int>(kHighScoreChase, 0);
        nTotScore_Mission = pPref._Get<int>(kTotScoreMission, 0);
        bRemoveAds = pPref._Get<int>(kRemoveAds, 0) == 1;
        // Combo offers default to 1 (still on offer) when nothing is saved.
        nDealComboOffer_1 = pPref._Get<int>(kDealComboOffer + 1, 1);
        nDealComboOffer_2 = pPref._Get<int>(kDealComboOffer + 2, 1);
        // One tally per robber, indexed by nAIPlayerIndex, with its saved attempts and catches.
        pCALVILIO_CaughtDet = new CALVILIO_CaughtDet[NUM_ROBBERS];
        for (int i = 0; i < NUM_ROBBERS; i++)
        {
            pCALVILIO_CaughtDet[i] = new CALVILIO_CaughtDet();
            pCALVILIO_CaughtDet[i].nAttempts = pPref._Get<int>(kCaughtAttempts + i, 0);
            pCALVILIO_CaughtDet[i].nCaughtCount = pPref._Get<int>(kCaughtCount + i, 0);
        }

        pCalviLio_LifeCalc = new CalviLio_LifeCalc(MAX_LIVES);
        PlayerObj = new CALVILIO_Player();
        // Mission 0 is loaded as the starting mission until a level is chosen.
        setMissionData(0);
        // Called only for its side effect: it loads today's daily challenges. The returned text is
        // discarded.
        getRemainingTimeFor_DailyChallenge();

        pCALVILIO_IAPManagerAssist = new CALVILIO_IAPManagerAssist();
        // Only store and deal rows are registered with the purchase manager. Boost and free rows
        // are not, so OnPurchaseResult can only find items from those two lists.
        pCALVILIO_IAPManagerAssist.InitializePurchasing(pPurchaseItemsData_Store.Concat(pPurchaseItemsData_Deals).Select(p => p.ProductID_GooglePlayStore));

        Coin_Img = Resources.Load<Sprite>("Sprites/Coin");
        Key_Img = Resources.Load<Sprite>("Sprites/Key");
        Life_Img = Resources.Load<Sprite>("Sprites/Life");
        LuckyWheel_Img = Resources.Load<Sprite>("Sprites/LuckyWheel");
        LearnToChase_Img = Resources.Load<Sprite>("Sprites/LearnToChase");
        enemyFaceSprite = Enumerable.Range(0, NUM_ROBBERS).Select(i => Resources.Load<Sprite>("Sprites/Robber_" + i)).ToArray();
        CanvasBringBack = Enumerable.Range(0, NUM_BRINGBACK).Select(i => Resources.Load<Sprite>("Sprites/BringBack_" + i)).ToArray();
        _AudioClips = Enumerable.Range(0, NUM_SOUNDS).Select(i => Resources.Load<AudioClip>("Sounds/Sound_" + i)).ToArray();
        pMusicClips = Enumerable.Range(0, NUM_MUSIC).Select(i => Resources.Load<AudioClip>("Music/Music_" + i)).ToArray();
        // Three sources on this object: one-shot and looping effects, the music with its fades,
        // and a third one exposed for other scripts.
        pSoundSource = gameObject.AddComponent<AudioSource>();
        pMusicSource = gameObject.AddComponent<AudioSource>();
        _AudioSource2 = gameObject.AddComponent<AudioSource>();

        player = new GameObject("HeroModel");
        player.transform.SetParent(transform);
        player.AddComponent<Animator>();
        Chase_RobbScene_DataSel();

        // 0 means music is on. The fade-in routine starts at once and steps every MUSIC_FADE_STEP
        // seconds until the track reaches full volume.
        if (nMusic == 0)
        {
            MusicAudioSelector();
            InvokeRepeating("StopMusicWithFadeAndPlayAnother", 0f, MUSIC_FADE_STEP);
        }
    }

    void setPref(string strKey, int nValue)
    {
        // The badge and wheel property setters can run before Awake has set pPref. In that case
        // the value stays in memory only.
        if (pPref != null)
        {
            pPref._Set<int>(strKey, nValue);
        }
    }

    //================================== Language and shop data ==================================//

    public void MultiLanguageDataSel()
    {
        CALVILIO_Constants.LoadLanguage(CALVILIO_GameView.selectedLanguage);
        pCalvilioTranslator = new CALVILIO_Translator(CALVILIO_GameView.selectedLanguage);
    }

    public void PurchaseItemsDataSelectionFromFile()
    {
        // LoadFromFile returns four lists in a fixed order: store, deals, boost, free.
        List<CALVILIO_PurchaseItemsData>[] pLists = CALVILIO_PurchaseItemsData.LoadFromFile(CALVILIO_GameView.selectedLanguage);
        pPurchaseItemsData_Store = pLists[0];
        pPurchaseItemsData_Deals = pLists[1];
        pPurchaseItemsData_Boost = pLists[2];
        pPurchaseItemsData_Free = pLists[3];
        // Boost row i mirrors upgrade slot i. The loop stops at the shorter of the two, so extra
        // rows keep the state they were loaded with.
        for (int i = 0; i < pPurchaseItemsData_Boost.Count && i < CALVILIO_Constants.nUpgrade_CurState.Length; i++)
        {
            pPurchaseItemsData_Boost[i].nCurUpgradeState = CALVILIO_Constants.nUpgrade_CurState[i];
        }
    }

    /* The boost levels live in the shop rows and in CALVILIO_Constants.nUpgrade_CurState; the shop changes the rows. */
    public void update_UpgradeInfo()
    {
        // The opposite copy from the one above, from the shop rows into the shared array. It
        // writes nothing to the preferences.
        for (int i = 0; i < pPurchaseItemsData_Boost.Count && i < CALVILIO_Constants.nUpgrade_CurState.Length; i++)
        {
            CALVILIO_Constants.nUpgrade_CurState[i] = pPurchaseItemsData_Boost[i].nCurUpgradeState;
        }
    }

    //================================== Purchases ==================================//

    public void StartPurchase(string productId)
    {
        // Cleared before the store's own interface opens. The spinner is switched off again when
        // OnPurchaseResult arrives.
        bCanShowAdOnForeGround = false;
        setActivitySpinner(true);
        pCALVILIO_IAPManagerAssist.BuyProductID(productId);
    }

    /// <summary>
    /// The store's answer. A bought item is credited: in the open shop through the count-up, which
    /// pays at its end, elsewhere at once.
    /// </summary>
    public void OnPurchaseResult(string productId, bool success)
    {
        setActivitySpinner(false);
        // The product is matched by its store id in the store and deal lists. A failed purchase or
        // an unknown id changes nothing.
        CALVILIO_PurchaseItemsData pItem = pPurchaseItemsData_Store.Concat(pPurchaseItemsData_Deals).FirstOrDefault(p => p.ProductID_GooglePlayStore == productId);
        if (!success || pItem == null)
        {
            Debug.Log("[Hero] purchase not completed: " + productId);
            return;
        }
        // The two combo deals are the last two rows of the deal list. With six deals, index 4 ends
        // offer 1 and index 5 ends offer 2.
        int nDealIdx = pPurchaseItemsData_Deals.IndexOf(pItem);
        if (nDealIdx >= 0 && nDealIdx == pPurchaseItemsData_Deals.Count - 2)
        {
            nDealComboOffer_1 = 0;
            setPref(kDealComboOffer + 1, 0);
        }
        else if (nDealIdx >= 0 && nDealIdx == pPurchaseItemsData_Deals.Count - 1)
        {
            nDealComboOffer_2 = 0;
            setPref(kDealComboOffer + 2, 0);
        }
        if (pItem.bRemoveAds)
        {
            bRemoveAds = true;
            setPref(kRemoveAds, 1);
        }

        // While the shop is open, only the count-up targets change here. If a count-up is already
        // running, only its destination grows. For example, with 500 coins, buying 1000 sets
        // source 500 and destination 1500; a second purchase of 200 before it ends moves the
        // destination to 1700.
        if (CALVILIO_GameView.ShopScreenCanvas != null && CALVILIO_GameView.ShopScreenCanvas.activeInHierarchy)
        {
            if (pItem.nCoins > 0)
            {
                if (!CALVILIO_GameView.bPurchaseWindow_coinAdd)
                {
                    CALVILIO_GameView.nPurchaseWindow_Anim_Coin_Src = CALVILIO_GameView.nPurchaseWindow_Anim_Coin_Des = CALVILIO_Constants.nTotNoOfCoins;
                }
                CALVILIO_GameView.nPurchaseWindow_Anim_Coin_Des += pItem.nCoins;
                CALVILIO_GameView.bPurchaseWindow_coinAdd = true;
            }
            if (pItem.nKeys > 0)
            {
                if (!CALVILIO_GameView.bPurchaseWindow_KeyAdd)
                {
                    CALVILIO_GameView.nPurchaseWindow_Anim_Key_Src = CALVILIO_GameView.nPurchaseWindow_Anim_Key_Des = CALVILIO_Constants.nTotKeysCount;
                }
                CALVILIO_GameView.nPurchaseWindow_Anim_Key_Des += pItem.nKeys;
                CALVILIO_GameView.bPurchaseWindow_KeyAdd = true;
            }
            if (pItem.nLives > 0)
            {
                if (!CALVILIO_GameView.bPurchaseWindow_LifeAdd)
                {
                    CALVILIO_GameView.nPurchaseWindow_Anim_Life_Src = CALVILIO_GameView.nPurchaseWindow_Anim_Life_Des = pCalviLio_LifeCalc.getCurrentLifeCount();
                }
                CALVILIO_GameView.nPurchaseWindow_Anim_Life_Des += pItem.nLives;
                CALVILIO_GameView.bPurchaseWindow_LifeAdd = true;
            }
        }
        else
        {
            // Outside the shop the balances are credited at once. Lives go through
            // forceAddLifeCount.
            CALVILIO_Constants.nTotNoOfCoins += pItem.nCoins;
            CALVILIO_Constants.nTotKeysCount += pItem.nKeys;
            setPref(CALVILIO_Constants.playerPref_TotCoins, CALVILIO_Constants.nTotNoOfCoins);
            setPref(CALVILIO_Constants.playerPref_TotKeyCount, CALVILIO_Constants.nTotKeysCount);
            if (pItem.nLives > 0)
            {
                pCalviLio_LifeCalc.forceAddLifeCount(pItem.nLives);
            }
        }
        // Flushes the combo flags, the ads flag and any balances to storage.
        pPref._SaveAll();
    }

    /* The device's activity spinner while the store works; off the device it is only logged. */
    public void setActivitySpinner(bool on)
    {
        Debug.Log("[Hero] activity spinner " + (on ? "on" : "off"));
    }

    //================================== Sound and music ==================================//

    public void playSound(int id, float volume = 1f, bool isSoundLoop = false)
    {
        // 1 means sound is off; playSound and playEnvironmentSound then return without playing.
        if (nSound == 1)
        {
            return;
        }
        if (isSoundLoop)
        {
            // A looping sound replaces the clip on the shared effects source, which stops any loop
            // already playing. One-shots below layer on top without touching the clip.
            pSoundSource.clip = _AudioClips[id];
            pSoundSource.loop = true;
            pSoundSource.volume = volume;
            pSoundSource.Play();
        }
        else
        {
            pSoundSource.PlayOneShot(_AudioClips[id], volume);
        }
    }

    /* The level-complete jingle at the end of a run: it takes the music's place once. */
    public void playEnvironmentSound(int id, float volume, Vector3 pos, float f1, bool isLoop, bool b2, float f2, float f3)
    {
        if (nSound == 1)
        {
            return;
        }
        // Both fade routines are cancelled first; otherwise their next tick would change this
        // clip's volume or replace it with a music track.
        CancelInvoke("StopMusicWithFadeAndPlayAnother");
        CancelInvoke("StopMusicWithFade");
        pMusicSource.Stop();
        // The clip comes from the sound list and plays on the music source, so music cannot play
        // alongside it.
        pMusicSource.clip = _AudioClips[id];
        pMusicSource.loop = isLoop;
        pMusicSource.volume = volume;
        pMusicSource.Play();
    }

    /* Track 0 plays behind the menus, tracks 1.. during runs. */
    public void MusicAudioSelector()
    {
        int nMode = CALVILIO_GameView.nScreenMode;
        // Random.Range with ints excludes the upper bound, so a run picks track 1 or 2 when
        // NUM_MUSIC is 3. This only chooses the track; StopMusicWithFadeAndPlayAnother plays it.
        nMusicTrack = (nMode == 1 || nMode == 20 || nMode == 21) ? Random.Range(1, NUM_MUSIC) : 0;
    }

    /* Invoked every 0.1 s by name: fades the music out and stops it. */
    public void StopMusicWithFade()
    {
        // Cancels the fade-in so the two routines do not step the volume in opposite directions.
        // From full volume the fade-out takes about ten ticks, roughly one second.
        CancelInvoke("StopMusicWithFadeAndPlayAnother");
        pMusicSource.volume -= MUSIC_FADE_STEP;
        if (pMusicSource.volume <= 0f)
        {
            pMusicSource.volume = 0f;
            pMusicSource.Stop();
            CancelInvoke("StopMusicWithFade");
        }
    }

    /* Invoked every 0.1 s by name: fades out what plays, then fades the selected track in. */
    public void StopMusicWithFadeAndPlayAnother()
    {
        CancelInvoke("StopMusicWithFade");
        AudioClip pClip = pMusicClips[nMusicTrack];
        // Music switched off mid-fade stops at once and ends the routine.
        if (nMusic == 1)
        {
            pMusicSource.Stop();
            CancelInvoke("StopMusicWithFadeAndPlayAnother");
            return;
        }
        // A track that is already playing skips straight to the fade-in step. Otherwise the old
        // track is stepped down first, one tick at a time, and the new clip only starts once the
        // volume is 0 or nothing is playing.
        if (pMusicSource.clip != pClip || !pMusicSource.isPlaying)
        {
            if (pMusicSource.isPlaying && pMusicSource.volume > 0f)
            {
                pMusicSource.volume -= MUSIC_FADE_STEP;
                return;
            }
            pMusicSource.clip = pClip;
            pMusicSource.loop = true;
            pMusicSource.volume = 0f;
            pMusicSource.Play();
        }
        // Rises by one step per tick and is capped at 1. The routine cancels itself when full
        // volume is reached.
        pMusicSource.volume = Mathf.Min(1f, pMusicSource.volume + MUSIC_FADE_STEP);
        if (pMusicSource.volume >= 1f)
        {
            CancelInvoke("StopMusicWithFadeAndPlayAnother");
        }
    }

    //================================== Services ==================================//

    public bool isConnectedInternet()
    {
        // This reports only whether a network is available, not whether a server answers.
        return Application.internetReachability != NetworkReachability.NotReachable;
    }

    public void post_Analytics_Screen_Button_Datas(string screen, string button = "", bool isPopUp = false)
    {
        // The screen name is the event name. The popup flag is sent as the text "1" or "0".
        FirebaseAnalytics.LogEvent(screen, new Parameter[] { new Parameter("button", button), new Parameter("popup", isPopUp ? "1" : "0") });
    }

    public void post_Analytics_Popup(string name)
    {
        FirebaseAnalytics.LogEvent("Popup", new Parameter[] { new Parameter("name", name) });
    }

    public void post_Analytics_PopupWithDetails(string key1, string value1, string key2, string value2)
    {
        FirebaseAnalytics.LogEvent("PopupDetails", new Parameter[] { new Parameter(key1, value1), new Parameter(key2, value2) });
    }

    public void post_Analytics_CharacterPurchase(int carouselIndex)
    {
        FirebaseAnalytics.LogEvent("CharacterPurchase", new Parameter[] { new Parameter("character", carouselIndex.ToString()) });
    }

    /* Keeps the latest version the server names ("x.y.z"); Home compares it on a later start. */
    public IEnumerator get_GameVersion_fromPHP(WWW www)
    {
        // Waits until the request finishes. Errors and empty replies are handled below.
        yield return www;
        string strVersion = www.text == null ? "" : www.text.Trim();
        int nPart;
        // Only a reply with three integer parts is stored. "1.4.12" is kept, while "1.4" or
        // "1.4.b" leave the saved version unchanged.
        if (string.IsNullOrEmpty(www.error) && strVersion.Split('.').Length == 3 && strVersion.Split('.').All(s => int.TryParse(s, out nPart)))
        {
            CALVILIO_Preference.getInstance()._Set<string>(CALVILIO_Constants.playerPref_Game_Version_Php, strVersion);
        }
    }

    //================================== Hero, lives, wheel ==================================//

    public void changeCharacter(int idx)
    {
        // Updates the index in memory only. Awake reads the saved choice from
        // playerPref_hero_menu.
        nHeroIndex = idx;
    }

    public void ReducingPlayerAlphaWhileUsingUseKey(bool restore)
    {
        // Half opacity while the key is used, full when restore is true. The value is only held in
        // this field.
        fPlayerAlpha = restore ? 1f : 0.5f;
    }

    /* Takes one life, if there is one. */
    public bool canDecrease_Life()
    {
        // With no lives left it returns false and changes nothing. Callers use the result to tell
        // whether a life was taken.
        if (pCalviLio_LifeCalc.getCurrentLifeCount() <= 0)
        {
            return false;
        }
        pCalviLio_LifeCalc.decreaseLifeCount(1);
        return true;
    }

    public void add_LuckyWheel_SpinCount(int n)
    {
        // Goes through the property, so the new count is saved at once.
        nLuckyWheel_SpinCount += n;
        HomeScreenManager.StartLuckyWheelAnim();
    }

    //================================== Daily challenges ==================================//

    /* Unlocked once ten missions have been completed. */
    public bool bCanPlayDailyChallenges()
    {
        int nCompleted = 0;
        for (int i = 0; i < CALVILIO_MissionData.Count; i++)
        {
            // Levels never completed read -1 by default. A saved count of 0 stars also does not
            // count as completed.
            if (pPref._Get<int>(CALVILIO_Constants.playerPref_LevelStar + i, -1) > 0)
            {
                nCompleted++;
            }
        }
        return nCompleted >= 10;
    }

    /// <summary>
    /// Time to the next daily set as "HH : MM : SS" on the game clock (days start at the clock's
    /// midnight). The first second of a day reads "24 : 00 : 00", and the day's set is loaded by then.
    /// </summary>
    public string getRemainingTimeFor_DailyChallenge()
    {
        // Example: at 90061 s the day is 1 and 3661 s of it have passed, which leaves 82739 s and
        // reads "22 : 58 : 59".
        long nNow = CALVILIO_GameView.currentTimeSecs();
        int nDay = (int)(nNow / SECS_PER_DAY);
        // A new day loads a fresh set the first time the countdown is asked for after midnight.
        if (nDay != nDailyChallengeDay)
        {
            loadDailyChallenges(nDay);
        }
        long nLeft = SECS_PER_DAY - nNow % SECS_PER_DAY;
        return string.Format("{0:00} : {1:00} : {2:00}", nLeft / 3600, nLeft / 60 % 60, nLeft % 60);
    }

    void loadDailyChallenges(int nDay)
    {
        nDailyChallengeDay = nDay;
        pCALVILIO_DailyChallenge = CALVILIO_DailyChallenge.LoadForDay(nDay);
        // Published for the daily challenge screen.
        CALVILIO_GameView.nDailyChallengeCount = pCALVILIO_DailyChallenge.Count + 1;
        // Saved progress applies only if it was written on the same day. Otherwise the new set
        // keeps the defaults it was loaded with.
        if (pPref._Get<int>(kDailyChallengeDay, -1) != nDay)
        {
            return;
        }
        string strState = pPref._Get<string>(kDailyChallengeState, "");
        for (int i = 0; i < pCALVILIO_DailyChallenge.Count && i < strState.Length; i++)
        {
            // Each character is a digit from '0' to '3'. For example, "31" marks the first
            // challenge finished and claimed, and the second finished only.
            int nBits = strState[i] - '0';
            pCALVILIO_DailyChallenge[i].bFinished = (nBits & 1) != 0;
            pCALVILIO_DailyChallenge[i].bClaimed = (nBits & 2) != 0;
        }
    }

    /* One digit per challenge of the day: 1 = finished, 2 = claimed. */
    public void save_DailyChallenge_Details()
    {
        // Finished adds 1 and claimed adds 2, so a finished and claimed challenge writes '3'. The
        // day is stored next to the digits so that loadDailyChallenges can tell whether they are
        // stale.
        string strState = string.Concat(pCALVILIO_DailyChallenge.Select(c => (c.bFinished ? 1 : 0) + (c.bClaimed ? 2 : 0)));
        pPref._Set<int>(kDailyChallengeDay, nDailyChallengeDay);
        pPref._Set<string>(kDailyChallengeState, strState);
        pPref._SaveAll();
    }

    //================================== Runs ==================================//

    /* The current robber is the first one not yet caught; the robbing scene has nothing to wait for. */
    public void Chase_RobbScene_DataSel()
    {
        // The clamp keeps the saved index inside the tally array, whatever value is stored.
        nAIPlayerIndex = Mathf.Clamp(pPref._Get<int>(kAIPlayerIndex, 0), 0, NUM_ROBBERS - 1);
        b10thEnemyCaught = pPref._Get<int>(k10thEnemyCaught, 0) == 1;
        bRobbingSceneFinished = true;
    }

    void resetRun()
    {
        // Zeroes the run's counters so that addCollectedCoins banks only this run's coins. Energy
        // starts full at 1.
        nScore_Current = 0;
        nStar_Current = 0;
        CALVILIO_Constants.nNoOfCollectedCoins = 0;
        PlayerObj.fTotDistTraveled = 0f;
        PlayerObj.nEnergyMeter = 1f;
        bMissionManualEnding = false;
        bLevelUpButtonPressed = false;
    }

    public void startMissionRun()
    {
        resetRun();
        // Time.time base for the star timing in setData_MissionCompleted.
        dMissionStrtTime = Time.time;
    }

    public void startChaseRun()
    {
        nGameMode = (int)GameType.GAME_CHASE;
        // The attempt is counted at the start of the chase. The first chase therefore counts as 1,
        // and escapes cost a life from the sixth chase on.
        nChaseTotAttemps++;
        setPref(kChaseAttempts, nChaseTotAttemps);
        nChaseNewBadge = 1;
        dChaseModeStrtTime = Time.time;
        // Re-reads the current robber from the preferences before the run starts.
        Chase_RobbScene_DataSel();
        resetRun();
    }

    /* The mission (0-based) with the stars and retries saved for it; -1 stars = not completed yet. */
    public void setMissionData(int index)
    {
        nMissionID = index;
        // nLastLoadedLevel is 1-based: mission 0 is level 1.
        nLastLoadedLevel = index + 1;
        pMissionData = CALVILIO_MissionData.Load(index);
        pMissionData.nLevelStarCount = pPref._Get<int>(CALVILIO_Constants.playerPref_LevelStar + index, -1);
        pMissionData.nRetryCount = pPref._Get<int>(CALVILIO_Constants.playerPref_LevelRetry + index, 0);
    }

    void addCollectedCoins()
    {
        // Banks the run's coins into the saved total before the result screen appears.
        CALVILIO_Constants.nTotNoOfCoins += CALVILIO_Constants.nNoOfCollectedCoins;
        setPref(CALVILIO_Constants.playerPref_TotCoins, CALVILIO_Constants.nTotNoOfCoins);
        // The result screen counts the run's coins up from 0, or offers the video that doubles them.
        CALVILIO_GameView.fCoinWatchVideoPrevVal = 0;
        CALVILIO_GameView.pAnim_NoSpin.resetAllValues();
        CALVILIO_GameView.bCoinWatchVideoEnable = CALVILIO_GameView.bRewardedVideoTimeUp = CALVILIO_Constants.nNoOfCollectedCoins > 0;
    }

    /// <summary>
    /// Completes the current mission and shows the result: 3 stars within a minute, 2 within two,
    /// else 1; the best stars and score are kept per level, the next level unlocks, and five levels
    /// done finish the tutorial. A daily challenge is marked finished instead.
    /// </summary>
    public void setData_MissionCompleted()
    {
        float fTaken = Time.time - dMissionStrtTime;
        // Example: a mission finished in 75 s with 30 coins over 420.7 distance earns 2 stars and
        // a score of 2000 + 300 + 420 = 2720.
        nStar_Current = fTaken <= 60f ? 3 : (fTaken <= 120f ? 2 : 1);
        nScore_Current = nStar_Current * 1000 + CALVILIO_Constants.nNoOfCollectedCoins * 10 + (int)PlayerObj.fTotDistTraveled;
        addCollectedCoins();
        if (CALVILIO_GameView.bDailyChallenge)
        {
            pCALVILIO_DailyChallenge[CALVILIO_GameView.nDailyChallengeCurIndex].bFinished = true;
            save_DailyChallenge_Details();
        }
        else
        {
            int nBestScore = pPref._Get<int>(kLevelScore + nMissionID, 0);
            if (nScore_Current > nBestScore)
            {
                // The mission total grows only by the improvement. If the best was 2500, a score
                // of 2720 adds 220, and a lower score adds nothing.
                nTotScore_Mission += nScore_Current - nBestScore;
                setPref(kLevelScore + nMissionID, nScore_Current);
                setPref(kTotScoreMission, nTotScore_Mission);
            }
            pMissionData.nLevelStarCount = Mathf.Max(nStar_Current, pMissionData.nLevelStarCount);
            CALVILIO_GameView.pMapObj.insertLevelStarData(nMissionID, pMissionData.nLevelStarCount);
            // The next level is entered with -1 stars, which marks it open but not completed. This
            // happens only if it exists and is not already below the unlocked level.
            if (nMissionID + 1 < CALVILIO_MissionData.Count && nMissionID + 1 >= CALVILIO_GameView.pMapObj.getUnlockedLevel())
            {
                CALVILIO_GameView.pMapObj.insertLevelStarData(nMissionID + 1, -1);
            }
            // nMissionID is 0-based, so finishing index 4 is the fifth level.
            if (nTutorial == 0 && nMissionID >= 4)
            {
                nTutorial = 1;
                setPref(kTutorial, 1);
            }
        }
        pPref._SaveAll();
        // The screen mode is switched before the result canvas is shown.
        CALVILIO_GameView.setScreenMode((int)CALVILIO_GameView.SCRN_MSG.Leaderboard);
        CALVILIO_GameView.MissionEndCanvas.SetActive(true);
    }

    /* A failed mission counts a retry of the level; from mission 10 on it costs a life. */
    public void setData_MissionFailed()
    {
        nStar_Current = 0;
        addCollectedCoins();
        // Retries are counted only for map missions, not for daily challenges.
        if (!CALVILIO_GameView.bDailyChallenge)
        {
            pMissionData.nRetryCount++;
            setPref(CALVILIO_Constants.playerPref_LevelRetry + nMissionID, pMissionData.nRetryCount);
            if (nMissionID >= 10)
            {
                canDecrease_Life();
            }
        }
        pPref._SaveAll();
    }

    /// <summary>
    /// The chase is over: the robber was caught when the hero still had energy. The score comes
    /// from the distance; the robber's tally is kept, and a caught robber makes way for the next.
    /// An escape after the five free chases costs a life.
    /// </summary>
    public void setData_ChaseEnded()
    {
        // The robber counts as caught only if the hero's energy has not run out.
        bool bCaught = PlayerObj.nEnergyMeter > 0f;
        // The score is ten per distance unit, truncated. 123.45 gives 1234.
        nScore_Current = (int)(PlayerObj.fTotDistTraveled * 10f);
        if (nScore_Current > nHigh_Score_Chase)
        {
            nHigh_Score_Chase = nScore_Current;
            setPref(kHighScoreChase, nHigh_Score_Chase);
        }
        addCollectedCoins();
        // Coins collected: the result screen offers a video that doubles them.
        CALVILIO_GameView.bCoinWatchVideoEnable = CALVILIO_GameView.bRewardedVideoTimeUp = CALVILIO_Constants.nNoOfCollectedCoins > 0;
        // Every chase adds an attempt to the current robber's tally, whether it was caught or not.
        CALVILIO_CaughtDet pTally = pCALVILIO_CaughtDet[nAIPlayerIndex];
        pTally.nAttempts++;
        setPref(kCaughtAttempts + nAIPlayerIndex, pTally.nAttempts);
        if (bCaught)
        {
            pTally.nCaughtCount++;
            setPref(kCaughtCount + nAIPlayerIndex, pTally.nCaughtCount);
            // The last robber does not advance the index. It stays the current robber, and each
            // catch of it raises the achievement alert.
            if (nAIPlayerIndex == NUM_ROBBERS - 1)
            {
                b10thEnemyCaught = true;
                setPref(k10thEnemyCaught, 1);
                CALVILIO_GameView.start_AchievementAlert(pCalvilioTranslator.getString("Catch_tenthRobber"));
            }
            else
            {
                nAIPlayerIndex++;
                setPref(kAIPlayerIndex, nAIPlayerIndex);
            }
        }
        else if (nChaseTotAttemps > 5)
        {
            canDecrease_Life();
        }
        // Flushes the high score, tallies, robber index and coins to storage.
        pPref._SaveAll();
    }
}
