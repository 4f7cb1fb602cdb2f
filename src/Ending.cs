/*
 * Runs the ending scene as a chain of coroutines. Start waits out or plays the entry fade, then
 * IEDStart plays the eye animation. The public FadeinFinish and EyeAnimaFinish methods carry the
 * sequence on to the scripted text, sounds and screen flashes, and the button bar is shown last.
 * The button handlers check istap together with CameraFade.IsActive, so only one scene change can
 * begin. They set CameraFade.IsFadeLock before leaving, so the next scene waits on this fade
 * instead of starting its own.
 */
using System.Collections;
using UnityEngine;
using UI;

public class Ending : MonoBehaviour
{
    [SerializeField]
    private UIToolBar toolbar;

    [SerializeField]
    private UITextWindow textwindow;

    [SerializeField]
    private Animator gui;

    [SerializeField]
    private GameObject effectcamera;

    [SerializeField]
    private Animator eye;

    [SerializeField]
    private SpriteRenderer fader;

    [SerializeField]
    private SpriteRenderer whale;

    [SerializeField]
    private Animator shake;

    /// <summary>
    /// Set by the first accepted Home or Select tap and never cleared, so later taps in this scene
    /// are ignored.
    /// </summary>
    private bool istap = false;

    // Use this for initialization
    private void Awake()
    {
        toolbar.Init();
        textwindow.Init();
    }

    private IEnumerator Start()
    {
        AudioController.PlayMusic("ed");

        // A set lock means the previous scene's transition is still running. The lock is consumed
        // and the scene waits for that fade rather than starting a second one.
        if (CameraFade.IsFadeLock)
        {
            CameraFade.IsFadeLock = false;
            yield return new WaitWhile(() => CameraFade.IsActive);
        }
        else
        {
            CameraFade.SetCameraActive(true);
            yield return CameraFade.Start(CameraFade.Mode.Out, 2f);
        }

        yield return IEDStart();
    }

    public void FadeinFinish()
    {
        StartCoroutine(IFadeinFinish());
    }

    private IEnumerator IFadeinFinish()
    {
        yield return CoroutineCommon.Wait(0.5f);
        gui.gameObject.SetActive(true);
    }

    /// <summary>
    /// Waits startwaittime seconds, then yields on the window's "ed" text for calltag, so the
    /// caller resumes only when that text coroutine ends.
    /// </summary>
    private IEnumerator ITextShow(float startwaittime, string calltag)
    {
        yield return CoroutineCommon.Wait(startwaittime);
        yield return textwindow.OnGameOutShow("ed", calltag);
    }

    /// <summary>
    /// Same as the two-argument form, plus a pause of endwaittime seconds after the text coroutine
    /// finishes.
    /// </summary>
    private IEnumerator ITextShow(float startwaittime, string calltag, float endwaittime)
    {
        yield return CoroutineCommon.Wait(startwaittime);
        yield return textwindow.OnGameOutShow("ed", calltag);
        yield return CoroutineCommon.Wait(endwaittime);
    }

    private IEnumerator IEDStart()
    {
        yield return CoroutineCommon.Wait(1f);
        eye.Play("start");
    }

    public void EyeAnimaFinish()
    {
        StartCoroutine(IEyeAnimaFinish());
    }

    private IEnumerator IEyeAnimaFinish()
    {
        // The callback runs within the white transition, so the effect camera and the fader are
        // removed while the screen is covered.
        yield return CameraFade.Trans(0.5f, 3f, Color.white, () =>
        {
            effectcamera.SetActive(false);
            fader.enabled = false;
        });

        yield return ITextShow(1f, "ed1");
        yield return ITextShow(1f, "ed1_1");

        // The shake animator runs while the ed2 text is shown, and the sound is stopped with a
        // 0.2-second fade right after it.
        AudioController.Play("gogogo");
        shake.enabled = true;
        yield return ITextShow(1f, "ed2");
        AudioController.Stop("gogogo", 0.2f);

        AudioController.Play("geyser");
        // A second white transition swaps the shaking view for the whale sprite.
        yield return CameraFade.Trans(0.5f, 3f, Color.white, () =>
        {
            shake.enabled = false;
            whale.enabled = true;
        });

        yield return ITextShow(3f, "ed3");
        yield return ITextShow(2f, "ed3_1");
        yield return ITextShow(2f, "ed4");
        yield return ITextShow(1f, "ed5");
        AudioController.StopMusic(1f);
        yield return null;
        gui.gameObject.SetActive(true);
    }

    /// <summary>
    /// Plays the sound only when the AudioController singleton exists. It then records the review
    /// in PlayerPrefs and sets AdInterstitial.IsExclusion before opening the URL read from
    /// Act.ActData.
    /// </summary>
    public void OnReview()
    {
        if (SingletonMonoBehaviour<AudioController>.Instance != null)
        {
            AudioController.Play("item_up");
        }

        //レビュー済み
        PlayerPrefs.SetInt("レビュー", 1);
        AdInterstitial.IsExclusion = true;
        Application.OpenURL(Act.ActData.GetString("reviewurl"));
    }

    public void OnNotReview()
    {
        OnHome();
    }

    /// <summary>
    /// Ignored during any fade or after a tap has already been accepted. OnNotReview goes through
    /// the same guard.
    /// </summary>
    public void OnHome()
    {
        if (CameraFade.IsActive || istap) { return; }
        istap = true;

        StartCoroutine(OnButton("Home"));
    }

    public void OnSelect()
    {
        if (CameraFade.IsActive || istap) { return; }
        istap = true;

        StartCoroutine(OnButton("Select"));
    }

    /// <summary>
    /// Builds a mailto URI whose subject is URL-escaped, so spaces and non-ASCII text survive in
    /// the query string.
    /// </summary>
    public void OnMail()
    {
        AudioController.Play("btn");

        string to = "support@app-feedback.example";
        string subject = PublicMethod.StringBuild("android", " ", "1.0.1", " ", "伝説の虹", "：不具合報告");
        subject = PublicMethod.StringBuild(PublicMethod.MyEscapeURL(subject));
        string uri = PublicMethod.StringBuild("mailto:", to, "?subject=", subject);

        Application.OpenURL(uri);
    }

    private IEnumerator OnButton(string scenename, IEnumerator ienumerator = null)
    {
        AudioController.StopMusic(0.5f);
        var audio = AudioController.Play("btn");
        // Waits the button sound's clip length, or no time if Play returned null, so the sound is
        // heard before the transition starts.
        yield return new WaitForSeconds(audio != null ? audio.clipLength : 0f);

        // Set before the transition so the next scene's Start sees the lock and waits for this
        // fade.
        CameraFade.IsFadeLock = true;
        yield return CameraFade.Trans(0.5f, scenename);
    }
}
