// Stand-in for NGUI's UIGrid: lays its children out in a row of cells, ordered by name.
using System.Collections.Generic;
using UnityEngine;

public class UIGrid : MonoBehaviour
{
    const float CELL_WIDTH = 200f;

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
    /// first goes to (0,0), the next one a cell to the right.
    /// </summary>
    public void Reposition()
    {
        List<Transform> children = new List<Transform>();
        for (int i = 0; i < transform.childCount; i++)
        {
            children.Add(transform.GetChild(i));
        }
        children.Sort(delegate(Transform a, Transform b)
        {
            return string.Compare(a.name, b.name, System.StringComparison.InvariantCulture);
        });

        for (int x = 0; x < children.Count; x++)
        {
            children[x].localPosition = new Vector3(CELL_WIDTH * x, 0f, children[x].localPosition.z);
        }
    }
}
