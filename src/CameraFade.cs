using System;
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using CoroutineExtension;

/// <summary>
/// Screen fader for scene changes and covered switches. Each scene holds one, with its own camera
/// and cover sprite; the fades run on CoroutineCommon's runner, so a transition goes on across the
/// scene load and ends on the next scene's cover.
/// </summary>
public class CameraFade : MonoBehaviour
{
    public enum Mode
    {
        /// <summary>Uncovers the screen.</summary>
        Out,
    }

    [SerializeField]
    private Camera fadecamera;

    [SerializeField]
    private SpriteRenderer cover;

    [SerializeField]
    private GameObject loadingtext;

    private static CameraFade instance;

    private static bool isactive;

    /// <summary>
    /// The runner of the fade; a fade whose runner is gone has stopped.
    /// </summary>
    private static CoroutineRunner fader;

    /// <summary>
    /// True while a fade or transition runs.
    /// </summary>
    public static bool IsActive
    {
        get
        {
            return isactive && fader != null;
        }
        private set
        {
            isactive = value;
            fader = CoroutineCommon.Runner;
        }
    }

    /// <summary>
    /// Set by the leaving scene before Trans; the next scene clears it and waits for the running
    /// transition instead of starting its own fade.
    /// </summary>
    public static bool IsFadeLock { get; set; }

    /// <summary>
    /// Shows the loading text while the next scene loads; cleared once it has loaded.
    /// </summary>
    public static bool IsLoadingTextShow { get; set; }

    private void Awake()
    {
        instance = this;
    }

    public static void SetCameraActive(bool isactive)
    {
        if (instance != null && instance.fadecamera != null)
        {
            instance.fadecamera.enabled = isactive;
        }
    }

    public static IEnumerator Start(Mode mode, float fadetime)
    {
        yield return CoroutineCommon.Start(IStart(fadetime));
    }

    public static IEnumerator Trans(float fadetime, string scenename)
    {
        return Trans(fadetime, scenename, fadetime);
    }

    public static IEnumerator Trans(float fadetime, string scenename, float fadeintime)
    {
        return Trans(fadetime, scenename, fadeintime, Color.black);
    }

    /// <summary>
    /// Covers the screen in color over fadetime, loads scenename, then uncovers it over fadeintime.
    /// </summary>
    public static IEnumerator Trans(float fadetime, string scenename, float fadeintime, Color color)
    {
        yield return CoroutineCommon.Start(ITrans(fadetime, scenename, fadeintime, color));
    }

    public static IEnumerator Trans(float fadetime, float waittime, Action fadeevent)
    {
        return Trans(fadetime, waittime, Color.black, fadeevent);
    }

    /// <summary>
    /// Covers the screen in color, runs fadeevent while it is covered, waits waittime, then
    /// uncovers it; each fade takes fadetime.
    /// </summary>
    public static IEnumerator Trans(float fadetime, float waittime, Color color, Action fadeevent)
    {
        yield return CoroutineCommon.Start(ITrans(fadetime, waittime, color, fadeevent));
    }

    private static IEnumerator IStart(float fadetime)
    {
        IsActive = true;
        Color color = (instance != null && instance.cover != null) ? instance.cover.color : Color.black;
        yield return IFade(color, 1f, 0f, fadetime);
        IsActive = false;
    }

    private static IEnumerator ITrans(float fadetime, string scenename, float fadeintime, Color color)
    {
        IsActive = true;
        SetCameraActive(true);
        yield return IFade(color, 0f, 1f, fadetime);

        ShowLoadingText(IsLoadingTextShow);
        SceneManager.LoadScene(scenename);
        // The next scene's objects wake during this frame, its fader among them.
        yield return null;
        IsLoadingTextShow = false;
        ShowLoadingText(false);

        SetCameraActive(true);
        yield return IFade(color, 1f, 0f, fadeintime);
        IsActive = false;
    }

    private static IEnumerator ITrans(float fadetime, float waittime, Color color, Action fadeevent)
    {
        IsActive = true;
        SetCameraActive(true);
        yield return IFade(color, 0f, 1f, fadetime);
        if (fadeevent != null)
        {
            fadeevent();
        }
        yield return new WaitForSeconds(waittime);
        yield return IFade(color, 1f, 0f, fadetime);
        IsActive = false;
    }

    private static IEnumerator IFade(Color color, float from, float to, float fadetime)
    {
        for (float time = 0f; time < fadetime; time += Time.deltaTime)
        {
            SetCoverColor(color, Mathf.Lerp(from, to, time / fadetime));
            yield return null;
        }
        SetCoverColor(color, to);
    }

    private static void SetCoverColor(Color color, float alpha)
    {
        if (instance != null && instance.cover != null)
        {
            color.a = alpha;
            instance.cover.color = color;
        }
    }

    private static void ShowLoadingText(bool isshow)
    {
        if (instance != null && instance.loadingtext != null)
        {
            instance.loadingtext.SetActive(isshow);
        }
    }
}
