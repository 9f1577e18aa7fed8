using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Facebook.Unity;
using Firebase.RemoteConfig;

/// <summary>
/// The social half of CALVILIO_GameView: Facebook, leaderboards, mailbox, shares, more games and the
/// rewarded-video timers. InitSocial runs once from Awake, after pHero exists.
/// </summary>
public partial class CALVILIO_GameView
{
    // World scores: one line "id,name,chaseScore,missionScore" per player.
    const string SCORES_URL = "https://vendor.example/apps/unity/unity_leaderboard.php?src=streetchaser";
    const string SHARE_URL = "https://play.google.com/store/apps/details?id=com.example.streetchaser";
    const float FRIENDS_REFRESH_SECS = 300f;
    const float MOREGAMES_BADGE_SECS = 86400f;
    const string WHATSAPP_TIME_KEY = "WhatsappShareTime", TWITTER_TIME_KEY = "TwitterShareTime", SMS_TIME_KEY = "SmsShareTime", MAIL_TIME_KEY = "MailShareTime";

    public CALVILIO_SocialShare pSocialShare;

    // Leaderboards: display state 0 loading, 1 no internet, 2 ready, 3 failed.
    public static int nLeaderBoard_Chase_DispState, nLeaderBoard_Mission_DispState;
    public static float fLoadingStrtTime, fLoadingTotTime = 15f;
    public static int nGameoverScrollType, nMC_ScrollType;
    public static bool bFBLBglobal, bDrawInvite_Chase, bDrawInvite_Mission;
    public static List<CALVILIO_ScrollData> pCALVILIO_ScrollData_GameOver_Fb, pCALVILIO_ScrollData_GameOver_Topchase, pCALVILIO_ScrollData_MC_FbFriends, pCALVILIO_ScrollData_MC_FbGlobal;
    public static string strDeviceID;
    public static string fbLogInTxt { get { return CALVILIO_Constants.LoginFBContinue; } }
    public static bool bHS_FBbtnClick, bFBbtnClick, bleaderboardHSbtnClick, bLeaderBoardbtnClick;

    // Facebook friends, mailbox, invites.
    public static Dictionary<string, FBFriendInfoList> fbList;
    public static bool isFbFriendListCompleted;
    public static Dictionary<string, Texture2D> userProfilePicDict;
    public static List<MailBoxAskSendInfo> listAskSend, listSendLife, listAskLife;
    public static bool dMailBoxisLoading, bProcessDeleteAppReqCall, bInviteReLogin, bShareReLogin, bAppNotInstalledAlert;
    public static string shareMsg, shareTitle, shareURL, whatappShareUrl, twitterShareUrl, smsShareUrl, mailShareUrl;
    public static bool canpostFeedStory;
    public static string feedString;
    public const string kFBLoginfirstTime = "kFBLoginfirstTime", kFBInviteLastUpdateTime = "kFBInviteLastUpdateTime", kNickNameAvailable = "kNickNameAvailable", kGetNickName = "kGetNickName";

    // Free tab: shares, more games, rewarded video.
    public static bool canwhatsappShare, cantwitterShare, cansmsShare, canmailShare;
    public static int isPendingwhatsappShare, isPendingtwitterShare, isPendingsmsShare, isPendingmailShare;
    public static long whatsappShareTime, twitterShareTime, smsShareTime, mailShareTime;
    public static bool bMoreGameEnableInPurchaseWindow, bHS_moregames, bNewBadgeInMoreGames, bLikeReGamePage, FireBaseStarted;
    public static double dMoregamesLastShownIntervalTimeSec, dRewardedVideoLastShowIntervelSecShop, dRewardedVideoLastShowTimeIntervelSec = 60;
    public static int didClickMoreGames;
    public static float fMoreGamesClickedTime;

    static bool bFriendsLoading;
    static float fFriendsLoadedTime;
    static Texture2D pBlankAvatar;

