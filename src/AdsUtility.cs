/*
 * Reads ad settings from Act.ActData, downloads a comma-separated list of strings into a shared
 * static list, and wraps Unity Ads display so that each show result reaches subscribers through
 * three static events. JsonCheck.IRequestWWW is a coroutine: the caller must run it to completion
 * before reading Data or IsError for that request. UnityAdsUtility.UnityAdsShow and
 * UnityAdsShow_Rewarded pass HandleShowResult as the callback, and HandleShowResult picks the
 * event to fire. Release clears all three subscriber lists at once.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.Networking;

public class AdUtility
{
    /// <summary>
    /// True only when the stored "adenable" string is exactly "adon". Any other value gives false.
    /// </summary>
    public static bool IsAd
    {
        get
        {
            return Act.ActData.GetString("adenable") == "adon";
        }
    }

    public static int ActAdRate
    {
        get
        {
            // Returns the stored integer as it is, with no range check here.
            return Act.ActData.GetInt("actadrate");
        }
    }

    public static bool IsJapan
    {
        get
        {
            // The device language decides first: a Japanese system language gives true.
            bool check = Application.systemLanguage == SystemLanguage.Japanese;
            // A "worldisad" value of "off" forces true whatever the language, so an English device
            // with "off" also returns true.
            if(Act.ActData.GetString("worldisad") == "off")
            {
                check = true;
            }

            return check;
        }
    }
}
public class JsonCheck
{
    /// <summary>
    /// Reset to false at the start of each request. Set to true for a non-200 response, an empty
    /// body or an exception while parsing.
    /// </summary>
    public static bool IsError
    {
        get; private set;
    }

    /// <summary>
    /// Data returns this same instance, so a caller holding it sees the contents change when
    /// StringShaping clears and refills it.
    /// </summary>
    private static List<string> jsonreads = new List<string>();
    public static List<string> Data
    {
        get
        {
            return jsonreads;
        }
    }

    public static IEnumerator IRequestWWW()
    {
        IsError = false;

        string adcheck_url = AdExtension.AdExtensions.StringBuild("https://valdanor-game.example/", "whale", "/json/jsoncheck.php?version=", "101", "&os=", "android");

        using (UnityWebRequest request = UnityWebRequest.Get(adcheck_url))
        {
            // The coroutine is suspended here until the request completes.
            yield return request.Send();

            if (request.isError)
            {
                string str = AdExtension.AdExtensions.StringBuild(adcheck_url, "\n", request.responseCode, " :", request.error);
                AdExtension.AdDebug.LogWarning(str);
            }
            else
            {
                // Only status 200 counts as success. Any other code sets IsError and leaves the
                // previous list in place.
                if (request.responseCode == 200L)
                {
                    string data = request.downloadHandler.text;

                    if (!string.IsNullOrEmpty(data))
                    {
                        try
                        {
                            AdExtension.AdDebug.LogFormat("CheckAds: {0}", data);

                            // If this throws, the catch below sets IsError.
                            StringShaping(data);
                        }
                        catch (System.Exception e)
                        {
                            IsError = true;
                            AdExtension.AdDebug.LogException(e);
                        }
                    }
                    else
                    {
                        IsError = true;

                        string str = AdExtension.AdExtensions.StringBuild(adcheck_url, ": File To Empty!!");
                        AdExtension.AdDebug.LogError(str);
                    }
                }
                else
                {
                    IsError = true;

                    string str = AdExtension.AdExtensions.StringBuild(adcheck_url, "----->", request.responseCode);
                    AdExtension.AdDebug.LogError(str);
                }
            }
        }

        yield return null;
    }

    /// <summary>
    /// No JSON parsing takes place here. The text is split on commas and empty pieces are dropped,
    /// so "a,,b," gives ["a","b"].
    /// </summary>
    static void StringShaping(string value)
    {

        List<string> list = new List<string>();
        string[] strs = value.Split(',');
        for (int i = 0; i < strs.Length; i++)
        {
            if (!string.IsNullOrEmpty(strs[i]))
            {
                list.Add(strs[i]);
            }
        }

        // The shared list is cleared only after splitting has succeeded, so a failure during the
        // split leaves the old entries in place.
        jsonreads.Clear();

        for (int i = 0; i < list.Count; i++)
        {
            jsonreads.Add(list[i]);

            // Index i matches the entry just added because the list was cleared first.
            AdExtension.AdDebug.LogFormat("JsonCheck Ads: {0}", jsonreads[i]);
        }
    }
}

public class UnityAdsUtility
{
    /// <summary>
    /// Placement id used by UnityAdsShow_Rewarded. It is public and mutable, so a change affects
    /// every later call.
    /// </summary>
    public static string rewardedid = "rewardedVideo";

    public delegate void UnityAdsReceiver();
    /// <summary>
    /// Backing delegates for the events below. Each is null while it has no subscribers.
    /// </summary>
    private static UnityAdsReceiver UnityAdsOnAdFailed;
    private static UnityAdsReceiver UnityAdsOnAdSkipped;
    private static UnityAdsReceiver UnityAdsOnAdFinished;


    /// <summary>
    /// Ad Show Failed.
    /// </summary>
    public static event UnityAdsReceiver OnFailed
    {
        add
        {
            // The read-combine-swap loop retries whenever another thread changed the field between
            // the read and CompareExchange, so a concurrent subscription is not lost.
            UnityAdsReceiver temp;
            do
            {
                temp = UnityAdsOnAdFailed;
            }
            while (System.Threading.Interlocked.CompareExchange(ref UnityAdsOnAdFailed, temp + value, temp) != temp);
        }
        remove
        {
            // Removal uses the same retry loop. Removing a handler that was never added leaves the
            // delegate as it was.
            UnityAdsReceiver temp;
            do
            {
                temp = UnityAdsOnAdFailed;
            }
            while (System.Threading.Interlocked.CompareExchange(ref UnityAdsOnAdFailed, temp - value, temp) != temp);
        }
    }

    /// <summary>
    /// Ad Show Skipped.
    /// </summary>
    public static event UnityAdsReceiver OnSkipped
    {
        add
        {
            UnityAdsReceiver temp;
            do
            {
                temp = UnityAdsOnAdSkipped;
            }
            while (System.Threading.Interlocked.CompareExchange(ref UnityAdsOnAdSkipped, temp + value, temp) != temp);
        }
        remove
        {
            UnityAdsReceiver temp;
            do
            {
                temp = UnityAdsOnAdSkipped;
            }
            while (System.Threading.Interlocked.CompareExchange(ref UnityAdsOnAdSkipped, temp - value, temp) != temp);
        }
    }

    /// <summary>
    /// Ad Show Finished.
    /// </summary>
    public static event UnityAdsReceiver OnFinished
    {
        add
        {
            UnityAdsReceiver temp;
            do
            {
                temp = UnityAdsOnAdFinished;
            }
            while (System.Threading.Interlocked.CompareExchange(ref UnityAdsOnAdFinished, temp + value, temp) != temp);
        }
        remove
        {
            UnityAdsReceiver temp;
            do
            {
                temp = UnityAdsOnAdFinished;
            }
            while (System.Threading.Interlocked.CompareExchange(ref UnityAdsOnAdFinished, temp - value, temp) != temp);
        }
    }

    public static void Init()
    {

    }

    /// <summary>
    /// After this, show results reach no handlers until new ones subscribe.
    /// </summary>
    public static void Release()
    {
        UnityAdsOnAdFailed = null;
        UnityAdsOnAdSkipped = null;
        UnityAdsOnAdFinished = null;
    }

    public static bool IsReady()
    {
        return IsReady(null);
    }

    public static bool IsReady(string zoneid)
    {
        // A null or empty id falls back to the default placement.
        if (string.IsNullOrEmpty(zoneid))
        {
            return Advertisement.IsReady();
        }
        return Advertisement.IsReady(zoneid);
    }

    /// <summary>
    /// Returns false without showing anything when no ad is ready. True means the show started, and
    /// its outcome arrives later through HandleShowResult.
    /// </summary>
    public static bool UnityAdsShow()
    {

        if (Advertisement.IsReady())
        {
            Advertisement.Show(null,
                new ShowOptions()
                {
                    resultCallback = HandleShowResult
                });
            return true;
        }
        return false;
    }

    /// <summary>
    /// Like UnityAdsShow but tied to rewardedid, so readiness of the default placement does not
    /// matter here.
    /// </summary>
    public static bool UnityAdsShow_Rewarded()
    {
        if (Advertisement.IsReady(rewardedid))
        {
            Advertisement.Show(rewardedid, new ShowOptions()
            {
                resultCallback = HandleShowResult
            });

            return true;
        }
        return false;
    }


    /// <summary>
    /// Invokes only the delegate that matches the result. The null checks skip events that have no
    /// subscribers.
    /// </summary>
    static void HandleShowResult(ShowResult result)
    {
        switch (result)
        {
            case ShowResult.Failed:
                if (UnityAdsOnAdFailed != null)
                {
                    UnityAdsOnAdFailed();
                }
                break;

            case ShowResult.Finished:
                if (UnityAdsOnAdFinished != null)
                {
                    UnityAdsOnAdFinished();
                }
                break;

            case ShowResult.Skipped:
                if (UnityAdsOnAdSkipped != null)
                {
                    UnityAdsOnAdSkipped();
                }
                break;
        }
    }
}

/// <summary>
/// Plain holder for four settable values, with no validation.
/// </summary>
public class AdFinishedEventArgs : System.EventArgs
{
    public bool WasCallToActionClicked { get; set; }
    public bool IsCompletedView { get; set; }
    public double TimeWatched { get; set; }
    public double TotalDuration { get; set; }
}
