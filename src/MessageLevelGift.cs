using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// End-of-level gift: closed boxes, one per level gift. The picked box opens on the gift drawn and
/// grants it; the others open on the rest. Then the player may buy all the rest or close.
/// </summary>
public class MessageLevelGift : MessageBasic
{
    private const int BOX_COUNT = 6;

    private List<ItemLevelGift> items = new List<ItemLevelGift>();
    private GameObject buttons;

    public override void DoInit()
    {
        UIGrid grid = GameTools.GetComponent<UIGrid>(gameObject, "Grid");
        for (int i = 0; i < BOX_COUNT; i++)
        {
            ItemLevelGift item = UIManager.GetInstance().LoadItem("Item_LevelGift", grid.gameObject) as ItemLevelGift;
            item.gameObject.name = "Item_LevelGift" + i;
            item.Init(OnSelect);
            items.Add(item);
        }
        grid.Reposition();

        // The buttons show only once a box is picked.
        buttons = transform.FindChild("Buttons").gameObject;
        buttons.SetActive(false);
        GameTools.SetButton(gameObject, "Buttons/Button_GetAll", OnButtonGetAll);
        GameTools.SetButton(gameObject, "Buttons/Button_Close", Close);
    }

    private void OnSelect(ItemLevelGift ilg)
    {
        List<LevelGift> gifts = PropManager.GetLevelGifts(true);

        List<LevelGift> others = new List<LevelGift>();
        for (int i = 0; i < gifts.Count; i++)
        {
            if (gifts[i].isSelected)
            {
                ilg.Show(gifts[i], true);
            }
            else
            {
                others.Add(gifts[i]);
            }
        }
        int next = 0;
        for (int i = 0; i < items.Count && next < others.Count; i++)
        {
            if (items[i] != ilg)
            {
                items[i].Show(others[next], false);
                next++;
            }
        }
        buttons.SetActive(true);
    }

    private void OnButtonGetAll()
    {
        UIManager.ShowLevelGiftGetAll();
        Close();
    }
}