    void InitSocial()
    {
        pFacebook = new CALVILIO_Facebook();
        pAds = new CALVILIO_Ads();
        pMoregame = new CALVILIO_MoreGames();
        pLeaderBoard = new CALVILIO_LeaderboardAchievements();
        pSocialShare = new CALVILIO_SocialShare();

        listAskSend = new List<MailBoxAskSendInfo>();
        listSendLife = new List<MailBoxAskSendInfo>();
        listAskLife = new List<MailBoxAskSendInfo>();
        fbList = new Dictionary<string, FBFriendInfoList>();
        userProfilePicDict = new Dictionary<string, Texture2D>();
        pCALVILIO_ScrollData_GameOver_Fb = new List<CALVILIO_ScrollData>();
        pCALVILIO_ScrollData_GameOver_Topchase = new List<CALVILIO_ScrollData>();
        pCALVILIO_ScrollData_MC_FbFriends = new List<CALVILIO_ScrollData>();
        pCALVILIO_ScrollData_MC_FbGlobal = new List<CALVILIO_ScrollData>();
        nLeaderBoard_Chase_DispState = nLeaderBoard_Mission_DispState = nGameoverScrollType = nMC_ScrollType = 0;
        fLoadingStrtTime = 0;
        fLoadingTotTime = 15f;
        isFbFriendListCompleted = bFriendsLoading = bFBLBglobal = bHS_FBbtnClick = bFBbtnClick = bleaderboardHSbtnClick = bLeaderBoardbtnClick = false;
        dMailBoxisLoading = bProcessDeleteAppReqCall = bInviteReLogin = bShareReLogin = bAppNotInstalledAlert = canpostFeedStory = false;
        bHS_moregames = bLikeReGamePage = bMoreGameEnableInPurchaseWindow = false;
        canwhatsappShare = cantwitterShare = cansmsShare = canmailShare = false;
        isPendingwhatsappShare = isPendingtwitterShare = isPendingsmsShare = isPendingmailShare = 0;
        feedString = string.Empty;
        strDeviceID = SystemInfo.deviceUniqueIdentifier;

        CALVILIO_Preference pPref = CALVILIO_Preference.getInstance();
        whatsappShareTime = pPref._Get<int>(WHATSAPP_TIME_KEY);
        twitterShareTime = pPref._Get<int>(TWITTER_TIME_KEY);
        smsShareTime = pPref._Get<int>(SMS_TIME_KEY);
        mailShareTime = pPref._Get<int>(MAIL_TIME_KEY);
        dMoregamesLastShownIntervalTimeSec = pPref._Get<float>(CALVILIO_Constants.playerPref_MoregamesLastShow);
        didClickMoreGames = pPref._Get<int>(CALVILIO_Constants.playerPref_didClickMoreGames);
        bNewBadgeInMoreGames = pPref._Get<int>(CALVILIO_Constants.playerPref_isNewBadgeMoreGamesHomeScreenShown) == 0
            || currentTimeSecs() - pPref._Get<float>(CALVILIO_Constants.playerPref_NewBadgeMoreGamesHomeScreen_Time) >= MOREGAMES_BADGE_SECS;
        dRewardedVideoLastShowTimeIntervelSec = 60;

        shareTitle = "Street Chaser";
        shareMsg = "I'm chasing robbers through the streets in Street Chaser! Can you catch more than me?";
        shareURL = SHARE_URL;
        whatappShareUrl = SHARE_URL + "&referrer=utm_source%3Dwhatsapp";
        twitterShareUrl = SHARE_URL + "&referrer=utm_source%3Dtwitter";
        smsShareUrl = SHARE_URL + "&referrer=utm_source%3Dsms";
        mailShareUrl = SHARE_URL + "&referrer=utm_source%3Dmail";

        // Intervals in minutes.
        FirebaseRemoteConfig.SetDefaults(new Dictionary<string, object>
        {
            { "shop_whatsapp_interval", 60 }, { "shop_twitter_interval", 60 }, { "shop_msg_interval", 60 }, { "shop_mail_interval", 60 },
            { "shop_moregames_interval", 30 }, { "shop_video_interval", 5 },
            { "shop_whatsapp_coins", 50 }, { "shop_twitter_coins", 50 }, { "shop_msg_coins", 25 }, { "shop_mail_coins", 25 },
            { "shop_moregames_coins", 25 }, { "shop_video_coins", 20 }, { "back_method", 1 }
        });
        FireBaseStarted = true;
        canEnableMoreGamesButtonInPurchaseWindow();
        refreshSocialData();
    }

    // After a login, or at start with a kept session: app requests, friends and both boards.
    void refreshSocialData()
    {
        if (pFacebook.isFBLoginSucess())
        {
            bProcessDeleteAppReqCall = false;
            dMailBoxisLoading = true;
            pFacebook.ProcessAppRequest(ProcessAppRequestComplete);
        }
        getScoreFromInternet(2);
    }

