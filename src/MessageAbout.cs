using UnityEngine;

/// <summary>
/// About box; its text ships in the view and the close button removes it.
/// </summary>
public class MessageAbout : MessageBasic
{
    public override void DoInit()
    {
        GameTools.SetButton(gameObject, "Button_Close", Close);
    }

    public void Init()
    {
    }
}
