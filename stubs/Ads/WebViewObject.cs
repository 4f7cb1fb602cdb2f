// Stand-in for gree's unity-webview WebViewObject: a web view that fetches its page from the game's server stand-in and answers through the callbacks given to Init, loaded or failed as the fetch (or WebViewObject.FailToLoad) says; it records its address, margins and visibility.
using System.Collections;
using UnityEngine;
using UnityEngine.Networking;

public class WebViewObject : MonoBehaviour
{
    public delegate void Callback(string msg);

    /// <summary>The setting a test sets: true makes every page fail to load.</summary>
    public static bool FailToLoad;

    Callback onJS;
    Callback onError;
    Callback onLoaded;

    public string Url { get; private set; }
    /// <summary>The text of the page loaded last, null until one loads.</summary>
    public string Page { get; private set; }
    public bool IsVisible { get; private set; }
    /// <summary>Left, top, right and bottom margins in pixels.</summary>
    public int[] Margins { get; private set; }

    public void Init(Callback cb, bool transparent, string ua, Callback err, Callback ld, bool enableWKWebView)
    {
        onJS = cb;
        onError = err;
        onLoaded = ld;
    }

    public void LoadURL(string url)
    {
        Url = url;
        Page = null;
        StartCoroutine(Fetch(url));
    }

    IEnumerator Fetch(string url)
    {
        using (var request = UnityWebRequest.Get(url))
        {
            yield return request.Send();
            if (FailToLoad || request.isError || request.responseCode != 200)
            {
                if (onError != null) onError(FailToLoad ? "net::ERR_FAILED" : request.error ?? request.responseCode.ToString());
            }
            else
            {
                Page = request.downloadHandler.text;
                if (onLoaded != null) onLoaded(url);
            }
        }
    }

    public void SetMargins(int left, int top, int right, int bottom) { Margins = new[] { left, top, right, bottom }; }

    public void SetVisibility(bool v) { IsVisible = v; }

    /// <summary>The page's script calls Unity.call(message) (the host's to call, as a tap on the page).</summary>
    public void CallFromJS(string message)
    {
        if (onJS != null) onJS(message);
    }
}
