/*
 * Tests that drive the game's menu, settings, nickname editor and share popup through the host's
 * text commands. Each test builds a scene with Scene.Build, taps handlers by object path, advances
 * simulated time with "wait", and then asserts on static game state in GV and K, on PlayerPrefs,
 * on printed object dumps, and on recorded fakes such as FirebaseAnalytics.LoggedEvents,
 * WebView.ShownUrls, Social.ShownUI and NativeShare.SharedItems. Scene.Build(true) restarts on the
 * same data folder, so a second half of a test can check what was saved. The recording lists are
 * static, so a test clears any list it asserts on before acting.
 */
using System.IO;
using System.Linq;
using Firebase.Analytics;
using UnityEngine;
using WebViewSdk;
using Xunit;
using static Scene;
using GV = CALVILIO_GameView;
using K = CALVILIO_Constants;

/// <summary>Menu and carousel, settings and languages, nickname and the share popup, run through the host's scene.</summary>
public class MenuSettingsTests
{
    /// <summary>
    /// SET and LANG end in '/' so child names can be appended directly, and LANG.TrimEnd('/') gives
    /// the language tab object itself.
    /// </summary>
    const string SET = "SettingsCanvas/MasterObj/BG/LayoutGroup/", LANG = "SettingsCanvas/LanguageTab/", NICK = "EditNickNameCanvas/MasterObj/";

    /// <summary>
    /// Builds a "tap &lt;path&gt; &lt;handler&gt;" command and appends " arg" only when arg is
    /// given, so Tap("X", "M.H") sends "tap X M.H"; it returns whatever the host printed.
    /// </summary>
    static string Tap(string path, string handler, string arg = null) => Scene.Run("tap " + path + " " + handler + (arg == null ? "" : " " + arg));
    static string Menu(string handler) => Tap("MenuScreenCanvas", "MenuScreenManager." + handler);
    /// <summary>
    /// The path defaults to the canvas root, but the toggle and button tests pass the exact child
    /// so the tap lands on that object.
    /// </summary>
    static string Settings(string handler, string path = "SettingsCanvas") => Tap(path, "SettingsScreenManager." + handler);
    static string Share(string handler) => Tap("AllShareAlert", "AllShareScreenManager." + handler);
    /// <summary>
    /// Returns the host's text dump of the object and its children; tests match fragments such as
    /// Price "Ready" or [Coin] in it.
    /// </summary>
    static string Show(string path) => Scene.Run("show " + path);
    static void OpenMenu() => Tap("HomeScreenCanvas/MenuBtn", "HomeScreenManager.HS_MenuBtn");
    /// <summary>
    /// Waits 0.4 s after the right arrow because one carousel step is still moving at 0.1 s and has
    /// settled by 0.4 s, as the arrow test checks.
    /// </summary>
    static void Right() { Menu("HS_CharRightBtn"); Scene.Run("wait 0.4"); }

    /// <summary>A restart on a saved state where characters 0 and 1 are owned and 1 is played.</summary>
    static void BuildOwningCharacter1()
    {
        // The first build starts a fresh data folder, so the values written next go into that
        // folder's saved state.
        Scene.Build();
        // The same string is what the purchase test saves after buying character 1 on a fresh
        // state, where ready_character_idx becomes {1, 1, 0, 0, 0}.
        CALVILIO_Preference.getInstance()._Set(K.playerPref_hero_purchase, "~~~1~1~0~0~0~~~~~");
        CALVILIO_Preference.getInstance()._Set(K.playerPref_hero_menu, 1);
        // Restarting with keepData reloads the two values just written, so the scene comes up
        // owning characters 0 and 1 with 1 played.
        Scene.Build(true);
    }

    /// <summary>
    /// The one-second wait lets the settings panel finish opening before any of its buttons are
    /// tapped.
    /// </summary>
    static void OpenSettings() { Tap("HomeScreenCanvas", "HomeScreenManager.HS_SettingsBtn"); Scene.Run("wait 1"); }

    /// <summary>
    /// Opens the language tab, selects the row named by its index, and confirms; without the final
    /// OK the choice is dropped, as another test shows.
    /// </summary>
    static void PickLanguage(int idx)
    {
        Settings("HS_Language");
        Tap(LANG + "BG/LayoutGroup/" + idx, "SettingsScreenManager.OnLanguageSelected");
        Settings("OnLanguageOkay");
    }

    // ---------------- Menu ----------------

