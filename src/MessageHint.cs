using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Shows the queued reward hints, one row per hint slot, then empties the queue. A tap anywhere
/// closes it.
/// </summary>
public class MessageHint : MessageBasic
{
    private UIGrid[] grids;

    public override void DoInit()
    {
        grids = new UIGrid[5];
        for (int i = 0; i < grids.Length; i++)
        {
            grids[i] = GameTools.GetComponent<UIGrid>(gameObject, "Grid" + i);
        }
        GameTools.SetButton(gameObject, "Button_Any", Close);
    }

    public void Init(List<Hint>[] hints)
    {
        for (int i = 0; i < hints.Length; i++)
        {
            // Empty slots are hidden, so only the rows with rewards show.
            grids[i].gameObject.SetActive(hints[i].Count > 0);
            for (int j = 0; j < hints[i].Count; j++)
            {
                ItemHint item = UIManager.GetInstance().LoadItem("Item_Hint", grids[i].gameObject) as ItemHint;
                item.gameObject.name = "Item_Hint" + j;
                item.Init(hints[i][j]);
            }
            grids[i].Reposition();
        }
        // The items keep their own Hint, so the queue can be emptied for the next rewards.
        SystemManager.ClearHints();
    }
}
