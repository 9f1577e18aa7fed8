/*
 * Drives the shop, the out-of-lives popup and their side screens through the host's scene command
 * runner, then checks on-screen text, live component state, static game fields, saved preferences
 * and the logs kept for billing, analytics, sharing and web views. Small helpers turn tab names
 * and row indexes into scene paths and "tap" or "show" command strings, and every test starts from
 * Build before opening a screen through the same handler the real button uses. Time moves only
 * through "wait" commands or direct engine steps, so each wait length picks a moment either inside
 * an animation, count-up or cooldown, or just after it. In these tests a purchase that was not
 * first passed to ApproveNextPurchase is logged as declined.
 */
using System.Linq;
using System.Text.RegularExpressions;
using Firebase.Analytics;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using WebViewSdk;
using Xunit;
using static Scene;
using GV = CALVILIO_GameView;
using K = CALVILIO_Constants;

/// <summary>Shop, purchases, out-of-lives popup, toast, coin fly-in and button press animation, run through the host's scene.</summary>
public class ShopTests
{
    /// <summary>
    /// Both prefixes end in a slash, so the helpers below append child names straight onto them.
    /// </summary>
    const string SHOP = "ShopScreenCanvas/", NML = "NoMoreLivesCanvas/MasterObj/";

    /// <summary>
    /// Produces "tap &lt;path&gt; &lt;handler&gt;" plus " &lt;arg&gt;" only when an argument is
    /// given, and returns the runner's reply, which some tests search for "tap ignored".
    /// </summary>
    static string Tap(string path, string handler, string arg = null) => Scene.Run("tap " + path + " " + handler + (arg == null ? "" : " " + arg));
    /// <summary>
    /// Row("Store", 9) gives "ShopScreenCanvas/StoreTab_Content/Scroll View/Viewport/Content/9";
    /// the same tab word also forms the header name, such as "StoreHeading".
    /// </summary>
    static string Row(string tab, int i) => SHOP + tab + "Tab_Content/Scroll View/Viewport/Content/" + i;
    /// <summary>
    /// Every tab's price button is tapped with the same ShopBtnClick handler, so the row path alone
    /// tells purchases apart.
    /// </summary>
    static string Buy(string tab, int i) => Tap(Row(tab, i) + "/PriceButton", "ShopScreenManager.ShopBtnClick");
    /// <summary>
    /// Tab switching and leaving the shop are both sent to the Back object; the handler name
    /// chooses what happens.
    /// </summary>
    static string Shop(string handler) => Tap(SHOP + "Back", "ShopScreenManager." + handler);
    /// <summary>
    /// The dump lists each object as name "text", which is the form the Contains and Matches checks
    /// look for.
    /// </summary>
    static string Show(string path) => Scene.Run("show " + path);
    /// <summary>
    /// Reads values the dump does not carry, such as an image's fill amount or a text's alpha.
    /// </summary>
    static T Get<T>(string path) where T : Component => GameHost.FindPath(path, false).GetComponent<T>();
    static int Lives => GV.pHero.pCalviLio_LifeCalc.getCurrentLifeCount();
    /// <summary>A fresh start; the pause flag is a static that a paused run of an earlier test leaves set.</summary>
    static void Build(params string[] env) { Scene.Build(env); CALVILIO_Hero.bPauseButton = false; }
    /// <summary>
    /// The one-second wait lets the screen settle before anything is checked.
    /// </summary>
    static void OpenShop() { Tap("HomeScreenCanvas/Shop_Icon", "HomeScreenManager.HS_ShopBtn"); Scene.Run("wait 1"); }
    static void OpenFree() { Tap("HomeScreenCanvas/FreeLives", "HomeScreenManager.HS_FreeLives"); Scene.Run("wait 1"); }
    /// <summary>
    /// The shop opens on the store tab, so reaching the boost tab takes a tab tap after opening.
    /// </summary>
    static void OpenBoost() { OpenShop(); Shop("BoostbtnEvent"); }
    static void OpenNml() { Tap("HomeScreenCanvas/LifeIcon", "HomeScreenManager.HS_AddLife"); Scene.Run("wait 1"); }

    // ---------------- Tabs ----------------

