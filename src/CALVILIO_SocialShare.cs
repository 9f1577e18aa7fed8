/*
 * Each public method sets its channel's pending flag on CALVILIO_GameView to 1 and then hands a
 * target, subject and text to NativeShare. The answer comes back through one callback that either
 * runs the caller's onSuccess or runs a reset that puts the flag back to 0.
 */
using System;
using UnityEngine;

/// <summary>
/// Share wrapper (CALVILIO_GameView.pSocialShare): WhatsApp, Twitter, mail and SMS through the native share
/// sheet. The channel's isPending flag is 1 from the send until the answer; onSuccess pays the reward.
/// </summary>
public class CALVILIO_SocialShare
{
    public void shareToWhatsApp(string title, string msg, string url, Action onSuccess)
    {
        CALVILIO_GameView.isPendingwhatsappShare = 1;
        // The message and the URL are sent as one text, joined by a single space.
        share("com.whatsapp", title, msg + " " + url, onSuccess, () => CALVILIO_GameView.isPendingwhatsappShare = 0);
    }

    public void shareToTwitter(string title, string msg, string url, Action onSuccess)
    {
        CALVILIO_GameView.isPendingtwitterShare = 1;
        share("com.twitter.android", title, msg + " " + url, onSuccess, () => CALVILIO_GameView.isPendingtwitterShare = 0);
    }

    public void shareToMail(string to, string subject, string body, Action onSuccess)
    {
        CALVILIO_GameView.isPendingmailShare = 1;
        // Mail and SMS use URI-style targets built from the recipient in place of a package name.
        share("mailto:" + to, subject, body, onSuccess, () => CALVILIO_GameView.isPendingmailShare = 0);
    }

    public void shareToMessage(string to, string body, Action onSuccess)
    {
        CALVILIO_GameView.isPendingsmsShare = 1;
        share("sms:" + to, string.Empty, body, onSuccess, () => CALVILIO_GameView.isPendingsmsShare = 0);
    }

    static void share(string strTarget, string strSubject, string strText, Action onSuccess, Action onFail)
    {
        new NativeShare().SetTarget(strTarget).SetSubject(strSubject).SetText(strText).SetCallback((eResult, strTo) =>
        {
            // After a share, onSuccess runs and this code leaves the flag unchanged. Any other
            // result, or a share with no onSuccess, runs the reset lambda.
            if (eResult == NativeShare.ShareResult.Shared && onSuccess != null)
            {
                onSuccess();
            }
            else
            {
                onFail();
            }
        }).Share();
    }
}
