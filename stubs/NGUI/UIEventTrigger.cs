// Stand-in for NGUI's UIEventTrigger: runs its lists on press, release and tap, and onLongPress every
// frame while held.
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Run keeps the firing trigger in current, and a trigger fired while another runs its list is
/// skipped.
/// </summary>
public class UIEventTrigger : MonoBehaviour
{
    public static UIEventTrigger current;

    public List<EventDelegate> onPress = new List<EventDelegate>();
    public List<EventDelegate> onRelease = new List<EventDelegate>();
    public List<EventDelegate> onClick = new List<EventDelegate>();
    public List<EventDelegate> onLongPress = new List<EventDelegate>();

    private bool isPressed;

    void OnPress(bool pressed)
    {
        isPressed = pressed;
        Run(pressed ? onPress : onRelease);
    }

    void OnClick()
    {
        Run(onClick);
    }

    void Update()
    {
        if (isPressed)
        {
            Run(onLongPress);
        }
    }

    void OnDisable()
    {
        isPressed = false;
    }

    private void Run(List<EventDelegate> list)
    {
        if (current != null)
        {
            return;
        }
        current = this;
        EventDelegate.Execute(list);
        current = null;
    }
}