    [Fact]
    public void ShopOpensOnTheStoreTabWithPricesTitlesAndBalances()
    {
        Build();
        // A known balance lets the header be checked; 300 shows without a separator, while the
        // boost test shows "8,000".
        K.nTotNoOfCoins = 300;
        OpenShop();
        string s = Show(Row("Store", 9));
        Assert.Contains("PriceButton \"$0.99\"", s);
        Assert.Contains("Heading1 \"5 Lives\"", s);
        s = Show("ShopScreenCanvas");
        Assert.Contains("StoreHeading \"Store\"", s);
        Assert.Contains("CoinImgBtn \"300\"", s);
        Assert.Contains("LifeImgBtn \"5\"", s);
        Assert.Contains("BlinkerText \"Remove Ads\"", s);
        // Only the store tab's content is active right after opening.
        Assert.False(On(SHOP + "ComboTab_Content"));
        // The selected tab's heading is drawn at 1.1 scale and the others at 1.
        Assert.Equal(1.1f, GameHost.FindPath(SHOP + "StoreHeading", false).transform.localScale.x);
        // Debug.Errors gathers any errors logged while the shop was built and shown.
        Assert.Empty(Debug.Errors);
    }

    /// <summary>
    /// Each case gives a tab handler, the tab word, a row and that row's title and price; boost
    /// prices are plain coin counts and free rows show "Get it".
    /// </summary>
    [Theory]
    [InlineData("CombobtnEvent", "Combo", 3, "Champion Combo", "$9.99")]
    [InlineData("BoostbtnEvent", "Boost", 1, "Coin Magnet", "500")]
    [InlineData("FreebtnEvent", "Free", 2, "More Games", "Get it")]
    public void TabButtonsSwitchTheContentAndEnlargeTheirHeader(string handler, string tab, int row, string title, string price)
    {
        Build();
        OpenShop();
        Shop(handler);
        Assert.True(On(SHOP + tab + "Tab_Content"));
        Assert.False(On(SHOP + "StoreTab_Content"));
        string s = Show(Row(tab, row));
        Assert.Contains("Heading1 \"" + title + "\"", s);
        Assert.Contains("PriceButton \"" + price + "\"", s);
        Assert.Equal(1.1f, GameHost.FindPath(SHOP + tab + "Heading", false).transform.localScale.x);
        Assert.Equal(1f, GameHost.FindPath(SHOP + "StoreHeading", false).transform.localScale.x);
    }

    // ---------------- Store / combo purchases ----------------

    [Fact]
    public void StorePurchaseReachesBillingWhichAnswersUnpaid()
    {
        Build();
        OpenShop();
        // Clearing first means the log holds only this test's purchase.
        StandInStore.Log.Clear();
        Buy("Store", 1);
        // The wait gives the store time to answer before the log is read.
        Scene.Run("wait 1");
        Assert.Equal(new[] { "com.calvilio.streetchaser.coins2 failed: PaymentDeclined" }, StandInStore.Log);
        // A fresh build starts with no coins, and a declined pack adds none.
        Assert.Equal(0, K.nTotNoOfCoins);
        Assert.Contains("CoinImgBtn \"0\"", Show("ShopScreenCanvas"));
    }

    [Fact]
    public void OfflineStoreTapShowsTheNoInternetAlertWithoutBilling()
    {
        Build();
        OpenShop();
        StandInStore.Log.Clear();
        // With the network off the tap stops at the alert and billing is never asked, so the log
        // stays empty.
        Scene.Run("net off");
        Buy("Store", 1);
        Assert.True(On("NoInternetConnectionAlert"));
        Assert.Empty(StandInStore.Log);
        // Escape closes only the alert; the shop underneath stays open.
        Scene.Run("key escape");
        Assert.False(On("NoInternetConnectionAlert"));
        Assert.True(On("ShopScreenCanvas"));
    }

