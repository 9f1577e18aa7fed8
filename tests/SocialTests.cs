/*
 * Exercises the sign-in and friends screens against files. Start writes an account JSON with the
 * player, friends and pending requests, plus a world score file, then builds the scene with the
 * server and account settings pointed at them. Tests tap through the UI with Scene.Run and turn
 * the shown text into compact strings with Rows and Names. They then read the account file back to
 * see which requests were removed and what was written to its sent list. The player row appears as
 * Me on every board checked here, and the net on and off commands switch the connection between
 * steps.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.Json.Nodes;
using System.Text.RegularExpressions;
using Xunit;

/// <summary>Sign-in and friends: leaderboard panel, mailbox, send and ask lives, FB connect buttons, invites.</summary>
public class SocialTests
{
    /// <summary>
    /// Player 100 with chase score 500 and mission score 40; the board assertions rank against
    /// these numbers.
    /// </summary>
    const string ME = "{\"id\":\"100\",\"name\":\"Ana\",\"chaseScore\":500,\"missionScore\":40}";
    /// <summary>
    /// Bob (chase 900, mission 10) and Cid (300, 70), so the friends chase order is Bob, Me, Cid
    /// and the mission order Cid, Me, Bob.
    /// </summary>
    const string FRIENDS = "{\"id\":\"201\",\"name\":\"Bob\",\"chaseScore\":900,\"missionScore\":10},{\"id\":\"202\",\"name\":\"Cid\",\"chaseScore\":300,\"missionScore\":70}";
    /// <summary>
    /// Two pending requests: r1 from Bob with life~Send~3 and r2 from Cid with life~Ask~1;
    /// accepting r1 adds three lives, 5 to 8, and accepting r2 answers Cid with life~Send~1.
    /// </summary>
    const string REQUESTS = "{\"id\":\"r1\",\"fromId\":\"201\",\"message\":\"sent a life\",\"data\":\"life~Send~3\"},{\"id\":\"r2\",\"fromId\":\"202\",\"message\":\"asked a life\",\"data\":\"life~Ask~1\"}";
    /// <summary>
    /// Rows are id, name, chase score and mission score, one per line; Ana's row matches ME, and by
    /// chase score Bob ranks 6, Emu 7 and Ana 8, which is why the dotted world tail reads 7 Emu
    /// then 8 Me.
    /// </summary>
    const string WORLD = "w1,Wolf,5000,900\nw2,Fox,4000,800\nw3,Owl,3000,700\nw4,Elk,2000,600\nw5,Yak,1000,500\nw6,Emu,800,400\n201,Bob,900,10\n100,Ana,500,40\n";
    const string LB = "LeaderBoardCanvasAlert";
    const string MB = "MailBoxCanvas/MasterObj";

    /// <summary>
    /// Folder of the current test's files; set by Start and used by Account and by the server retry
    /// test.
    /// </summary>
    string m_strDir;
    string Account => Path.Combine(m_strDir, "acct.json");

    /// <summary>The scene with an account file (unless bAccount is false) and a world score file.</summary>
    void Start(bool bAccount = true, string strFriends = FRIENDS, string strExtra = "", string strWorld = WORLD, string strServer = null)
    {
        // strExtra is pasted right after the requests array, so it must begin with a comma, as the
        // permissions test does.
        m_strDir = Scene.Folder(("acct.json", "{\"player\":" + ME + ",\"friends\":[" + strFriends + "],\"requests\":[" + REQUESTS + "]" + strExtra + "}"),
                                ("apps/unity/unity_leaderboard.php", strWorld));
        // A null strServer means this folder, while an empty one is passed as it is; bAccount
        // false points at a file that is never written, so sign-in fails.
        Scene.Build("GAME_SERVER_URL=" + (strServer ?? "file://" + m_strDir), "FB_ACCOUNT_FILE=" + (bAccount ? Account : Path.Combine(m_strDir, "none.json")));
    }

    /// <summary>
    /// Signs in through the home button, which reads the account file.
    /// </summary>
    static string Login() => Scene.Run("tap HomeScreenCanvas/FaceBookBtn HomeScreenManager.HS_FaceBookBtn", "wait 1");

    /// <summary>
    /// Opens the leaderboard and returns its text after the one-second load.
    /// </summary>
    static string OpenBoard() => Scene.Run("tap HomeScreenCanvas/FBLeaderboardBtn HomeScreenManager.HS_FBLeaderboardBtn", "wait 1", "show " + LB);

    /// <summary>Leaderboard rows as "rank name score|…" from a show.</summary>
    static string Rows(string strShow) => string.Join("|", Regex.Matches(strShow, "Rank\\d \"(\\d+)\"\\s+(?:ProfPic\\d[^\\n]*\\s+)?Name\\d \"([^\"]*)\"\\s+Score\\d \"(\\d+)\"")
        .Select(m => m.Groups[1].Value + " " + m.Groups[2].Value + " " + m.Groups[3].Value));

    /// <summary>Mailbox / friends-picker rows as "name|…" from a show.</summary>
    static string Names(string strShow) => string.Join("|", Regex.Matches(strShow, "friendName \"([^\"]*)\"").Select(m => m.Groups[1].Value));

    /// <summary>
    /// Reads what the app wrote to the account file's sent array; a missing array reads as empty.
    /// </summary>
    JsonArray Sent => JsonNode.Parse(File.ReadAllText(Account))["sent"] as JsonArray ?? new JsonArray();

    /// <summary>
    /// Home life icon text; its LifeCount shows the lives after accepts and rewards.
    /// </summary>
    static string Lives() => Scene.Run("show HomeScreenCanvas/LifeIcon");

    [Fact]
    public void LeaderboardShowsFriendsAndWorldBoardsOfBothGames()
    {
        Start();
        Login();
        // With no wait after the tap, the show catches the loading text.
        string strLoading = Scene.Run("tap HomeScreenCanvas/FBLeaderboardBtn HomeScreenManager.HS_FBLeaderboardBtn", "show " + LB);
        Assert.Contains("ConnectionFailedTxt \"Loading...\"", strLoading);

        string strFriends = Scene.Run("wait 1", "show " + LB);
        // Rows pulls the rank, name and score of each row in order, skipping an optional profile
        // picture line.
        Assert.Equal("1 Bob 900|2 Me 500|3 Cid 300", Rows(strFriends));
        Assert.Contains("Text \"Invite\"", strFriends);
        Scene.SameSprite(LB + "/TabsWithOutDot/Tab0/ProfPic0");   // the row's sprite is made once, not every frame

        string strWorld = Scene.Run("tap " + LB + " LeaderBoardAlert.ChsWorld", "wait 0.2", "show " + LB + "/TabsWithDot");
        // The world tail is the top three, then the row just above the player, then the player;
        // the World tab also sets scroll type 1.
        Assert.Equal("1 Wolf 5000|2 Fox 4000|3 Owl 3000|7 Emu 800|8 Me 500", Rows(strWorld));
        Assert.Equal(1, CALVILIO_GameView.nGameoverScrollType);

        string strMission = Scene.Run("tap " + LB + " LeaderBoardAlert.MissionBtn", "wait 0.2", "show " + LB + "/TabsWithDot");
        // By mission score, Emu's 400 ranks 6 and Ana's 40 ranks 7.
        Assert.Equal("1 Wolf 900|2 Fox 800|3 Owl 700|6 Emu 400|7 Me 40", Rows(strMission));
        string strMsnFriends = Scene.Run("tap " + LB + " LeaderBoardAlert.MsnFriends", "wait 0.2", "show " + LB + "/TabsWithOutDot");
        Assert.Equal("1 Cid 70|2 Me 40|3 Bob 10", Rows(strMsnFriends));

        // Back closes the board; showing an inactive path returns this fixed text.
        Assert.Equal(LB + " is not active", Scene.Run("key escape", "wait 0.1", "show " + LB));
        Assert.Empty(UnityEngine.Debug.Errors);
    }

    [Fact]
    public void PlayerRowIsDottedBelowTopFiveAndPlainWithinIt()
    {
        // Six friends with chase scores 1001 to 1006 push the player, at 500, down to rank 7.
        string strSix = string.Join(",", Enumerable.Range(1, 6).Select(i => "{\"id\":\"f" + i + "\",\"name\":\"F" + i + "\",\"chaseScore\":" + (1000 + i) + ",\"missionScore\":1}"));
        Start(strFriends: strSix, strWorld: "w1,Wolf,5000,900\n100,Ana,4000,800\nw2,Fox,3000,700\n");
        Login();
        string strFriends = OpenBoard();
        // The friends tab uses the dotted layout: top three, then F1 at 6 and Me at 7, with no
        // plain layout present.
        Assert.Equal("1 F6 1006|2 F5 1005|3 F4 1004|6 F1 1001|7 Me 500", Rows(Scene.Run("show " + LB + "/TabsWithDot")));
        Assert.DoesNotContain("TabsWithOutDot", strFriends);

        string strWorld = Scene.Run("tap " + LB + " LeaderBoardAlert.ChsWorld", "wait 0.2", "show " + LB);
        // In this world file Ana ranks 2, inside the top five, so the plain layout lists all three
        // rows and the dotted one is absent.
        Assert.Equal("1 Wolf 5000|2 Me 4000|3 Fox 3000", Rows(strWorld));
        Assert.Contains("TabsWithOutDot", strWorld);
        Assert.DoesNotContain("TabsWithDot", strWorld);
    }

    [Fact]
    public void LeaderboardOfflineShowsRetryThenConnectPromptWhenSignedOut()
    {
        Start(bAccount: false);
        // Offline, the board shows no connection with Retry.
        string strOffline = Scene.Run("net off", "tap HomeScreenCanvas/FBLeaderboardBtn HomeScreenManager.HS_FBLeaderboardBtn", "wait 0.2", "show " + LB);
        Assert.Contains("ConnectionFailedTxt \"No internet connection\"", strOffline);
        Assert.Contains("RetryTxt \"Retry\"", strOffline);

        // Back online with no account, Retry reaches the sign-in prompt and Retry is gone.
        string strRetry = Scene.Run("net on", "tap " + LB + "/RetryBtn LeaderBoardAlert.RetryButton", "wait 0.5", "show " + LB);
        Assert.Contains("LoginWithFB \"Log in with Facebook to continue\"", strRetry);
        Assert.Contains("Text \"Connect\"", strRetry);
        Assert.DoesNotContain("Retry", strRetry);
    }

    [Fact]
    public void ServerFailureShowsFailedAndRetryRecovers()
    {
        // An empty server setting makes the first load fail.
        Start(bAccount: false, strServer: "");
        string strFailed = Scene.Run("tap HomeScreenCanvas/FBLeaderboardBtn HomeScreenManager.HS_FBLeaderboardBtn", "wait 0.2", "show " + LB);
        Assert.Contains("ConnectionFailedTxt \"Connection failed\"", strFailed);
        Assert.Contains("RetryTxt \"Retry\"", strFailed);

        // Restoring the setting through the environment lets Retry reload, and the world tab then
        // lists from Wolf down.
        Environment.SetEnvironmentVariable("GAME_SERVER_URL", "file://" + m_strDir);
        string strWorld = Scene.Run("tap " + LB + "/RetryBtn LeaderBoardAlert.RetryButton", "tap " + LB + " LeaderBoardAlert.ChsWorld", "wait 0.5", "show " + LB);
        Assert.StartsWith("1 Wolf 5000|2 Fox 4000", Rows(strWorld));
        Assert.DoesNotContain("Retry", strWorld);
    }

    [Fact]
    public void MailboxLoadsRequestsAndAcceptsTheTickedOne()
    {
        Start();
        Login();
        // After sign-in, the home mailbox counter shows both requests.
        Assert.Contains("MailBoxCount \"2\"", Scene.Run("show HomeScreenCanvas"));

        // Without a wait, the mailbox still shows Loading rather than the empty message.
        string strLoading = Scene.Run("tap HomeScreenCanvas/mailbox HomeScreenManager.HS_MailBoxBtn", "show MailBoxCanvas");
        Assert.Contains("StatusText \"Loading...\"", strLoading);
        Assert.DoesNotContain("No new messages", strLoading);

        string strRows = Scene.Run("wait 0.5", "show MailBoxCanvas");
        Assert.Equal("Bob|Cid", Names(strRows));
        Assert.Contains("frienddesc \"asked a life\"", strRows);
        Scene.SameSprite(MB + "/FriendsListScroll/Contents/0/DP_Pic");

        // Ticking row 0 ticks Bob only; Cid stays unticked.
        string strTicked = Scene.Run("tap " + MB + "/FriendsListScroll/Contents/0 MailBoxCanvasScript.ListBtnClick", "show " + MB + "/FriendsListScroll");
        Assert.Matches("friendName \"Bob\"[^0-9]*TickCheckBox \\[TickImg\\][\\s\\S]*friendName \"Cid\"\\s+frienddesc[^\\n]*\\s+TickCheckBox \\[WithoutTickImg\\]", strTicked);

        // Accepting Bob's life~Send~3 raises lives from 5 to 8 and removes r1 from the account
        // file, leaving r2.
        Scene.Run("tap " + MB + "/AcceptBtn MailBoxCanvasScript.HS_SendBtnEvent", "wait 1");
        Assert.Contains("LifeCount \"8\"", Lives());
        Assert.Equal("r2", JsonNode.Parse(File.ReadAllText(Account))["requests"].AsArray().Single()["id"].GetValue<string>());
        Assert.Equal("Cid", Names(Scene.Run("tap HomeScreenCanvas/mailbox HomeScreenManager.HS_MailBoxBtn", "wait 0.5", "show MailBoxCanvas")));

        // A request that arrives while the mailbox opens again gets a row of its own.
        Scene.Run("tap " + MB + "/CloseBtn MailBoxCanvasScript.HS_CloseAlert", "wait 0.5");
        JsonNode pRoot = JsonNode.Parse(File.ReadAllText(Account));
        pRoot["requests"].AsArray().Add(JsonNode.Parse("{\"id\":\"r3\",\"fromId\":\"201\",\"message\":\"sent a life\",\"data\":\"life~Send~1\"}"));
        File.WriteAllText(Account, pRoot.ToJsonString());
        // r3, added to the file before reopening, must show after Cid's row as a new Bob row.
        Assert.Matches("friendName \"Cid\"\\s+frienddesc \"asked a life\"\\s+TickCheckBox[\\s\\S]*friendName \"Bob\"\\s+frienddesc \"sent a life\"\\s+TickCheckBox",
                       Scene.Run("tap HomeScreenCanvas/mailbox HomeScreenManager.HS_MailBoxBtn", "wait 0.5", "show MailBoxCanvas"));
        Assert.Empty(UnityEngine.Debug.Errors);
    }

    [Fact]
    public void MailboxAcceptAllSendsLifeBackThenOffersInvite()
    {
        Start();
        Login();
        Scene.Run("tap HomeScreenCanvas/mailbox HomeScreenManager.HS_MailBoxBtn", "wait 0.5", "tap " + MB + "/CheckAll MailBoxCanvasScript.HS_CheckAll");
        // Check all ticks both rows.
        Assert.Equal(2, Regex.Matches(Scene.Run("show " + MB), "TickImg").Count);
        Scene.Run("tap " + MB + "/AcceptBtn MailBoxCanvasScript.HS_SendBtnEvent", "wait 1");

        // Only one item is written, a life~Send~1 to Cid (202) answering her ask; Bob's gift sends
        // nothing back.
        JsonNode pSent = Sent.Single();
        Assert.Equal("life~Send~1", pSent["data"].GetValue<string>());
        Assert.Equal("202", pSent["to"][0].GetValue<string>());
        Assert.Empty(JsonNode.Parse(File.ReadAllText(Account))["requests"].AsArray());
        // With no requests left, the counter is gone, the empty mailbox offers Invite, and tapping
        // it writes an invite item.
        Assert.DoesNotContain("MailBoxCount", Scene.Run("show HomeScreenCanvas"));

        string strEmpty = Scene.Run("tap HomeScreenCanvas/mailbox HomeScreenManager.HS_MailBoxBtn", "wait 0.5", "show MailBoxCanvas");
        Assert.Contains("NoNewMsg \"No new messages\"", strEmpty);
        Assert.Contains("FConnectTxt \"Invite\"", strEmpty);
        Scene.Run("tap " + MB + "/FConnectBtn MailBoxCanvasScript.HS_FacebookBtn", "wait 0.5");
        Assert.Equal("invite", Sent.Last()["kind"].GetValue<string>());
    }

    [Fact]
    public void MailboxAsksToLogInWhenSignedOutAndAlertsOffline()
    {
        Start(bAccount: false);
        // Signed out, the mailbox asks for sign-in and offers a Connect button.
        string strSignedOut = Scene.Run("tap HomeScreenCanvas/mailbox HomeScreenManager.HS_MailBoxBtn", "wait 0.5", "show MailBoxCanvas");
        Assert.Contains("StatusText \"Log in with Facebook to continue\"", strSignedOut);
        Assert.Contains("FConnectTxt \"Connect\"", strSignedOut);

        // Offline, the mailbox tap shows the no-internet alert and the mailbox stays closed.
        Scene.Run("tap " + MB + "/CloseBtn MailBoxCanvasScript.HS_CloseAlert", "wait 0.5", "net off", "tap HomeScreenCanvas/mailbox HomeScreenManager.HS_MailBoxBtn");
        Assert.True(CALVILIO_GameView.NoInternetConnectionAlert.activeSelf);
        Assert.False(CALVILIO_GameView.MailBoxCanvas.activeSelf);
    }

    [Fact]
    public void SendLifeConnectsThenSendsToTheTickedFriend()
    {
        Start();
        // Signed out, Send Life shows the sign-in prompt; its connect button logs in from the
        // account file.
        string strSignedOut = Scene.Run("tap HomeScreenCanvas/SendLifeBtn HomeScreenManager.HS_SendLifeBtn", "wait 0.5", "show SendLifeCanvas");
        Assert.Contains("StatusText \"Log in with Facebook to continue\"", strSignedOut);

        Scene.Run("tap SendLifeCanvas/MasterObj/FConnectBtn SendLifeCanvasScript.HS_FacebookBtn", "wait 1");
        Assert.True(CALVILIO_GameView.pFacebook.isFBLoginSucess());
        string strRows = Scene.Run("tap HomeScreenCanvas/SendLifeBtn HomeScreenManager.HS_SendLifeBtn", "wait 0.5", "show SendLifeCanvas");
        Assert.Equal("Bob|Cid", Names(strRows));
        Scene.SameSprite("SendLifeCanvas/MasterObj/FriendsListScroll/Contents/0/DP_Pic");

        // Ticking row 1 (Cid) and sending writes one Send Life item to 202 and closes the popup.
        Scene.Run("tap SendLifeCanvas/MasterObj/FriendsListScroll/Contents/1 SendLifeCanvasScript.ListBtnClick",
                  "tap SendLifeCanvas/MasterObj/SendBtn SendLifeCanvasScript.HS_SendBtnEvent", "wait 0.5");
        JsonNode pSent = Sent.Single();
        Assert.Equal("Send Life", pSent["title"].GetValue<string>());
        Assert.Equal("life~Send~1", pSent["data"].GetValue<string>());
        Assert.Equal("[\"202\"]", pSent["to"].ToJsonString());
        Assert.False(CALVILIO_GameView.SendLifeCanvas.activeSelf);
    }

    [Fact]
    public void SendLifeRowsFollowAFriendListThatGrew()
    {
        Start();
        Login();
        const string OPEN = "tap HomeScreenCanvas/SendLifeBtn HomeScreenManager.HS_SendLifeBtn", CLOSE = "tap SendLifeCanvas/MasterObj/CloseBtn SendLifeCanvasScript.HS_CloseAlert";
        // The first open loads Bob and Cid.
        Scene.Run(OPEN, "wait 0.5", CLOSE, "wait 0.5");
        // Bob is renamed, Cid leaves and Abe and Dee join; the refreshed list arrives while the popup is open.
        JsonNode pRoot = JsonNode.Parse(File.ReadAllText(Account).Replace("Bob", "Bea"));
        pRoot["friends"][1] = JsonNode.Parse("{\"id\":\"203\",\"name\":\"Dee\"}");
        pRoot["friends"].AsArray().Insert(0, JsonNode.Parse("{\"id\":\"200\",\"name\":\"Abe\"}"));
        File.WriteAllText(Account, pRoot.ToJsonString());

        // After 301 s, the first open still shows two rows, with Bob's new name; the next open
        // shows the new list of three in file order.
        Assert.Equal("Bea|Cid", Names(Scene.Run("wait 301", OPEN, "wait 0.5", "show SendLifeCanvas", CLOSE, "wait 0.5")));
        string strRows = Scene.Run(OPEN, "wait 0.5", "show SendLifeCanvas/MasterObj/FriendsListScroll");
        Assert.Equal("Abe|Bea|Dee", Names(strRows));
        // After the list grew, the row objects must be named 0, 1 and 2 in order.
        Assert.Equal(new[] { "0", "1", "2" }, Regex.Matches(strRows, "(?m)^    (\\S+)$").Select(m => m.Groups[1].Value));
        Assert.Empty(UnityEngine.Debug.Errors);
    }

    [Fact]
    public void AskFriendsShowsFriendsAfterTheOpenClipAndAsksAll()
    {
        Start();
        Login();
        // The life icon opens the no-more-lives alert, whose Ask Friends button opens this canvas.
        Scene.Run("tap HomeScreenCanvas/LifeIcon HomeScreenManager.HS_AddLife", "wait 1");
        const string OPEN = "tap NoMoreLivesCanvas/MasterObj/AskFriendsBtn NoMoreLives.HS_AskFriends";
        Scene.Run(OPEN, "wait 1", "tap AskFriendsCanvas/MasterObj/CloseBtn AskFriendsCanvasScript.HS_CloseAlert", "wait 1.5");
        File.WriteAllText(Account, File.ReadAllText(Account).Replace("Bob", "Bea").Replace("202\",\"name\":\"Cid", "203\",\"name\":\"Dee"));   // renamed, and Cid leaves

        // Right after opening, only the title shows and there are no rows; a second later the rows
        // list Bea and Cid.
        string strOpening = Scene.Run("wait 301", "tap HomeScreenCanvas/LifeIcon HomeScreenManager.HS_AddLife", "wait 1", OPEN, "show AskFriendsCanvas");
        Assert.Contains("AskFriendsBG \"Ask for Lives\"", strOpening);
        Assert.Equal("", Names(strOpening));
        string strRows = Scene.Run("wait 1", "show AskFriendsCanvas");
        Assert.Equal("Bea|Cid", Names(strRows));
        Scene.SameSprite("AskFriendsCanvas/MasterObj/FriendsListScroll/Contents/0/DP_Pic");

        // Check all, then ask, writes one life~Ask~1 item to both 201 and 202.
        Scene.Run("tap AskFriendsCanvas/MasterObj/CheckAll AskFriendsCanvasScript.HS_CheckAll",
                  "tap AskFriendsCanvas/MasterObj/AskBtn AskFriendsCanvasScript.HS_SendBtnEvent", "wait 0.5");
        JsonNode pSent = Sent.Single();
        Assert.Equal("life~Ask~1", pSent["data"].GetValue<string>());
        Assert.Equal("[\"201\",\"202\"]", pSent["to"].ToJsonString());

        // Opened offline (the startup alert's Ask Friends button checks no connection), the rows show once online.
        Scene.Run("net off");
        CALVILIO_GameView.AskFriendsCanvas.SetActive(true);
        Assert.Matches("friendName \"Bea\"\\s+TickCheckBox", Scene.Run("wait 1", "net on", "wait 1", "show AskFriendsCanvas"));
        Assert.Empty(UnityEngine.Debug.Errors);
    }

    [Fact]
    public void FbConnectWithoutAccountFailsVisibly()
    {
        Start(bAccount: false);
        Login();
        // With no account file, sign-in shows a Connection failed toast and stays logged out.
        Assert.Contains("Tst_Txt \"Connection failed\"", Scene.Run("show ToastCanvas"));
        Assert.False(CALVILIO_GameView.pFacebook.isFBLoginSucess());

        OpenBoard();
        // Connect on the board shows Loading first, then after 0.5 s Connection failed with Retry.
        string strBoard = Scene.Run("tap " + LB + "/LoginWithFB/ConnectBtn LeaderBoardAlert.HS_FB_Connect", "show " + LB);
        Assert.Contains("\"Loading...\"", strBoard);
        string strFailed = Scene.Run("wait 0.5", "show " + LB);
        Assert.Contains("ConnectionFailedTxt \"Connection failed\"", strFailed);
        Assert.Contains("RetryTxt \"Retry\"", strFailed);
    }

    [Fact]
    public void FbConnectLogsInFromSettingsAndShop()
    {
        Start();
        const string FB = "SettingsCanvas/MasterObj/BG/LayoutGroup/FB";
        // The settings FB button logs in and turns into Log Out; a second tap logs out and shows
        // Connect again.
        string strSettings = Scene.Run("tap HomeScreenCanvas/SettingsBtn HomeScreenManager.HS_SettingsBtn", "wait 1", "tap " + FB + " SettingsScreenManager.HS_FB", "wait 1", "show " + FB);
        Assert.Contains("Text \"Log Out\"", strSettings);
        Assert.Contains("Text \"Connect\"", Scene.Run("tap " + FB + " SettingsScreenManager.HS_FB", "wait 0.5", "show " + FB));
        Assert.False(CALVILIO_GameView.pFacebook.isFBLoginSucess());

        // Item 3 in the shop's free tab also logs in and opens a Facebook web page.
        Scene.Run("tap SettingsCanvas SettingsScreenManager.HS_CloseSettings", "wait 2", "tap HomeScreenCanvas/Shop_Icon HomeScreenManager.HS_FreeLives", "wait 1",
                  "tap ShopScreenCanvas/FreeTab_Content/Scroll View/Viewport/Content/3/PriceButton ShopScreenManager.ShopBtnClick", "wait 0.5");
        Assert.True(CALVILIO_GameView.pFacebook.isFBLoginSucess());
        Assert.Contains(WebViewSdk.WebView.ShownUrls, u => u.StartsWith("https://www.facebook.com/"));
    }

    [Fact]
    public void FbConnectOnMissionEndShowsFriendsScores()
    {
        Start();
        // Mission 0 played to its end without input leaves the result screen asking for sign-in;
        // connecting then shows friends' mission scores, Cid's 70 first, then Me.
        Scene.Run("tap HomeScreenCanvas CALVILIO_GameView.mission_ButtonEvents 0", "wait 1", "tap MissionInfoCanvas/MasterObj/TapToContinue MissionInfoScript.HS_TapToContinue", "wait 75");
        Assert.Contains("LoginToContinue \"Log in with Facebook to continue\"", Scene.Run("show MissionEndCanvas"));
        string strEnd = Scene.Run("tap MissionEndCanvas/FConnectBtn MissionEndManager.FB_ConnectionBtn", "wait 1", "show MissionEndCanvas");
        Assert.Matches("Name1 \"Cid\"\\s+Rank1 \"1\"\\s+Score1 \"70\"", strEnd);
        Assert.Matches("Name2 \"Me\"\\s+Rank2 \"2\"", strEnd);
    }

    [Fact]
    public void InviteWithoutFriendsPermissionLogsInAgainAndRewardsTwoLives()
    {
        // Permissions listing only public_profile leave no friends-list permission after login.
        Start(strExtra: ",\"permissions\":[\"public_profile\"]");
        Login();
        Assert.False(CALVILIO_GameView.pFacebook.HaveFrndListPermission);
        // The second sign-in tap ends with the re-login flag clear, one invite written and lives
        // raised from 5 to 7.
        Scene.Run("tap HomeScreenCanvas/FaceBookBtn HomeScreenManager.HS_FaceBookBtn", "wait 1");
        Assert.False(CALVILIO_GameView.bInviteReLogin);
        Assert.Equal("invite", Sent.Single()["kind"].GetValue<string>());
        Assert.Contains("LifeCount \"7\"", Lives());
    }
}
