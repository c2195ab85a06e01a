// Stand-in for NGUI's TweenAlpha: fades the widget or panel on its object.
using UnityEngine;

public class TweenAlpha : UITweener
{
    public float from = 1f;
    public float to = 1f;

    private UIRect mRect;

    public float value
    {
        get { return Target() != null ? mRect.alpha : 0f; }
        set
        {
            if (Target() != null)
            {
                mRect.alpha = value;
            }
        }
    }

    private UIRect Target()
    {
        if (mRect == null)
        {
            mRect = GetComponent<UIRect>();
        }
        return mRect;
    }

    protected override void OnUpdate(float factor, bool isFinished)
    {
        value = Mathf.Lerp(from, to, factor);
    }
}