    static float moreGamesInterval()
    {
        return Mathf.Clamp((float)FirebaseRemoteConfig.GetValue("shop_moregames_interval").DoubleValue * 60, CALVILIO_Constants.FireBase_shop_moregames_interval_min, CALVILIO_Constants.FireBase_shop_moregames_interval_max);
    }

    public static bool canEnableMoreGamesButtonInPurchaseWindow()
    {
        if (currentTimeSecs() - dMoregamesLastShownIntervalTimeSec >= moreGamesInterval())
        {
            bMoreGameEnableInPurchaseWindow = true;
        }
        return bMoreGameEnableInPurchaseWindow;
    }

    public static string getMoreGamesIntervalinFreeTab()
    {
        double dLeft = moreGamesInterval() - (currentTimeSecs() - dMoregamesLastShownIntervalTimeSec);
        if (dLeft <= 0)
        {
            return "00:00";
        }
        TimeSpan pLeft = TimeSpan.FromSeconds(Math.Ceiling(dLeft));
        return ((int)pLeft.TotalHours).ToString("00") + " : " + pLeft.Minutes.ToString("00") + " : " + pLeft.Seconds.ToString("00");
    }

    // ---------------- Leaderboards ----------------

    public void refreshFBListIfneeded()
    {
        fetchFriends(false);
    }

    static void fetchFriends(bool bForce)
    {
        if (!pFacebook.isFBLoginSucess() || bFriendsLoading || (!bForce && isFbFriendListCompleted && Time.time - fFriendsLoadedTime < FRIENDS_REFRESH_SECS))
        {
            return;
        }
        bFriendsLoading = true;
        pFacebook.FetchFriends(bOk =>
        {
            bFriendsLoading = false;
            if (!bOk || !pFacebook.isFBLoginSucess())
            {
                return;
            }
            string strMe = pFacebook.getMEUserID();
            fbList = new Dictionary<string, FBFriendInfoList>(pFacebook.UserFrndsInfo);
            fbList[strMe] = new FBFriendInfoList { userID = strMe, userName = "Me" };
            foreach (string strId in fbList.Keys.Where(s => !userProfilePicDict.ContainsKey(s)).ToList())
            {
                userProfilePicDict[strId] = new Texture2D(64, 64);
            }
            isFbFriendListCompleted = true;
            fFriendsLoadedTime = Time.time;
        });
    }

    /// <summary>0 = chase, 1 = mission, 2 = both.</summary>
    public void getScoreFromInternet(int which)
    {
        bool bChase = which != 1, bMission = which != 0;
        int nState = pHero.isConnectedInternet() ? 0 : 1;
        if (bChase)
        {
            nLeaderBoard_Chase_DispState = nState;
        }
        if (bMission)
        {
            nLeaderBoard_Mission_DispState = nState;
        }
        if (nState == 1)
        {
            openBoardIfAsked();
            return;
        }
        fLoadingStrtTime = Time.time;
        Coroutiner.StartCoroutine(loadScores(bChase, bMission));
    }

    static IEnumerator loadScores(bool bChase, bool bMission)
    {
        bool bOk = true;
        if (pFacebook.isFBLoginSucess())
        {
            fetchFriends(true);
            while (bFriendsLoading)
            {
                yield return null;
            }
            bOk = isFbFriendListCompleted;
        }
        WWW pWWW = new WWW(SCORES_URL);
        yield return pWWW;
        bOk = bOk && string.IsNullOrEmpty(pWWW.error);
        if (bOk)
        {
            buildBoards(pWWW.text, bChase, bMission);
        }
        if (bChase)
        {
            nLeaderBoard_Chase_DispState = bOk ? 2 : 3;
        }
        if (bMission)
        {
            nLeaderBoard_Mission_DispState = bOk ? 2 : 3;
        }
        openBoardIfAsked();
    }

    static void openBoardIfAsked()
    {
        if (bHS_FBbtnClick || bFBbtnClick)
        {
            bHS_FBbtnClick = bFBbtnClick = false;
            LeaderBoardCanvasAlert.SetActive(true);
        }
    }

