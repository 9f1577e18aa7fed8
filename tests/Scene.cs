using System;
using System.IO;
using System.Linq;
using Xunit;

/// <summary>The scene as the host builds it, on a fresh saved state; settings other than those given are unset.</summary>
static class Scene
{
    static readonly string[] settings = { "UNITY_OFFLINE", "GAME_SERVER_URL", "FB_ACCOUNT_FILE", "REMOTE_CONFIG_FILE" };

    /// <summary>Builds the scene. settings: "NAME=value" pairs; the data folder stays when keepData.</summary>
    public static void Build(params string[] env) => Build(false, env);

    public static void Build(bool keepData, params string[] env)
    {
        if (!keepData || Environment.GetEnvironmentVariable("UNITY_DATA_PATH") == null)
            Environment.SetEnvironmentVariable("UNITY_DATA_PATH", Path.Combine(Path.GetTempPath(), "unitydata-" + Guid.NewGuid().ToString("N")));
        foreach (string s in settings) Environment.SetEnvironmentVariable(s, null);
        foreach (string s in env) Environment.SetEnvironmentVariable(s.Split('=')[0], s.Substring(s.IndexOf('=') + 1));
        GameHost.Build();
    }

    /// <summary>Whether the object at the path exists and is active in the hierarchy.</summary>
    public static bool On(string path) => GameHost.FindPath(path, false)?.activeInHierarchy ?? false;

    /// <summary>Runs host commands; returns what they printed.</summary>
    public static string Run(params string[] commands) => string.Join("\n", commands.Select(GameHost.Run).Where(s => s.Length > 0));

    /// <summary>A picture keeps its sprite object from frame to frame.</summary>
    public static void SameSprite(string strPath)
    {
        Func<UnityEngine.Sprite> Sprite = () => GameHost.FindPath(strPath, false).GetComponent<UnityEngine.UI.Image>().sprite;
        UnityEngine.Sprite pSprite = Sprite();
        Run("wait 0.1");
        Assert.NotNull(pSprite);
        Assert.Same(pSprite, Sprite());
    }

    /// <summary>A temporary folder holding the given files (name, text); for file:/// servers and account files.</summary>
    public static string Folder(params (string name, string text)[] files)
    {
        string dir = Path.Combine(Path.GetTempPath(), "unityfiles-" + Guid.NewGuid().ToString("N"));
        foreach (var f in files)
        {
            string p = Path.Combine(dir, f.name);
            Directory.CreateDirectory(Path.GetDirectoryName(p));
            File.WriteAllText(p, f.text);
        }
        Directory.CreateDirectory(dir);
        return dir;
    }
}
