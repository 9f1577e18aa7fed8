/*
 * Lays out the game's scene from code and then drives it one command line at a time. Build resets
 * the engine loop and creates every root inactive with its scripts. It wires each script's empty
 * inspector fields to named children or blank art, and adds the language toggles, robber faces and
 * shop rows "0".."n-1" (12, 6, 9 and 7 per tab) that the scripts look up. It then activates the
 * load-time roots and steps one frame. Run hands each command to Tap, TypeText, Show or the inline
 * key, wait and net cases; every acting command steps the engine by FRAME so the game reacts
 * before the output returns.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>Unity's part: the scene's root objects, the frames, and the commands (tap, key, type, wait, net, show).</summary>
public static class GameHost
{
    /// <summary>
    /// One frame in seconds; every step uses it, and wait turns seconds into frames at 30 per
    /// second.
    /// </summary>
    public const float FRAME = 1f / 30f;

    // Root name : script type name, in scene order ("" = no script).
    static readonly string[] s_pCanvases =
    {
        "HomeScreenCanvas:HomeScreenManager", "ShopScreenCanvas:ShopScreenManager", "MenuScreenCanvas:MenuScreenManager",
        "SettingsCanvas:SettingsScreenManager", "EditNickNameCanvas:NickNameScreenManager", "MapScreenCanvas:MapScreenManager",
        "NoMoreLivesCanvas:NoMoreLives", "LeaderBoardCanvasAlert:LeaderBoardAlert", "MailBoxCanvas:MailBoxCanvasScript",
        "SendLifeCanvas:SendLifeCanvasScript", "AskFriendsCanvas:AskFriendsCanvasScript", "AllShareAlert:AllShareScreenManager",
        "DailyChallengeScreenCanvas:DailyChallengeScreenEvents", "PauseAlertCanvas:PauseAlertScript", "StartupAlertCanvas:StartUpAlerts",
        "TutorialHandTapCanvas:TutorialHandTapScript", "ChaseEndCanvas:ChaseEndManager",
        "MissionEndCanvas:MissionEndManager", "MissionInfoCanvas:MissionInfoScript", "ChaseTapToContinueCanvas:ChaseTapToContinue",
        "ToastCanvas:ToastScript", "DistanceAlertCanvas:DistanceExceededScript", "MoreGamesCanvas:", "NoInternetConnectionAlert:",
        "RateItAlertCanvas:", "LuckyWheelCanvas:",
        // The achievement alert overlays the screens; they come first, so their back-key guards see it up.
        "AchievementAlertCanvas:AchievementAlertScript", "TestingCanvas:TestingScript",
    };

    // The roots the scene has active at load, after Terrian, Main Camera and Player.
    static readonly string[] s_pActiveAtLoad =
    {
        "HomeScreenCanvas", "StartupAlertCanvas", "TutorialHandTapCanvas", "PauseAlertCanvas", "ShopScreenCanvas",
        "DailyChallengeScreenCanvas", "SettingsCanvas", "LeaderBoardCanvasAlert", "MissionEndCanvas", "TestingCanvas",
    };

    static Assembly s_pGame;
    /// <summary>
    /// The game's scripts come from the assembly named Game, loaded on first use and cached for
    /// every later lookup.
    /// </summary>
    static Assembly Game => s_pGame ?? (s_pGame = Assembly.Load(new AssemblyName("Game")));

    /// <summary>
    /// Looks the name up in the game assembly first, then among Component types of the engine's
    /// assembly by simple name; null when neither has it, and the callers then add nothing.
    /// </summary>
    static Type FindType(string name) =>
        Game.GetType(name) ?? typeof(GameObject).Assembly.GetTypes().FirstOrDefault(t => t.Name == name && typeof(Component).IsAssignableFrom(t));

    /// <summary>
    /// Roots are created inactive so no script's Awake runs while Build is still adding components
    /// and wiring fields; an empty script name or an unknown type adds nothing.
    /// </summary>
    static GameObject Root(string name, params string[] scripts)
    {
        GameObject g = new GameObject(name);
        g.SetActive(false);
        foreach (string s in scripts)
        {
            Type t = s.Length > 0 ? FindType(s) : null;
            if (t != null) g.AddComponent(t);
        }
        return g;
    }

    /// <summary>A fresh engine and the scene: every root inactive while laid out, then Terrian, Main Camera, Player and the load-time canvases activated, then one frame.</summary>
    public static void Build()
    {
        // Reset comes first, so a second Build starts from an empty engine instead of adding to
        // the previous scene.
        EngineLoop.Reset();
        // Player is created first but activated only after every canvas exists, because its
        // script's Awake looks each canvas up by root name and fails on a missing one.
        GameObject player = Root("Player", "CALVILIO_GameView");
        player.tag = "Player";
        GameObject terrain = Root("Terrian");
        GameObject camera = Root("Main Camera", "Camera", "gestures_mocap_01_follow_player", "gestures_mocap_02_follow_player");
        camera.tag = "MainCamera";
        foreach (string s in s_pCanvases)
        {
            string[] parts = s.Split(':');
            // Each canvas root gets the three UI components plus its screen script, if any; only
            // the screen script is wired, and the UI components keep their defaults.
            GameObject canvas = Root(parts[0], "Canvas", "CanvasScaler", "GraphicRaycaster");
            if (parts[1].Length > 0) AddScript(canvas, parts[1]);
        }
        // The settings' language tab: one toggle per language, named by its index, its label a direct child.
        for (int i = 0; i < CALVILIO_Constants.strLanguageNames.Length; i++)
        {
            // Created on demand, the path ending in the language index, e.g. .../LayoutGroup/2 for
            // the third language.
            GameObject pLang = FindPath("SettingsCanvas/LanguageTab/BG/LayoutGroup/" + i, true);
            pLang.AddComponent<Toggle>();
            pLang.transform.Find("Label").gameObject.AddComponent<Text>().text = CALVILIO_Constants.strLanguageNames[i];
        }
        // The chase result's robber faces: their reveal script, the crosses' art, clips played by the script only.
        Transform faces = FindRoot("ChaseEndCanvas").transform.Find("AI_Faces");
        AddScript(faces.gameObject, "AiFacesAnim");
        for (int i = 0; i < 10; i++)
        {
            // Each of the ten crosses gets a sprite named CaughtCross, from Resources when one
            // exists, otherwise a blank instance from Art.
            faces.Find("CaughtCross_" + i).GetComponent<Image>().sprite = (Sprite)Art(typeof(Sprite), "CaughtCross");
            faces.Find("CaughtCross_" + i).GetComponent<Animation>().playAutomatically = faces.Find("AI_" + i).GetComponent<Animation>().playAutomatically = false;
        }
        // The shop's tab rows "0".."n-1", one per purchase item of the tab, in order (the rest of each row is found by name).
        foreach (string s in new[] { "StoreTab_Content:12", "ComboTab_Content:6", "BoostTab_Content:9", "FreeTab_Content:7" })
            for (int i = 0; i < int.Parse(s.Split(':')[1]); i++) FindPath("ShopScreenCanvas/" + s.Split(':')[0] + "/Scroll View/Viewport/Content/" + i, true);
        AddScript(FindPath("HomeScreenCanvas/Shop_Icon", true), "CanvasButtonAnimation");   // the home shop button's press animation
        // Every camera component with an instance field named Player, public or not, gets the
        // Player object; components without such a field are left alone, since GetField returns
        // null and ?. skips the call.
        foreach (Component c in camera.GetComponents<Component>())
            c.GetType().GetField("Player", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.SetValue(c, player);

        // Activation runs each root's Awake in this order: terrain, camera, Player, then the
        // load-time canvases; FindRoot's null for an absent name is skipped by ?.. Canvases not
        // listed stay inactive until a script shows them.
        terrain.SetActive(true);
        camera.SetActive(true);
        player.SetActive(true);
        foreach (string name in s_pActiveAtLoad) FindRoot(name)?.SetActive(true);
        // One step after activation lets the scene settle before the first command is run.
        EngineLoop.Step(FRAME);
    }

    /// <summary>
    /// Only a script found by name is added and wired; an unknown name adds nothing and raises no
    /// error.
    /// </summary>
    static void AddScript(GameObject g, string script)
    {
        Type t = FindType(script);
        if (t != null) Wire(g.AddComponent(t));
    }

    /// <summary>The scene's inspector references: each empty public or serialized field gets a child named after it
    /// (a GameObject or one of its components), or blank art of its type (arrays: ten of them).</summary>
    static void Wire(Component c)
    {
        // Walks the script type's instance fields; inherited public fields are included, private
        // fields of base classes are not.
        foreach (FieldInfo f in c.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
        {
            // Skipped: non-public fields without [SerializeField] (&& binds tighter than ||), and
            // any field that already holds a value, e.g. one set by an initializer.
            if (!f.IsPublic && f.GetCustomAttribute<SerializeField>() == null || f.GetValue(c) != null) continue;
            // For arrays the element type decides; only UnityEngine.Object types are filled, so
            // numbers, strings and plain classes keep their values.
            Type t = f.FieldType.IsArray ? f.FieldType.GetElementType() : f.FieldType;
            if (!typeof(UnityEngine.Object).IsAssignableFrom(t)) continue;
            // A GameObject field takes the child named like the field, a Component field takes
            // that child's component of the field's type, and any other asset type gets Art of
            // that name.
            if (f.FieldType.IsArray)
            {
                // An array field named Stars becomes ten elements named Stars0 to Stars9, each
                // from Art.
                Array a = Array.CreateInstance(t, 10);
                for (int i = 0; i < a.Length; i++) a.SetValue(Art(t, f.Name + i), i);
                f.SetValue(c, a);
            }
            else if (t == typeof(GameObject)) f.SetValue(c, c.transform.Find(f.Name).gameObject);
            else if (typeof(Component).IsAssignableFrom(t)) f.SetValue(c, c.transform.Find(f.Name).GetComponent(t));
            else f.SetValue(c, Art(t, f.Name));
        }
    }

    static UnityEngine.Object Art(Type t, string name)
    {
        // Activator is allowed non-public constructors, so such types still get an instance; the
        // name is set either way, which is what Show prints for a sprite.
        UnityEngine.Object o = Resources.Load(name, t) ?? (UnityEngine.Object)Activator.CreateInstance(t, true);
        o.name = name;
        return o;
    }

    /// <summary>
    /// The first root with that name, active or not; only roots are searched.
    /// </summary>
    static GameObject FindRoot(string name) =>
        UnityEngine.SceneManagement.SceneManager.GetActiveScene().GetRootGameObjects().FirstOrDefault(g => g.name == name);

    /// <summary>The object at a "/" path from a root (inactive ones included); missing children are created when bCreate, else null.</summary>
    public static GameObject FindPath(string path, bool bCreate)
    {
        // Leading and trailing slashes are dropped and empty segments skipped, so
        // /HomeScreenCanvas//Shop_Icon/ resolves like HomeScreenCanvas/Shop_Icon.
        string[] parts = path.Trim('/').Split('/');
        GameObject g = FindRoot(parts[0]);
        for (int i = 1; i < parts.Length && g != null; i++)
        {
            if (parts[i].Length == 0) continue;
            Transform c = null;
            // Direct children are compared by name, inactive ones included; with repeated names
            // the first one wins.
            foreach (Transform t in g.transform) if (t.name == parts[i]) { c = t; break; }
            // Without a match, bCreate asks transform.Find for the child, otherwise the walk ends
            // with null; a missing root gives null whatever bCreate says.
            g = c != null ? c.gameObject : bCreate ? g.transform.Find(parts[i]).gameObject : null;
        }
        return g;
    }

    /// <summary>Runs one command line and returns what it printed (empty when nothing).</summary>
    public static string Run(string commandLine)
    {
        // A null line counts as empty; the command is the text before the first space and is
        // matched case-sensitively, and the trimmed rest is passed on.
        string strLine = (commandLine ?? "").Trim();
        int nSpace = strLine.IndexOf(' ');
        string strCmd = nSpace < 0 ? strLine : strLine.Substring(0, nSpace);
        string strRest = nSpace < 0 ? "" : strLine.Substring(nSpace + 1).Trim();
        try
        {
            switch (strCmd)
            {
                case "tap": return Tap(strRest);
                case "key":
                    // Only the back key is known, named escape in any letter case.
                    if (!strRest.Equals("escape", StringComparison.OrdinalIgnoreCase)) return "error: unknown key: " + strRest;
                    // The key-up is set and one frame stepped, so the Update code that polls
                    // GetKeyUp(KeyCode.Escape) sees it in that frame.
                    Input.SetKeyUp(KeyCode.Escape);
                    EngineLoop.Step(FRAME);
                    return "";
                case "type": return TypeText(strRest);
                case "wait":
                    // Seconds must parse with a dot as decimal separator and be zero or more.
                    if (!float.TryParse(strRest, NumberStyles.Float, CultureInfo.InvariantCulture, out float fSeconds) || fSeconds < 0) return "error: wait SECONDS";
                    // Rounded to whole frames at 30 per second: 0.5 gives 15 steps, 2 gives 60,
                    // and anything under about 0.017 gives none.
                    for (int i = (int)Math.Round(fSeconds * 30); i > 0; i--) EngineLoop.Step(FRAME);
                    return "";
                case "net":
                    if (strRest != "on" && strRest != "off") return "error: net on|off";
                    // No frame is stepped here; the game sees the new reachability on its next
                    // frame.
                    Application.internetReachability = strRest == "on" ? NetworkReachability.ReachableViaLocalAreaNetwork : NetworkReachability.NotReachable;
                    return "";
                // A bare show lists the whole scene; otherwise the rest of the line is the path.
                case "show": return Show(strRest.Length == 0 ? null : strRest);
                case "": return "";
                default: return "error: unknown command: " + strCmd;
            }
        }
        catch (Exception ex) { return Error(ex); }
    }

    /// <summary>
    /// One level of TargetInvocationException is unwrapped so the message is the invoked method's
    /// own; the output is one error line plus at most three non-blank stack lines, each indented by
    /// two spaces.
    /// </summary>
    static string Error(Exception ex)
    {
        if (ex is TargetInvocationException && ex.InnerException != null) ex = ex.InnerException;
        StringBuilder b = new StringBuilder("error: " + ex.GetType().Name + ": " + ex.Message);
        foreach (string s in (ex.StackTrace ?? "").Split('\n').Select(s => s.Trim()).Where(s => s.Length > 0).Take(3)) b.Append("\n  " + s);
        return b.ToString();
    }

    static string Tap(string args)
    {
        string[] tokens = args.Split(' ');
        // The first token from the second one on that looks like Type.Method ends the path, so
        // paths may hold spaces: ShopScreenCanvas/StoreTab_Content/Scroll View/Viewport/Content/0
        // ShopScreenManager.Method 3 gives that path with its space, the target
        // ShopScreenManager.Method and the argument 3.
        int nAt = Array.FindIndex(tokens, 1, t => Regex.IsMatch(t, @"^[A-Za-z_]\w*\.[A-Za-z_]\w*$"));
        if (nAt < 0) return "error: tap PATH Component.Method [arg]";
        string strPath = string.Join(" ", tokens.Take(nAt));
        string[] target = tokens[nAt].Split('.');
        // Everything after the target, spaces kept, is one argument; with none the method is
        // called with defaults only.
        string strArg = nAt + 1 < tokens.Length ? string.Join(" ", tokens.Skip(nAt + 1)) : null;

        // Missing children are created along the path, so only an absent root stops the tap here.
        GameObject g = FindPath(strPath, true);
        if (g == null) return "error: no root object " + strPath.Split('/')[0];
        // An ignored tap still steps a frame, so time advances as it would for a real one.
        if (!g.activeInHierarchy) { EngineLoop.Step(FRAME); return "tap ignored: " + strPath + " is not active"; }
        Button pButton = g.GetComponents<Button>().FirstOrDefault();
        Image pImage = g.GetComponents<Image>().FirstOrDefault();
        // The first Button and the first Image decide: a disabled or non-interactable button, or a
        // disabled image, blocks the tap even when the other component would allow it.
        if (pButton != null && (!pButton.enabled || !pButton.interactable) || pImage != null && !pImage.enabled)
        {
            EngineLoop.Step(FRAME);
            return "tap ignored: " + strPath + " takes no taps (button or image disabled)";
        }

        // The named method is called directly by reflection; the Button's onClick listeners play
        // no part.
        Type t = FindType(target[0]);
        if (t == null) return "error: no component type " + target[0];
        // Public overloads with the name are tried before non-public ones.
        MethodInfo[] methods = t.GetMethods(BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic)
            .Where(m => m.Name == target[1]).OrderByDescending(m => m.IsPublic).ToArray();
        // With no argument, an overload whose parameters are all optional (or that has none) fits;
        // with an argument, the first parameter takes it and the rest must be optional.
        MethodInfo method = methods.FirstOrDefault(m => strArg == null ? m.GetParameters().All(p => p.IsOptional) : m.GetParameters().Length >= 1 && m.GetParameters().Skip(1).All(p => p.IsOptional));
        if (method == null) return "error: no method " + t.Name + "." + target[1] + (strArg == null ? "()" : "(arg)");
        Component pTarget = null;
        if (!method.IsStatic)
        {
            // The instance is the nearest component of that type on the tapped object or its
            // parents, otherwise the first loaded one anywhere, inactive ones included.
            pTarget = g.GetComponentInParent(t) ?? Resources.FindObjectsOfTypeAll(t).FirstOrDefault() as Component;
            if (pTarget == null) return "error: no " + t.Name + " in the scene";
        }

        // Focus moves to the tapped object; an input field that held focus elsewhere is
        // deactivated first, ending its editing.
        GameObject pOld = EventSystem.current.currentSelectedGameObject;
        if (pOld != null && pOld != g) foreach (InputField f in pOld.GetComponents<InputField>()) f.DeactivateInputField();
        EventSystem.current.currentSelectedGameObject = g;

        ParameterInfo[] ps = method.GetParameters();
        // The argument is converted to the first parameter's type; every other parameter takes its
        // declared default.
        object[] values = ps.Select((p, i) => i == 0 && strArg != null ? Convert(strArg, p.ParameterType) : p.DefaultValue).ToArray();
        string strOut = "";
        // An exception from the method is reported, but the frame is still stepped, so each tap
        // costs exactly one frame.
        try { method.Invoke(pTarget, values); }
        catch (Exception ex) { strOut = Error(ex); }
        EngineLoop.Step(FRAME);
        return strOut;
    }

    /// <summary>
    /// Strings pass through, enums parse by name ignoring case, and other types use invariant
    /// culture, so 1.5 converts but 1,5 throws and Run reports the error.
    /// </summary>
    static object Convert(string s, Type t)
    {
        if (t == typeof(string)) return s;
        // Only 1 or true (any case) mean true; 0, yes or anything else give false.
        if (t == typeof(bool)) return s == "1" || s.Equals("true", StringComparison.OrdinalIgnoreCase);
        if (t.IsEnum) return Enum.Parse(t, s, true);
        return System.Convert.ChangeType(s, t, CultureInfo.InvariantCulture);
    }

    static string TypeText(string args)
    {
        // The longest leading part that names an existing object is the path; the rest is the text.
        string[] tokens = args.Split(' ');
        int nPathTokens = 1;
        // The longest prefix is tried first: for EditNickNameCanvas/Field my name it tests three
        // tokens, then two, then EditNickNameCanvas/Field, which exists, so the text is my name;
        // with no match one token is taken and created.
        for (int i = tokens.Length; i >= 1; i--) if (FindPath(string.Join(" ", tokens.Take(i)), false) != null) { nPathTokens = i; break; }
        GameObject g = FindPath(string.Join(" ", tokens.Take(nPathTokens)), true);
        if (g == null) return "error: no root object " + tokens[0];
        // An inactive field takes no text, and the frame is still stepped.
        if (!g.activeInHierarchy) { EngineLoop.Step(FRAME); return "type ignored: " + tokens[0] + " is not active"; }
        // Without an InputField on the object the calls below throw, and Run reports the error.
        InputField f = g.GetComponent<InputField>();
        EventSystem.current.currentSelectedGameObject = g;
        f.ActivateInputField();
        f.text = string.Join(" ", tokens.Skip(nPathTokens));
        EngineLoop.Step(FRAME);
        return "";
    }

    /// <summary>The screen: every active object under path (all roots when null) that shows something or holds something shown, indented by depth.</summary>
    public static string Show(string path = null)
    {
        List<string> lines = new List<string>();
        // With no path, only roots active themselves are walked.
        if (path == null)
        {
            foreach (GameObject g in UnityEngine.SceneManagement.SceneManager.GetActiveScene().GetRootGameObjects())
                if (g.activeSelf) ShowTree(g, 0, lines);
        }
        else
        {
            GameObject g = FindPath(path, false);
            if (g == null) return "error: no object " + path;
            // A path that exists but is hidden is reported instead of listed.
            if (!g.activeInHierarchy) return path + " is not active";
            ShowTree(g, 0, lines);
        }
        return string.Join("\n", lines);
    }

    static bool ShowTree(GameObject g, int nDepth, List<string> lines)
    {
        // The node's line is inserted at the index taken before its children are added, so it
        // prints above them although written after; a node with nothing to show and no shown
        // descendant is dropped, except the starting node at depth 0.
        int nAt = lines.Count;
        string strWhat = Describe(g);
        // Only children active themselves are walked, since the node itself is already known to be
        // active.
        foreach (Transform t in g.transform)
            if (t.gameObject.activeSelf) ShowTree(t.gameObject, nDepth + 1, lines);
        if (strWhat.Length == 0 && lines.Count == nAt && nDepth > 0) return false;
        lines.Insert(nAt, new string(' ', nDepth * 2) + g.name + strWhat);
        return true;
    }

    static string Describe(GameObject g)
    {
        StringBuilder b = new StringBuilder();
        // Each component adds at most one part, in component order: Text as quoted text with line
        // breaks shown as \n, an Image as its sprite name in brackets, a Toggle as (on) or (off),
        // an InputField as its text in angle brackets; a Play button might print Play_Btn [Play].
        foreach (Component c in g.GetComponents<Component>())
        {
            if (c is Text txt && txt.enabled && txt.text.Length > 0) b.Append(" \"" + txt.text.Replace("\n", "\\n") + "\"");
            else if (c is Image img && img.enabled && img.sprite != null) b.Append(" [" + img.sprite.name + "]");
            else if (c is Toggle tg) b.Append(tg.isOn ? " (on)" : " (off)");
            else if (c is InputField f) b.Append(" <" + f.text + ">");
        }
        return b.ToString();
    }
}
