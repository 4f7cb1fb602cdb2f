/*
 * Drives the result scene. After any locked fade ends and a 2-second pause, the background
 * animation plays. Events it reports through BgAnimaEvent start the credit animation and, 1.5
 * seconds after the finish event, the GUI animation. The review, mail and scene buttons work as in
 * the ending scene, except that declining a review only hides the review panel.
 */
using System.Collections;
using UnityEngine;

public class Result : MonoBehaviour
{
    [SerializeField]
    private Animator bg_anima;

    [SerializeField]
    private Animator credit;

    [SerializeField]
    private GameObject review;

    [SerializeField]
    private Animator gui;

    private bool istap;


    private IEnumerator Start()
    {
        // No fade is started here when the lock is not set.
        if (CameraFade.IsFadeLock)
        {
            CameraFade.IsFadeLock = false;
            yield return new WaitWhile(() => CameraFade.IsActive);
        }

        yield return CoroutineCommon.Wait(2f);
        bg_anima.Play("move");
    }

    /// <summary>
    /// Only the "app" and "finish" tags act; any other tag is ignored.
    /// </summary>
    public void BgAnimaEvent(string eventtag)
    {

        if (eventtag == "app")
        {
            credit.Play("0_1_05");
        }
        else if (eventtag == "finish")
        {
            credit.Play("1_0_1");
            StartCoroutine(IWait());
        }
    }

    public void CreditFinish(string eventtag)
    {

    }

    private IEnumerator IWait()
    {
        yield return CoroutineCommon.Wait(1.5f);
        gui.Play("0_1_05");
    }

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
        review.SetActive(false);
    }

    /// <summary>
    /// Guarded by CameraFade.IsActive and istap. Since istap stays set, at most one Home or Select
    /// transition starts.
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

    public void OnMail()
    {
        AudioController.Play("btn");

        string to = "support@app-feedback.example";
        string subject = PublicMethod.StringBuild("android", " ", "1.0.1", " ", "伝説の虹", "：不具合報告");
        subject = PublicMethod.StringBuild(PublicMethod.MyEscapeURL(subject));
        string uri = PublicMethod.StringBuild("mailto:", to, "?subject=", subject);

        Application.OpenURL(uri);
    }

    /// <summary>
    /// Stops the music and waits the button clip's length (zero when no clip played), then sets the
    /// fade lock and transitions.
    /// </summary>
    private IEnumerator OnButton(string scenename, IEnumerator ienumerator = null)
    {
        AudioController.StopMusic(0.5f);
        var audio = AudioController.Play("btn");
        yield return new WaitForSeconds(audio != null ? audio.clipLength : 0f);

        CameraFade.IsFadeLock = true;
        yield return CameraFade.Trans(0.5f, scenename);
    }
}
