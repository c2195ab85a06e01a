using UnityEngine;

/// <summary>
/// Asked when the player's hp reaches 0: accept revives, cancel lets the player die. Either
/// button closes the box.
/// </summary>
public class MessageRevival : MessageBasic
{
    public delegate void OnAccept();
    public delegate void OnCancel();

    private OnAccept onAccept;
    private OnCancel onCancel;

    public override void DoInit()
    {
        GameTools.SetButton(gameObject, "Button_Accept", OnButtonAccept);
        GameTools.SetButton(gameObject, "Button_Cancel", OnButtonCancel);
    }

    public void Init(OnAccept oa, OnCancel oc)
    {
        onAccept = oa;
        onCancel = oc;
    }

    private void OnButtonAccept()
    {
        if (onAccept != null)
        {
            onAccept();
        }
        Close();
    }

    private void OnButtonCancel()
    {
        if (onCancel != null)
        {
            onCancel();
        }
        Close();
    }
}
