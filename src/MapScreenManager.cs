/*
 * Drives the map screen's top bar and buttons. Awake caches the key, coin and life Text
 * components, and both OnEnable and every Update rewrite them from the running totals, so they
 * follow changes made on other screens or popups. The add buttons open the shop's store tab at
 * different scroll values or open the no-more-lives popup, and Back destroys the map buttons and
 * returns to the home screen. Each handler does nothing while CALVILIO_GameView.bMapButtonAnim is
 * set.
 */
using UnityEngine;
using UnityEngine.UI;

/* The events logic for the MAP screen buttons */
public class MapScreenManager : MonoBehaviour
{
    /// <summary>
    /// These fields are static, so if more than one instance exists, whichever ran Awake last owns
    /// them.
    /// </summary>
    static Text keyCount, coinCount, lifeCount;

    static CALVILIO_GameView gameViewObj;
    // Use this for initialization
    void Awake()
    {
        /* Get the key,coin and life count GameObject */
        gameViewObj = GameObject.FindGameObjectWithTag("Player").GetComponent<CALVILIO_GameView>();

        keyCount = transform.Find("HS_KeyCount").GetComponent<Text>();
        coinCount = transform.Find("HS_CoinCount").GetComponent<Text>();
        lifeCount = transform.Find("LifeIcon").transform.Find("LifeCount").GetComponent<Text>();
    }

    void OnEnable()
    {
        /* set the respective key,coin and lviecount value */
        keyCount.text = CALVILIO_Constants.nTotKeysCount.ToString();
        coinCount.text = CALVILIO_Constants.nTotNoOfCoins.ToString();
        lifeCount.text = CALVILIO_GameView.pHero.pCalviLio_LifeCalc.getCurrentLifeCount().ToString();
    }

    void Update()
    {
        if (Input.GetKeyUp(KeyCode.Escape))
        {
            // Escape is ignored while the achievement, no-more-lives or ask-friends popup is open.
            // Otherwise an open no-internet alert is closed first.
            if (!CALVILIO_GameView.AchievementAlertCanvas.activeInHierarchy && !CALVILIO_GameView.NoMoreLivesCanvas.activeInHierarchy && !CALVILIO_GameView.AskFriendsCanvas.activeInHierarchy)
            {
                if (CALVILIO_GameView.NoInternetConnectionAlert.activeInHierarchy)
                {
                    gameViewObj.HS_CloseNoInternetAlert();
                }

                else
                {
                    mapBackButtonEvents(false);
                }
            }
        }



        keyCount.text = CALVILIO_Constants.nTotKeysCount.ToString();
        coinCount.text = CALVILIO_Constants.nTotNoOfCoins.ToString();
        lifeCount.text = CALVILIO_GameView.pHero.pCalviLio_LifeCalc.getCurrentLifeCount().ToString();
    }

    /* MapScreen key add button events */
    public void HS_KeyAdd()
    {
        if (CALVILIO_GameView.bMapButtonAnim)
            return;

        CALVILIO_GameView.pHero.playSound(CALVILIO_Sound_Enums.ID_TapButton_1, 1.0f);
        // This differs from HS_CoinAdd only in the second scroll value, 322.5917 here against 0
        // there.
        ShopScreenManager.setScrollValInTab(570f, 322.5917f, 0.6f, (int)ShopScreenTab.STORETAB);
        ShopScreenManager.SetCurrentTab((int)ShopScreenTab.STORETAB);
        CALVILIO_GameView.setScreenMode(6);
        gameObject.SetActive(false);
        CALVILIO_GameView.ShopScreenCanvas.SetActive(true);

        CALVILIO_GameView.pHero.post_Analytics_Screen_Button_Datas("HomeScreen", "AddKey", true);
    }

    /* MapScreen coin add button events */
    public void HS_CoinAdd()
    {
        if (CALVILIO_GameView.bMapButtonAnim)
            return;

        CALVILIO_GameView.pHero.playSound(CALVILIO_Sound_Enums.ID_TapButton_1, 1.0f);
        ShopScreenManager.setScrollValInTab(570f, 0f, 0.6f, (int)ShopScreenTab.STORETAB);
        ShopScreenManager.SetCurrentTab((int)ShopScreenTab.STORETAB);
        CALVILIO_GameView.setScreenMode(6);
        gameObject.SetActive(false);
        CALVILIO_GameView.ShopScreenCanvas.SetActive(true);
        CALVILIO_GameView.pHero.post_Analytics_Screen_Button_Datas("HomeScreen", "AddCoin", true);
    }

    /* MapScreen add life button events */
    public void HS_AddLife()
    {
        if (CALVILIO_GameView.bMapButtonAnim)
            return;

        CALVILIO_GameView.pHero.playSound(CALVILIO_Sound_Enums.ID_TapButton_1, 1.0f);
        // The popup opens over the map without hiding it, so the counters keep updating
        // underneath.
        CALVILIO_GameView.NoMoreLivesCanvas.SetActive(true);
        CALVILIO_GameView.pHero.post_Analytics_Screen_Button_Datas("HomeScreen", "AddLife", true);
        CALVILIO_GameView.pHero.post_Analytics_Popup("NoMoreLives");
    }

    /* Back button Events in Map screeen */
    public void mapBackButtonEvents(bool sound = true)
    {
        if (CALVILIO_GameView.bMapButtonAnim)
            return;

        if (sound)
            CALVILIO_GameView.pHero.playSound(CALVILIO_Sound_Enums.ID_TapButton_1, 1.0f);

        // The map is hidden and its buttons destroyed before the home screen buttons are restored.
        gameObject.SetActive(false);
        CALVILIO_GameView.pMapObj.destroyMapBtnObjs();
        // Show 8 buttons on HS
        CALVILIO_GameView.homeScreenButtonEvents();
    }
}
