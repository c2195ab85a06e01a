/*
 * Shows one mission reward as a sprite named Mission_Icon plus its type, sized with
 * MakePixelPerfect, with the count beside it.
 */
using UnityEngine;

public class ItemMissionIcon : ItemBasic
{
    UISprite spriteIcon;
    UILabel labelCount;

    Mission mission;

    public override void DoInit()
    {
        spriteIcon = GameTools.GetComponent<UISprite>(gameObject, "Sprite_Icon");
        labelCount = GameTools.GetComponent<UILabel>(gameObject, "Label_Count");
    }

    public void Init(int type,int count)
    {
        Show(type, count);
    }

    void Show(int type,int count)
    {
        spriteIcon.spriteName = "Mission_Icon" + type;
        spriteIcon.MakePixelPerfect();

        labelCount.text = count.ToString();
    }

}
