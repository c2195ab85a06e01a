// Stand-in for NGUI's UIScrollView: moves its panel's content and the panel's clipping together.
using UnityEngine;

public class UIScrollView : MonoBehaviour
{
    public float scrollWheelFactor = 0.25f;

    private UIPanel mPanel;
    private Vector3 startPosition;
    private Vector2 startClipOffset;

    void Awake()
    {
        mPanel = GetComponent<UIPanel>();
        startPosition = transform.localPosition;
        if (mPanel != null)
        {
            startClipOffset = mPanel.clipOffset;
        }
    }

    /// <summary>
    /// Back to the start: the content's first item shows at the top-left of the view again.
    /// </summary>
    public void ResetPosition()
    {
        MoveRelative(startPosition - transform.localPosition);
        if (mPanel != null)
        {
            mPanel.clipOffset = startClipOffset;
        }
    }

    /// <summary>
    /// The content moves by the offset while the clipped view moves the other way, so the panel's
    /// area stays on screen and shows another part of the content.
    /// </summary>
    public void MoveRelative(Vector3 relative)
    {
        transform.localPosition = transform.localPosition + relative;
        if (mPanel != null)
        {
            mPanel.clipOffset = new Vector2(mPanel.clipOffset.x - relative.x, mPanel.clipOffset.y - relative.y);
        }
    }

    /// <summary>
    /// A mouse wheel step: one unit of delta moves the content 100 * scrollWheelFactor up the list.
    /// </summary>
    public void Scroll(float delta)
    {
        if (delta != 0f)
        {
            MoveRelative(new Vector3(0f, -delta * scrollWheelFactor * 100f, 0f));
        }
    }
}
