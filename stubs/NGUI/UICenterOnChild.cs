// Stand-in for NGUI's UICenterOnChild: scrolls its scroll view so one of its children sits in the
// middle of the view, and reports that child.
using UnityEngine;

public class UICenterOnChild : MonoBehaviour
{
    public delegate void OnCenterCallback(GameObject centeredObject);

    public OnCenterCallback onCenter;

    void OnEnable()
    {
        Recenter();
    }

    /// <summary>
    /// Centers on the child nearest to the middle of the view.
    /// </summary>
    public void Recenter()
    {
        UIScrollView scrollView = FindScrollView();
        if (scrollView == null)
        {
            return;
        }
        Transform closest = null;
        float min = float.MaxValue;
        for (int i = 0; i < transform.childCount; i++)
        {
            Transform child = transform.GetChild(i);
            if (!child.gameObject.activeSelf)
            {
                continue;
            }
            Vector3 offset = OffsetInView(scrollView, child);
            float dist = offset.x * offset.x + offset.y * offset.y;
            if (dist < min)
            {
                min = dist;
                closest = child;
            }
        }
        if (closest != null)
        {
            CenterOn(closest);
        }
    }

    public void CenterOn(Transform target)
    {
        UIScrollView scrollView = FindScrollView();
        if (scrollView != null && target != null)
        {
            Vector3 offset = OffsetInView(scrollView, target);
            scrollView.MoveRelative(new Vector3(-offset.x, -offset.y, 0f));
        }
        if (onCenter != null)
        {
            onCenter(target != null ? target.gameObject : null);
        }
    }

    private UIScrollView FindScrollView()
    {
        for (Transform t = transform; t != null; t = t.parent)
        {
            UIScrollView scrollView = t.GetComponent<UIScrollView>();
            if (scrollView != null)
            {
                return scrollView;
            }
        }
        return null;
    }

    /// <summary>
    /// Where the target sits from the view's middle: its position in the panel's space (the sum of
    /// local positions up to the panel) less the clipping offset, which is the middle of the view.
    /// </summary>
    private Vector3 OffsetInView(UIScrollView scrollView, Transform target)
    {
        Vector3 pos = Vector3.zero;
        for (Transform t = target; t != null && t != scrollView.transform; t = t.parent)
        {
            pos = pos + t.localPosition;
        }
        UIPanel panel = scrollView.GetComponent<UIPanel>();
        Vector2 middle = (panel != null) ? panel.clipOffset : Vector2.zero;
        return new Vector3(pos.x - middle.x, pos.y - middle.y, 0f);
    }
}
