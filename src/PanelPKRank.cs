/*
 * Shows a PK ranking. On each show it clears the stored player rank, hides the player row and the
 * list, and destroys the old list items. Show takes the last entry of ranks as the player's own
 * rank and fills the player row and the list from it.
 */
using UnityEngine;
using System.Collections.Generic;

public class PanelPKRank : PanelBasic
{
    private GameObject root;
    private ItemRank myItem;
    private UIButton buttonFight;
    private List<Rank> ranks;

    public override void DoInit()
    {
        root = transform.FindChild("Rank/Items").gameObject;
        myItem = GameTools.GetComponent<ItemRank>(gameObject, "Info/Item_Rank");
        GameTools.SetButton(gameObject, "Button_Fight", OnButtonFight);
    }

    public override void Back()
    {
        UIManager.GetInstance().ShowMainPanel();
    }

    public override void DoShow()
    {
        Init();
        ClearItems();
    }

    private void Init()
    {
        GameConst.myRank = null;
        myItem.gameObject.SetActive(false);
        root.SetActive(false);
    }

    private void Show()
    {
        // This is skipped when the list is empty or the panel object is inactive.
        if (ranks.Count > 0 && gameObject.activeSelf)
        {
            GameConst.myRank = ranks[ranks.Count - 1];
            InitMyItem();
            InitItems();
            Reposition();
        }
    }

    private void ClearItems()
    {
        foreach (Transform item in root.transform)
        {
            // Destroy takes effect at the end of the frame, so the children can be iterated while
            // they are being destroyed.
            UnityEngine.Object.Destroy(item.gameObject);
        }
    }

    private void InitItems()
    {
        bool isHaveSelf = false;
        Rank self = GameConst.myRank;
        // The last entry is the player's own rank and is left out of the loop. An entry whose
        // nickname equals the player's is flagged. For example, with ranks [A, B, C] and no match,
        // A and B are listed and C is appended with the flag.
        for (int i = 0; i < ranks.Count - 1; i++)
        {
            if (ranks[i].nickname == self.nickname)
            {
                isHaveSelf = true;
            }
            CreateItem(ranks[i], ranks[i].nickname == self.nickname);
        }
        if (!isHaveSelf)
        {
            CreateItem(self, true);
        }
    }

    private void InitMyItem()
    {
        Rank rank = GameConst.myRank;
        if (rank != null)
        {
            root.SetActive(true);
            myItem.gameObject.SetActive(true);
            myItem.Init(rank, true);
        }
    }

    private void CreateItem(Rank rank, bool isPlayerInfo)
    {
        ItemRank item = (ItemRank)UIManager.GetInstance().LoadItem("Item_Rank", root);
        item.Init(rank, isPlayerInfo);
    }

    private void Reposition()
    {
        root.GetComponent<UIGrid>().Reposition();
    }

    private void OnButtonFight()
    {
        UIManager.GetInstance().ShowPanel("Panel_Ready");
    }
}
