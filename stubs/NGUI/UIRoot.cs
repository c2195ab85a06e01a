// Stand-in for NGUI's UIRoot: the top of the interface, holding the virtual screen heights.
using UnityEngine;

public class UIRoot : MonoBehaviour
{
    public int manualHeight = 720;
    public int minimumHeight = 320;
    public int maximumHeight = 1536;
}