    [Fact]
    public void PaidPackCountsUpWhileTheShopIsOpenAndCreditsAtTheEnd()
    {
        Build();
        // Starting at 100 and ending at 7600 means this pack adds 7500.
        K.nTotNoOfCoins = 100;
        OpenShop();
        StandInStore.ApproveNextPurchase("com.calvilio.streetchaser.coins2");
        Buy("Store", 1);
        // Halfway through, the header counts strictly between 100 and 7600 while the saved total
        // is still 100.
        Scene.Run("wait 0.5");
        int nShown = int.Parse(Get<Text>(SHOP + "CoinImgBtn").text);
        Assert.InRange(nShown, 101, 7599);
        Assert.Equal(100, K.nTotNoOfCoins);
        Scene.Run("wait 1");
        // After the count-up ends, the total is credited, the count-up flag is cleared and the
        // preference holds the new value.
        Assert.Equal(7600, K.nTotNoOfCoins);
        Assert.Contains("CoinImgBtn \"7600\"", Show("ShopScreenCanvas"));
        Assert.False(GV.bPurchaseWindow_coinAdd);
        Assert.Equal(7600, CALVILIO_Preference.getInstance()._Get<int>(K.playerPref_TotCoins));
    }

    [Fact]
    public void SpentOneTimeOfferGreysOnlyItsOwnComboRowAndIgnoresTaps()
    {
        // Combo row 4 is a one-time offer; buying it takes the balance from 0 to 20000 and sets
        // nDealComboOffer_1 to 0.
        Build();
        OpenShop();
        Shop("CombobtnEvent");
        StandInStore.ApproveNextPurchase("com.calvilio.streetchaser.offer1");
        Buy("Combo", 4);
        Scene.Run("wait 1.5");
        Assert.Equal(0, GV.pHero.nDealComboOffer_1);
        Assert.Equal(20000, K.nTotNoOfCoins);
        // Leaving and reopening the shop rebuilds the combo rows, which is when the spent offer's
        // button is hidden.
        Shop("ShopBackBtnEvent");
        OpenShop();
        Shop("CombobtnEvent");
        Assert.False(On(Row("Combo", 4) + "/PriceButton"));
        // The neighbouring row keeps its price, so only the spent offer is greyed.
        Assert.Contains("PriceButton \"$2.99\"", Show(Row("Combo", 5)));
        StandInStore.Log.Clear();
        // A second tap on the spent offer reaches no billing at all.
        Buy("Combo", 4);
        Scene.Run("wait 0.5");
        Assert.Empty(StandInStore.Log);
    }

    // ---------------- Boost ----------------

    [Fact]
    public void BoostUpgradePaysRaisesTheLevelBarAndSavesIt()
    {
        Build();
        OpenBoost();
        // Boost row 2 is paid in lives: a fresh hero has 5, this buy leaves 4, and the next level
        // shows a price of "2".
        Buy("Boost", 2);
        Assert.Equal(4, Lives);
        Assert.Equal(1, GV.pHero.pPurchaseItemsData_Boost[2].nCurUpgradeState);
        // The fill bar is the level out of five, so level 1 gives 0.2.
        Assert.Equal(0.2f, Get<Image>(Row("Boost", 2) + "/HeadingFilledImg").fillAmount);
        string s = Show(Row("Boost", 2));
        Assert.Contains("PriceButton \"2\"", s);
        Assert.Contains("Heading2 \"Revive with 35% energy\"", s);
        // After Scene.Build(true) the level still reads 1, which is how the save is checked.
        Scene.Build(true);
        Assert.Equal(1, GV.pHero.pPurchaseItemsData_Boost[2].nCurUpgradeState);
    }

    [Fact]
    public void BoostStopsAtLevelFiveAndHidesItsPrice()
    {
        Build();
        // Level 4 with 20000 coins: the last level costs 8,000, leaving 12000.
        K.nTotNoOfCoins = 20000;
        GV.pHero.pPurchaseItemsData_Boost[1].nCurUpgradeState = 4;
        OpenBoost();
        Assert.Contains("PriceButton \"8,000\"", Show(Row("Boost", 1)));
        Buy("Boost", 1);
        Assert.Equal(12000, K.nTotNoOfCoins);
        // The level is kept both in K.nUpgrade_CurState and in the row's item data.
        Assert.Equal(5, K.nUpgrade_CurState[1]);
        Assert.False(On(Row("Boost", 1) + "/PriceButton"));
        Assert.False(On(Row("Boost", 1) + "/Heading2"));
        Assert.Equal(1f, Get<Image>(Row("Boost", 1) + "/HeadingFilledImg").fillAmount);
        // Calling the handler directly at level five, past the hidden button, charges nothing and
        // leaves the level at 5.
        GV.ShopScreenCanvas.GetComponent<ShopScreenManager>().ShopBtnClick();
        Assert.Equal(12000, K.nTotNoOfCoins);
        Assert.Equal(5, GV.pHero.pPurchaseItemsData_Boost[1].nCurUpgradeState);
    }