    [Fact]
    public void MenuOpensCentredOnThePlayingCharacter()
    {
        // The carousel angle is 270 for character 0 and moves 20 per character, so character 1
        // sits at 270 + 20 = 290; the centred character gets animate 1 and the other gets 50.
        BuildOwningCharacter1();
        OpenMenu();
        Assert.Equal(1, GV.centre_character);
        Assert.Equal(290f, GV.HScam_cur_angle);
        string s = Show("MenuScreenCanvas/BuyBut");
        Assert.Contains("Price \"Ready\"", s);
        Assert.Contains("Description \"Mercurial\"", s);
        Assert.True(On("MenuScreenCanvas/MoveLeft") && On("MenuScreenCanvas/MoveRight"));
        Assert.Equal(1, GV.CS_hero_anim[1].GetInteger("animate"));
        Assert.Equal(50, GV.CS_hero_anim[0].GetInteger("animate"));
    }

    /// <summary>
    /// Going back from the shop calls ShopBackBtnEvent directly, so only the menu's OnEnable runs.
    /// The price, icon and arrows must therefore be set there rather than in a later frame, with
    /// the price shifted to x 7.5 beside the icon.
    /// </summary>
    [Fact]
    public void MenuReopenedOnAnUnownedCharacterDrawsPriceIconAndArrowsBeforeItsFirstFrame()
    {
        Scene.Build();
        OpenMenu();
        Right();
        Menu("HS_BuyCharacter");
        Assert.True(On("ShopScreenCanvas"));
        GV.ShopScreenCanvas.GetComponent<ShopScreenManager>().ShopBackBtnEvent(); // the menu's OnEnable only
        Assert.True(On("MenuScreenCanvas/MoveRight"));
        Assert.True(On("MenuScreenCanvas/BuyBut/Icon"));
        Assert.Equal(7.5f, GameHost.FindPath("MenuScreenCanvas/BuyBut/Price", false).transform.localPosition.x);
        Assert.Contains("Price \"2000\"", Show("MenuScreenCanvas/BuyBut"));
    }

    /// <summary>
    /// At character 0 the left arrow is hidden and a left tap does not start a move, so mov_btn
    /// stays false. At 0.1 s the angle is strictly between 270 and 290, and by 0.4 s it reaches
    /// 290. Three more steps reach 350, character 4, where the right arrow hides and another tap
    /// leaves the angle unchanged. Browsing never changes playing_character.
    /// </summary>
    [Fact]
    public void ArrowsMoveTheCarouselOneCharacterAndStopAtTheEnds()
    {
        Scene.Build();
        OpenMenu();
        Assert.False(On("MenuScreenCanvas/MoveLeft"));
        Menu("HS_CharLeftBtn");
        Assert.False(GV.mov_btn);
        Menu("HS_CharRightBtn");
        Scene.Run("wait 0.1");
        Assert.InRange(GV.HScam_cur_angle, 270.5f, 289.5f);
        Scene.Run("wait 0.3");
        Assert.Equal(290f, GV.HScam_cur_angle);
        Assert.Equal(1, GV.centre_character);
        Assert.Contains("Price \"2000\"", Show("MenuScreenCanvas/BuyBut"));
        Right(); Right(); Right();
        Assert.Equal(350f, GV.HScam_cur_angle);
        Assert.Equal(4, GV.centre_character);
        Assert.False(On("MenuScreenCanvas/MoveRight"));
        Right();
        Assert.Equal(350f, GV.HScam_cur_angle);
        Menu("HS_CharLeftBtn");
        Scene.Run("wait 0.4");
        Assert.Equal(330f, GV.HScam_cur_angle);
        Assert.Equal(3, GV.centre_character);
        Assert.True(On("MenuScreenCanvas/MoveRight"));
        Assert.Equal(0, GV.playing_character);
    }

