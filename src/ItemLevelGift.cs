/*
 * Level reward slot that starts as a closed box and shows its contents once Show is called. DoInit
 * hides every part except the box and passes OnButtonSelect to GameTools.SetButton for the box.
 * OnButtonSelect hands this slot to the callback stored by Init. Show then replaces the box with
 * the light, icon, name and count.
 */
using UnityEngine;

public class ItemLevelGift : ItemBasic
{
	public delegate void OnSelect(ItemLevelGift ilg);

	#region Constants
	private const string	BOX		= "Sprite_Box";
	private const string	LIGHT	= "Sprite_Light";
	private const string	ITEM	= "Sprite_Icon";
	private const string	GOT		= "Sprite_Got";
	private const string	NAME	= "Label_Name";
	private const string	COUNT	= "Label_Count";
	#endregion

	#region Property
	private UISprite		spriteIcon;
	private UISprite		spriteBox;
	private UISprite		spriteLight;
	private UISprite		spriteGot;
	private UIButton		buttonSelect;
	private UILabel			labelName;
	private UILabel			labelCount;

	private OnSelect		onSelect;
	#endregion

	#region Constructor
	public override void DoInit()
	{
		spriteIcon			= GameTools.GetComponent<UISprite>(gameObject,	ITEM);
		spriteBox			= GameTools.GetComponent<UISprite>(gameObject,	BOX);
		spriteLight			= GameTools.GetComponent<UISprite>(gameObject,	LIGHT);
		spriteGot			= GameTools.GetComponent<UISprite>(gameObject,	GOT);
		labelName			= GameTools.GetComponent<UILabel>(gameObject,	NAME);
		labelCount			= GameTools.GetComponent<UILabel>(gameObject,	COUNT);

		GameTools.SetButton(gameObject, BOX, OnButtonSelect);

		spriteGot.gameObject.SetActive(false);
		spriteIcon.gameObject.SetActive(false);
		spriteLight.gameObject.SetActive(false);
		labelName.gameObject.SetActive(false);
		labelCount.gameObject.SetActive(false);
	}

	public void Init(OnSelect os)
	{
		onSelect	= os;
	}

	public void Show(LevelGift gift, bool isSelected)
	{
		spriteBox.gameObject.SetActive(false);
		spriteLight.gameObject.SetActive(true);
		// The got marker appears only when isSelected is true.
		spriteGot.gameObject.SetActive(isSelected);
		spriteIcon.gameObject.SetActive(true);
		spriteIcon.spriteName	= PropManager.GetLevelSpriteName((LevelGiftType)gift.type);
		labelName.gameObject.SetActive(true);
		// The name comes from levelGiftData with a fixed first index of 2 and the gift type as the
		// second index.
		labelName.text			= GameConst.levelGiftData[2, gift.type];
		labelCount.gameObject.SetActive(true);
		labelCount.text			= gift.count.ToString();
	}
	#endregion

	#region CallBack
	private void OnButtonSelect()
	{
		// A click does nothing until Init has supplied a callback.
		if(onSelect != null)
			onSelect(this);
	}
	#endregion

}
