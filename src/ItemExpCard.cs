/*
 * Shows one experience card as a selectable tile, with its name and icon taken from GameConst
 * tables by the card's type. A click asks EquipmentManager whether the selection is accepted,
 * stores that answer on the card and redraws the selected marker. It also advances the tutorial
 * when the tutorial is waiting for this step.
 */
using UnityEngine;

public class ItemExpCard : ItemBasic
{
	#region const strings
	private const string	ICON		= "Icon";
	private const string	SELECTED	= "Selected";
	private const string	NAME		= "Label_Text";
	#endregion

	#region property
	private UISprite	spriteIcon;
	private UISprite	spriteSelected;
	private UIButton	buttonSelect;
	private UILabel		labelName;
	private ExpCard		expCard;
	#endregion

	#region constructor

	public override void DoInit()
	{
		spriteIcon			= GameTools.GetComponent<UISprite>(gameObject, ICON);
		spriteSelected		= GameTools.GetComponent<UISprite>(gameObject, SELECTED);
		labelName			= GameTools.GetComponent<UILabel>(gameObject, NAME);
		buttonSelect		= GetComponent<UIButton>();
		
		EventDelegate.Add(buttonSelect.onClick, OnButtonSelect);
	}

	public override void DoShow()
	{

	}
	
	public void Init(ExpCard expCard)
	{
		this.expCard = expCard;
		
		// The name is set only here, while Show refreshes just the icon and the selected marker.
		labelName.text = GameConst.expCardName[expCard.type];
		Show();
	}

	#endregion

	#region private function
	void Show()
	{
		spriteIcon.spriteName		= GameConst.expCardIconName[expCard.type];
		spriteSelected.gameObject.SetActive(expCard.isSelect);
	}

	#endregion

	#region callback
	private void OnButtonSelect()
	{
		expCard.isSelect = EquipmentManager.IsAcceptSelection(expCard);
		
		Show();

        if (GuideManager.GetStep() == GuideManager.SELECT_EXPCARD)
        {
            GuideManager.StepDone();
        }
	}
	#endregion

}
