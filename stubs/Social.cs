// Stand-in for Unity's Social API (platform sign-in, leaderboards, achievements): sign-in succeeds when online; the Show calls are recorded.
using System;
using System.Collections.Generic;
using UnityEngine.SocialPlatforms;

namespace UnityEngine.SocialPlatforms
{
    public interface ILocalUser
    {
        bool authenticated { get; }
        void Authenticate(Action<bool> callback);
    }
}

namespace UnityEngine
{
    public static class Social
    {
        class LocalUser : ILocalUser
        {
            public bool authenticated { get; set; }

            public void Authenticate(Action<bool> callback)
            {
                StandIns.SdkFrame.Later(() =>
                {
                    authenticated = StandIns.SdkFrame.IsOnline();
                    Debug.Log("[Social] sign-in " + (authenticated ? "ok" : "failed"));
                    callback(authenticated);
                });
            }
        }

        // "leaderboard" / "achievements" for each Show call, for tests to read.
        public static readonly List<string> ShownUI = new List<string>();

        public static ILocalUser localUser { get; } = new LocalUser();

        public static void ShowLeaderboardUI()
        {
            ShownUI.Add("leaderboard");
            Debug.Log("[Social] show leaderboard");
        }

        public static void ShowAchievementsUI()
        {
            ShownUI.Add("achievements");
            Debug.Log("[Social] show achievements");
        }
    }
}
