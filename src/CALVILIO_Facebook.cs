/*
 * Wraps the Facebook SDK for login, friends, app requests, sharing and the page web view, and
 * keeps the friend and score data that other screens read. Most calls pass a success or failure
 * callback through call, which skips null actions. Logging out clears the user's friend data and
 * pending requests.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Facebook.Unity;
using WebViewSdk;

/// <summary>
/// Facebook wrapper (CALVILIO_GameView.pFacebook): login, friends, app requests, invites, shares and
/// the score dictionaries that CALVILIO_GameView.getScoreFromInternet fills.
/// </summary>
public class CALVILIO_Facebook
{
    public Dictionary<string, FBFriendInfoList> UserFrndsInfo;
    public List<FBUser> listFriends;                 // friends with their chase/mission scores
    public List<FBAppRequest> listAppRequests = new List<FBAppRequest>();

    public Dictionary<string, FBFriendInfoList> Chase_Friends, Chase_Global, Mission_Friends, Mission_Global;
    public bool bGlobalTop5inChase, bGlobalTop5inMission;

    public CALVILIO_Facebook()
    {
        FB.Init();
    }

    public bool isFBLoginSucess()
    {
        return FB.IsLoggedIn;
    }

    public string getMEUserID()
    {
        // Null when logged out; getMEScore gives 0 in that case.
        return FB.IsLoggedIn ? FB.Me.id : null;
    }

    public int getMEScore(bool bChase)
    {
        return FB.IsLoggedIn ? (bChase ? FB.Me.chaseScore : FB.Me.missionScore) : 0;
    }

    public bool HaveFrndListPermission
    {
        get { return FB.IsLoggedIn && FB.Permissions.Contains("user_friends"); }
    }

    public void FBLogin(Action onSuccess, Action onFail)
    {
        // The login result chooses which of the two callbacks runs, and either may be null.
        FB.LogInWithReadPermissions(new[] { "public_profile", "user_friends" }, bOk => call(bOk ? onSuccess : onFail));
    }

    public void FBLogout(Action onDone)
    {
        FB.LogOut();
        UserFrndsInfo = null;
        listFriends = null;
        listAppRequests.Clear();
        // Chase_Global and Mission_Global are left as they are; only the friend-based data is
        // cleared.
        Chase_Friends = Mission_Friends = null;
        call(onDone);
    }

    /// <summary>Friends and their scores; onDone(false) when the download failed.</summary>
    public void FetchFriends(Action<bool> onDone)
    {
        FB.GetFriends(list =>
        {
            if (list != null)
            {
                listFriends = list;
                // Friends without an id are dropped, and repeated ids collapse to one entry named
                // after the first. For example, two friends with id 7 give one key 7.
                UserFrndsInfo = list.Where(f => f.id != null).GroupBy(f => f.id).ToDictionary(g => g.Key, g => new FBFriendInfoList { userID = g.Key, userName = g.First().name });
            }
            // On a failed download the previous lists stay in place.
            onDone(list != null);
        });
    }

    public void inviteAppRequest(string title, string message, string data, Action ok, Action fail)
    {
        FB.AppRequest(title, message, null, data, bOk => call(bOk ? ok : fail));
    }

    public void AppRequestPassToList(string title, string message, List<string> toIds, string data, Action ok, Action fail)
    {
        FB.AppRequest(title, message, toIds, data, bOk => call(bOk ? ok : fail));
    }

    /// <summary>Fetches the pending app requests into listAppRequests, then calls onComplete.</summary>
    public void ProcessAppRequest(Action onComplete)
    {
        FB.GetAppRequests(list =>
        {
            if (list != null)
            {
                // A null result keeps the old requests, but onComplete still runs.
                listAppRequests = list;
            }
            call(onComplete);
        });
    }

    /// <summary>Removes the handled requests here at once and from the account on a later frame.</summary>
    public void DeleteAppRequests(List<string> requestIds, Action onDone)
    {
        // The local list changes before the server answers, and onDone runs whether the server
        // delete succeeds or not.
        listAppRequests.RemoveAll(r => requestIds.Contains(r.id));
        FB.DeleteAppRequests(requestIds, bOk => call(onDone));
    }

    public void FBShare(string title, string description, string link, Action ok, Action fail, string pictureUrl = null)
    {
        FB.ShareLink(link, title, description, bOk => call(bOk ? ok : fail));
    }

    /// <summary>Opens the game's page in the in-app web view; onOpened(true) when it shows.</summary>
    public void FBLike(string pageId, string pageName, Action<bool> onOpened)
    {
        CALVILIO_GameView.bLikeReGamePage = false;
        // Without a network the page is not opened and onOpened gets false; bLikeReGamePage is
        // reset either way.
        bool bOpened = Application.internetReachability != NetworkReachability.NotReachable;
        if (bOpened)
        {
            WebView.Show("https://www.facebook.com/" + pageId);
        }
        if (onOpened != null)
        {
            onOpened(bOpened);
        }
    }

    static void call(Action pAction)
    {
        if (pAction != null)
        {
            pAction();
        }
    }
}