    /// <summary>
    /// Character 1 costs 2000, so 5000 coins drop to 3000, and both the owned flag and the coin
    /// total are saved. The flying [Coin] objects finish and the label turns to "Ready" within 2 s.
    /// </summary>
    [Fact]
    public void BuyingACharacterTakesItsCoinsMarksItOwnedSavesItAndFliesTheCoins()
    {
        Scene.Build();
        FirebaseAnalytics.LoggedEvents.Clear();
        K.nTotNoOfCoins = 5000;
        OpenMenu();
        Right();
        Menu("HS_BuyCharacter");
        Assert.Equal(3000, K.nTotNoOfCoins);
        Assert.Equal(1, GV.ready_character_idx[1]);
        Assert.Equal("~~~1~1~0~0~0~~~~~", PlayerPrefs.GetString(K.playerPref_hero_purchase));
        Assert.Equal(3000, PlayerPrefs.GetInt(K.playerPref_TotCoins));
        Assert.Contains("CharacterPurchase character=1", FirebaseAnalytics.LoggedEvents);
        Assert.Contains("[Coin]", Show("MenuScreenCanvas"));
        Scene.Run("wait 2");
        Assert.Contains("Price \"Ready\"", Show("MenuScreenCanvas/BuyBut"));

        Scene.Build(true);
        Assert.Equal(new[] { 1, 1, 0, 0, 0 }, GV.ready_character_idx);
        Assert.Equal(3000, K.nTotNoOfCoins);

        // Character 2 and then character 3 are bought back to back; 2 s later no coin object
        // remains, so overlapping flights must all end.
        K.nTotNoOfCoins = 10000;   // a second purchase while the first one's coins still fly
        OpenMenu(); Right(); Right();
        Menu("HS_BuyCharacter"); Right(); Menu("HS_BuyCharacter");
        Scene.Run("wait 2");
        Assert.DoesNotContain("[Coin]", Show("MenuScreenCanvas"));
    }

    /// <summary>
    /// 1999 is one coin short of the 2000 price, so the shop opens in screen mode 6 on tab 0 and
    /// neither coins nor ownership change.
    /// </summary>
    [Fact]
    public void BuyingWithoutEnoughCoinsOpensTheShop()
    {
        Scene.Build();
        K.nTotNoOfCoins = 1999;
        OpenMenu();
        Right();
        Menu("HS_BuyCharacter");
        Assert.True(On("ShopScreenCanvas"));
        Assert.False(On("MenuScreenCanvas"));
        Assert.Equal(6, GV.nScreenMode);
        Assert.Equal(0, ShopScreenManager.getCurrentTab());
        Assert.Equal(1999, K.nTotNoOfCoins);
        Assert.Equal(0, GV.ready_character_idx[1]);
    }

    /// <summary>
    /// On an owned character the buy button selects it: the home screen returns in mode 0, the hero
    /// index is set, and the choice is saved under playerPref_hero_menu.
    /// </summary>
    [Fact]
    public void ChoosingAnOwnedCharacterMakesItThePlayingOneAndGoesHome()
    {
        BuildOwningCharacter1();
        OpenMenu();
        Menu("HS_CharLeftBtn");
        Scene.Run("wait 0.4");
        Menu("HS_BuyCharacter");
        Assert.True(On("HomeScreenCanvas"));
        Assert.False(On("MenuScreenCanvas"));
        Assert.Equal(0, GV.nScreenMode);
        Assert.Equal(0, GV.playing_character);
        Assert.Equal(0, GV.pHero.nHeroIndex);
        Assert.Equal(0, PlayerPrefs.GetInt(K.playerPref_hero_menu));
    }

    /// <summary>
    /// Escape while an unowned character is centred snaps the carousel back to the playing
    /// character, at angle 270, so reopening shows "Ready".
    /// </summary>
    [Fact]
    public void LeavingOnAnUnownedCharacterKeepsThePlayingOne()
    {
        Scene.Build();
        OpenMenu();
        Right();
        Scene.Run("key escape");
        Assert.True(On("HomeScreenCanvas"));
        Assert.Equal(0, GV.playing_character);
        Assert.Equal(0, GV.centre_character);
        Assert.Equal(270f, GV.HScam_cur_angle);
        OpenMenu();
        Assert.Contains("Price \"Ready\"", Show("MenuScreenCanvas/BuyBut"));
    }

    /// <summary>
    /// The credits scroll 30 × 0.9 = 27 units up in one second. Placed at 326, they are back at
    /// -479.1 after a 0.04 s wait, so the scroll wraps. On escape the tab is still active at 0.9 s
    /// and gone by 1.2 s, while its close animation plays.
    /// </summary>
    [Fact]
    public void AboutShowsTheVersionScrollsTheCreditsAndCloses()
    {
        Scene.Build();
        OpenMenu();
        Menu("HS_About");
        Assert.Contains("AboutVersionTxt \"" + Application.version + "\"", Show("MenuScreenCanvas"));
        Transform content = GameHost.FindPath("MenuScreenCanvas/AboutTab/BG/Scroll View/Viewport/Content", false).transform;
        float y = content.localPosition.y;
        Scene.Run("wait 1");
        Assert.Equal(y + 30 * 0.9f, content.localPosition.y, 2);
        content.localPosition = new Vector3(0, 326, 0);
        Scene.Run("wait 0.04");
        Assert.Equal(-479.1f, content.localPosition.y, 2);
        Scene.Run("key escape", "wait 0.9");
        Assert.True(On("MenuScreenCanvas/AboutTab"));
        Scene.Run("wait 0.3");
        Assert.False(On("MenuScreenCanvas/AboutTab"));
        Assert.True(On("MenuScreenCanvas"));
    }

