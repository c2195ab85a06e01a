/*
 * Draws one daily gift tile from a Gift record. Weapon and armor gifts appear as a golden box with
 * a 3D model texture, and all other types appear as a blue box with a sprite icon.
 */
using UnityEngine;

public class ItemGift : ItemBasic
{
	private const int SUNDAY = 6;

	private UISprite		spriteBg;
	private UISprite		spriteSelected;
	private UISprite		spriteIcon;
	private UITexture		textureIcon;

	private UILabel			labelDay;
	private UILabel			labelCount;
	private UILabel			labelValue;
	private UILabel			labelValue2;
	
	public override void DoInit()
	{
		spriteBg			= GameTools.GetComponent<UISprite> (gameObject, "Sprite_Bg");
		spriteSelected		= GameTools.GetComponent<UISprite> (gameObject, "Sprite_Selected");
		spriteIcon			= GameTools.GetComponent<UISprite> (gameObject, "Sprite_Icon");
		textureIcon			= GameTools.GetComponent<UITexture>(gameObject, "Texture_Icon");

		labelDay			= GameTools.GetComponent<UILabel>(gameObject, "Label_Day");
		labelCount			= GameTools.GetComponent<UILabel>(gameObject, "Label_Count");
		labelValue2			= GameTools.GetComponent<UILabel>(gameObject, "Label_Value2");
	}

	public void Init(Gift gift)
	{
		bool isGoldenBox = gift.type == (int)GiftType.Weapon || gift.type == (int)GiftType.Armor;
		textureIcon.gameObject.SetActive(isGoldenBox);
		spriteIcon.gameObject.SetActive(!isGoldenBox);
		spriteBg.spriteName = isGoldenBox ? "Box_Golden" : "Box_Blue1";

		// The marker shows for every day up to and including today, e.g. with today 5, day 3 is
		// marked and day 6 is not.
		spriteSelected.gameObject.SetActive(gift.day <= gift.today);

		// Both icon sources are filled whatever the type, but only the one activated above is
		// visible.
		spriteIcon.spriteName	= PropManager.GetGiftItemSpriteName(gift);
		textureIcon.mainTexture	= ShowModelManager.GetTexture(gift);
		labelDay.text			= GameConst.giftData[gift.day, 3];
		labelCount.text			= "x" + gift.count;
		labelValue2.text		= gift.value.ToString();
	}
}
