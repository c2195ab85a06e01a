/*
 * Shows a ranking fetched from the server each time the panel opens. Before the request, it clears
 * the stored player rank, hides the player row and the list, and destroys the old list items. The
 * ranks response is parsed from JSON and drawn through Show, and only then are rewards requested.
 * A reward popup opens when that second response's code is 0.
 */
using UnityEngine;
using System.Collections.Generic;

public class PanelRank : PanelBasic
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
        GetRanks();
    }

    private void Init()
    {
        GameConst.myRank = null;
        myItem.gameObject.SetActive(false);
        root.SetActive(false);
    }

    private void Show()
    {
        // The active check drops a response that arrives after the panel was hidden; an empty list
        // leaves everything hidden.
        if (ranks.Count > 0 && gameObject.activeSelf)
        {
            // The last entry is taken as the player's own rank. It fills the player row and is
            // left out of the loop over the other entries.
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
            // Destroy is deferred to the end of the frame, so the children can be iterated while
            // they are being destroyed.
            UnityEngine.Object.Destroy(item.gameObject);
        }
    }

    private void InitItems()
    {
        bool isHaveSelf = false;
        Rank self = GameConst.myRank;
        for (int i = 0; i < ranks.Count - 1; i++)
        {
            if (ranks[i].nickname == self.nickname)
            {
                isHaveSelf = true;
            }
            // An entry is flagged as the player's when its nickname matches. If none matches, the
            // player's rank is appended, flagged, at the end.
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

    private void GetRanks()
    {
        Messager.GetInstance().GetRanks(new MsgrDelegateFunc(OnCompleteGetRanks));
    }

    private void OnCompleteGetRanks(string str)
    {
        GetRanksResp resp = JsonParser.ToObject<GetRanksResp>(str);
        ranks = resp.data;
        Show();
        // Rewards are requested only after the ranks response is handled, so any popup follows the
        // drawn list.
        GetRewards();
    }

    private void GetRewards()
    {
        Messager.GetInstance().GetRewards(new MsgrDelegateFunc(OnCompleteGetRewards));
    }

    private void OnCompleteGetRewards(string str)
    {
        GetRewardsResp resp = JsonParser.ToObject<GetRewardsResp>(str);
        if (resp.code == 0)
        {
            PopupRankReward o = (PopupRankReward)UIManager.GetInstance().ShowPopup("Popup_RankReward");
            o.Init(resp.data);
        }
    }
}
