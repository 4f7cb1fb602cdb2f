/*
 * Plays the opening scene. After the entry fade it starts the op music and shows texts op1 to op7
 * one after another, changing the music and playing a sound partway. It then sets the fade lock
 * and moves to Stage01.
 */
using System.Collections;
using UnityEngine;
using UI;

public class Opening : MonoBehaviour
{
    [SerializeField]
    private UIToolBar toolbar;

    [SerializeField]
    private UITextWindow textwindow;

    // Use this for initialization
    private void Awake()
    {
        toolbar.Init();
        textwindow.Init();
    }

    private IEnumerator Start()
    {
        // If the previous scene left the fade lock set, clear it and wait for that fade; otherwise
        // start this scene's own 2-second fade.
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

        // The music starts only after the entry fade has finished.
        AudioController.PlayMusic("op");
        yield return IOPStart();
    }

    /// <summary>
    /// Alternative exit that fades the music over 1 second and transitions to Stage01 with black as
    /// the fade color, setting the lock first.
    /// </summary>
    private IEnumerator IOPFinish()
    {
        CameraFade.IsFadeLock = true;
        AudioController.StopMusic(1f);
        yield return CameraFade.Trans(1f, "Stage01", 1f, Color.black);
    }

    private IEnumerator ITextShow(float startwaittime, string calltag)
    {
        yield return CoroutineCommon.Wait(startwaittime);
        yield return textwindow.OnGameOutShow("op", calltag);
    }

    private IEnumerator ITextShow(float startwaittime, string calltag, float endwaittime)
    {
        yield return CoroutineCommon.Wait(startwaittime);
        yield return textwindow.OnGameOutShow("op", calltag);
        yield return CoroutineCommon.Wait(endwaittime);
    }

    private IEnumerator IOPStart()
    {
        yield return ITextShow(1f, "op1");
        yield return ITextShow(1f, "op2");
        yield return ITextShow(1f, "op3");
        yield return ITextShow(1f, "op4");

        AudioController.PlayMusic("wave");
        yield return ITextShow(1f, "op5");

        AudioController.Play("wave");
        yield return ITextShow(1f, "op6");

        yield return ITextShow(1f, "op7");

        AudioController.StopMusic(0.2f);
        // With the lock set, a scene that checks it waits for this transition instead of running
        // its own fade.
        CameraFade.IsFadeLock = true;

        yield return CameraFade.Trans(1f, "Stage01");
    }
}
