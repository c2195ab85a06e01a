// Stand-in for NGUI's UIInput: a text field; the typed text is its value, shown on its label.
using System.Collections.Generic;
using UnityEngine;

public class UIInput : MonoBehaviour
{
    public static UIInput current;

    public UILabel label;
    public int characterLimit;
    public List<EventDelegate> onChange = new List<EventDelegate>();

    private string mValue = "";

    /// <summary>
    /// Setting the text (as typing does) cuts it to characterLimit when there is one, shows it on
    /// the label and runs onChange.
    /// </summary>
    public string value
    {
        get { return mValue; }
        set
        {
            string text = value ?? "";
            if (characterLimit > 0 && text.Length > characterLimit)
            {
                text = text.Substring(0, characterLimit);
            }
            if (mValue == text)
            {
                return;
            }
            mValue = text;
            if (label != null)
            {
                label.text = text;
            }
            if (current == null)
            {
                current = this;
                EventDelegate.Execute(onChange);
                current = null;
            }
        }
    }
}
