using UnityEngine;

/// <summary>
/// Shown by PanelReady when a sniper map is entered without a sniper rifle or with one whose fire
/// value is below the map's requirement.
/// </summary>
public class MessageSniperRequire : MessageBasic
{
    private UILabel labelInfo;
    private UILabel labelValue;

    public override void DoInit()
    {
        labelInfo = GameTools.GetComponent<UILabel>(gameObject, "Label_Info");
        labelValue = GameTools.GetComponent<UILabel>(gameObject, "Label_Value");
        GameTools.SetButton(gameObject, "Button_Close", Close);
    }

    public void Init(bool hasSniper, int fireValue)
    {
        labelInfo.text = hasSniper ? "狙击枪火力不足" : "本关需要装备狙击枪";
        labelValue.text = fireValue.ToString();
    }
}
