/*
 * Runs a button pad. Each tap grays and disables the tapped button, appends its index to a key
 * list, and raises OnPushButton and then OnCheck so a listener can judge the sequence. Update
 * disables every button each frame and re-enables them with their starting colors once a timer has
 * run: 0.05 s after a tap, or 1 s after Error. After an error it also calls Init, which clears the
 * entered keys. Finish marks the lock solved, and from then on Update and Init leave the buttons
 * alone.
 */
using System.Collections.Generic;
using UnityEngine;
using StageExtension;
using Malee;

public class ShelfLock : MonoBehaviour
{
    [Reorderable]
    [SerializeField]
    private Collider2DList buttons;

    float starttime;
    bool istap;
    [SerializeField]
    float tap_interval = 0.05f;
    [SerializeField]
    float err_interval = 1f;

    /// <summary>
    /// Indices in tap order. OnCheck handlers receive this list itself, so it keeps growing with
    /// each tap until Init clears it.
    /// </summary>
    private List<int> pushkeys = new List<int>();
    private List<SpriteRenderer> renders = new List<SpriteRenderer>();
    private List<Color> initcolors = new List<Color>();
    public event System.Action OnPushButton;

    public event StageExtension.PushedKeyCheck OnCheck;

    public bool IsAnswer { get; set; }
    public bool IsError { get; private set; }

    void Awake()
    {
        starttime = 0f;
        for (int i = 0; i < buttons.Count; i++)
        {
            // Only buttons that have a SpriteRenderer are recorded, so renders and initcolors stay
            // the same length. They hold the colors restored after each gray flash.
            SpriteRenderer render = buttons[i].GetComponent<SpriteRenderer>();
            if(render != null)
            {
                renders.Add(render);
                initcolors.Add(render.color);
            }
        }
    }

    public void Init()
    {
        // Once solved, the lock ignores Init, so closing or reopening its view can't undo the
        // answer.
        if (IsAnswer)
        {
            return;
        }

        pushkeys.Clear();
        starttime = 0.0f;
        IsError = false;
        istap = false;
        // Index checks against both lists keep the loops within whichever list is shorter.
        for (int i = 0; i < renders.Count && i < initcolors.Count; i++)
        {
            renders[i].color = initcolors[i];
        }
        for(int i = 0; i < buttons.Count; i++)
        {
            buttons[i].enabled = true;
        }
    }

    public void Error()
    {
        IsError = true;
        starttime = Time.timeSinceLevelLoad;
        for (int i = 0; i < buttons.Count && i < renders.Count; i++)
        {
            buttons[i].enabled = false;
            renders[i].color = Color.gray;
        }
    }

    public void OnButtonTap(int index)
    {
        // Taps are dropped while the lock is solved or while an error is showing.
        if (IsAnswer || IsError)
        {
            return;
        }


        istap = true;
        buttons[index].enabled = false;
        renders[index].color = Color.gray;
        starttime = Time.timeSinceLevelLoad;

        AudioController.Play("lock_btn");

        pushkeys.Add(index);
        if (OnPushButton != null)
        {
            OnPushButton();
        }

        if (OnCheck != null)
        {
            OnCheck(pushkeys);
        }
    }

    public void Finish()
    {
        IsAnswer = true;
        for (int i = 0; i < buttons.Count; i++)
        {
            buttons[i].enabled = false;
        }
        for (int i = 0; i < renders.Count && i < initcolors.Count; i++)
        {
            renders[i].color = initcolors[i];
        }

    }

    void Update()
    {
        if (IsAnswer)
        {
            return;
        }

        // An error takes precedence over a tap, so Error's 1 s wait is used even if a tap was just
        // recorded.
        if (!IsError && istap)
        {
            InitButton(tap_interval);

        }
        else
        {
            InitButton(err_interval);
        }
    }

    void InitButton(float interval)
    {
        for (int i = 0; i < buttons.Count; i++)
        {
            buttons[i].enabled = false;
        }

        // starttime goes back to 0 after each cycle, so when idle the interval is counted from
        // level load. During the first second after load the buttons stay off. After that the
        // check always passes, and the buttons are re-enabled in the same frame they were
        // disabled.
        float passed = (Time.timeSinceLevelLoad - starttime);
        if (passed >= interval)
        {
            starttime = 0;
            istap = false;
            for (int i = 0; i < renders.Count && i < initcolors.Count; i++)
            {
                renders[i].color = initcolors[i];
            }
            for (int i = 0; i < buttons.Count; i++)
            {
                buttons[i].enabled = true;
            }

            // Init runs only after an error's wait, which clears the keys and IsError so a new
            // sequence can start.
            if (IsError)
            {
                Init();
            }
        }
    }
}