    /// <summary>
    /// Online, the privacy page opens in a web view that escape hides again. Offline, the alert
    /// shows instead and no second URL is recorded, so ShownUrls keeps its single entry.
    /// </summary>
    [Fact]
    public void PrivacyPageOpensOnlineAndAlertsOffline()
    {
        Scene.Build();
        WebView.ShownUrls.Clear();
        OpenMenu();
        Menu("HS_PrivacyPolicy");
        Assert.True(On("MenuScreenCanvas/PrivacyWebView"));
        Assert.EndsWith("/fb/app_privacy_policy_noscores.html", WebView.ShownUrls.Single());
        Scene.Run("key escape");
        Assert.False(On("MenuScreenCanvas/PrivacyWebView"));
        Assert.False(WebView.IsVisible);
        Scene.Run("net off");
        Menu("HS_PrivacyPolicy");
        Assert.False(On("MenuScreenCanvas/PrivacyWebView"));
        Assert.True(On("NoInternetConnectionAlert"));
        Assert.Single(WebView.ShownUrls);
        Scene.Run("key escape");
        Assert.False(On("NoInternetConnectionAlert"));
        Assert.True(On("MenuScreenCanvas"));
    }

    /// <summary>
    /// Both the Google leaderboard and achievements call the platform Social UI, recorded in that
    /// order. Escape plus one second closes the leaderboard panel, and the Facebook button opens a
    /// separate alert canvas.
    /// </summary>
    [Fact]
    public void LeaderboardsAndAchievementsOpen()
    {
        Scene.Build();
        Social.ShownUI.Clear();
        OpenMenu();
        Menu("HS_LeaderBoard");
        Assert.True(On("MenuScreenCanvas/LeaderBoardBG/LeaderboardAnimObj"));
        Menu("HS_GoogleLeaderBoard");
        Menu("HS_Achievement");
        Assert.Equal(new[] { "leaderboard", "achievements" }, Social.ShownUI);
        Scene.Run("key escape", "wait 1");
        Assert.False(On("MenuScreenCanvas/LeaderBoardBG/LeaderboardAnimObj"));
        Menu("HS_FBLeaderboardBtn");
        Assert.True(On("LeaderBoardCanvasAlert"));
        Assert.Contains("LBTitle \"Leaderboard\"", Show("LeaderBoardCanvasAlert"));
    }

    /// <summary>
    /// Offline and with no kept sign-in, achievements show the no-connection alert and the Social
    /// UI is never called.
    /// </summary>
    [Fact]
    public void AchievementsOfflineWithoutSignInAlert()
    {
        Scene.Build("UNITY_OFFLINE=1");
        // The authenticated flag is set by reflection on the local user object.
        Social.localUser.GetType().GetProperty("authenticated").SetValue(Social.localUser, false); // a fresh device: no sign-in kept
        Social.ShownUI.Clear();
        OpenMenu();
        Menu("HS_Achievement");
        Assert.True(On("NoInternetConnectionAlert"));
        Assert.Empty(Social.ShownUI);
    }

    /// <summary>
    /// Each shop button opens the shop in mode 6 on its own tab, and back returns to the menu. Only
    /// the rows with an analytics name check for a HomeScreen event with popup=1.
    /// </summary>
    [Theory]
    [InlineData("HS_ShopBtn", 0, null)]
    [InlineData("HS_LifeAdd", 0, "AddLife")]
    [InlineData("HS_KeyAdd", 0, "AddKey")]
    [InlineData("HS_CoinAdd", 0, "AddCoin")]
    [InlineData("HS_FreeLives", 3, "FreeLives")]
    public void ShopButtonsOpenTheShopOnTheirTab(string handler, int tab, string analytics)
    {
        Scene.Build();
        FirebaseAnalytics.LoggedEvents.Clear();
        OpenMenu();
        Menu(handler);
        Assert.True(On("ShopScreenCanvas"));
        Assert.False(On("MenuScreenCanvas"));
        Assert.Equal(6, GV.nScreenMode);
        Assert.Equal(tab, ShopScreenManager.getCurrentTab());
        if (analytics != null)
            Assert.Contains("HomeScreen button=" + analytics + " popup=1", FirebaseAnalytics.LoggedEvents);
        Tap("ShopScreenCanvas", "ShopScreenManager.ShopBackBtnEvent");
        Assert.True(On("MenuScreenCanvas"));
    }

