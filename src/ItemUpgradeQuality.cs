using UnityEngine;

/// <summary>
/// One part slot of the quality upgrade panel: the part's icon and owned/needed count.
/// </summary>
public class ItemUpgradeQuality : ItemBasic
{
    UISprite spriteIcon;
    UILabel labelCount;

    public override void DoInit()
    {
        spriteIcon = GameTools.GetComponent<UISprite>(gameObject, "Icon");
        labelCount = GameTools.GetComponent<UILabel>(gameObject, "Label_Count");
    }

    /// <summary>
    /// null, null clears the slot.
    /// </summary>
    public void Show(UpgradePart part, Equipment equipment)
    {
        spriteIcon.gameObject.SetActive(part != null);
        if (part == null)
        {
            labelCount.text = string.Empty;
            return;
        }
        // Same icon names as the level rewards: Part_<type>_<quality>_<location>.
        spriteIcon.spriteName = PanelBasic.PART_TITLE + part.type + PanelBasic.LINK + part.quality + PanelBasic.LINK + part.location;
        labelCount.text = part.count + "/" + equipment.partsCount;
    }
}
