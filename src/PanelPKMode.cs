/*
 * Shows three match-size buttons, bound in DoInit to handlers that only write a log line; Back
 * returns to the main panel.
 */
using UnityEngine;

public class PanelPKMode : PanelBasic
{
    /// <summary>
    /// Each path points at the Button_Select child inside that mode's button object.
    /// </summary>
    private const string BUTTON_MODE_1V1 = "Buttons/Button_Mode_1V1/Button_Select";
    private const string BUTTON_MODE_2V2 = "Buttons/Button_Mode_2V2/Button_Select";
    private const string BUTTON_MODE_4V4 = "Buttons/Button_Mode_4V4/Button_Select";

    public override void DoInit()
    {
        GameTools.SetButton(gameObject, BUTTON_MODE_1V1, OnButtonMode1V1);
        GameTools.SetButton(gameObject, BUTTON_MODE_2V2, OnButtonMode2V2);
        GameTools.SetButton(gameObject, BUTTON_MODE_4V4, OnButtonMode4V4);
    }

    public override void DoShow()
    {
        
    }

    public override void Back()
    {
        UIManager.GetInstance().ShowMainPanel();
    }

    private void OnButtonMode1V1()
    {
        Debug.Log("On Button 1V1");
    }

    private void OnButtonMode2V2()
    {
        Debug.Log("On Button 2V2");
    }

    private void OnButtonMode4V4()
    {
        Debug.Log("On Button 4V4");
    }
}