    /// <summary>
    /// Escape closes the settings panel opened from the menu but leaves the menu. With the network
    /// off, More Games raises the alert, and escape closes that alert first. Only a further escape
    /// leaves the menu, back to mode 0.
    /// </summary>
    [Fact]
    public void BackKeyClosesTheTopLayerFirstThenLeavesTheMenu()
    {
        Scene.Build();
        OpenMenu();
        Menu("HS_SettingsBtn");
        Scene.Run("wait 1", "key escape");
        Assert.True(On("MenuScreenCanvas"));
        Scene.Run("wait 1.2", "net off");
        Menu("HS_MoreGames");
        Scene.Run("key escape");
        Assert.False(On("NoInternetConnectionAlert"));
        Assert.True(On("MenuScreenCanvas"));
        Scene.Run("key escape");
        Assert.False(On("MenuScreenCanvas"));
        Assert.True(On("HomeScreenCanvas"));
        Assert.Equal(0, GV.nScreenMode);
    }

    // ---------------- Settings ----------------

    [Fact]
    public void TogglesChangeAndPersist()
    {
        // Each toggle tap switches its setting off, which stops music and clears all scheduled
        // notifications. After a restart the hero fields read 1, so 1 is stored for off and 0 for
        // on.
        Scene.Build();
        OpenSettings();
        Settings("HS_MusicBtn", SET + "Music/Toggle");
        Settings("HS_SoundBtn", SET + "Sound/Toggle");
        Settings("HS_NotificationBtn", SET + "Notification/Toggle");
        Scene.Run("wait 1.5");
        Assert.Contains("Toggle [ToggleOffIMG]", Show(SET + "Music"));
        Assert.Contains("Toggle [ToggleOffIMG]", Show(SET + "Sound"));
        Assert.Contains("Toggle [ToggleOffIMG]", Show(SET + "Notification"));
        Assert.StartsWith("Stop", AudioSource.Log.Last());
        Assert.Empty(CALVILIO_AndroidLocalNotificationManager.getInstance().listScheduled);

        Scene.Build(true);
        Assert.Equal(1, GV.pHero.nMusic);
        Assert.Equal(1, GV.pHero.nSound);
        Assert.Equal(1, GV.pHero.nGameNotification);
        OpenSettings();
        Assert.Contains("Toggle [ToggleOffIMG]", Show(SET + "Music"));
        Settings("HS_MusicBtn", SET + "Music/Toggle");
        Settings("HS_NotificationBtn", SET + "Notification/Toggle");
        Scene.Run("wait 1.5");
        Assert.Contains("Toggle [ToggleOnIMG]", Show(SET + "Music"));
        Assert.Equal(0, PlayerPrefs.GetInt(K.playerPref_Music));
        // PlayOneShot lines are skipped because a tap sound logged after the music restart would
        // otherwise be the last entry.
        Assert.StartsWith("Play", AudioSource.Log.Last(l => !l.StartsWith("PlayOneShot")));
        // Turning notifications back on schedules three of them.
        Assert.Equal(3, CALVILIO_AndroidLocalNotificationManager.getInstance().listScheduled.Count);
    }

    /// <summary>
    /// Choosing language 1 shows a loading screen, and after 1.6 s the tab closes with its index
    /// saved as the string "1". Labels, character names and store product titles are reloaded, and
    /// those titles use "." as the thousands separator. After a restart the tab marks row 1 "(on)",
    /// and switching back to 0 restores the English texts and "2,500 Coins".
    /// </summary>
    [Fact]
    public void PickingALanguageReloadsEveryLabelAndBack()
    {
        Scene.Build();
        OpenSettings();
        PickLanguage(1);
        Assert.True(On(LANG + "LoadingBG"));
        Scene.Run("wait 1.6");
        Assert.False(On(LANG.TrimEnd('/')));
        Assert.Equal("1", PlayerPrefs.GetString(K.playerPref_Language_Idx));
        Assert.Contains("Text \"Música\"", Show(SET + "Music"));
        Assert.Contains("Settings \"Ajustes\"", Show("SettingsCanvas"));
        Assert.NotEqual("Super Agile", GV.Character_DisplayString[3]);
        Assert.Equal("2.500 Monedas", GV.pHero.pPurchaseItemsData_Store[0].ProductTitle);

        Scene.Build(true);
        Assert.Equal(1, GV.selectedLanguage);
        Assert.Equal("2.500 Monedas", GV.pHero.pPurchaseItemsData_Store[0].ProductTitle);
        OpenSettings();
        Settings("HS_Language");
        Assert.Contains("1 (on)", Show(LANG + "BG/LayoutGroup"));
        PickLanguage(0);
        Scene.Run("wait 1.6");
        Assert.Contains("Text \"Music\"", Show(SET + "Music"));
        Assert.Equal("Super Agile", GV.Character_DisplayString[3]);
        Assert.Equal("2,500 Coins", GV.pHero.pPurchaseItemsData_Store[0].ProductTitle);
    }

