// Stand-in for the Facebook Unity SDK: sign-in, friends with scores, app requests and shares read from and written to the JSON account file named by env FB_ACCOUNT_FILE.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using System.Text.Json.Nodes;
using UnityEngine;

namespace StandIns
{
    // Delivers the stand-ins' answers on a later frame, as the real SDKs do, through the frame loop.
    internal class SdkFrame : MonoBehaviour
    {
        static SdkFrame pHost;

        public static void Later(Action onFrame)
        {
            if (pHost == null)
            {
                GameObject pObj = new GameObject("SdkCallbacks");
                UnityEngine.Object.DontDestroyOnLoad(pObj);
                pHost = pObj.AddComponent<SdkFrame>();
            }
            pHost.StartCoroutine(run(onFrame));
        }

        static IEnumerator run(Action onFrame)
        {
            yield return null;
            onFrame();
        }

        public static bool IsOnline()
        {
            return Application.internetReachability != NetworkReachability.NotReachable;
        }
    }
}

namespace Facebook.Unity
{
    public class FBUser
    {
        public string id;
        public string name;
        public int chaseScore;
        public int missionScore;
    }

    public class FBAppRequest
    {
        public string id;
        public string fromId;
        public string fromName;
        public string message;
        public string data;
    }

    /// <summary>
    /// Account file: { "player": {id, name, chaseScore, missionScore}, "friends": [same], "permissions": [optional
    /// granted list], "requests": [{id, fromId, fromName, message, data}], "sent": [appended by the game] }.
    /// Login succeeds when the file exists; the session is kept in PlayerPrefs like the SDK's token.
    /// </summary>
    public static class FB
    {
        const string SESSION_KEY = "fb_standin_user";
        const string PERMISSIONS_KEY = "fb_standin_permissions";

        public static FBUser Me { get; private set; }
        public static List<string> Permissions { get; private set; } = new List<string>();
        public static bool IsLoggedIn { get { return Me != null; } }

        // Restores the session saved by an earlier login, if the account file still holds that player.
        public static void Init()
        {
            // This is synchronous and takes no callbacks, whereas the SDK's FB.Init finishes later
            // and reports through its init callback.
            Me = null;
            Permissions = new List<string>();
            JsonNode pRoot = load();
            string strId = PlayerPrefs.GetString(SESSION_KEY, string.Empty);
            if (pRoot != null && pRoot["player"] != null && strId.Length > 0 && str(pRoot["player"]["id"]) == strId)
            {
                Me = user(pRoot["player"]);
                Permissions = PlayerPrefs.GetString(PERMISSIONS_KEY, string.Empty).Split(',').Where(s => s.Length > 0).ToList();
            }
        }

        public static void LogInWithReadPermissions(IEnumerable<string> permissions, Action<bool> callback)
        {
            List<string> listAsked = permissions.ToList();
            StandIns.SdkFrame.Later(() =>
            {
                // No login dialog appears; the login succeeds only when the game is online and the
                // account file has a "player" entry.
                JsonNode pRoot = StandIns.SdkFrame.IsOnline() ? load() : null;
                bool bOk = pRoot != null && pRoot["player"] != null;
                if (bOk)
                {
                    JsonArray pGranted = pRoot["permissions"] as JsonArray;
                    Me = user(pRoot["player"]);
                    // If the file has no permissions list, every permission that was asked for
                    // counts as granted.
                    Permissions = listAsked.Where(p => pGranted == null || pGranted.Any(g => str(g) == p)).ToList();
                    PlayerPrefs.SetString(SESSION_KEY, Me.id);
                    PlayerPrefs.SetString(PERMISSIONS_KEY, string.Join(",", Permissions));
                }
                Debug.Log("[Facebook] login " + (bOk ? "ok " + Me.id : "failed"));
                callback(bOk);
            });
        }

        public static void LogOut()
        {
            Me = null;
            Permissions = new List<string>();
            PlayerPrefs.DeleteKey(SESSION_KEY);
            PlayerPrefs.DeleteKey(PERMISSIONS_KEY);
            Debug.Log("[Facebook] logout");
        }

        // The player's friends with their scores (empty without the user_friends permission); null on failure.
        public static void GetFriends(Action<List<FBUser>> callback)
        {
            StandIns.SdkFrame.Later(() =>
            {
                JsonNode pRoot = ready() ? load() : null;
                List<FBUser> listFriends = null;
                if (pRoot != null)
                {
                    // Each friends call reloads Me from the file, so changes to the player in the
                    // file show up on the next call.
                    Me = user(pRoot["player"]);
                    listFriends = Permissions.Contains("user_friends") ? items(pRoot, "friends").Select(user).ToList() : new List<FBUser>();
                }
                callback(listFriends);
            });
        }

