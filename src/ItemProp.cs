/*
 * Shows one equipment icon as a button and calls onSelect on a tap, without saying which equipment
 * was chosen.
 */
using UnityEngine;


public class ItemProp : ItemBasic{

    public delegate void OnSelect();

    private string ICON = "Sprite_Icon";
    private string BG = "Button_Bg";

    private UISprite spriteIcon;

    Equipment equipment;
    OnSelect onSelect;

    public override void DoInit()
    {
        spriteIcon = GameTools.GetComponent<UISprite>(gameObject, ICON);
        GameTools.SetButton(gameObject, BG, OnButtonClick);
    }

    public void Init(Equipment equipment,OnSelect onSelect)
    {
        this.equipment = equipment;
        this.onSelect = onSelect;

        Show();
    }

    private void Show()
    {
        // The sprite name is EQUIPMENT_TITLE, then the type, an underscore and the index; type 3
        // with index 1 gives EQUIPMENT_TITLE followed by 3_1.
        this.spriteIcon.spriteName = EQUIPMENT_TITLE + equipment.type + "_" + equipment.index;
    }

    private void OnButtonClick()
    {
        if(onSelect != null)
            onSelect();
    }
}