    /// <summary>
    /// Confirming the language already in use closes the tab at once and shows no loading screen.
    /// </summary>
    [Fact]
    public void OkOnTheSameLanguageClosesTheTabAtOnce()
    {
        Scene.Build();
        OpenSettings();
        PickLanguage(0);
        Assert.False(On(LANG.TrimEnd('/')));
        Assert.False(On(LANG + "LoadingBG"));
    }

    /// <summary>
    /// Escape from the tab drops a pending selection, so selectedLanguage stays 0. A later full
    /// pick still applies and updates K.Settings.
    /// </summary>
    [Fact]
    public void LeavingTheLanguageTabWithoutOkDropsTheChoice()
    {
        Scene.Build();
        OpenSettings();
        Settings("HS_Language");
        Tap(LANG + "BG/LayoutGroup/1", "SettingsScreenManager.OnLanguageSelected");
        Scene.Run("key escape");
        Assert.False(On(LANG.TrimEnd('/')));
        Assert.Equal(0, GV.selectedLanguage);
        PickLanguage(1);
        Scene.Run("wait 1.6");
        Assert.Equal("Ajustes", K.Settings);
    }

    /// <summary>
    /// A nickname edited from settings returns to the settings panel rather than opening the map,
    /// which is screen mode 9.
    /// </summary>
    [Fact]
    public void EditNicknameFromSettingsSavesAndStaysInSettings()
    {
        Scene.Build();
        OpenSettings();
        Settings("HS_EditNickName", SET + "Edit Name");
        Scene.Run("wait 1", "type " + NICK + "InputField Zed", "tap " + NICK + "Button NickNameScreenManager.HS_nickNameOk");
        Assert.False(On("EditNickNameCanvas"));
        Assert.True(On("SettingsCanvas"));
        Assert.Equal("Zed", PlayerPrefs.GetString(GV.kGetNickName));
        Assert.NotEqual(9, GV.nScreenMode);
    }

    /// <summary>
    /// The account file lets a Facebook login succeed within 0.2 s, and the button text switches
    /// between K.FbLogOut and K.FbConnect on each tap. Offline, the tap raises the alert instead.
    /// </summary>
    [Fact]
    public void FacebookConnectsAndLogsOut()
    {
        string dir = Scene.Folder(("fb.json", "{\"player\":{\"id\":\"100\",\"name\":\"Ana\",\"chaseScore\":1,\"missionScore\":1},\"friends\":[],\"requests\":[]}"));
        Scene.Build("FB_ACCOUNT_FILE=" + Path.Combine(dir, "fb.json"));
        OpenSettings();
        Settings("HS_FB", SET + "FB");
        Scene.Run("wait 0.2");
        Assert.True(GV.pFacebook.isFBLoginSucess());
        Assert.Contains("Text \"" + K.FbLogOut + "\"", Show(SET + "FB"));
        Settings("HS_FB", SET + "FB");
        Assert.False(GV.pFacebook.isFBLoginSucess());
        Assert.Contains("Text \"" + K.FbConnect + "\"", Show(SET + "FB"));
        Scene.Run("net off");
        Settings("HS_FB", SET + "FB");
        Assert.True(On("NoInternetConnectionAlert"));
    }

    /// <summary>
    /// The home buttons are hidden while settings are open. The close animation keeps the panel
    /// active at 1 s, and it is gone by 1.2 s. Escape from the language tab closes only that tab,
    /// and a second escape closes the panel.
    /// </summary>
    [Fact]
    public void SettingsCloseWithTheirAnimationAndBringBackTheHomeButtons()
    {
        Scene.Build();
        OpenSettings();
        Assert.False(On("HomeScreenCanvas/ChaseBtn"));
        Settings("HS_CloseSettings");
        Scene.Run("wait 1");
        Assert.True(On("SettingsCanvas"));
        Scene.Run("wait 0.2");
        Assert.False(On("SettingsCanvas"));
        Assert.True(On("HomeScreenCanvas/ChaseBtn"));
        OpenSettings();
        Settings("HS_Language");
        Scene.Run("key escape");
        Assert.True(On("SettingsCanvas"));
        Scene.Run("key escape", "wait 1.2");
        Assert.False(On("SettingsCanvas"));
    }