        // The app requests waiting for the player; null on failure.
        public static void GetAppRequests(Action<List<FBAppRequest>> callback)
        {
            StandIns.SdkFrame.Later(() =>
            {
                JsonNode pRoot = ready() ? load() : null;
                callback(pRoot == null ? null : items(pRoot, "requests").Select(n => new FBAppRequest
                {
                    id = str(n["id"]), fromId = str(n["fromId"]), fromName = str(n["fromName"]), message = str(n["message"]), data = str(n["data"])
                }).ToList());
            });
        }

        public static void DeleteAppRequests(IEnumerable<string> requestIds, Action<bool> callback)
        {
            List<string> listIds = requestIds.ToList();
            StandIns.SdkFrame.Later(() =>
            {
                JsonNode pRoot = ready() ? load() : null;
                JsonArray pRequests = pRoot == null ? null : pRoot["requests"] as JsonArray;
                if (pRequests != null)
                {
                    foreach (JsonNode pReq in pRequests.Where(n => n != null && listIds.Contains(str(n["id"]))).ToList())
                    {
                        pRequests.Remove(pReq);
                    }
                    save(pRoot);
                }
                callback(pRoot != null);
            });
        }

        // An app request to the given friends, or the invite dialog when toIds is null.
        public static void AppRequest(string title, string message, IEnumerable<string> toIds, string data, Action<bool> callback)
        {
            // Nothing is delivered to anyone; the request or invite is only appended to the file's
            // "sent" array.
            JsonObject pSent = new JsonObject
            {
                ["kind"] = toIds == null ? "invite" : "request",
                ["title"] = title,
                ["message"] = message,
                ["data"] = data,
                ["to"] = new JsonArray((toIds ?? new string[0]).Select(s => (JsonNode)JsonValue.Create(s)).ToArray())
            };
            record(pSent, callback);
        }

        public static void ShareLink(string link, string title, string description, Action<bool> callback)
        {
            record(new JsonObject { ["kind"] = "share", ["title"] = title, ["message"] = description, ["link"] = link }, callback);
        }

        static void record(JsonObject pSent, Action<bool> callback)
        {
            StandIns.SdkFrame.Later(() =>
            {
                JsonNode pRoot = ready() ? load() : null;
                if (pRoot != null)
                {
                    if (!(pRoot["sent"] is JsonArray))
                    {
                        pRoot["sent"] = new JsonArray();
                    }
                    pRoot["sent"].AsArray().Add(pSent);
                    save(pRoot);
                }
                Debug.Log("[Facebook] " + pSent["kind"] + (pRoot != null ? " sent" : " failed"));
                callback(pRoot != null);
            });
        }

        static bool ready()
        {
            return IsLoggedIn && StandIns.SdkFrame.IsOnline();
        }

        static string path()
        {
            return Environment.GetEnvironmentVariable("FB_ACCOUNT_FILE");
        }

        static JsonNode load()
        {
            string strPath = path();
            if (string.IsNullOrEmpty(strPath) || !File.Exists(strPath))
            {
                return null;
            }
            try
            {
                return JsonNode.Parse(File.ReadAllText(strPath));
            }
            catch (Exception e)
            {
                Debug.LogError("[Facebook] bad account file: " + e.Message);
                return null;
            }
        }

        static void save(JsonNode pRoot)
        {
            File.WriteAllText(path(), pRoot.ToJsonString(new JsonSerializerOptions { WriteIndented = true }));
        }

        static IEnumerable<JsonNode> items(JsonNode pRoot, string strName)
        {
            JsonArray pArray = pRoot[strName] as JsonArray;
            return pArray == null ? Enumerable.Empty<JsonNode>() : pArray.Where(n => n != null);
        }

        static FBUser user(JsonNode n)
        {
            return new FBUser { id = str(n["id"]), name = str(n["name"]), chaseScore = num(n["chaseScore"]), missionScore = num(n["missionScore"]) };
        }

        static string str(JsonNode n)
        {
            if (n == null)
            {
                return null;
            }
            return n.GetValueKind() == JsonValueKind.String ? n.GetValue<string>() : n.ToJsonString();
        }

        static int num(JsonNode n)
        {
            double dValue;
            // A score that is missing or not a number reads as 0, and fractions are cut off.
            return double.TryParse(str(n), System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out dValue) ? (int)dValue : 0;
        }
    }
}
