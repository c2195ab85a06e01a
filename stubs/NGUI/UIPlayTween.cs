// Stand-in for NGUI's UIPlayTween: plays the tweens of one group on a target together and reports
// when all of them are done.
using System.Collections.Generic;
using AnimationOrTween;
using UnityEngine;

public class UIPlayTween : MonoBehaviour
{
    public static UIPlayTween current;

    public GameObject tweenTarget;
    public int tweenGroup;
    public Trigger trigger = Trigger.OnClick;
    public Direction playDirection = Direction.Forward;
    public bool resetOnPlay;
    public bool resetIfDisabled;
    public EnableCondition ifDisabledOnPlay = EnableCondition.DoNothing;
    public DisableCondition disableWhenFinished = DisableCondition.DoNotDisable;
    public bool includeChildren;
    public List<EventDelegate> onFinished = new List<EventDelegate>();

    private UITweener[] mTweens;
    private int mActive;

    void OnClick()
    {
        if (enabled && trigger == Trigger.OnClick)
        {
            Play(true);
        }
    }

    void OnPress(bool isPressed)
    {
        if (!enabled)
        {
            return;
        }
        if (trigger == Trigger.OnPress || trigger == (isPressed ? Trigger.OnPressTrue : Trigger.OnPressFalse))
        {
            Play(isPressed);
        }
    }

    /// <summary>
    /// Once every tween of the group has stopped, hides the target if disableWhenFinished asks for
    /// that direction.
    /// </summary>
    void Update()
    {
        if (disableWhenFinished == DisableCondition.DoNotDisable || mTweens == null)
        {
            return;
        }
        bool isFinished = true;
        bool properDirection = true;
        foreach (UITweener tw in mTweens)
        {
            if (tw.tweenGroup != tweenGroup)
            {
                continue;
            }
            if (tw.enabled)
            {
                isFinished = false;
                break;
            }
            if ((int)tw.direction != (int)disableWhenFinished)
            {
                properDirection = false;
            }
        }
        if (isFinished)
        {
            if (properDirection)
            {
                Target().SetActive(false);
            }
            mTweens = null;
        }
    }

    private GameObject Target()
    {
        return (tweenTarget == null) ? gameObject : tweenTarget;
    }

    /// <summary>
    /// Plays the group's tweens forward (or backward); playDirection Reverse swaps the two and
    /// Toggle turns each tween around. onFinished runs when the last of them ends.
    /// </summary>
    public void Play(bool forward)
    {
        mActive = 0;
        GameObject go = Target();

        if (!go.activeInHierarchy)
        {
            if (ifDisabledOnPlay != EnableCondition.EnableThenPlay)
            {
                return;
            }
            go.SetActive(true);
        }

        mTweens = includeChildren ? go.GetComponentsInChildren<UITweener>(true) : go.GetComponents<UITweener>();

        if (mTweens.Length == 0)
        {
            if (disableWhenFinished != DisableCondition.DoNotDisable)
            {
                go.SetActive(false);
            }
            return;
        }

        if (playDirection == Direction.Reverse)
        {
            forward = !forward;
        }
        foreach (UITweener tw in mTweens)
        {
            if (tw.tweenGroup != tweenGroup)
            {
                continue;
            }
            ++mActive;
            if (playDirection == Direction.Toggle)
            {
                EventDelegate.Add(tw.onFinished, OnFinished, true);
                tw.Toggle();
            }
            else
            {
                if (resetOnPlay || (resetIfDisabled && !tw.enabled))
                {
                    tw.Play(forward);
                    tw.ResetToBeginning();
                }
                EventDelegate.Add(tw.onFinished, OnFinished, true);
                tw.Play(forward);
            }
        }
    }

    private void OnFinished()
    {
        if (--mActive == 0 && current == null)
        {
            current = this;
            EventDelegate.Execute(onFinished);
            current = null;
        }
    }
}