    /// <summary>
    /// Rows 1, 8 and 3 are priced in coins, keys and lives; each case gives the alert text and the
    /// store list's expected scroll position.
    /// </summary>
    [Theory]
    [InlineData(1, "Need<color=\"yellow\"><b> 500 </b></color>Coins", "Would you like to get more coins?", 0f)]
    [InlineData(8, "Need<color=\"yellow\"><b> 3 </b></color>Keys", "Would you like to get more keys?", 322.5917f)]
    [InlineData(3, "Need<color=\"yellow\"><b> 1 </b></color>Lives", "Would you like to get more lives?", 502.1296f)]
    public void ShortBalanceShowsTheNotEnoughAlertWhoseStoreButtonScrollsToThatPack(int row, string heading, string text, float dest)
    {
        Build();
        // Draining all lives makes the life-priced row short too; coins and keys already start at
        // zero.
        GV.pHero.pCalviLio_LifeCalc.decreaseLifeCount(5);
        OpenBoost();
        Buy("Boost", row);
        Assert.True(On(SHOP + "NotEnoughAlert"));
        Assert.Equal(heading, Get<Text>(SHOP + "NotEnoughAlert/Heading").text);
        Assert.Equal(text, Get<Text>(SHOP + "NotEnoughAlert/Description").text);
        // A short balance never raises the level.
        Assert.Equal(0, GV.pHero.pPurchaseItemsData_Boost[row].nCurUpgradeState);
        // The alert's store button closes it, selects tab 0 and scrolls the store list to the pack
        // for the missing currency.
        Tap(SHOP + "NotEnoughAlert/StoreBtn", "ShopScreenManager.AlertStoreBtnEvent");
        Scene.Run("wait 1");
        Assert.False(On(SHOP + "NotEnoughAlert"));
        Assert.True(On(SHOP + "StoreTab_Content") && !On(SHOP + "BoostTab_Content"));
        Assert.Equal(0, ShopScreenManager.getCurrentTab());
        // The position is compared to two decimal places.
        Assert.Equal(dest, GameHost.FindPath(Row("Store", 0), false).transform.parent.localPosition.y, 2);
        Assert.Equal(1.1f, GameHost.FindPath(SHOP + "StoreHeading", false).transform.localScale.x);
        Assert.Equal(1f, GameHost.FindPath(SHOP + "BoostHeading", false).transform.localScale.x);
    }

    [Fact]
    public void BackKeyClosesTheNotEnoughAlertAfterItsClipBeforeLeavingTheShop()
    {
        // Row 0 is also unaffordable on a fresh build, so the alert opens.
        Build();
        OpenBoost();
        Buy("Boost", 0);
        // Half a second after escape the alert's closing clip is still playing, and by 1.2 seconds
        // it is gone while the shop remains.
        Scene.Run("key escape", "wait 0.5");
        Assert.True(On(SHOP + "NotEnoughAlert"));
        Scene.Run("wait 0.7");
        Assert.False(On(SHOP + "NotEnoughAlert"));
        Assert.True(On("ShopScreenCanvas"));
    }

    [Fact]
    public void UpgradeFliesTenIconsThatAreGoneWhenTheAnimationEnds()
    {
        Build();
        OpenBoost();
        // Buying row 3 starts a fly-in of ten icons named childcanvas0 to childcanvas9, each
        // tagged [Life], under parentCanvas.
        Buy("Boost", 3);
        string s = Show("parentCanvas");
        Assert.Equal(10, Regex.Matches(s, @"childcanvas\d \[Life\]").Count);
        Scene.Run("wait 0.5");
        // Halfway through, some icons have landed and some are still flying.
        Assert.InRange(Regex.Matches(Show("parentCanvas"), "childcanvas").Count, 1, 9);
        Scene.Run("wait 0.6");
        // Once every icon has landed, the whole container is destroyed and the animation reports
        // it is idle.
        Assert.Null(GameHost.FindPath("parentCanvas", false));
        Assert.False(GV.ShopScreenCanvas.GetComponent<CALVILIO_CollectionAnim>().GetAnimStatus());
        Buy("Boost", 3);
        for (int i = 0; i < 4; i++) EngineLoop.Step(0.25f);   // slow frames: icons 0 and 1 land in the same one
        Assert.Null(GameHost.FindPath("parentCanvas", false));
        Assert.False(GV.ShopScreenCanvas.GetComponent<CALVILIO_CollectionAnim>().GetAnimStatus());
    }

