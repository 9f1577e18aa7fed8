/*
 * Signs in through Unity's Social API and opens the leaderboard or achievements UI. A request made
 * during sign-in is queued and served when the sign-in succeeds.
 */
using UnityEngine;

/// <summary>
/// Platform leaderboards and achievements (CALVILIO_GameView.pLeaderBoard) through Unity's Social API.
/// A Show asked for while the sign-in runs waits for it (GV.bLeaderBoardbtnClick for the leaderboard).
/// </summary>
public class CALVILIO_LeaderboardAchievements
{
    bool bLoginRunning;
    bool bAchievementsPending;

    public bool isLogInSucess()
    {
        return Social.localUser.authenticated;
    }

    public void LeaderAchivLoginOnStart()
    {
        LeaderAchivLogin();
    }

    public void LeaderAchivLogin()
    {
        // No second Authenticate starts while one runs or after sign-in.
        if (bLoginRunning || isLogInSucess())
        {
            return;
        }
        bLoginRunning = true;
        Social.localUser.Authenticate(OnLoginDone);
    }

    void OnLoginDone(bool bSuccess)
    {
        bLoginRunning = false;
        if (bSuccess && CALVILIO_GameView.bLeaderBoardbtnClick)
        {
            Social.ShowLeaderboardUI();
        }
        if (bSuccess && bAchievementsPending)
        {
            Social.ShowAchievementsUI();
        }
        // The queued flags are cleared on failure too, so a failed sign-in drops the requests.
        CALVILIO_GameView.bleaderboardHSbtnClick = CALVILIO_GameView.bLeaderBoardbtnClick = bAchievementsPending = false;
    }

    public void OnShowLeaderBoard()
    {
        if (isLogInSucess())
        {
            Social.ShowLeaderboardUI();
        }
        else if (bLoginRunning)
        {
            // Queued only while sign-in runs; when signed out with no sign-in running, the tap
            // does nothing.
            CALVILIO_GameView.bleaderboardHSbtnClick = CALVILIO_GameView.bLeaderBoardbtnClick = true;
        }
    }

    public void OnShowAchievements()
    {
        if (isLogInSucess())
        {
            Social.ShowAchievementsUI();
        }
        else if (bLoginRunning)
        {
            bAchievementsPending = true;
        }
    }
}
