// Stand-in for the in-app web view plugin: records the pages it was asked to show.
using System.Collections.Generic;
using UnityEngine;

namespace WebViewSdk
{
    public static class WebView
    {
        // Every URL shown, in order, for tests to read.
        public static readonly List<string> ShownUrls = new List<string>();

        public static bool IsVisible { get; private set; }
        public static string CurrentUrl { get; private set; }

        public static void Show(string url)
        {
            ShownUrls.Add(url);
            CurrentUrl = url;
            IsVisible = true;
            Debug.Log("[WebView] show " + url);
        }

        public static void Hide()
        {
            IsVisible = false;
            Debug.Log("[WebView] hide");
        }
    }
}