    // ---------------- Free tab ----------------

    [Fact]
    public void VideoRowPaysTheVideoCoinsAndThenShowsItsCooldown()
    {
        Build();
        OpenFree();
        Buy("Free", 0);
        Scene.Run("wait 0.5");
        // The video row pays 20 coins and stores 1 in the reward-video preference.
        Assert.Equal(20, K.nTotNoOfCoins);
        Assert.Equal(1, CALVILIO_Preference.getInstance()._Get<int>(K.playerPref_rewardvidstatus));
        // Moving the last-shown time 90 seconds back makes the countdown read 03 : 30, or 03 : 29
        // if a second ticks over first.
        GV.dRewardedVideoLastShowIntervelSecShop -= 90;
        Scene.Run("wait 0.1");
        Assert.Matches("PriceButton \"03 : (30|29)\"", Show(Row("Free", 0)));
        Assert.Contains("Heading2 \"20 coins added\"", Show(Row("Free", 0)));
        // While the countdown runs, taps on the row are ignored.
        Assert.Contains("tap ignored", Buy("Free", 0));
    }

    [Fact]
    public void VideoRowWithoutALoadedVideoShowsAToastThatFadesAndHides()
    {
        // UNITY_OFFLINE=1 leaves no rewarded video loaded, so the row shows a toast and pays
        // nothing.
        Build("UNITY_OFFLINE=1");
        GV.dRewardedVideoLastShowIntervelSecShop = GV.currentTimeSecs() - 330; // off cooldown, away from a whole minute (which requests a video)
        Scene.Run("net on");
        OpenFree();
        Buy("Free", 0);
        Assert.Contains("Tst_Txt \"No video available right now\"", Show("ToastCanvas"));
        Assert.Equal(0, K.nTotNoOfCoins);
        Scene.Run("wait 2.5");
        // At 2.5 seconds the toast text is partway through its fade, and by 3.1 seconds the toast
        // canvas is hidden.
        Assert.InRange(Get<Text>("ToastCanvas/ToastBg/Tst_Txt").color.a, 0.1f, 0.4f);
        Scene.Run("wait 0.6");
        Assert.False(On("ToastCanvas"));
    }

    [Fact]
    public void WheelRowOpensTheWheelAndItsBackKeyReturnsToTheShop()
    {
        Build();
        OpenFree();
        Buy("Free", 1);
        Assert.True(On("LuckyWheelCanvas"));
        Assert.False(On("ShopScreenCanvas"));
        // cameFromShop is set on the way in and cleared on the way out, so escape from the wheel
        // returns to the shop's free tab.
        Assert.True(CALVILIO_LuckyWheel.cameFromShop);
        Scene.Run("key escape", "wait 0.5");
        Assert.False(On("LuckyWheelCanvas"));
        Assert.True(On(SHOP + "FreeTab_Content"));
        Assert.False(CALVILIO_LuckyWheel.cameFromShop);
        Scene.Run("key escape", "wait 0.5");
        // A second escape leaves the shop for home, screen mode 0.
        Assert.True(On("HomeScreenCanvas"));
        Assert.Equal(0, GV.nScreenMode);
    }

    [Theory]
    [InlineData(1f, 0)]
    [InlineData(2.5f, 25)]
    public void MoreGamesRowPaysOnlyWhenThePageStayedOpenOverTwoSeconds(float fOpen, int nCoins)
    {
        Build();
        OpenFree();
        WebView.ShownUrls.Clear();
        Buy("Free", 2);
        Assert.True(On("MoreGamesCanvas"));
        // Exactly one page is opened, and its address carries the game's source tag.
        Assert.Contains("an_moregames_v2.php?src=streetchaser&insts=", WebView.ShownUrls.Single());
        Scene.Run("wait " + fOpen);
        Tap("MoreGamesCanvas/Close", "ShopScreenManager.MoreGamesClose");
        Scene.Run("wait 0.1");
        Assert.False(On("MoreGamesCanvas"));
        Assert.Equal(nCoins, K.nTotNoOfCoins);
        Assert.Equal(nCoins == 0, GV.bMoreGameEnableInPurchaseWindow);
        if (nCoins > 0)
        {
            // Once paid, the row shows a thirty-minute countdown and the clicked preference is set
            // to 1.
            Assert.Matches("PriceButton \"00 : (30 : 00|29 : 59)\"", Show(Row("Free", 2)));
            Assert.Equal(1, CALVILIO_Preference.getInstance()._Get<int>(K.playerPref_didClickMoreGames));
        }
    }

