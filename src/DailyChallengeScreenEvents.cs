/*
 * Builds and runs the daily challenge list screen. Awake caches UI references and deactivates the
 * screen, and each OnEnable rebuilds the list. The authored tab "0" shows challenge 0 and also
 * serves as the template for nDailyChallengeCount-1 clones named "1", "2", and so on, the last of
 * which is a locked countdown tab. Update refreshes the counters and rebuilds the list when the
 * countdown string reaches TimeZero. A tab press parses the tab's name back into a challenge
 * index, then either pays out an unclaimed reward or starts that challenge. OnDisable destroys the
 * clones, so the list only lives while the screen is shown.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System.Linq;
using System;

public class DailyChallengeScreenEvents : MonoBehaviour
{
    /// <summary>
    /// DailyChallengeTab is both the visible first tab and the object every clone is copied from,
    /// so anything left on it at copy time is inherited by each clone.
    /// </summary>
    public static GameObject DailyChallengeTab,ParentForDailyChallengeCloneTab;
    /// <summary>
    /// This list holds the clones made by the last build. It is replaced, not cleared, on each
    /// rebuild, so its old objects must be destroyed before CreatingDailyChallengePrefabTab runs
    /// again.
    /// </summary>
    public static List<GameObject> DailyChallengeTabCloned;
    public Sprite DC_BlueBg, DC_TintBg, GiftBox1, GiftBox2, GiftBox3, ClaimCoin, ClaimSpin, ClaimLife;
    /// <summary>
    /// NextDC_Time is assigned only inside the clone loop, so it points at the last clone's timer
    /// text. At least one clone must exist before Update or OnEnable writes to it.
    /// </summary>
    Text NextDC_Time, ComeBackLaterText;
    /// <summary>
    /// The Clone* fields are scratch references reassigned for each clone during a build. After a
    /// build they refer to the last clone only.
    /// </summary>
    Text CloneTabChallengeName;
    GameObject CloneTabImagePlay, CloneTabClaim, CloneTabClaimed;
    Text CloneTabPlayText, CloneTabClaimText, CloneTabDays, CloneClaimRewardCount;
    Image ClonePlayGiftImg, CloneClaimRewardImg;
    public static Text ClaimRewardCount;
    Text FirstTabChallengeName;
    GameObject FirstTabImagePlay, FirstTabClaim, FirstTabClaimed;
    Text FirstTabPlayText, FirstTabClaimText, FirstTabDays,FirstClaimRewardCount;
    Image FirstPlayGiftImg,FirstClaimRewardImg;

    Text lifeCount, spinCount, coinCount,HeadingTxt;
    Image FirstDC_BgImage,CloneDC_BgImage;
    GameObject FirstNextTabOpen, CloneNextTabOpen,FirstLeftTintForTab,FirstRightTintForTab,CloneLeftTintForTab,CloneRightTintForTab;
    GameObject BackBtn;
    /// <summary>
    /// This must match the exact text returned by getRemainingTimeFor_DailyChallenge, spaces
    /// included, for the reset rebuild in Update to fire.
    /// </summary>
    string TimeZero = "24 : 00 : 00";
    /// <summary>
    /// pDailyAnim and terrain are static, so every instance of this component shares the last
    /// values assigned in Awake.
    /// </summary>
    static CALVILIO_CollectionAnim pDailyAnim;
    static GameObject terrain;
    RectTransform dailychallScrollRT;
    /// <summary>
    /// This is set true only in Awake, so the extra scroll reset in Update happens once per
    /// component lifetime, not once per opening.
    /// </summary>
    bool adjustScroll = true;

    public Font DailyChallengeRewardFont;

    void Awake()
    {
        // The terrain is hidden while this screen is open and restored when it closes, in OnEnable
        // and OnDisable.
        terrain = GameObject.Find("Terrian").gameObject;

        DailyChallengeTab = transform.Find("DailyChallengesScroll").transform.Find("Contents").transform.Find("0").gameObject;
        DailyChallengeTabCloned = new List<GameObject>();
        ParentForDailyChallengeCloneTab = transform.Find("DailyChallengesScroll").transform.Find("Contents").gameObject;

        HeadingTxt=transform.Find("BG_Orange").transform.Find("DC_Heading").GetComponent<Text>();

        FirstNextTabOpen=DailyChallengeTab.transform.Find("NextTabOpenTime").gameObject;
        // The first tab always holds challenge 0, so its locked-countdown child stays hidden and
        // only clones can show it.
        FirstNextTabOpen.SetActive(false);
        FirstLeftTintForTab = DailyChallengeTab.transform.Find("TintLeft").gameObject;
        FirstRightTintForTab = DailyChallengeTab.transform.Find("TintRight").gameObject;
        FirstLeftTintForTab.SetActive(true);
        FirstRightTintForTab.SetActive(false);

        FirstTabChallengeName = DailyChallengeTab.transform.Find("ChallengeName").GetComponent<Text>();
        FirstTabImagePlay = DailyChallengeTab.transform.Find("Play").gameObject;
        FirstTabClaim = DailyChallengeTab.transform.Find("Claim").gameObject;
        FirstTabClaimed = DailyChallengeTab.transform.Find("Claimed").gameObject;
        FirstTabPlayText = FirstTabImagePlay.transform.Find("PlayText").GetComponent<Text>();
        FirstTabClaimText = FirstTabClaim.transform.Find("ClaimText").GetComponent<Text>();
        FirstClaimRewardCount= FirstTabClaim.transform.Find("ClaimRewardCount").GetComponent<Text>();
        FirstPlayGiftImg = FirstTabImagePlay.transform.Find("PlayImg").GetComponent<Image>();
        FirstClaimRewardImg = FirstTabClaim.transform.Find("ClaimImg").GetComponent<Image>();
        FirstTabDays = DailyChallengeTab.transform.Find("Days").GetComponent<Text>();
        FirstDC_BgImage = DailyChallengeTab.GetComponent<Image>();

        pDailyAnim = GetComponent<CALVILIO_CollectionAnim>();

        dailychallScrollRT=transform.Find("DailyChallengesScroll").transform.Find("Contents").GetComponent<RectTransform>();

        lifeCount = transform.Find("LifeBg/LifeCnt").GetComponent<Text>();
        spinCount = transform.Find("LuckyBg/WheelCnt").GetComponent<Text>();
        coinCount = transform.Find("CoinBg/CoinCnt").GetComponent<Text>();

        BackBtn = transform.Find("DailyBackButton").gameObject;
        BackBtn.SetActive(false);

        // The screen starts inactive, and its OnEnable build runs only when another object
        // activates it.
        this.gameObject.SetActive(false);

        adjustScroll = true;
    }

    void Update()
    {
        // The counters are rewritten every frame so that rewards granted by a tab press show up at
        // once.
        spinCount.text = CALVILIO_GameView.pHero.nLuckyWheel_SpinCount.ToString();
        coinCount.text = CALVILIO_Constants.nTotNoOfCoins.ToString();
        lifeCount.text = CALVILIO_GameView.pHero.pCalviLio_LifeCalc.getCurrentLifeCount().ToString();

        // Escape closes the screen without the tap sound, but not while the achievement alert
        // canvas is shown.
        if (Input.GetKeyUp(KeyCode.Escape) && !CALVILIO_GameView.AchievementAlertCanvas.activeInHierarchy)
        {
            HS_DailyChallengeBack(false);
        }
        
        // When the countdown text reads TimeZero, the old clones are queued for destruction and
        // the whole list is built again from the hero's challenge data.
        if (TimeZero.Equals(CALVILIO_GameView.pHero.getRemainingTimeFor_DailyChallenge()))
        {
            // The count is captured once into i before the loop, then each clone is destroyed by
            // position.
            for (int i = DailyChallengeTabCloned.Count, j = 0; j < i; j++)
            {
                Destroy(DailyChallengeTabCloned.ElementAt(j));
            }

            CreatingDailyChallengePrefabTab();
        }
        NextDC_Time.text = CALVILIO_GameView.pHero.getRemainingTimeFor_DailyChallenge();

        if (adjustScroll)
        {
            // The content is moved so its local y equals its own height. For example, a
            // 1200-unit-tall content gets y = 1200.
            dailychallScrollRT.transform.localPosition = new Vector2(dailychallScrollRT.transform.localPosition.x, dailychallScrollRT.rect.size.y);
            adjustScroll = false;
        }
    }

    /// <summary>
    /// The screen is opened here: pending collection animations are hidden, the terrain is turned
    /// off, the counters and heading are filled, and the tabs are built.
    /// </summary>
    private void OnEnable()
    {
        if (pDailyAnim != null)
        {
            pDailyAnim.HideCanvas();
        }

        if (terrain!= null && terrain.activeInHierarchy)
        {
            terrain.SetActive(false);
        }

        spinCount.text = CALVILIO_GameView.pHero.nLuckyWheel_SpinCount.ToString();
        coinCount.text = CALVILIO_Constants.nTotNoOfCoins.ToString();
        lifeCount.text = CALVILIO_GameView.pHero.pCalviLio_LifeCalc.getCurrentLifeCount().ToString();

        HeadingTxt.text = CALVILIO_Constants.DailyChallenges;

        // The build must come before the next line, because NextDC_Time is only assigned during
        // the build.
        CreatingDailyChallengePrefabTab();
        NextDC_Time.text = CALVILIO_GameView.pHero.getRemainingTimeFor_DailyChallenge();

        dailychallScrollRT.transform.localPosition = new Vector2(dailychallScrollRT.transform.localPosition.x, dailychallScrollRT.rect.size.y);
    }

    /// <summary>
    /// The screen is closed here: the animation canvas is hidden, this build's clones are
    /// destroyed, and the terrain is turned back on if it was off.
    /// </summary>
    private void OnDisable()
    {
        if (pDailyAnim != null)
        {
            pDailyAnim.HideCanvas();
        }

        for (int i = DailyChallengeTabCloned.Count, j = 0; j < i; j++)
        {
            Destroy(DailyChallengeTabCloned.ElementAt(j));
        }

        if (terrain != null && !terrain.activeInHierarchy)
        {
            terrain.SetActive(true);
        }
    }

    /// <summary>
    /// The first tab is filled from challenge 0, then one clone is made per remaining slot. Each
    /// tab shows one of three states: Claimed when finished and claimed, Claim with a reward count
    /// and icon when finished but unclaimed, and Play with a gift box otherwise.
    /// </summary>
    void CreatingDailyChallengePrefabTab()
    {
        // Replacing the list drops references to any earlier clones, so callers destroy them
        // first, as Update and OnDisable do.
        DailyChallengeTabCloned = new List<GameObject>();

        FirstTabChallengeName.text = CALVILIO_GameView.pHero.pCALVILIO_DailyChallenge[0].sDescription;
        FirstTabDays.text = CALVILIO_Constants.Day+"\n"+CALVILIO_GameView.pHero.pCALVILIO_DailyChallenge[0].nDay.ToString();
        // Only a finished and claimed challenge gets the tinted background and white title. Every
        // other state gets the blue background and yellow title.
        if (CALVILIO_GameView.pHero.pCALVILIO_DailyChallenge[0].bFinished && CALVILIO_GameView.pHero.pCALVILIO_DailyChallenge[0].bClaimed)
        {
            FirstDC_BgImage.sprite = DC_TintBg;
            FirstTabChallengeName.color = Color.white;
        }
        else
        {
            FirstDC_BgImage.sprite = DC_BlueBg;
            FirstTabChallengeName.color = Color.yellow;
        }
        

        FirstTabPlayText.text = CALVILIO_Constants.Play;
        FirstTabClaimText.text = CALVILIO_Constants.Claim;
        if (CALVILIO_GameView.pHero.pCALVILIO_DailyChallenge[0].bFinished && CALVILIO_GameView.pHero.pCALVILIO_DailyChallenge[0].bClaimed)
        {
            FirstTabImagePlay.SetActive(false);
            FirstTabClaim.SetActive(false);
            FirstTabClaimed.SetActive(true);
        }
        else if (CALVILIO_GameView.pHero.pCALVILIO_DailyChallenge[0].bFinished && !CALVILIO_GameView.pHero.pCALVILIO_DailyChallenge[0].bClaimed)
        {
            FirstTabImagePlay.SetActive(false);
            FirstTabClaim.SetActive(true);
            FirstTabClaimed.SetActive(false);
            FirstClaimRewardCount.text = "+"+CALVILIO_GameView.pHero.pCALVILIO_DailyChallenge[0].nRewardCount.ToString();

            // Reward type 0 maps to the coin icon, 1 to life and 2 to spin. Any other value leaves
            // the previous sprite in place.
            if (CALVILIO_GameView.pHero.pCALVILIO_DailyChallenge[0].nRewardType == 1)
            {
                FirstClaimRewardImg.sprite = ClaimLife;
            }
            else if (CALVILIO_GameView.pHero.pCALVILIO_DailyChallenge[0].nRewardType == 0)
            {
                FirstClaimRewardImg.sprite = ClaimCoin;
            }
            else if (CALVILIO_GameView.pHero.pCALVILIO_DailyChallenge[0].nRewardType == 2)
            {
                FirstClaimRewardImg.sprite = ClaimSpin;
            }
        }
        else
        {
            FirstTabImagePlay.SetActive(true);
            FirstTabClaim.SetActive(false);
            FirstTabClaimed.SetActive(false);
            // Each pass overwrites the sprite for i = 0, 1 and 2, so the first tab always ends on
            // GiftBox3.
            for (int i = 0; i < 3; i++)
            {
                if (i%3 == 0)
                {
                    FirstPlayGiftImg.sprite = GiftBox1;
                }
                else if (i%3 == 1)
                {
                    FirstPlayGiftImg.sprite = GiftBox2;
                }
                else if (i%3 == 2)
                {
                    FirstPlayGiftImg.sprite = GiftBox3;
                }
            }
        }

        // With nDailyChallengeCount = 7 this makes six clones named "1" to "6". Clones "1" to "5"
        // show challenges 1 to 5, and clone "6" becomes the locked countdown tab.
        for(int i=0; i < CALVILIO_GameView.nDailyChallengeCount-1; i++)
        {
            
            // Instantiate copies the template's current state, including its tint, buttons and
            // colours. Because of this, every branch below sets each child's visibility and look
            // explicitly.
            DailyChallengeTabCloned.Add(Instantiate(DailyChallengeTab));
            DailyChallengeTabCloned.ElementAt(i).transform.SetParent(ParentForDailyChallengeCloneTab.transform);
            // The name doubles as the challenge index that DailyChallengeTabBtnClick parses with
            // int.Parse, so it must stay a plain integer.
            DailyChallengeTabCloned.ElementAt(i).name = (i+1)+string.Empty;
            // SetParent keeps the world transform by default, so the scale is forced back to one
            // under the new parent.
            DailyChallengeTabCloned.ElementAt(i).transform.localScale = Vector3.one;

            CloneTabChallengeName = DailyChallengeTabCloned.ElementAt(i).transform.Find("ChallengeName").GetComponent<Text>();
            CloneTabImagePlay = DailyChallengeTabCloned.ElementAt(i).transform.Find("Play").gameObject;
            CloneTabClaim = DailyChallengeTabCloned.ElementAt(i).transform.Find("Claim").gameObject;
            CloneTabClaimed = DailyChallengeTabCloned.ElementAt(i).transform.Find("Claimed").gameObject;
            CloneTabPlayText = CloneTabImagePlay.transform.Find("PlayText").GetComponent<Text>();
            CloneTabPlayText.text = CALVILIO_Constants.Play;
            CloneTabClaimText = CloneTabClaim.transform.Find("ClaimText").GetComponent<Text>();
            CloneTabClaimText.text = CALVILIO_Constants.Claim;
            CloneClaimRewardCount = CloneTabClaim.transform.Find("ClaimRewardCount").GetComponent<Text>();
            ClonePlayGiftImg = CloneTabImagePlay.transform.Find("PlayImg").GetComponent<Image>();
            CloneClaimRewardImg = CloneTabClaim.transform.Find("ClaimImg").GetComponent<Image>();
            CloneTabDays = DailyChallengeTabCloned.ElementAt(i).transform.Find("Days").GetComponent<Text>();
            CloneDC_BgImage = DailyChallengeTabCloned.ElementAt(i).GetComponent<Image>();

            CloneNextTabOpen = DailyChallengeTabCloned.ElementAt(i).transform.Find("NextTabOpenTime").gameObject;
            NextDC_Time = CloneNextTabOpen.transform.Find("Next_DC_Time").GetComponent<Text>();
            ComeBackLaterText = CloneNextTabOpen.transform.Find("ComeBackLater").GetComponent<Text>();
            CloneNextTabOpen.SetActive(false);

            CloneLeftTintForTab = DailyChallengeTabCloned.ElementAt(i).transform.Find("TintLeft").gameObject;
            CloneRightTintForTab = DailyChallengeTabCloned.ElementAt(i).transform.Find("TintRight").gameObject;
            // Only the last clone, where i+1 equals nDailyChallengeCount-1, fails this test and
            // takes the locked countdown branch.
            if ((i+1) < CALVILIO_GameView.nDailyChallengeCount - 1)
            {
                if (CALVILIO_GameView.pHero.pCALVILIO_DailyChallenge[i+1].bFinished && CALVILIO_GameView.pHero.pCALVILIO_DailyChallenge[i+1].bClaimed)
                {
                    CloneTabChallengeName.color = Color.white;
                    DailyChallengeTabCloned.ElementAt(i).GetComponent<Image>().sprite = DC_TintBg;
                }
                else
                {
                    CloneTabChallengeName.color = Color.yellow;
                    DailyChallengeTabCloned.ElementAt(i).GetComponent<Image>().sprite = DC_BlueBg;
                }

                if (CALVILIO_GameView.pHero.pCALVILIO_DailyChallenge[i+1].bFinished && CALVILIO_GameView.pHero.pCALVILIO_DailyChallenge[i+1].bClaimed)
                {
                    CloneTabImagePlay.SetActive(false);
                    CloneTabClaim.SetActive(false);
                    CloneTabClaimed.SetActive(true);
                }
                else if (CALVILIO_GameView.pHero.pCALVILIO_DailyChallenge[i+1].bFinished && !CALVILIO_GameView.pHero.pCALVILIO_DailyChallenge[i+1].bClaimed)
                {
                    CloneTabImagePlay.SetActive(false);
                    CloneTabClaim.SetActive(true);
                    CloneTabClaimed.SetActive(false);
                    CloneClaimRewardCount.text = "+"+CALVILIO_GameView.pHero.pCALVILIO_DailyChallenge[i+1].nRewardCount.ToString();

                    if (CALVILIO_GameView.pHero.pCALVILIO_DailyChallenge[i+1].nRewardType == 1)
                    {
                        CloneClaimRewardImg.sprite = ClaimLife;
                    }
                    else if (CALVILIO_GameView.pHero.pCALVILIO_DailyChallenge[i+1].nRewardType == 0)
                    {
                        CloneClaimRewardImg.sprite = ClaimCoin;
                    }
                    else if (CALVILIO_GameView.pHero.pCALVILIO_DailyChallenge[i+1].nRewardType == 2)
                    {
                        CloneClaimRewardImg.sprite = ClaimSpin;
                    }
                }
                else
                {
                    CloneTabImagePlay.SetActive(true);
                    CloneTabClaim.SetActive(false);
                    CloneTabClaimed.SetActive(false);
                    // Gift boxes cycle by clone index: i = 0, 3, 6 get GiftBox1, i = 1, 4 get
                    // GiftBox2, and i = 2, 5 get GiftBox3.
                    if (i%3 == 0 )
                    {
                        ClonePlayGiftImg.sprite = GiftBox1;
                    }
                    else if (i%3 == 1)
                    {
                        ClonePlayGiftImg.sprite = GiftBox2;
                    }
                    else if (i%3 == 2)
                    {
                        ClonePlayGiftImg.sprite = GiftBox3;
                    }
                }
                CloneTabChallengeName.text = CALVILIO_GameView.pHero.pCALVILIO_DailyChallenge[i+1].sDescription;
                CloneTabDays.text = CALVILIO_Constants.Day + "\n" + CALVILIO_GameView.pHero.pCALVILIO_DailyChallenge[i+1].nDay.ToString();

                CloneLeftTintForTab.SetActive(true);
                CloneRightTintForTab.SetActive(false);
                CloneNextTabOpen.SetActive(false);

                CloneTabDays.enabled = true;
            }
            else
            {
                // The locked tab hides its title, day and all three buttons and shows the
                // countdown and the come-back-later text. Its timer text is the one Update keeps
                // refreshing.
                CloneLeftTintForTab.SetActive(false);
                CloneRightTintForTab.SetActive(true);
                CloneNextTabOpen.SetActive(true);
                ComeBackLaterText.text = CALVILIO_Constants.ComeLaterDailyChallenge;
                CloneTabImagePlay.SetActive(false);
                CloneTabClaim.SetActive(false);
                CloneTabClaimed.SetActive(false);
                CloneTabDays.enabled = false;
                CloneTabChallengeName.enabled = false;
                CloneDC_BgImage.sprite = DC_BlueBg;

                CloneTabImagePlay.SetActive(false);
                CloneTabClaim.SetActive(false);
                CloneTabClaimed.SetActive(false);
            }          
        }
    }

    /// <summary>
    /// Handles a press on any tab. A finished, unclaimed challenge is paid out in place; any other
    /// valid tab hides this screen and starts that challenge.
    /// </summary>
    public void DailyChallengeTabBtnClick()
    {
        CALVILIO_GameView.pHero.playSound(CALVILIO_Sound_Enums.ID_TapButton_1, 1);

        // The pressed tab's name is the index given in CreatingDailyChallengePrefabTab. A name
        // that is not an integer makes int.Parse throw.
        int nTabIndex = int.Parse(EventSystem.current.currentSelectedGameObject.name);
        // The locked tab is named nDailyChallengeCount-1, so it fails this bound and the press
        // does nothing.
        if (nTabIndex != -1 && (nTabIndex < (CALVILIO_GameView.nDailyChallengeCount-1)))
        {
            // The tapped tab is switched to its claimed look right away, without rebuilding the
            // list.
            if (CALVILIO_GameView.pHero.pCALVILIO_DailyChallenge[nTabIndex].bFinished && !CALVILIO_GameView.pHero.pCALVILIO_DailyChallenge[nTabIndex].bClaimed)
            {
                EventSystem.current.currentSelectedGameObject.GetComponent<Image>().sprite = DC_TintBg;
                EventSystem.current.currentSelectedGameObject.transform.Find("Play").gameObject.SetActive(false);
                EventSystem.current.currentSelectedGameObject.transform.Find("Claim").gameObject.SetActive(false);
                EventSystem.current.currentSelectedGameObject.transform.Find("Claimed").gameObject.SetActive(true);
                EventSystem.current.currentSelectedGameObject.transform.Find("ChallengeName").GetComponent<Text>().color = Color.white;

                // These defaults stand for any reward type other than 0, 1 or 2. In that case the
                // animation runs from zero positions with the coin sprite, nothing is granted, and
                // the challenge is still marked claimed.
                Sprite pSpriteReward = CALVILIO_GameView.pHero.Coin_Img;
                Vector2 pClaimRewardPos=Vector2.zero;
                Vector2 pClaimRewardShowPos=pClaimRewardPos,pClaimRewardDestPos=pClaimRewardPos;
                if (CALVILIO_GameView.pHero.pCALVILIO_DailyChallenge[nTabIndex].nRewardType == 2)
                {
                    pSpriteReward = CALVILIO_GameView.pHero.LuckyWheel_Img;
                    pClaimRewardPos= EventSystem.current.currentSelectedGameObject.transform.Find("Claim").transform.Find("ClaimImg").transform.position;
                    pClaimRewardDestPos = transform.Find("LuckyBg").transform.Find("LuckyWheel").transform.position;
                    // The icon pops out at an offset from the Claim image before flying to its
                    // counter. For example, a Claim image at (500, 300) shows the icon at (460,
                    // 200); coins use +40 on x instead, giving (540, 200).
                    pClaimRewardShowPos = new Vector2(pClaimRewardPos.x - 40f, pClaimRewardPos.y - 100f);

                    CALVILIO_GameView.pHero.add_LuckyWheel_SpinCount(CALVILIO_GameView.pHero.pCALVILIO_DailyChallenge[nTabIndex].nRewardCount);
                }
                else if (CALVILIO_GameView.pHero.pCALVILIO_DailyChallenge[nTabIndex].nRewardType == 0)
                {
                    pSpriteReward = CALVILIO_GameView.pHero.Coin_Img;
                    pClaimRewardPos = EventSystem.current.currentSelectedGameObject.transform.Find("Claim").transform.Find("ClaimImg").transform.position;
                    pClaimRewardDestPos = transform.Find("CoinBg").transform.Find("Coin").transform.position;
                    pClaimRewardShowPos = new Vector2(pClaimRewardPos.x + 40f, pClaimRewardPos.y - 100f);

                    // Coins go straight into the shared static total and are written to
                    // preferences at once. Spins and lives are added through the hero's own
                    // methods.
                    CALVILIO_Constants.nTotNoOfCoins += CALVILIO_GameView.pHero.pCALVILIO_DailyChallenge[nTabIndex].nRewardCount;
                    CALVILIO_Preference.getInstance()._Set<int>(CALVILIO_Constants.playerPref_TotCoins, CALVILIO_Constants.nTotNoOfCoins);
                }
                else if (CALVILIO_GameView.pHero.pCALVILIO_DailyChallenge[nTabIndex].nRewardType == 1)
                {
                    pSpriteReward = CALVILIO_GameView.pHero.Life_Img;
                    pClaimRewardPos= EventSystem.current.currentSelectedGameObject.transform.Find("Claim").transform.Find("ClaimImg").transform.position;
                    pClaimRewardDestPos = transform.Find("LifeBg").transform.Find("Heart").transform.position;
                    pClaimRewardShowPos = new Vector2(pClaimRewardPos.x - 40f, pClaimRewardPos.y - 100f);

                    CALVILIO_GameView.pHero.pCalviLio_LifeCalc.forceAddLifeCount(CALVILIO_GameView.pHero.pCALVILIO_DailyChallenge[nTabIndex].nRewardCount);
                }

                // The claimed flag is set and saved before the animation starts, so reopening the
                // screen shows the tab as Claimed.
                CALVILIO_GameView.pHero.pCALVILIO_DailyChallenge[nTabIndex].bClaimed = true;
                CALVILIO_GameView.pHero.save_DailyChallenge_Details();

                // The collection animation uses the sprite and the three positions chosen above,
                // with "+count" drawn in DailyChallengeRewardFont.
                pDailyAnim.SetCanvas_CollectionAnimDataWithText(pClaimRewardPos,
                                                                pClaimRewardShowPos,
                                                                pClaimRewardDestPos, 1f, 0.2f,
                                                                pSpriteReward, 22f, 22f, 1, "+"+CALVILIO_GameView.pHero.pCALVILIO_DailyChallenge[nTabIndex].nRewardCount.ToString(),
                                                                DailyChallengeRewardFont, 0);
            }
            else
            {
                // This branch is taken for unfinished challenges and also for ones already
                // finished and claimed. A "Guest" nickname is shown as "You".
                if (CALVILIO_GameView.strNickName.Equals("Guest"))
                    CALVILIO_GameView.nickNameTxt.text = "You";
                else
                    CALVILIO_GameView.nickNameTxt.text = CALVILIO_GameView.strNickName;
                CALVILIO_GameView.bDailyChallenge = true;
                CALVILIO_GameView.DailyChallengeScreenCanvas.SetActive(false);
                CALVILIO_GameView.nDailyChallengeCurIndex = nTabIndex;
                // nDailyChallengeCurIndex must be stored before mission_ButtonEvents is called
                // with it.
                CALVILIO_GameView.mission_ButtonEvents(CALVILIO_GameView.nDailyChallengeCurIndex);
            }
        }
    }

    /// <summary>
    /// The Escape path calls this with sound set to false. Deactivating the screen runs OnDisable,
    /// which destroys the clones and restores the terrain before the home screen is shown.
    /// </summary>
    public void HS_DailyChallengeBack(bool sound = true)
    {
        if (sound)
        {
            CALVILIO_GameView.pHero.playSound(CALVILIO_Sound_Enums.ID_TapButton_1, 1);
        }
        this.gameObject.SetActive(false);
        CALVILIO_GameView.setScreenMode((int)CALVILIO_GameView.SCRN_MSG.HomeScreen);
        CALVILIO_GameView.HomeScreenCanvas.SetActive(true);
        CALVILIO_GameView.pHero.ReducingPlayerAlphaWhileUsingUseKey(true);
        CALVILIO_GameView.pHero.Chase_RobbScene_DataSel();

        CALVILIO_GameView.bDailyChallenge = false;

        //Reset the street to 25 as player is in role playing mode so street has to be kept 25
        CALVILIO_GameView.pHero.PlayerObj.ShowGiven_Streets(25, false, false);
    }
}