    // Fills the four row lists and the score dictionaries. The player is matched by Facebook id when
    // logged in, else by device id, with the better of the fetched and the local score.
    static void buildBoards(string strWorld, bool bChase, bool bMission)
    {
        bool bLogged = pFacebook.isFBLoginSucess();
        string strMe = bLogged ? pFacebook.getMEUserID() : strDeviceID;
        List<string[]> listRows = strWorld.Split('\n').Select(s => s.Trim()).Where(s => s.Length > 0 && !s.StartsWith("#")).Select(s => s.Split(',')).Where(a => a.Length >= 4).ToList();
        for (int nMode = 0; nMode < 2; nMode++)
        {
            bool bChaseMode = nMode == 0;
            if (bChaseMode ? !bChase : !bMission)
            {
                continue;
            }
            int nLocal = bChaseMode ? pHero.nHigh_Score_Chase : pHero.nTotScore_Mission;
            Dictionary<string, FBFriendInfoList> dictWorld = new Dictionary<string, FBFriendInfoList>();
            foreach (string[] arrRow in listRows)
            {
                int nScore;
                int.TryParse(arrRow[arrRow.Length - (bChaseMode ? 2 : 1)].Trim(), out nScore);
                addBest(dictWorld, arrRow[0].Trim(), string.Join(",", arrRow.Skip(1).Take(arrRow.Length - 3)).Trim(), nScore);
            }
            if (nLocal > 0 || dictWorld.ContainsKey(strMe))
            {
                addBest(dictWorld, strMe, CALVILIO_Constants.Me, nLocal);
            }
            Dictionary<string, FBFriendInfoList> dictFriends = new Dictionary<string, FBFriendInfoList>();
            if (bLogged)
            {
                addBest(dictFriends, strMe, CALVILIO_Constants.Me, Math.Max(nLocal, pFacebook.getMEScore(bChaseMode)));
                foreach (FBUser pFriend in pFacebook.listFriends ?? new List<FBUser>())
                {
                    addBest(dictFriends, pFriend.id, pFriend.name, bChaseMode ? pFriend.chaseScore : pFriend.missionScore);
                }
            }
            bool bTop5, bUnused;
            List<CALVILIO_ScrollData> listFriendRows = rankBoard(dictFriends, strMe, out bUnused);
            List<CALVILIO_ScrollData> listWorldRows = rankBoard(dictWorld, strMe, out bTop5);
            if (bChaseMode)
            {
                pCALVILIO_ScrollData_GameOver_Fb = listFriendRows;
                pCALVILIO_ScrollData_GameOver_Topchase = listWorldRows;
                pFacebook.Chase_Friends = bLogged ? dictFriends : null;
                pFacebook.Chase_Global = dictWorld;
                pFacebook.bGlobalTop5inChase = bTop5;
            }
            else
            {
                pCALVILIO_ScrollData_MC_FbFriends = listFriendRows;
                pCALVILIO_ScrollData_MC_FbGlobal = listWorldRows;
                pFacebook.Mission_Friends = bLogged ? dictFriends : null;
                pFacebook.Mission_Global = dictWorld;
                pFacebook.bGlobalTop5inMission = bTop5;
            }
        }
    }

    static void addBest(Dictionary<string, FBFriendInfoList> dictScores, string strId, string strName, int nScore)
    {
        FBFriendInfoList pEntry;
        if (string.IsNullOrEmpty(strId))
        {
            return;
        }
        if (!dictScores.TryGetValue(strId, out pEntry))
        {
            dictScores[strId] = new FBFriendInfoList { userID = strId, userName = strName, userScore = nScore };
        }
        else if (nScore > pEntry.userScore)
        {
            pEntry.userScore = nScore;
        }
    }

    // Rows sorted by score, ranks 1..n, at most five: the top five, or, when the player ranks below
    // them, the top three, the row above the player and the player's row (the dotted layout).
    static List<CALVILIO_ScrollData> rankBoard(Dictionary<string, FBFriendInfoList> dictScores, string strMe, out bool bTop5)
    {
        List<FBFriendInfoList> listSorted = dictScores.Values.OrderByDescending(e => e.userScore).ToList();
        int nMe = listSorted.FindIndex(e => e.userID == strMe);
        bTop5 = nMe >= 0 && nMe < 5;
        IEnumerable<int> listIdx = nMe >= 5 ? new[] { 0, 1, 2, nMe - 1, nMe } : Enumerable.Range(0, Math.Min(5, listSorted.Count));
        return listIdx.Select(i => new CALVILIO_ScrollData
        {
            Id = listSorted[i].userID,
            Rank = (i + 1).ToString(),
            Name = listSorted[i].userID == strMe ? CALVILIO_Constants.Me : listSorted[i].userName,
            Score = listSorted[i].userScore.ToString(),
            pTexture = avatar(listSorted[i].userID)
        }).ToList();
    }

