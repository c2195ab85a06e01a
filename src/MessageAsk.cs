/*
 * Shows a two-button confirm box with caller-supplied texts. MessageBasic's Awake runs DoInit,
 * which looks up the four labels and wires both buttons. Init must come after that, since it
 * writes into those labels and stores the two callbacks that the button handlers read later.
 */
using UnityEngine;

/// <summary>
/// Confirm box: either button runs its callback (none when null) and closes the box.
/// </summary>
public class MessageAsk : MessageBasic
{
    public delegate void OnAccept();
    public delegate void OnCancel();

    private UILabel labelLarge;
    private UILabel labelSmall;
    private UILabel labelAccept;
    private UILabel labelCancel;

    private OnAccept onAccept;
    private OnCancel onCancel;

    public override void DoInit()
    {
        labelLarge = GameTools.GetComponent<UILabel>(gameObject, "Label_Large");
        labelSmall = GameTools.GetComponent<UILabel>(gameObject, "Label_Small");
        labelAccept = GameTools.GetComponent<UILabel>(gameObject, "Button_Accept/Label");
        labelCancel = GameTools.GetComponent<UILabel>(gameObject, "Button_Cancel/Label");

        GameTools.SetButton(gameObject, "Button_Accept", OnButtonAccept);
        GameTools.SetButton(gameObject, "Button_Cancel", OnButtonCancel);
    }

    /// <summary>
    /// Fills the labels found in DoInit and stores the callbacks. Calling it again replaces both
    /// the texts and the callbacks.
    /// </summary>
    public void Init(string largeText, string smallText, string accept, string cancel, OnAccept oa, OnCancel oc)
    {
        labelLarge.text = largeText;
        labelSmall.text = smallText;
        labelAccept.text = accept;
        labelCancel.text = cancel;
        onAccept = oa;
        onCancel = oc;
    }

    private void OnButtonAccept()
    {
        if (onAccept != null)
        {
            onAccept();
        }
        // Close comes after the callback, so the box is removed even when no callback was given.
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
