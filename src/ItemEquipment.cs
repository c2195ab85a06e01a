/*
 * Fills an equipment row from an Equipment record and sends its button clicks back to the caller.
 * DoInit looks up child widgets and buttons, any of which may be missing, and hooks Show to the
 * player-data update event so the row redraws when that data changes. Init stores the record and
 * callback, then draws once. Change and Buy both hand the record to the OnSelect callback, while
 * Upgrade only checks that the callback is set before opening the upgrade panel.
 */
using UnityEngine;

public class ItemEquipment : ItemBasic
{
	#region const string

	private const string ICON	= "Sprite_Icon";
	private const string CHANGE	= "Button_Change";		// 更換武器
	private const string UPGRADE= "Button_Upgrade";		// 升級
	private const string BUY	= "Button_Buy";			// 購買
	private const string NAME	= "Label_Name";
	private const string QUALITY= "Sprite_Quality";
	private const string SCORE	= "Label_Score";
	private const string COUNT	= "Label_Count";

	#endregion

	#region property

	private UILabel		labelName;
	private UILabel		labelScore;
	private UILabel		labelCount;
	private UISprite	spriteQuality;
	private UITexture	textureIcon;
	private UIButton	buttonChange;
	private UIButton	buttonUpgrade;
	private UIButton	buttonBuy;

	private Equipment	equipment;
	private OnSelect	onSelect;

	public delegate void OnSelect(Equipment e);

	#endregion

	#region constructor

	/// <summary>
	/// Every lookup may return null, so each widget and button below is used only behind a null
	/// check, and a prefab can leave any of them out.
	/// </summary>
	public override void DoInit()
	{
		labelName		= GameTools.GetComponent<UILabel>(gameObject,	NAME);
		labelScore		= GameTools.GetComponent<UILabel>(gameObject,	SCORE);
		labelCount		= GameTools.GetComponent<UILabel>(gameObject,	COUNT);
		spriteQuality	= GameTools.GetComponent<UISprite>(gameObject,	QUALITY);
		textureIcon		= GameTools.GetComponent<UITexture>(gameObject,	ICON);

		buttonChange	= GameTools.GetComponent<UIButton>(gameObject,	CHANGE);
		buttonUpgrade	= GameTools.GetComponent<UIButton>(gameObject,	UPGRADE);
		buttonBuy		= GameTools.GetComponent<UIButton>(gameObject,	BUY);

		if(buttonChange != null)
			EventDelegate.Add(buttonChange.onClick, OnButtonChange);
		if(buttonUpgrade != null)
			EventDelegate.Add(buttonUpgrade.onClick, OnButtonUpgrade);
		if(buttonBuy != null)
			EventDelegate.Add(buttonBuy.onClick, OnButtonBuy);

		// OnDestroy removes this subscription, so a destroyed row stops receiving redraws.
		SystemManager.GetInstance().onUpdatePlayerData += Show;
	}

	void OnDestroy()
	{
		SystemManager.GetInstance().onUpdatePlayerData -= Show;
	}
	
	public void Init(Equipment equipment, OnSelect os)
	{
		this.equipment	= equipment;
		this.onSelect	= os;

		Show();
	}

	#endregion

	#region private function

	private void Show()
	{
		if(labelName != null)
			labelName.text = equipment.showName;
		if(labelScore != null)
			labelScore.text	= GameTools.Float2Int(equipment.type == (int)EquipmentType.Armor ? equipment.addHp : equipment.score).ToString();
		if(labelCount != null)
			labelCount.text	= equipment.count.ToString();
		if(spriteQuality != null)
			spriteQuality.color = EquipmentManager.GetQualityColor((EquipmentQuality)equipment.quality);
		if(textureIcon != null)
			textureIcon.mainTexture = ShowModelManager.GetTexture(equipment);
	}

	#endregion

	#region callback

	private void OnButtonChange()
	{
		// Invoke OnSelect delegate
		if(onSelect != null)
			onSelect(equipment);
	}

	private void OnButtonUpgrade()
	{
		
		// The callback is not called here; it only has to be set. The record is then marked
		// selected in EquipmentManager, with selection type All, before the upgrade panel opens.
		if(onSelect != null) {
			GameConst.selectionType	= SelectionType.All;
			EquipmentManager.Selected(equipment);
			UIManager.GetInstance().ShowUpgradePanel();
		}
	}

	private void OnButtonBuy()
	{
		if(onSelect != null) {
			onSelect(equipment);
		}
	}
	#endregion

}