    static Texture2D avatar(string strId)
    {
        Texture2D pTexture;
        if (userProfilePicDict.TryGetValue(strId, out pTexture) && pTexture != null)
        {
            return pTexture;
        }
        if (pBlankAvatar == null)
        {
            pBlankAvatar = new Texture2D(64, 64);
        }
        return pBlankAvatar;
    }

    // ---------------- Mailbox and app requests ----------------

    public static void processAppReqDataHandling()
    {
        listAskSend.Clear();
        if (!pFacebook.isFBLoginSucess())
        {
            return;
        }
        foreach (FBAppRequest pReq in pFacebook.listAppRequests)
        {
            listAskSend.Add(new MailBoxAskSendInfo { userID = pReq.fromId, Draw_msg = pReq.message ?? pReq.data, strRequestID = pReq.id, strData = pReq.data });
        }
    }

    public static void ProcessAppRequestComplete()
    {
        processAppReqDataHandling();
        dMailBoxisLoading = false;
    }

    /// <summary>Ticked "life~Send~n": n lives added. Ticked "life~Ask~n": a life sent back. Both deleted.</summary>
    public void MailBoxAcceptEvent()
    {
        List<MailBoxAskSendInfo> listDone = listAskSend.Where(m => m.bCheckbox).ToList();
        if (listDone.Count == 0)
        {
            return;
        }
        List<string> listAskers = new List<string>();
        foreach (MailBoxAskSendInfo pInfo in listDone)
        {
            string[] arrData = (pInfo.strData ?? string.Empty).Split('~');
            int nCount;
            if (arrData.Length < 3 || !int.TryParse(arrData[2], out nCount))
            {
                nCount = 1;
            }
            if (arrData.Length > 1 && arrData[1] == "Send")
            {
                pHero.pCalviLio_LifeCalc.forceAddLifeCount(nCount);
            }
            else if (arrData.Length > 1 && arrData[1] == "Ask" && pInfo.userID != null && !listAskers.Contains(pInfo.userID))
            {
                listAskers.Add(pInfo.userID);
            }
            listAskSend.Remove(pInfo);
        }
        if (listAskers.Count > 0)
        {
            pFacebook.AppRequestPassToList("Send Life", "sent a life", listAskers, "life~Send~1", sendSucess, sendFailed);
        }
        bProcessDeleteAppReqCall = true;
        pFacebook.DeleteAppRequests(listDone.Select(m => m.strRequestID).ToList(), () => bProcessDeleteAppReqCall = false);
    }

    public static void postFeedStory(int linkType, string level, string extra)
    {
        canpostFeedStory = false;
        if (!pFacebook.isFBLoginSucess())
        {
            return;
        }
        bool bMission = linkType == 0;
        string strText = bMission ? "I completed mission " + level + " in Street Chaser!" : (string.IsNullOrEmpty(extra) || extra == "0" ? shareMsg : extra);
        pFacebook.FBShare(shareTitle, strText, shareURL + "&deeplink=" + (bMission ? "mission" : "chase") + "&level=" + level, null, null, null);
    }

    // ---------------- Callbacks ----------------

    public void FBLoginCompleted()
    {
        CALVILIO_Preference.getInstance()._Set<int>(kFBLoginfirstTime, 1);
        isFbFriendListCompleted = false;
        refreshSocialData();
        if (bInviteReLogin)
        {
            bInviteReLogin = false;
            pFacebook.inviteAppRequest(CALVILIO_Constants.AllShare, shareMsg + " " + shareURL, "Data", AppInviteSucess, AppInviteFailed);
        }
        if (bShareReLogin)
        {
            bShareReLogin = false;
            pFacebook.FBShare(shareTitle, shareMsg, shareURL, ShareReqSucess, ShareReqFailed, null);
        }
        if (bLikeReGamePage)
        {
            pFacebook.FBLike(CALVILIO_Constants.gamePageID, CALVILIO_Constants.gamePageName, bOpened =>
            {
                if (bOpened && ShopScreenManager.likeWebView != null)
                {
                    ShopScreenManager.likeWebView.SetActive(true);
                }
            });
        }
    }

