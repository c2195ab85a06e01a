// Stand-in for NGUI's UISprite: keeps the sprite name and fill amount (no atlas, nothing is drawn).
using UnityEngine;

public class UISprite : UIWidget
{
    public string spriteName;

    private float mFillAmount = 1f;

    public float fillAmount
    {
        get { return mFillAmount; }
        set { mFillAmount = Mathf.Clamp01(value); }
    }
}
