// Stand-in for NGUI's UIWidget: keeps the colour and size the game sets (nothing is drawn).
using UnityEngine;

public class UIWidget : UIRect
{
    public Color color = Color.white;
    public int width = 100;
    public int height = 100;

    public override float alpha
    {
        get { return color.a; }
        set { color.a = value; }
    }

    /// <summary>
    /// Snaps the widget to whole pixels and undoes any scaling, keeping only mirroring.
    /// </summary>
    public virtual void MakePixelPerfect()
    {
        Vector3 pos = transform.localPosition;
        transform.localPosition = new Vector3(Mathf.Round(pos.x), Mathf.Round(pos.y), pos.z);
        Vector3 scale = transform.localScale;
        transform.localScale = new Vector3(scale.x < 0 ? -1f : 1f, scale.y < 0 ? -1f : 1f, 1f);
    }
}
