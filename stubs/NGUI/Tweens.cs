// Stand-in for NGUI's tweens (the UI toolkit): UITweener and TweenPosition, TweenScale,
// TweenRotation, TweenAlpha. A tween moves its value over its
// duration on the frame loop (its Update, in unscaled time as by NGUI's default ignoreTimeScale);
// with style Once it then disables itself. UITweener itself is a
// plain, makeable timer whose own value change is nothing, so GetComponent<UITweener>() on a bare
// object yields a working tween.
using UnityEngine;

public class UITweener : MonoBehaviour
{
    public enum Style { Once }

    public Style style = Style.Once;
    public float delay = 0f;
    public float duration = 1f;
    public int tweenGroup = 0;

    bool mStarted;
    float mStartTime;
    float mDuration;
    float mAmountPerDelta = 1000f;
    float mFactor;

    public float amountPerDelta
    {
        get
        {
            if (duration == 0f) return 1000f;
            if (mDuration != duration)
            {
                mDuration = duration;
                mAmountPerDelta = Mathf.Abs(1f / duration) * (mAmountPerDelta < 0f ? -1f : 1f);
            }
            return mAmountPerDelta;
        }
    }

    protected void Update()
    {
        float delta = Time.unscaledDeltaTime;
        float time = Time.unscaledTime;

        if (!mStarted)
        {
            delta = 0f;
            mStarted = true;
            mStartTime = time + delay;
        }
        if (time < mStartTime) return;

        mFactor += duration == 0f ? 1f : amountPerDelta * delta;

        if (duration == 0f || mFactor > 1f || mFactor < 0f)
        {
            mFactor = Mathf.Clamp01(mFactor);
            Sample(mFactor, true);
            enabled = false;
        }
        else Sample(mFactor, false);
    }

    // Applies the value at factor (0 = from, 1 = to).
    public void Sample(float factor, bool isFinished)
    {
        OnUpdate(Mathf.Clamp01(factor), isFinished);
    }

    public void PlayForward() { Play(true); }
    public void PlayReverse() { Play(false); }

    public void Play(bool forward)
    {
        mAmountPerDelta = Mathf.Abs(amountPerDelta);
        if (!forward) mAmountPerDelta = -mAmountPerDelta;
        if (!enabled)
        {
            enabled = true;
            mStarted = false;
        }
        Update();
    }

    // Back to the start of the current direction (from when forward, to when reversed).
    public void ResetToBeginning()
    {
        mStarted = false;
        mFactor = amountPerDelta < 0f ? 1f : 0f;
        Sample(mFactor, false);
    }

    // The value change: nothing for the plain timer.
    protected virtual void OnUpdate(float factor, bool isFinished) { }
}

public class TweenPosition : UITweener
{
    public Vector3 from;
    public Vector3 to;

    public Vector3 value { get { return transform.localPosition; } set { transform.localPosition = value; } }

    protected override void OnUpdate(float f, bool isFinished) { value = from * (1f - f) + to * f; }
}

public class TweenScale : UITweener
{
    public Vector3 from = Vector3.one;
    public Vector3 to = Vector3.one;

    public Vector3 value { get { return transform.localScale; } set { transform.localScale = value; } }

    protected override void OnUpdate(float f, bool isFinished) { value = from * (1f - f) + to * f; }
}

public class TweenRotation : UITweener
{
    public Vector3 from;   // Euler angles
    public Vector3 to;

    public Quaternion value { get { return transform.localRotation; } set { transform.localRotation = value; } }

    protected override void OnUpdate(float f, bool isFinished)
    {
        value = Quaternion.Euler(from * (1f - f) + to * f);
    }
}

// Tweens the alpha of the widget or panel on the same object (or only its own value if there is none).
public class TweenAlpha : UITweener
{
    public float from = 1f;
    public float to = 1f;

    bool mCached;
    UIRect mRect;
    float mValue = 1f;

    UIRect rect
    {
        get
        {
            if (!mCached) { mCached = true; mRect = GetComponent<UIRect>(); }
            return mRect;
        }
    }

    public float value
    {
        get { return rect != null ? rect.alpha : mValue; }
        set { mValue = value; if (rect != null) rect.alpha = value; }
    }

    protected override void OnUpdate(float f, bool isFinished) { value = from + (to - from) * f; }
}
