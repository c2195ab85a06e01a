// Stand-in for NGUI's UIPlayTween: plays the tweens of one group on its object together and reports
// when all of them are done.
using System.Collections.Generic;
using UnityEngine;

public class UIPlayTween : MonoBehaviour
{
    public static UIPlayTween current;

    public int tweenGroup;
    public bool resetOnPlay;
    public List<EventDelegate> onFinished = new List<EventDelegate>();

    private int mActive;

    void OnClick()
    {
        if (enabled)
        {
            Play(true);
        }
    }

    /// <summary>
    /// Plays the group's tweens forward (or backward); onFinished runs when the last of them ends.
    /// </summary>
    public void Play(bool forward)
    {
        mActive = 0;
        if (!gameObject.activeInHierarchy)
        {
            return;
        }
        foreach (UITweener tw in GetComponents<UITweener>())
        {
            if (tw.tweenGroup != tweenGroup)
            {
                continue;
            }
            ++mActive;
            if (resetOnPlay)
            {
                tw.Play(forward);
                tw.ResetToBeginning();
            }
            EventDelegate.Add(tw.onFinished, OnFinished, true);
            tw.Play(forward);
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
