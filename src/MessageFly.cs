using UnityEngine;

/// <summary>
/// Short notice that removes itself after a moment.
/// </summary>
public class MessageFly : MessageBasic
{
    private const float SHOW_TIME = 1.5f;

    private UILabel labelText;

    public override void DoInit()
    {
        labelText = GameTools.GetComponent<UILabel>(gameObject, "Label_Text");
    }

    public void Init(string text)
    {
        labelText.text = text;
        Invoke("Close", SHOW_TIME);
    }
}