    [Fact]
    public void LikeRowSignsInFirstThenOpensTheLikePage()
    {
        // The account file signs a player in when the scene is built, which lets the like row go
        // straight to the page.
        string dir = Scene.Folder(("fb.json", "{\"player\":{\"id\":\"100\",\"name\":\"Ann\",\"chaseScore\":1,\"missionScore\":1},\"friends\":[]}"));
        Build("FB_ACCOUNT_FILE=" + dir + "/fb.json");
        OpenFree();
        // Row 3 shows the invite sprite while row 1's icon is hidden.
        Assert.Equal("fbInviteImg", Get<Image>(Row("Free", 3) + "/Icon").sprite.name);
        Assert.False(On(Row("Free", 1) + "/Icon"));
        Buy("Free", 3);
        Scene.Run("wait 0.5");
        Assert.True(On(SHOP + "LikePageView"));
        // bLikeReGamePage reads false after the like page opens.
        Assert.False(GV.bLikeReGamePage);
        Scene.Run("key escape");
        Assert.False(On(SHOP + "LikePageView"));
        Assert.True(On("ShopScreenCanvas"));
    }

    [Theory]
    [InlineData(4, 50, "WhatsApp")]
    [InlineData(5, 25, "Mail")]
    [InlineData(6, 25, "SMS")]
    public void ShareRowPaysItsCoinsAndCountsDownItsCooldown(int row, int nCoins, string id)
    {
        // Intervals of 10 for all three share rows; after 30 seconds the countdown reads 00 : 09 :
        // 30, so the interval counts minutes.
        string dir = Scene.Folder(("rc.txt", "shop_whatsapp_interval=10\nshop_mail_interval=10\nshop_msg_interval=10\n"));
        Build("REMOTE_CONFIG_FILE=" + dir + "/rc.txt");
        OpenFree();
        NativeShare.SharedItems.Clear();
        Buy("Free", row);
        Scene.Run("wait 0.2");
        Assert.Single(NativeShare.SharedItems);
        // Each share logs a "Free Tab" event whose ID names the channel.
        Assert.Contains("Name=Free Tab ID=" + id, FirebaseAnalytics.LoggedEvents.Last());
        Assert.Equal(nCoins, K.nTotNoOfCoins);
        Assert.Contains("Heading2 \"" + nCoins + " coins added\"", Show(Row("Free", row)));
        // All three share clocks are moved back, so each case only needs its own row's countdown.
        GV.whatsappShareTime -= 30; GV.mailShareTime -= 30; GV.smsShareTime -= 30;
        Scene.Run("wait 0.1");
        Assert.Matches("PriceButton \"00 : 09 : (30|29)\"", Show(Row("Free", row)));
        Assert.Contains("tap ignored", Buy("Free", row));
    }

    // ---------------- Back ----------------

    [Theory]
    [InlineData("HomeScreenCanvas", 0, "tap HomeScreenCanvas/Shop_Icon HomeScreenManager.HS_ShopBtn")]
    [InlineData("MenuScreenCanvas", 12, "tap HomeScreenCanvas/MenuBtn HomeScreenManager.HS_MenuBtn", "tap MenuScreenCanvas/ShopBtn MenuScreenManager.HS_ShopBtn")]
    [InlineData("PauseAlertCanvas", 2, "tap Player CALVILIO_GameView.mission_ButtonEvents 3", "wait 1.5", "tap MissionInfoCanvas/MasterObj/TapToContinue MissionInfoScript.HS_TapToContinue", "wait 2", "key escape", "wait 1", "tap PauseAlertCanvas/Boost PauseAlertScript.Boost")]
    public void BackReturnsToTheScreenTheShopWasOpenedFrom(string screen, int mode, params string[] open)
    {
        Build();
        Scene.Run(open);
        Scene.Run("wait 1");
        Assert.True(On("ShopScreenCanvas"));
        Assert.False(On(screen));
        // Escape must return to the screen the shop was opened from, not always to home.
        Scene.Run("key escape", "wait 0.2");
        Assert.False(On("ShopScreenCanvas"));
        Assert.True(On(screen));
        Assert.Equal(mode, GV.nScreenMode);
        Assert.Empty(Debug.Errors);
    }

