/*
 * Fades the alpha of a list of sprite renderers from _from to _to over interval seconds of real
 * time, optionally after a delay, then invokes OnFinish once and disables itself. Playing is the
 * component's enabled state: Play enables it, Update does the work, and reaching the end turns it
 * off. The isstarted, isdelay and isfinished flags persist between plays, so ResetParam must be
 * called before Play for the fade to run again.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

[ExecuteInEditMode]
public class SpriteGroupTweenAlpha : MonoBehaviour
{
    [MyRange(0f, 1f), SerializeField]
    private float _from;

    [SerializeField, MyRange(0f, 1f)]
    private float _to;

    public float delay = 0f;

    [SerializeField]
    private Collider2D coll;

    [SerializeField]
    private List<SpriteRenderer> tween_groups = new List<SpriteRenderer>();
    public float interval = 1f;
    public UnityEvent OnFinish;


    private bool isrender;
    private float starttime;
    private float delaytime;
    private bool isdelay;

    private bool isstarted;
    private bool isfinished;

    public bool IsActive
    {
        get
        {
            return gameObject.activeSelf;
        }
        set
        {
            gameObject.SetActive(value);
        }
    }

    public bool IsColl
    {
        get
        {
            return coll.enabled;
        }
        set
        {
            coll.enabled = value;
        }
    }

    /// <summary>
    /// Toggles every renderer in tween_groups; isrender only mirrors the last value set.
    /// </summary>
    public bool IsRender
    {
        get
        {
            return isrender;
        }
        set
        {
            isrender = value;
            for (int i = 0; i < tween_groups.Count; i++)
            {
                tween_groups[i].enabled = isrender;
            }
        }
    }

    public bool IsPlaying
    {
        get
        {
            return enabled;
        }
        private set
        {
            enabled = value;
        }
    }

    public bool IsFinished
    {
        get
        {
            return isfinished;
        }
        private set
        {
            isfinished = value;
        }
    }

    private void Update()
    {
        if (delay > 0f)
        {
            if (!isdelay)
            {
                isdelay = true;
                // The delay is measured with realtimeSinceStartup, so Time.timeScale has no
                // effect. For example, a delay of 0.5 makes Update return for half a second after
                // the first enabled frame.
                delaytime = Time.realtimeSinceStartup + delay;
            }
            var diff = Time.realtimeSinceStartup - delaytime;
            if (diff <= 0f) { return; }
        }

        // The fade clock starts on the first frame after the delay, not when Play is called.
        StartTimeInit();
        var diff2 = Time.realtimeSinceStartup - starttime;
        if (diff2 < interval)
        {
            // Example: _from 0, _to 1, interval 2 and 0.5 seconds elapsed give an alpha of 0.25.
            SpriteColorTween(diff2);
        }
        else
        {
            // Reached once the elapsed time is at least interval, which happens immediately when
            // interval is zero. isfinished makes the end value and OnFinish happen only once per
            // run.
            if (!isfinished)
            {
                isfinished = true;
                SetSpriteGroupColor(_to);
                OnFinish.Invoke();
            }

            // Disabling the component stops Update, which ends the fade.
            IsPlaying = false;
        }
    }

    private void StartTimeInit()
    {
        if (!isstarted)
        {
            isfinished = false;
            isstarted = true;
            starttime = Time.realtimeSinceStartup;
        }
    }

    public void Play()
    {
        IsPlaying = true;
    }

    private void SpriteColorTween(float diff)
    {
        float alpha = Mathf.Lerp(_from, _to, diff / interval);
        SetSpriteGroupColor(alpha);
    }

    /// <summary>
    /// Entries are not null-checked here, so every slot must hold a renderer.
    /// </summary>
    private void SetSpriteGroupColor(float alpha)
    {
        for (int i = 0; i < tween_groups.Count; i++)
        {
            tween_groups[i].SetColor(alpha);
        }
    }

    /// <summary>
    /// Clears isstarted, so the next Play waits its delay and fades from the start again.
    /// </summary>
    public void ResetParam()
    {
        isdelay = false;
        isstarted = false;
    }

    /// <summary>
    /// Unlike the parameterless overload, this restarts the clock immediately and leaves isdelay as
    /// it is, so elapsed fade time counts from this call. The new endpoints apply from the next
    /// Update.
    /// </summary>
    public void ResetParam(float from, float to)
    {
        isstarted = false;
        StartTimeInit();
        this._from = from;
        this._to = to;
    }
}
