/*
 * Reads the package names of the installed Android apps through the Unity player activity's
 * PackageManager and joins them with commas. It also opens and closes pages in the in-app web
 * view, and records in CALVILIO_GameView.fMoreGamesClickedTime the game time at which each page
 * was opened.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using WebViewSdk;

/// <summary>
/// More-games / privacy page wrapper (CALVILIO_GameView.pMoregame) over the in-app web view.
/// </summary>
public class CALVILIO_MoreGames
{
    /// <summary>Package names of the installed apps, comma separated (empty off-device).</summary>
    public string androidInstalledApps()
    {
        AndroidJavaObject pActivity = new AndroidJavaClass("com.unity3d.player.UnityPlayer").GetStatic<AndroidJavaObject>("currentActivity");
        AndroidJavaObject pManager = pActivity == null ? null : pActivity.Call<AndroidJavaObject>("getPackageManager");
        AndroidJavaObject pPackages = pManager == null ? null : pManager.Call<AndroidJavaObject>("getInstalledPackages", 0);
        // If the activity, the manager or the package list comes back null, the method returns an
        // empty string instead of a list.
        if (pPackages == null)
        {
            return string.Empty;
        }
        List<string> listNames = new List<string>();
        // The list size is asked through JNI on every pass, and each entry's packageName field is
        // read as a Java object field.
        for (int nIdx = 0; nIdx < pPackages.Call<int>("size"); nIdx++)
        {
            listNames.Add(pPackages.Call<AndroidJavaObject>("get", nIdx).Get<string>("packageName"));
        }
        return string.Join(",", listNames);
    }

    /// <summary>
    /// An iterator body runs only when it is enumerated, so nothing is shown until the coroutine is
    /// started; it does all its work on the first step and then ends.
    /// </summary>
    public IEnumerator LoadUrl(string url)
    {
        CALVILIO_GameView.fMoreGamesClickedTime = Time.time;
        WebView.Show(url);
        yield break;
    }

    public void OnClose()
    {
        WebView.Hide();
    }
}
