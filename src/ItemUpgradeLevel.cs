using UnityEngine;

/// <summary>
/// One exp-card slot of the level upgrade panel; a tap asks the panel to open the card picker.
/// </summary>
public class ItemUpgradeLevel : ItemBasic
{
    UISprite spriteIcon;

    public override void DoInit()
    {
        spriteIcon = GameTools.GetComponent<UISprite>(gameObject, "Icon");
    }

    public void Init(EventDelegate.Callback onTap)
    {
        EventDelegate.Add(GetComponent<UIButton>().onClick, onTap);
    }

    /// <summary>
    /// null leaves the slot empty.
    /// </summary>
    public void Show(ExpCard card)
    {
        spriteIcon.gameObject.SetActive(card != null);
        if (card != null)
        {
            spriteIcon.spriteName = GameConst.expCardIconName[card.type];
        }
    }
}
