// Stand-in for the rewarded-video ads SDK: a video loads at once (when online) and pays its reward when shown.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace AdsSdk
{
    public class Reward
    {
        public string Type;
        public double Amount;
    }

    public class RewardedVideoAd
    {
        // Every load and show, for tests to read.
        public static readonly List<string> Log = new List<string>();

        readonly string strAdUnitId;
        bool bLoaded;

        public event Action<Reward> OnUserEarnedReward;

        public RewardedVideoAd(string adUnitId)
        {
            strAdUnitId = adUnitId;
        }

        public void LoadAd()
        {
            bLoaded = StandIns.SdkFrame.IsOnline();
            Log.Add(strAdUnitId + (bLoaded ? " loaded" : " load failed"));
        }

        public bool IsLoaded()
        {
            return bLoaded;
        }

        // The video plays and the reward is reported on a later frame.
        public void Show()
        {
            if (!bLoaded)
            {
                return;
            }
            bLoaded = false;
            Log.Add(strAdUnitId + " shown");
            Debug.Log("[Ads] rewarded video shown");
            StandIns.SdkFrame.Later(() =>
            {
                if (OnUserEarnedReward != null)
                {
                    OnUserEarnedReward(new Reward { Type = "coins", Amount = 1 });
                }
            });
        }
    }
}
