// Stand-in for NGUI's UITweener: the base of the tweens, run over time from Update while enabled.
using System.Collections.Generic;
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
    public enum Style
    {
        Once,
        Loop,
    }

    public static UITweener current;

    public Style style = Style.Once;
    public float delay;
    public float duration = 1f;
    public int tweenGroup;
    public List<EventDelegate> onFinished = new List<EventDelegate>();

    private bool mStarted;
    private float mStartTime;
    private float mAmountPerDelta = 1000f;
    private float mFactor;

    /// <summary>
    /// How far the factor moves a second, signed by the direction of play.
    /// </summary>
    public float amountPerDelta
    {
        get
        {
            float amount = (duration > 0f) ? 1f / duration : 1000f;
            return (mAmountPerDelta < 0f) ? -amount : amount;
        }
    }

    protected virtual void Start()
    {
        Update();
    }

    void OnDisable()
    {
        mStarted = false;
    }

    /// <summary>
    /// The first step after a (re)start only marks the start time; the tween waits out its delay,
    /// then moves the factor. A Once tween that reaches its end applies the end value, switches
    /// itself off and runs onFinished.
    /// </summary>
    void Update()
    {
        float delta = Time.unscaledDeltaTime;
        float time = Time.unscaledTime;

        if (!mStarted)
        {
            delta = 0f;
            mStarted = true;
            mStartTime = time + delay;
        }
        if (time < mStartTime)
        {
            return;
        }

        mFactor += (duration == 0f) ? 1f : amountPerDelta * delta;

        if (style == Style.Loop && mFactor > 1f)
        {
            mFactor -= Mathf.Floor(mFactor);
        }

        if (style == Style.Once && (duration == 0f || mFactor > 1f || mFactor < 0f))
        {
            mFactor = Mathf.Clamp01(mFactor);
            Sample(mFactor, true);
            enabled = false;
            if (current != this)
            {
                UITweener before = current;
                current = this;
                EventDelegate.Execute(onFinished);
                current = before;
            }
        }
        else
        {
            Sample(mFactor, false);
        }
    }

    public void Sample(float factor, bool isFinished)
    {
        OnUpdate(Mathf.Clamp01(factor), isFinished);
    }

    protected abstract void OnUpdate(float factor, bool isFinished);

    public void AddOnFinished(EventDelegate.Callback del)
    {
        EventDelegate.Add(onFinished, del);
    }

    public void PlayForward()
    {
        Play(true);
    }

    public void Play(bool forward)
    {
        mAmountPerDelta = Mathf.Abs(amountPerDelta);
        if (!forward)
        {
            mAmountPerDelta = -mAmountPerDelta;
        }
        enabled = true;
        Update();
    }

    /// <summary>
    /// Back to the start of the current direction (the end when playing in reverse); the next step
    /// starts timing again, delay included.
    /// </summary>
    public void ResetToBeginning()
    {
        mStarted = false;
        mFactor = (amountPerDelta < 0f) ? 1f : 0f;
        Sample(mFactor, false);
    }
}