    // ---------------- Out of lives ----------------

    [Fact]
    public void OutOfLivesPopupShowsLivesRefillTimerAndThePackPrices()
    {
        Build();
        // With full lives the popup shows 5 and hides the +1 badge.
        OpenNml();
        Assert.Contains("LifeCnt \"5\"", Show(NML + "Life"));
        Assert.False(On(NML + "LifePlusOne"));
        // Tapping the backdrop closes the popup; the wait lets it finish closing before it is
        // reopened.
        Tap("NoMoreLivesCanvas", "NoMoreLives.CloseNoMoreLives");
        Scene.Run("wait 1.2");
        GV.pHero.pCalviLio_LifeCalc.decreaseLifeCount(5);
        // Resetting the last-added time makes the refill timer read 10 : 00, or 9 : 59 after a
        // tick.
        GV.pHero.pCalviLio_LifeCalc.setLastLifeAddedTime();
        OpenNml();
        string s = Show("NoMoreLivesCanvas");
        Assert.Contains("RemainingLives \"No More Lives\"", s);
        Assert.Contains("LifeCnt \"0\"", s);
        Assert.Matches("TimeForNextLife \"(10 : 00|9 : 59)\"", s);
        Assert.True(On(NML + "LifePlusOne"));
        Assert.Contains("Price1 \"$0.99\"", Show(NML + "1"));
        Assert.Contains("Price1 \"$3.99\"", Show(NML + "3"));
    }

    [Fact]
    public void LifePackTapsReachBillingAndAPaidPackCreditsAtOnce()
    {
        Build();
        OpenNml();
        StandInStore.Log.Clear();
        // Life packs 2 and 3 are bought straight from the popup; the declined one still logs the
        // popup analytics event.
        Tap(NML + "2", "NoMoreLives.HS_ShopBtnClick");
        Scene.Run("wait 0.2");
        Assert.Equal("com.calvilio.streetchaser.lives2 failed: PaymentDeclined", StandInStore.Log.Single());
        Assert.Contains("PopupDetails Name=NoMoreLifeInApp ProductID=10", FirebaseAnalytics.LoggedEvents);
        StandInStore.ApproveNextPurchase("com.calvilio.streetchaser.lives3");
        Tap(NML + "3", "NoMoreLives.HS_ShopBtnClick");
        Scene.Run("wait 0.2");
        // A paid life pack lands within 0.2 seconds with no count-up, and the popup's counter
        // shows 45 too.
        Assert.Equal(45, Lives);
        Assert.False(GV.bPurchaseWindow_LifeAdd);
        Assert.Contains("LifeCnt \"45\"", Show(NML + "Life"));
    }

    [Fact]
    public void GetFreeOpensTheShopFreeTabAndBackReturnsHome()
    {
        Build();
        OpenNml();
        // Get-free opens the shop on the free tab in screen mode 6 with the free header enlarged.
        Tap(NML + "WatchVideoBtn", "NoMoreLives.HS_GetFree");
        Scene.Run("wait 1");
        Assert.False(On("NoMoreLivesCanvas") || On("HomeScreenCanvas"));
        Assert.True(On(SHOP + "FreeTab_Content"));
        Assert.Equal(6, GV.nScreenMode);
        Assert.Equal(1.1f, GameHost.FindPath(SHOP + "FreeHeading", false).transform.localScale.x);
        // Back from there goes home, not back to the popup.
        Scene.Run("key escape", "wait 0.2");
        Assert.True(On("HomeScreenCanvas"));
    }

