/*
 * Wraps one rewarded video ad and the server's GDPR flag. The constructor hooks the reward
 * handler, starts loading the first video, restores the last shop-video time from preferences and
 * starts a coroutine that downloads the flag. A shop video is told apart from an end-screen video
 * only by ShopScreenManager.rewardVideoFromShop, which must be set before ShowRewardBasedVideo and
 * is cleared by the handler.
 */
using System.Collections;
using UnityEngine;
using AdsSdk;
using Firebase.RemoteConfig;

/// <summary>
/// Ads wrapper (CALVILIO_GameView.pAds): the rewarded video and its reward, and the GDPR flag from the
/// game's server.
/// </summary>
public class CALVILIO_Ads
{
    const string GDPR_URL = "https://vendor.example/apps/unity/unity_gdpr.php?src=streetchaser_an";
    const string REWARD_VIDEO_SHOP_TIME_KEY = "RewardedVideoShopTime";

    public int php_canShowGDPR;   // > 0: the server allows the GDPR alert

    readonly RewardedVideoAd pRewardedVideo = new RewardedVideoAd("rewarded_video");

    public CALVILIO_Ads()
    {
        pRewardedVideo.OnUserEarnedReward += onRewardBasedVideoRewarded;
        RequestRewardBasedVideo();
        CALVILIO_GameView.dRewardedVideoLastShowIntervelSecShop = CALVILIO_Preference.getInstance()._Get<int>(REWARD_VIDEO_SHOP_TIME_KEY);
        Coroutiner.StartCoroutine(loadGDPRFlag());
    }

    IEnumerator loadGDPRFlag()
    {
        WWW pWWW = new WWW(GDPR_URL);
        if (!pWWW.isDone)
        {
            yield return pWWW;
        }
        int nFlag;
        // The coroutine waits only when the download is not already done. On a network error or a
        // reply that is not an integer, php_canShowGDPR keeps its old value, which is 0 at start.
        if (string.IsNullOrEmpty(pWWW.error) && int.TryParse(pWWW.text.Trim(), out nFlag))
        {
            php_canShowGDPR = nFlag;
        }
    }

    public bool isRewardBasedVideoAvailable()
    {
        return pRewardedVideo.IsLoaded();
    }

    public void RequestRewardBasedVideo()
    {
        if (!pRewardedVideo.IsLoaded())
        {
            pRewardedVideo.LoadAd();
        }
    }

    public void ShowRewardBasedVideo()
    {
        pRewardedVideo.Show();
    }

    /// <summary>
    /// Shop video: the Remote Config coins, and the shop video timer restarts. End-screen video: the
    /// coins of the run are doubled and counted up from the old value.
    /// </summary>
    void onRewardBasedVideoRewarded(Reward pReward)
    {
        CALVILIO_Preference pPref = CALVILIO_Preference.getInstance();
        if (ShopScreenManager.rewardVideoFromShop)
        {
            ShopScreenManager.rewardVideoFromShop = false;
            // The Remote Config value is cut into the limits: 5000 gives 1000, and 0 gives 10.
            int nCoins = Mathf.Clamp((int)FirebaseRemoteConfig.GetValue("shop_video_coins").DoubleValue, CALVILIO_Constants.FireBase_shop_video_coins_min, CALVILIO_Constants.FireBase_shop_video_coins_max);
            CALVILIO_Constants.nTotNoOfCoins += nCoins;
            CALVILIO_GameView.dRewardedVideoLastShowIntervelSecShop = CALVILIO_GameView.currentTimeSecs();
            // Saved as int seconds so that the constructor can restore the shop timer after a
            // restart.
            pPref._Set<int>(REWARD_VIDEO_SHOP_TIME_KEY, (int)CALVILIO_GameView.dRewardedVideoLastShowIntervelSecShop);
            ShopScreenManager.didRewardVideoWatch = 1;
            pPref._Set<int>(CALVILIO_Constants.playerPref_rewardvidstatus, 1);
        }
        else
        {
            // Example: 40 coins collected sets a count-up start of 40, adds 40 more to the total
            // and shows 80; resetAllValues restarts the count-up from now.
            CALVILIO_GameView.fCoinWatchVideoPrevVal = CALVILIO_Constants.nNoOfCollectedCoins;
            CALVILIO_Constants.nTotNoOfCoins += CALVILIO_Constants.nNoOfCollectedCoins;
            CALVILIO_Constants.nNoOfCollectedCoins *= 2;
            CALVILIO_GameView.bCoinWatchVideoEnable = false;
            CALVILIO_GameView.bCoinWatchVideo_Sound = true;
            CALVILIO_GameView.pAnim_NoSpin.resetAllValues();
        }
        // Both branches change the total, so it is saved once here.
        pPref._Set<int>(CALVILIO_Constants.playerPref_TotCoins, CALVILIO_Constants.nTotNoOfCoins);
        RequestRewardBasedVideo();
    }
}
