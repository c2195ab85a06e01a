using UnityEngine;

/// <summary>
/// Asks a new player for the name shown in the endless ranks, saves it and goes on to the ranks.
/// </summary>
public class PopupRegister : PanelBasic
{
    private UIInput inputName;

    public override void DoInit()
    {
        inputName = GameTools.GetComponent<UIInput>(gameObject, "Input_Name");

        GameTools.SetButton(gameObject, "Button_OK", OnButtonOK);
        GameTools.SetButton(gameObject, "Button_Close", OnButtonClose);
    }

    private void OnButtonOK()
    {
        SystemManager.GetPlayerData().name = inputName.value;
        SystemManager.UpdatePlayerData();
        Close();
        UIManager.GetInstance().ShowPanel("Panel_Rank");
    }

    private void OnButtonClose()
    {
        Close();
    }
}
