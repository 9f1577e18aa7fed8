/*
 * Holds the game's shared static state: UI strings, coin and key balances, upgrade levels, timing
 * constants, preference key names and the clamp limits for Remote Config rewards. LoadLanguage
 * fills the string fields by reflection from a per-language text file, matching each key to a
 * public static field of the same name, so the field names also serve as the file's keys. The
 * balances are plain mutable fields read and written from many screens, and the preference keys
 * name where they are saved.
 */
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

/* Game-wide constants: language strings (loaded per language from Resources), balances, preference keys and remote-config limits */
public static class CALVILIO_Constants
{
    /* Language files under Resources, by language index (0 = English) */
    public static readonly string[] strLanguageNames = { "English", "Spanish" };

    //---------------------------------- Language strings (filled by LoadLanguage) ----------------------------------//
    public static string New, DailyChallenges, HomeScreen_MissionLableName, HomeScreen_ChaseLableName, HS_Shop_Name, HS_Menu_Name,
        Complete10Mission, Complete5Levels, AreYouLeave, OK, Cancel, Update, NewVersion, Leaderboard, Achievement, FreeLableName,
        Share, Settings, MoreGames, About, Ready;
    /// <summary>
    /// Each of these field names must appear as a key in the language files. A field absent from
    /// the file keeps its previous text, or null on the first load.
    /// </summary>
    public static string StoreLableName, ComboLableName, BoostLableName, RemoveAds, Like, Mail, Message, Invite, Processing,
        NoVideoAvailable, CoinAdded;
    public static string NoMoreLives, RemainingLives, AskFriends, GetFree, NoNewMsgs, Accept, CheckAll, MailBox, InviteAndAsk,
        Send, SendLife, Ask, AskLife;
    public static string World, Friends, Topchase, Caught, Attempt, Score, Distance, Meters, HighScore, TotalScore, MissionFailed,
        NotEnoughCoins, NoInternet, ConnectionFailed, Loading, Retry, Me, FbConnect, LoginFBContinue, AllShare;
    public static string Tap, GoForIt, MapToItem, OutOfEnergy;
    public static string GrabOffer, MoreOffer, ConnectAndEarn, InviteMore, GetFreeLives;
    public static string Day, Play, Claim, ComeLaterDailyChallenge;
    public static string Music, Sound, Notification, EditName, Languages, FbLogOut, RestorePurchase,
        SuperAgile, MoreStamina, Champion, SpecialOne, Mercurial, Gifted, ThiefBuster, Classic, Athletic, RoboChaser;
    public static string NickName, Click, Quit, Resume, Paused, SwipeLeft, SwipeRight, SwipeUp, SwipeDown, DemoTap;

    /* Share status texts, rewritten every frame by the shop and the share popup */
    public static string whatsAppText = "", twitterText = "", smsText = "", mailText = "";

    //---------------------------------- Balances and state ----------------------------------//
    public static int nTotNoOfCoins;
    public static int nTotKeysCount;
    public static int nNoOfCollectedCoins;
    /// <summary>
    /// One entry per upgrade, indexed like playerPref_Upgrade_CurStateKey; both hold nine.
    /// </summary>
    public static int[] nUpgrade_CurState = new int[9];
    public static float fPauseScreenStrtTime;

    /// <summary>
    /// Example: leaving a run after 8 seconds costs nothing, while leaving after 12 seconds costs a
    /// life.
    /// </summary>
    public const float LIFE_DECREASE_MIN_TIME = 10f;        // Seconds: quitting a run before this costs no life.
    /// <summary>
    /// 600 seconds is ten minutes per life.
    /// </summary>
    public const float LIFE_REFILL_TIME = 600f;             // Seconds for one free life to refill.
    /// <summary>
    /// 1440 minutes is one day.
    /// </summary>
    public const double dFBInviteTime = 1440;               // Minutes between rewarded invites.

    /// <summary>
    /// These static strings are neither const nor readonly, so a language-file line keyed
    /// gamePageID or gamePageName would overwrite them in LoadLanguage.
    /// </summary>
    public static string gamePageID = "streetchasergame";
    public static string gamePageName = "Street Chaser";

    //---------------------------------- Preference keys ----------------------------------//
    public const string playerPref_TotCoins = "TotCoins";
    public const string playerPref_TotKeyCount = "TotKeyCount";
    public const string playerPref_rewardvidstatus = "RewardVidStatus";
    public const string playerPref_MoregamesLastShow = "MoreGamesLastShow";
    public const string playerPref_didClickMoreGames = "DidClickMoreGames";
    public const string playerPref_ChaseUnlockAlert = "ChaseUnlockAlert";
    public const string playerPref_DailyChallenge_HandAnim = "DailyChallengeHandAnim";
    public const string playerPref_GSignInOnGameFirstOpen = "GSignInOnGameFirstOpen";
    public const string GDPR_String = "GDPRConsent";
    public const string playerPref_Game_Version_Php = "GameVersionPhp";
    public const string playerPref_Game_Updatae_LastShownTime = "GameUpdateLastShownTime";
    public const string playerPref_NewBadgeMoreGamesHomeScreen_Time = "NewBadgeMoreGamesTime";
    public const string playerPref_isNewBadgeMoreGamesHomeScreenShown = "NewBadgeMoreGamesShown";
    public const string playerPref_hero_menu = "HeroMenu";
    public const string playerPref_hero_purchase = "HeroPurchase";
    public const string playerPref_CoinWatchvideo_HandAnim = "CoinWatchVideoHandAnim";
    public const string playerPref_Music = "Music";
    public const string playerPref_Sound = "Sound";
    public const string playerPref_Notification = "Notification";
    public const string playerPref_Language_Idx = "LanguageIdx";
    /// <summary>
    /// Indexed in step with nUpgrade_CurState; the nine names run from UpgradeState_0 to
    /// UpgradeState_8.
    /// </summary>
    public static string[] playerPref_Upgrade_CurStateKey = { "UpgradeState_0", "UpgradeState_1", "UpgradeState_2", "UpgradeState_3",
        "UpgradeState_4", "UpgradeState_5", "UpgradeState_6", "UpgradeState_7", "UpgradeState_8" };

