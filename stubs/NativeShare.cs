// Stand-in for the native share plugin (NativeShare): records what was shared and reports success on a later frame.
using System.Collections.Generic;
using UnityEngine;

public class NativeShare
{
    public enum ShareResult { Unknown, Shared, NotShared }

    public delegate void ShareResultCallback(ShareResult result, string shareTarget);

    // Every share, as "target|subject|text", for tests to read.
    public static readonly List<string> SharedItems = new List<string>();

    string strSubject = string.Empty;
    string strText = string.Empty;
    string strTarget = string.Empty;
    ShareResultCallback pCallback;

    public NativeShare SetSubject(string subject) { strSubject = subject ?? string.Empty; return this; }
    public NativeShare SetText(string text) { strText = text ?? string.Empty; return this; }
    public NativeShare SetTarget(string target) { strTarget = target ?? string.Empty; return this; }
    public NativeShare SetCallback(ShareResultCallback callback) { pCallback = callback; return this; }

    public void Share()
    {
        string strItem = strTarget + "|" + strSubject + "|" + strText;
        SharedItems.Add(strItem);
        Debug.Log("[Share] " + strItem);
        ShareResultCallback pAnswerTo = pCallback;
        string strTo = strTarget;
        // Every share reports Shared, whatever the target, while the plugin reports what the user
        // actually did.
        StandIns.SdkFrame.Later(() =>
        {
            if (pAnswerTo != null)
            {
                pAnswerTo(ShareResult.Shared, strTo);
            }
        });
    }
}
