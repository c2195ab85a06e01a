/*
 * Lists the player's exp cards in a panel. Each show destroys the card items loaded before, loads
 * one Item_ExpCard under the Items root for each entry in the player data's expCards, and
 * re-enables the grid so it lays them out. The accept button closes the panel and can also
 * complete a guide step.
 */
using UnityEngine;
using System.Collections.Generic;

public class PanelExpCards : PanelBasic
{
    private const string BUTTON_ACCEPT = "Buttons/Button_Accept";
    private const string ROOT = "Items/Items";

    private GameObject root;
    private List<ItemExpCard> itemExpCards = new List<ItemExpCard>();
    private UIGrid grid;
    private UISprite spriteExpCard;
    private UISprite spriteAccept;

    public override void DoInit()
    {
        GameTools.SetButton(gameObject, BUTTON_ACCEPT, OnButtonAccept);
        root = transform.FindChild(ROOT).gameObject;
        grid = GameTools.GetComponent<UIGrid>(gameObject, ROOT);
        spriteAccept = GameTools.GetComponent<UISprite>(gameObject, BUTTON_ACCEPT);
        // Rebuilds the list whenever player data updates, even while the panel is hidden.
        // OnDestroy removes this handler again.
        SystemManager.GetInstance().onUpdatePlayerData += Show;
    }

    void OnDestroy()
    {
        SystemManager.GetInstance().onUpdatePlayerData -= Show;
    }

    public override void DoShow()
    {
        Show();
    }

    public override void Back()
    {
        UIManager.GetInstance().BackPanel();
    }

    private void Show()
    {
        // Old items are destroyed first so a rebuild never stacks a second copy of each card. An
        // empty expCards list leaves the root with no items.
        if (itemExpCards.Count > 0)
        {
            for (int i = 0; i < itemExpCards.Count; i++)
            {
                Destroy(itemExpCards[i].gameObject);
            }

            itemExpCards.Clear();
        }

        List<ExpCard> expCards = SystemManager.GetPlayerData().expCards;

        for (int i = 0; i < expCards.Count; i++)
        {
            ItemExpCard itemExpCard = (ItemExpCard)UIManager.GetInstance().LoadItem("Item_ExpCard", root);
            itemExpCard.Init(expCards[i]);
            itemExpCards.Add(itemExpCard);
        }

        grid.enabled = true;
    }

    private void OnButtonAccept()
    {
        UIManager.GetInstance().BackPanel();

        // The panel closes first. The guide step completes only when the current step is
        // BUTTON_ACCEPT.
        if (GuideManager.GetStep() == GuideManager.BUTTON_ACCEPT)
        {
            GuideManager.StepDone();
        }
    }

    public UISprite GetExpCard()
    {
        if (spriteExpCard == null)
        {
            spriteExpCard = GameTools.GetComponent<UISprite>(gameObject, "Item_ExpCard");
        }

        return spriteExpCard;
    }

    public UISprite GetButtonAccept()
    {
        return spriteAccept;
    }
}