    /* Life calculator (int count, int wall-clock seconds of the last refill) */
    public const string playerPref_LifeCount = "LifeCount";
    public const string playerPref_LastLifeAddedTime = "LastLifeAddedTime";
    /* Per mission level (0-based index appended): stars (-1 = unlocked, no stars) and retries */
    public const string playerPref_LevelStar = "LevelStar_";
    /// <summary>
    /// The level index is appended to the key, so level index 4 is stored under LevelStar_4 and
    /// LevelRetry_4.
    /// </summary>
    public const string playerPref_LevelRetry = "LevelRetry_";

    //---------------------------------- Remote Config limits ----------------------------------//
    /* Coins are int; share and more-games intervals are in seconds; the video interval is in minutes */
    public static int FireBase_shop_whatsapp_coins_min = 10, FireBase_shop_whatsapp_coins_max = 1000;
    public static int FireBase_shop_twitter_coins_min = 10, FireBase_shop_twitter_coins_max = 1000;
    public static int FireBase_shop_msg_coins_min = 10, FireBase_shop_msg_coins_max = 1000;
    public static int FireBase_shop_mail_coins_min = 10, FireBase_shop_mail_coins_max = 1000;
    public static int FireBase_shop_moregames_coins_min = 10, FireBase_shop_moregames_coins_max = 1000;
    public static int FireBase_shop_video_coins_min = 10, FireBase_shop_video_coins_max = 1000;
    /// <summary>
    /// 60 to 86400 seconds is one minute to one day.
    /// </summary>
    public static int FireBase_shop_whatsapp_interval_min = 60, FireBase_shop_whatsapp_interval_max = 86400;
    public static int FireBase_shop_twitter_interval_min = 60, FireBase_shop_twitter_interval_max = 86400;
    public static int FireBase_shop_msg_interval_min = 60, FireBase_shop_msg_interval_max = 86400;
    public static int FireBase_shop_mail_interval_min = 60, FireBase_shop_mail_interval_max = 86400;
    public static int FireBase_shop_moregames_interval_min = 60, FireBase_shop_moregames_interval_max = 86400;
    /// <summary>
    /// The video interval is in minutes: 1 to 1440, or one minute to one day.
    /// </summary>
    public static int FireBase_shop_video_interval_min = 1, FireBase_shop_video_interval_max = 1440;

    /* Name used in the language-dependent file names; an unknown index falls back to English */
    public static string getLanguageName(int languageIdx)
    {
        // Example: index 1 gives Spanish, while 2 or -1 falls back to index 0, English.
        return strLanguageNames[(languageIdx >= 0 && languageIdx < strLanguageNames.Length) ? languageIdx : 0];
    }

    /* (Re)loads every language string of the given language */
    public static void LoadLanguage(int languageIdx)
    {
        // Keys that match no field are ignored, so a file may carry extra lines.
        foreach (KeyValuePair<string, string> pPair in loadLanguageTexts(languageIdx))
        {
            FieldInfo pField = typeof(CALVILIO_Constants).GetField(pPair.Key, BindingFlags.Public | BindingFlags.Static);
            // Only string fields that are neither const nor readonly are written. The int
            // balances, the const preference keys and the string arrays cannot be changed from a
            // language file.
            if (pField != null && pField.FieldType == typeof(string) && !pField.IsLiteral && !pField.IsInitOnly)
            {
                pField.SetValue(null, pPair.Value);
            }
        }
    }

    /* Reads Resources/Language_<name>: one "Key=Value" a line, a line break written as \n */
    public static Dictionary<string, string> loadLanguageTexts(int languageIdx)
    {
        Dictionary<string, string> pTexts = new Dictionary<string, string>();
        // Splitting on '\n' and trimming '\r' from each value reads files with either line ending.
        foreach (string strLine in Resources.Load<TextAsset>("Language_" + getLanguageName(languageIdx)).text.Split('\n'))
        {
            int nIdx = strLine.IndexOf('=');
            // The key must be non-empty, so lines without '=' or starting with it are skipped.
            // Only the first '=' splits the line, so values may contain '='. Keys are trimmed but
            // values keep leading spaces: 'Tap = Go' gives key 'Tap' and value ' Go'. A repeated
            // key keeps its last value.
            if (nIdx > 0)
                pTexts[strLine.Substring(0, nIdx).Trim()] = strLine.Substring(nIdx + 1).TrimEnd('\r').Replace("\\n", "\n");
        }
        return pTexts;
    }
}
