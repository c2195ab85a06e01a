// Stand-in for NGUI's UIRoot: the top of the interface, holding its largest virtual screen height.
using UnityEngine;

public class UIRoot : MonoBehaviour
{
    public int maximumHeight = 1536;
}
