// Stand-in for NGUI's tweens (UITweener, TweenAlpha, TweenPosition, TweenRotation): they run over the frame runner's time while enabled and call their finish callback at the end.
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
    public float duration = 1f;

    float mFactor;
    bool mForward = true;
    EventDelegate.Callback mOnFinished;

    void Update()
    {
        float step = duration > 0f ? Time.deltaTime / duration : 1f;
        mFactor = Mathf.Clamp01(mFactor + (mForward ? step : -step));
        // A hair's room for the rounding of the frame times, so a tween ends on the frame its duration runs out.
        bool done = mForward ? mFactor >= 0.9999f : mFactor <= 0.0001f;
        if (done) mFactor = mForward ? 1f : 0f;
        OnUpdate(mFactor);
        if (!done) return;
        enabled = false;
        if (mOnFinished != null) mOnFinished();
    }

    public void PlayForward() { Play(true); }

    public void Play(bool forward)
    {
        mForward = forward;
        enabled = true;
    }

    public void ResetToBeginning()
    {
        mFactor = mForward ? 0f : 1f;
        OnUpdate(mFactor);
    }

    /// <summary>Replaces the finish callbacks with this one.</summary>
    public void SetOnFinished(EventDelegate.Callback del) { mOnFinished = del; }

    protected abstract void OnUpdate(float factor);
}

/// <summary>Fades the widget on its object.</summary>
public class TweenAlpha : UITweener
{
    public float from = 1f;
    public float to = 1f;

    protected override void OnUpdate(float factor)
    {
        var widget = GetComponent<UIWidget>();
        if (widget != null) widget.alpha = Mathf.Lerp(from, to, factor);
    }
}

/// <summary>Moves its object's local position.</summary>
public class TweenPosition : UITweener
{
    public Vector3 from;
    public Vector3 to;

    public Transform cachedTransform { get { return transform; } }

    protected override void OnUpdate(float factor) { cachedTransform.localPosition = Vector3.Lerp(from, to, factor); }

    /// <summary>Moves go from where it is to pos over duration seconds, with the object's tween (added if missing).</summary>
    public static TweenPosition Begin(GameObject go, float duration, Vector3 pos)
    {
        var comp = go.GetComponent<TweenPosition>();
        if (comp == null) comp = go.AddComponent<TweenPosition>();
        comp.from = comp.cachedTransform.localPosition;
        comp.to = pos;
        comp.duration = duration;
        comp.PlayForward();
        comp.ResetToBeginning();
        return comp;
    }
}

/// <summary>Turns its object's local rotation from none to a set of Euler angles.</summary>
public class TweenRotation : UITweener
{
    public Vector3 to;

    protected override void OnUpdate(float factor) { transform.localRotation = Quaternion.Euler(to * factor); }
}
