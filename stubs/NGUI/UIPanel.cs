// Stand-in for NGUI's UIPanel: keeps alpha and the clipping offset of a scrolled area.
using UnityEngine;

public class UIPanel : UIRect
{
    public Vector2 clipOffset;

    private float mAlpha = 1f;

    public override float alpha
    {
        get { return mAlpha; }
        set { mAlpha = Mathf.Clamp01(value); }
    }

    /// <summary>
    /// NGUI rebuilds the panel's draw calls here; headless nothing is drawn, so there is nothing to
    /// rebuild.
    /// </summary>
    public void SetDirty()
    {
    }
}
