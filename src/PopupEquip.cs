using UnityEngine;

/// <summary>
/// Asks which slot a weapon goes into: main or other. The shop sets onSelect before showing it.
/// </summary>
public class PopupEquip : PanelBasic
{
    public delegate void OnSelect(bool isMain);
    public static OnSelect onSelect;

    public override void DoInit()
    {
        GameTools.SetButton(gameObject, "Button_Main", OnButtonMain);
        GameTools.SetButton(gameObject, "Button_Other", OnButtonOther);
    }

    private void OnButtonMain()
    {
        Select(true);
    }

    private void OnButtonOther()
    {
        Select(false);
    }

    private void Select(bool isMain)
    {
        if (onSelect != null)
        {
            onSelect(isMain);
        }
        Close();
    }
}
