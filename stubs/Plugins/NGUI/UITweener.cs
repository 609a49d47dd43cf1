// Stand-in for NGUI's tweens (UITweener, TweenAlpha, TweenScale, TweenPosition, TweenFill): an enabled tween moves from 'from' to 'to' (or back) over 'duration' seconds in Update, linearly, then disables itself and runs onFinished.
using System.Collections.Generic;
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
    public float duration = 1f;
    /// <summary>When true the tween runs on unscaled time (it goes on while the game is paused).</summary>
    public bool ignoreTimeScale = true;
    public List<EventDelegate> onFinished = new List<EventDelegate>();

    private float mFactor; // 0 at 'from', 1 at 'to'
    private bool mForward = true;

    protected abstract void OnUpdate(float factor);

    protected virtual void Start() { OnUpdate(mFactor); }

    protected virtual void Update()
    {
        float dt = ignoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime;
        float step = duration > 0f ? dt / duration : 1f;
        mFactor = Mathf.Clamp01(mFactor + (mForward ? step : -step));
        OnUpdate(mFactor);
        if ((mForward && mFactor >= 1f) || (!mForward && mFactor <= 0f))
        {
            enabled = false;
            EventDelegate.Execute(onFinished);
        }
    }

    public void PlayForward() { Play(true); }
    public void PlayReverse() { Play(false); }

    public void Play(bool forward)
    {
        mForward = forward;
        enabled = true;
    }

    /// <summary>Back to the start of the current direction, applied at once.</summary>
    public void ResetToBeginning()
    {
        mFactor = mForward ? 0f : 1f;
        OnUpdate(mFactor);
    }

    /// <summary>onFinished becomes just this callback.</summary>
    public void SetOnFinished(EventDelegate.Callback del) { EventDelegate.Set(onFinished, del); }
}

/// <summary>Fades the alpha of the object's widget, or of its panel.</summary>
public class TweenAlpha : UITweener
{
    public float from = 1f;
    public float to = 1f;

    protected override void OnUpdate(float factor)
    {
        float a = Mathf.Lerp(from, to, factor);
        UIWidget w = GetComponent<UIWidget>();
        if (w != null) { w.alpha = a; return; }
        UIPanel p = GetComponent<UIPanel>();
        if (p != null) p.alpha = a;
    }
}

public class TweenScale : UITweener
{
    public Vector3 from = Vector3.one;
    public Vector3 to = Vector3.one;

    protected override void OnUpdate(float factor) { transform.localScale = Vector3.Lerp(from, to, factor); }
}

public class TweenPosition : UITweener
{
    public Vector3 from = Vector3.zero;
    public Vector3 to = Vector3.zero;

    protected override void OnUpdate(float factor) { transform.localPosition = Vector3.Lerp(from, to, factor); }
}

/// <summary>Fills the object's sprite.</summary>
public class TweenFill : UITweener
{
    public float from = 1f;
    public float to = 1f;

    protected override void OnUpdate(float factor)
    {
        UISprite s = GetComponent<UISprite>();
        if (s != null) s.fillAmount = Mathf.Lerp(from, to, factor);
    }
}
