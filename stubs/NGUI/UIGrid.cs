// Stand-in for NGUI's UIGrid: lays its children out in cells, ordered by name.
using System.Collections.Generic;
using UnityEngine;

public class UIGrid : MonoBehaviour
{
    public enum Arrangement
    {
        Horizontal,
        Vertical,
    }

    public Arrangement arrangement = Arrangement.Horizontal;
    public int maxPerLine;
    public float cellWidth = 200f;
    public float cellHeight = 200f;
    public bool hideInactive;

    /// <summary>
    /// Lays out once when it starts and once each time it is enabled again, then switches itself off.
    /// </summary>
    void Start()
    {
        Reposition();
        enabled = false;
    }

    void Update()
    {
        Reposition();
        enabled = false;
    }

    /// <summary>
    /// Children are sorted by name with the culture-aware comparison ("_07" comes before "03"); the
    /// first goes to (0,0), the next one a cell to the right (or down when Vertical), wrapping after
    /// maxPerLine cells.
    /// </summary>
    public void Reposition()
    {
        List<Transform> children = new List<Transform>();
        for (int i = 0; i < transform.childCount; i++)
        {
            Transform child = transform.GetChild(i);
            if (!hideInactive || child.gameObject.activeSelf)
            {
                children.Add(child);
            }
        }
        children.Sort(delegate(Transform a, Transform b)
        {
            return string.Compare(a.name, b.name, System.StringComparison.InvariantCulture);
        });

        int x = 0;
        int y = 0;
        foreach (Transform t in children)
        {
            float z = t.localPosition.z;
            t.localPosition = (arrangement == Arrangement.Horizontal)
                ? new Vector3(cellWidth * x, -cellHeight * y, z)
                : new Vector3(cellWidth * y, -cellHeight * x, z);
            if (++x >= maxPerLine && maxPerLine > 0)
            {
                x = 0;
                ++y;
            }
        }
    }
}
