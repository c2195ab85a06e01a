/*
 * Shows one line of dialogue; a tap on its button calls onFinish and then destroys the object.
 */
using UnityEngine;

public class ItemTalk : ItemBasic
{
    public delegate void OnFinish();

    UILabel labelText;
    UIButton buttonAny;

    OnFinish onFinish;

    public override void DoInit()
    {
        labelText = GameTools.GetComponent<UILabel>(gameObject, "Label_Text");

        GameTools.SetButton(gameObject, "Button_Any", OnButtonAny);
    }

    public void Init(string text, OnFinish of)
    {
        labelText.text = text;
        onFinish = of;

    }

    void OnButtonAny()
    {
        if (onFinish != null)
            onFinish();
        // The callback runs first, while the object still exists.
        Destroy(gameObject);
    }
}
