// Stand-in for NGUI's TweenWidth: changes the width of the widget on its object.
using UnityEngine;

public class TweenWidth : UITweener
{
    public int from = 100;
    public int to = 100;

    private UIWidget mWidget;

    public int value
    {
        get { return Target() != null ? mWidget.width : 0; }
        set
        {
            if (Target() != null)
            {
                mWidget.width = value;
            }
        }
    }

    private UIWidget Target()
    {
        if (mWidget == null)
        {
            mWidget = GetComponent<UIWidget>();
        }
        return mWidget;
    }

    protected override void OnUpdate(float factor, bool isFinished)
    {
        value = Mathf.RoundToInt(from * (1f - factor) + to * factor);
    }
}
