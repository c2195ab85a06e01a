using UnityEngine;

/// <summary>
/// Offers the rest of the level gifts for real money; they are granted only on a paid result.
/// </summary>
public class MessageLevelGiftGetAll : MessageBasic
{
    public override void DoInit()
    {
        GameTools.SetButton(gameObject, "Button_Accept", OnButtonAccept);
        GameTools.SetButton(gameObject, "Button_Cancel", Close);
    }

    private void OnButtonAccept()
    {
        RaldabexPayObserver.instance.Pay(RaldabexPayObserver.PAY_IDS.LEVEL_GIFT, OnPayResult);
    }

    private void OnPayResult(int index, bool result)
    {
        if (result)
        {
            PropManager.AddAllLevelGift();
            Close();
        }
    }
}
