/*
 * Shows a reward sprite that stays blank from DoInit until Init gives it a sprite name.
 */
using UnityEngine;

public class ItemReward : ItemBasic
{
    UISprite spriteIcon;
    public override void DoInit()
    {
        spriteIcon = GameTools.GetComponent<UISprite>(gameObject,"Sprite_Icon");
        spriteIcon.spriteName = string.Empty;
    }

    public void Init(string spriteName)
    {
        spriteIcon.spriteName = spriteName;
    }

}
