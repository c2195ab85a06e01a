using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The week's sign-in gifts. Today's gift is claimed once a day; the whole week's bundle is a
/// paid offer granted only on a paid result.
/// </summary>
public class PopupGift : PanelBasic
{
    /// <summary>
    /// Slot of the weapon gift, which is an exp card gift once the weapon is owned; the bundle
    /// then gives ten small exp cards instead of the weapon.
    /// </summary>
    private const int WEAPON_SLOT = 2;

    private UIGrid grid;
    private GameObject buttonGet;

    private List<Gift> gifts;

    public override void DoInit()
    {
        grid = GameTools.GetComponent<UIGrid>(gameObject, "Grid");
        buttonGet = transform.FindChild("Button_Get").gameObject;

        GameTools.SetButton(gameObject, "Button_Get", OnButtonGet);
        GameTools.SetButton(gameObject, "Button_GetAll", OnButtonGetAll);
        GameTools.SetButton(gameObject, "Button_Close", OnButtonClose);
    }

    public override void DoShow()
    {
        foreach (Transform item in grid.transform)
        {
            Destroy(item.gameObject);
        }

        gifts = SystemManager.GetGifts();
        for (int i = 0; i < gifts.Count; i++)
        {
            ItemGift item = UIManager.GetInstance().LoadItem("Item_Gift", grid.gameObject) as ItemGift;
            item.gameObject.name = "Item_Gift" + i;
            item.Init(gifts[i]);
        }
        grid.Reposition();

        buttonGet.SetActive(!DataManager.GetInstance().gameData.timeLine.isGotGift);
    }

    private void OnButtonGet()
    {
        // Every gift carries today's position in the week.
        SystemManager.GetGift(gifts[gifts[0].today], false);
        Close();
    }

    private void OnButtonGetAll()
    {
        RaldabexPayObserver.instance.Pay(RaldabexPayObserver.PAY_IDS.LOGIN_GIFT, OnPayResult);
    }

    private void OnPayResult(int index, bool result)
    {
        if (result)
        {
            SystemManager.GetGift(gifts[WEAPON_SLOT], true);
            Close();
        }
    }

    private void OnButtonClose()
    {
        Close();
    }
}