    public void FBLoginFailed()
    {
        bInviteReLogin = bShareReLogin = bLikeReGamePage = bProcessDeleteAppReqCall = false;
        nLeaderBoard_Chase_DispState = nLeaderBoard_Chase_DispState == 0 ? 3 : nLeaderBoard_Chase_DispState;
        nLeaderBoard_Mission_DispState = nLeaderBoard_Mission_DispState == 0 ? 3 : nLeaderBoard_Mission_DispState;
        Start_Toast(CALVILIO_Constants.ConnectionFailed);
    }

    public void FBLogoutCompleted()
    {
        fbList = new Dictionary<string, FBFriendInfoList>();
        userProfilePicDict.Clear();
        isFbFriendListCompleted = false;
        listAskSend.Clear();
        listSendLife.Clear();
        listAskLife.Clear();
        getScoreFromInternet(2);
    }

    // Invite reward: two lives, once per K.dFBInviteTime minutes.
    public void AppInviteSucess()
    {
        CALVILIO_Preference pPref = CALVILIO_Preference.getInstance();
        if ((long)pPref._Get<float>(kFBInviteLastUpdateTime) + CALVILIO_Constants.dFBInviteTime <= currentTimeMins())
        {
            pHero.pCalviLio_LifeCalc.forceAddLifeCount(2);
            pPref._Set<float>(kFBInviteLastUpdateTime, currentTimeMins());
        }
    }

    public void AppInviteFailed()
    {
        Debug.Log("[Social] invite not sent");
    }

    public void sendSucess()
    {
        Debug.Log("[Social] lives sent");
    }

    public void sendFailed()
    {
        Debug.Log("[Social] lives not sent");
    }

    public void askSucess()
    {
        Debug.Log("[Social] lives asked");
    }

    public void askFailed()
    {
        Debug.Log("[Social] lives not asked");
    }

    public void ShareReqSucess()
    {
        Debug.Log("[Social] shared on Facebook");
    }

    public void ShareReqFailed()
    {
        bAppNotInstalledAlert = true;
    }

    public void shareWhatsAppSucess()
    {
        payShare("shop_whatsapp_coins", CALVILIO_Constants.FireBase_shop_whatsapp_coins_min, CALVILIO_Constants.FireBase_shop_whatsapp_coins_max, ref whatsappShareTime, WHATSAPP_TIME_KEY);
        canwhatsappShare = false;
        isPendingwhatsappShare = 0;
    }

    public void shareTwitterSucess()
    {
        payShare("shop_twitter_coins", CALVILIO_Constants.FireBase_shop_twitter_coins_min, CALVILIO_Constants.FireBase_shop_twitter_coins_max, ref twitterShareTime, TWITTER_TIME_KEY);
        cantwitterShare = false;
        isPendingtwitterShare = 0;
    }

    public void shareSMSSucess()
    {
        payShare("shop_msg_coins", CALVILIO_Constants.FireBase_shop_msg_coins_min, CALVILIO_Constants.FireBase_shop_msg_coins_max, ref smsShareTime, SMS_TIME_KEY);
        cansmsShare = false;
        isPendingsmsShare = 0;
    }

    public void shareMailSucess()
    {
        payShare("shop_mail_coins", CALVILIO_Constants.FireBase_shop_mail_coins_min, CALVILIO_Constants.FireBase_shop_mail_coins_max, ref mailShareTime, MAIL_TIME_KEY);
        canmailShare = false;
        isPendingmailShare = 0;
    }

    static void payShare(string strCoinsKey, int nMin, int nMax, ref long nShareTime, string strTimeKey)
    {
        CALVILIO_Preference pPref = CALVILIO_Preference.getInstance();
        CALVILIO_Constants.nTotNoOfCoins += Mathf.Clamp((int)FirebaseRemoteConfig.GetValue(strCoinsKey).DoubleValue, nMin, nMax);
        pPref._Set<int>(CALVILIO_Constants.playerPref_TotCoins, CALVILIO_Constants.nTotNoOfCoins);
        nShareTime = currentTimeSecs();
        pPref._Set<int>(strTimeKey, (int)nShareTime);
    }
}