    [Fact]
    public void AskFriendsOfflineShowsTheAlertAndOnlineOpensAskFriendsWithoutMe()
    {
        string dir = Scene.Folder(("fb.json", "{\"player\":{\"id\":\"100\",\"name\":\"Ann\",\"chaseScore\":1,\"missionScore\":1},\"friends\":[{\"id\":\"101\",\"name\":\"Bob\",\"chaseScore\":1,\"missionScore\":1}]}"));
        Build("FB_ACCOUNT_FILE=" + dir + "/fb.json");
        // Signing in through the home button loads the player and one friend from the account
        // file.
        Tap("HomeScreenCanvas/FBBtn", "HomeScreenManager.HS_FaceBookBtn");
        Scene.Run("wait 1");
        OpenNml();
        Scene.Run("net off");
        // Offline, the ask-friends button shows the alert and does not open the friends list.
        Tap(NML + "AskFriendsBtn", "NoMoreLives.HS_AskFriends");
        Assert.True(On("NoInternetConnectionAlert"));
        Assert.False(On("AskFriendsCanvas"));
        Scene.Run("key escape", "net on", "wait 1");
        Assert.False(On("NoInternetConnectionAlert"));
        Tap(NML + "AskFriendsBtn", "NoMoreLives.HS_AskFriends");
        Assert.True(On("AskFriendsCanvas"));
        Assert.False(On("NoMoreLivesCanvas"));
        // The list holds only the friend's id; the signed-in player's own id is left out.
        Assert.Equal(new[] { "101" }, GV.listAskLife.Select(a => a.userID));
    }

    [Fact]
    public void BackKeyWaitsForTheDropInClipThenClosesThePopup()
    {
        Build();
        Tap("HomeScreenCanvas/LifeIcon", "HomeScreenManager.HS_AddLife");
        // Escape during the drop-in clip is ignored, so the popup is still open 1.5 seconds later.
        Scene.Run("key escape", "wait 1.5");
        Assert.True(On("NoMoreLivesCanvas"));
        // A later escape starts the closing clip; it is still open at 0.5 seconds and closed by
        // 1.1 seconds.
        Scene.Run("key escape", "wait 0.5");
        Assert.True(On("NoMoreLivesCanvas"));
        Scene.Run("wait 0.6");
        Assert.False(On("NoMoreLivesCanvas"));
        Assert.True(On("HomeScreenCanvas/Shop_Icon"));
    }

    // ---------------- Button press animation ----------------

    static int Touch(Animator anim, TouchPhase? phase)
    {
        // A null phase sends no new touch, so the step shows what the animator does on a frame
        // with no touch.
        if (phase != null) Input.SetTouch(new Touch { phase = phase.Value });
        EngineLoop.Step(GameHost.FRAME);
        // ANIM_STATE is 0 at rest, 1 while pressed and 2 on release.
        return anim.GetInteger("ANIM_STATE");
    }

    [Fact]
    public void PressAnimationFollowsTheTouchOnlyOnTheSelectedButton()
    {
        Build();
        GameObject btn = GameHost.FindPath("HomeScreenCanvas/Shop_Icon", false);
        Animator anim = btn.GetComponent<Animator>();
        Assert.IsType<AnimatorOverrideController>(anim.runtimeAnimatorController);
        EventSystem.current.currentSelectedGameObject = GameHost.FindPath("HomeScreenCanvas/Missions", false);
        // While another button is selected, touches leave this button's state at 0.
        Assert.Equal(0, Touch(anim, TouchPhase.Began));
        Assert.Equal(0, Touch(anim, null));
        EventSystem.current.currentSelectedGameObject = btn;
        Assert.Equal(1, Touch(anim, TouchPhase.Began));
        Assert.Equal(1, Touch(anim, TouchPhase.Moved));
        // Ending the touch moves to 2, and the next frame with no touch brings it back to 0.
        Assert.Equal(2, Touch(anim, TouchPhase.Ended));
        Assert.Equal(0, Touch(anim, null));
        Animator own = new GameObject("AnimatedButton").AddComponent<Animator>();   // a button that carries its own Animator
        // Adding CanvasButtonAnimation to an object that already has an Animator still gives it an
        // override controller.
        own.gameObject.AddComponent<CanvasButtonAnimation>();
        Assert.IsType<AnimatorOverrideController>(own.runtimeAnimatorController);
        Assert.Empty(Debug.Errors);
    }
}
