using UnityEngine;

/// <summary>
/// Help box; its text ships in the view and the close button removes it.
/// </summary>
public class MessageHelp : MessageBasic
{
    public override void DoInit()
    {
        GameTools.SetButton(gameObject, "Button_Close", Close);
    }

    public void Init()
    {
    }
}