    // ---------------- Nickname ----------------

    [Fact]
    public void ANicknameTypedFromMissionsIsSavedAndTheMapOpens()
    {
        // With no nickname saved, Missions opens the nickname editor first. The typed "Max Power"
        // loses its space in the field, and OK saves it, sets the availability flag, logs the
        // event and opens the map in mode 9.
        Scene.Build();
        FirebaseAnalytics.LoggedEvents.Clear();
        Tap("HomeScreenCanvas/Missions", "HomeScreenManager.HS_Missions");
        Assert.True(On("EditNickNameCanvas"));
        Scene.Run("wait 1", "type " + NICK + "InputField Max Power");
        Assert.Contains("<MaxPower>", Show(NICK + "InputField"));
        Tap(NICK + "Button", "NickNameScreenManager.HS_nickNameOk");
        Assert.False(On("EditNickNameCanvas"));
        Assert.Equal("MaxPower", PlayerPrefs.GetString(GV.kGetNickName));
        Assert.Equal(1, PlayerPrefs.GetInt(GV.kNickNameAvailable));
        Assert.Contains("NickNameSuccess button= popup=0", FirebaseAnalytics.LoggedEvents);
        Assert.Equal(9, GV.nScreenMode);
        Assert.True(On("MapScreenCanvas"));
        Assert.False(On("HomeScreenCanvas"));
    }

    /// <summary>
    /// A name of spaces is refused on the first two OKs, with nothing saved. The third OK saves
    /// "Guest" and opens the map.
    /// </summary>
    [Fact]
    public void AnEmptyNicknameIsRefusedUntilTheThirdTryGivesGuest()
    {
        Scene.Build();
        Tap("HomeScreenCanvas/Missions", "HomeScreenManager.HS_Missions");
        Scene.Run("wait 1", "type " + NICK + "InputField    ");
        Tap(NICK + "Button", "NickNameScreenManager.HS_nickNameOk");
        Tap(NICK + "Button", "NickNameScreenManager.HS_nickNameOk");
        Assert.True(On("EditNickNameCanvas"));
        Assert.False(PlayerPrefs.HasKey(GV.kGetNickName));
        Tap(NICK + "Button", "NickNameScreenManager.HS_nickNameOk");
        Assert.Equal("Guest", PlayerPrefs.GetString(GV.kGetNickName));
        Assert.True(On("MapScreenCanvas"));
    }

    // ---------------- Share popup ----------------

    [Theory]
    [InlineData("", "+50", "+25")]
    [InlineData("shop_whatsapp_coins=3\nshop_msg_coins=5000", "+10", "+1000")]
    public void SharePopupShowsEachChannelsClampedCoins(string config, string whatsApp, string message)
    {
        // With no config, WhatsApp pays +50 and Message +25. Configured values are clamped, so 3
        // is raised to 10 and 5000 is lowered to 1000.
        string dir = Scene.Folder(("rc.txt", config));
        Scene.Build("REMOTE_CONFIG_FILE=" + Path.Combine(dir, "rc.txt"));
        Tap("HomeScreenCanvas/AllShare", "HomeScreenManager.HS_AllShare");
        Scene.Run("wait 1");
        Assert.Contains("HeartIMG \"" + whatsApp + "\"", Show("AllShareAlert/MasterOBJ/Whatsapp"));
        Assert.Contains("HeartIMG \"" + message + "\"", Show("AllShareAlert/MasterOBJ/Message"));
        Assert.Contains("Heading \"" + K.AllShare + "\"", Show("AllShareAlert"));
    }

