/*
 * Init keeps the reward list, replaces the grid's rows with one Item_RankReward row per reward
 * (item id and count), and lays them out. The get button passes that same list to
 * PropManager.AddRewards and then closes the panel.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Rank rewards sent by the rank server: lists them and grants them on the get button.
/// </summary>
public class PopupRankReward : PanelBasic
{
    private UIGrid grid;

    private List<RewardsData> rewards;

    public override void DoInit()
    {
        grid = GameTools.GetComponent<UIGrid>(gameObject, "Grid");

        GameTools.SetButton(gameObject, "Button_Get", OnButtonGet);
    }

    public void Init(List<RewardsData> data)
    {
        rewards = data;

        // Rows from an earlier Init are removed so the grid lists only the rewards passed in now.
        foreach (Transform item in grid.transform)
        {
            Destroy(item.gameObject);
        }
        for (int i = 0; i < rewards.Count; i++)
        {
            ItemRankReward item = UIManager.GetInstance().LoadItem("Item_RankReward", grid.gameObject) as ItemRankReward;
            item.gameObject.name = "Item_RankReward" + i;
            item.Init(rewards[i].itemid, rewards[i].num);
        }
        grid.Reposition();
    }

    private void OnButtonGet()
    {
        PropManager.AddRewards(rewards);
        Close();
    }
}