    /// <summary>
    /// Coins are paid 0.1 s after a successful WhatsApp share, so a fresh state goes from 0 to 50,
    /// both live and saved. Twitter still offers +50 because each channel keeps its own state.
    /// After 30 s the cooldown is still running, and it survives a restart. Moving
    /// whatsappShareTime back by 60 ends it within one short wait.
    /// </summary>
    [Fact]
    public void SharingPaysAfterSuccessAndStartsItsCooldown()
    {
        string dir = Scene.Folder(("rc.txt", "shop_whatsapp_interval=1"));
        Scene.Build("REMOTE_CONFIG_FILE=" + Path.Combine(dir, "rc.txt"));
        NativeShare.SharedItems.Clear();
        Tap("HomeScreenCanvas/AllShare", "HomeScreenManager.HS_AllShare");
        Scene.Run("wait 1");
        Share("HS_WhatsApp");
        Assert.StartsWith("com.whatsapp|", NativeShare.SharedItems.Single());
        Scene.Run("wait 0.1");
        Assert.Equal(50, K.nTotNoOfCoins);
        Assert.Equal(50, PlayerPrefs.GetInt(K.playerPref_TotCoins));
        Assert.Contains("TextBG \"50 coins added\"", Show("AllShareAlert/MasterOBJ/Whatsapp"));
        Assert.Contains("HeartIMG \"+50\"", Show("AllShareAlert/MasterOBJ/Twitter"));
        Scene.Run("wait 30");
        Assert.False(GV.canwhatsappShare);
        Scene.Build(true, "REMOTE_CONFIG_FILE=" + Path.Combine(dir, "rc.txt"));
        Tap("HomeScreenCanvas", "HomeScreenManager.HS_AllShare");
        Scene.Run("wait 1");
        Assert.Contains("TextBG \"50 coins added\"", Show("AllShareAlert/MasterOBJ/Whatsapp"));
        GV.whatsappShareTime -= 60;
        Scene.Run("wait 0.1");
        Assert.Contains("HeartIMG \"+50\"", Show("AllShareAlert/MasterOBJ/Whatsapp"));
    }

    /// <summary>
    /// Offline, each of the four online channels raises the alert, and escape returns to the still
    /// open popup without sharing anything. Message still shares, with an "sms:" item.
    /// </summary>
    [Fact]
    public void SharingOfflineAlertsExceptByMessage()
    {
        Scene.Build("UNITY_OFFLINE=1");
        NativeShare.SharedItems.Clear();
        Tap("HomeScreenCanvas/AllShare", "HomeScreenManager.HS_AllShare");
        Scene.Run("wait 1");
        foreach (string handler in new[] { "HS_WhatsApp", "HS_Twitter", "HS_Mail", "HS_FB" })
        {
            Share(handler);
            Assert.True(On("NoInternetConnectionAlert"));
            Scene.Run("key escape");
            Assert.False(On("NoInternetConnectionAlert"));
            Assert.True(On("AllShareAlert"));
        }
        Assert.Empty(NativeShare.SharedItems);
        Share("HS_Message");
        Assert.StartsWith("sms:", NativeShare.SharedItems.Single());
    }

    /// <summary>
    /// Sharing to Facebook while logged out logs in first, within 0.5 s, clears bShareReLogin, and
    /// then writes a "share" entry into the account file.
    /// </summary>
    [Fact]
    public void FacebookShareLogsInFirst()
    {
        string dir = Scene.Folder(("fb.json", "{\"player\":{\"id\":\"100\",\"name\":\"Ana\",\"chaseScore\":1,\"missionScore\":1},\"friends\":[],\"requests\":[]}"));
        Scene.Build("FB_ACCOUNT_FILE=" + Path.Combine(dir, "fb.json"));
        Tap("HomeScreenCanvas/AllShare", "HomeScreenManager.HS_AllShare");
        Share("HS_FB");
        Scene.Run("wait 0.5");
        Assert.True(GV.pFacebook.isFBLoginSucess());
        Assert.False(GV.bShareReLogin);
        Assert.Contains("\"share\"", File.ReadAllText(Path.Combine(dir, "fb.json")));
    }

    /// <summary>
    /// An escape right after opening leaves the popup up. After a second and another escape, the
    /// close animation keeps the popup active at 1 s and gone by 1.2 s. The close button follows
    /// the same timing.
    /// </summary>
    [Fact]
    public void SharePopupClosesWithItsAnimation()
    {
        Scene.Build();
        Tap("HomeScreenCanvas/AllShare", "HomeScreenManager.HS_AllShare");
        Scene.Run("key escape");
        Assert.True(On("AllShareAlert"));
        Scene.Run("wait 1", "key escape", "wait 1");
        Assert.True(On("AllShareAlert"));
        Scene.Run("wait 0.2");
        Assert.False(On("AllShareAlert"));
        Tap("HomeScreenCanvas/AllShare", "HomeScreenManager.HS_AllShare");
        Share("CloseAllShare");
        Scene.Run("wait 1.2");
        Assert.False(On("AllShareAlert"));
    }
}
