/*
 * Shows a detailed stat card for one Equipment record, with separate weapon and armor panels and
 * an equip area at the bottom. DoInit resolves every child widget by path once. Init stores the
 * record, whether the equip area is visible and the selection callback, then Show draws the card.
 * Show decides whether the record is worn by comparing it with the main weapon, deputy weapon and
 * armor that EquipmentManager returns, and ShowText fills the stat panel that matches the type.
 * Clicks on the equip button and on the card itself both report the record through OnSelect.
 */
using UnityEngine;

public class ItemEquipmentInfo : ItemBasic
{
	#region const string
	private const string ICON			= "Icon";
	private const string EQUIP			= "Equipped";
	private const string QUALITY		= "Sprite_Quality";
	private const string INFO_WEAPON	= "Infos/Info_Weapon";
	private const string INFO_ARMOR		= "Infos/Info_Armor";
	private const string NAME			= "Infos/Label_Name";
	private const string DAMAGE			= "Infos/Info_Weapon/Label_Damage";
	private const string CRITICAL_HIT	= "Infos/Info_Weapon/Label_CriticalHit";
	private const string RELOAD_TIME	= "Infos/Info_Weapon/Label_ReloadTime";
	private const string SCORE			= "Infos/Info_Weapon/Label_Score";
	private const string BULLET_COUNT	= "Infos/Info_Weapon/Label_BulletCount";

	private const string ARMOR_LEVEL	= "Infos/Info_Armor/Label_Level";
	private const string HP				= "Infos/Info_Armor/Label_HP";

	/// <summary>
	/// Each stat label has its own child with this name for the comparison value, so it is searched
	/// under that label and not under the card root.
	/// </summary>
	private const string MAX			= "Label_Max";
	private const string BOTTOM			= "Bottom";
	private const string BUTTON_EQUIP	= "Bottom/Button_Equip";
	private const string LABEL_EQUIP	= "Bottom/Label_Equip";
	#endregion

	public delegate void OnSelect(Equipment e);

	#region property
	private UITexture		textureIcon;
	private UISprite		spriteEquipped;
	private UISprite		spriteQuality;
	private GameObject		infoWeapon;
	private GameObject		infoArmor;

	private UILabel			labelName;
	private UILabel			labelDamage;
	private UILabel			labelDamageMax;
	private UILabel			labelCriticalHit;
	private UILabel			labelCriticalHitMax;
	private UILabel			labelReloadTime;
	private UILabel			labelReloadTimeMax;
	private UILabel			labelBulletCount;
	private UILabel			labelBulletCountMax;
	private UILabel			labelScore;
	private UILabel			labelArmorLevel;
	private UILabel			labelHP;
	private UILabel			labelHPMax;
	private UILabel			labelEquip;

	private UIButton		buttonEquip;
	private GameObject		bottom;
	private OnSelect		onSelect;

	private bool			showEquipButton;
	private Equipment		equipment;
	#endregion

	#region constructor
	public override void DoInit()
	{
		textureIcon		= GameTools.GetComponent<UITexture>(gameObject,	ICON);
		spriteEquipped	= GameTools.GetComponent<UISprite>(gameObject,	EQUIP);
		spriteQuality	= GameTools.GetComponent<UISprite>(gameObject,	QUALITY);

		// FindChild is dereferenced directly, so both info panels must exist under Infos or DoInit
		// throws.
		infoWeapon			= transform.FindChild(INFO_WEAPON).gameObject;
		infoArmor			= transform.FindChild(INFO_ARMOR).gameObject;
		labelName			= GameTools.GetComponent<UILabel>(gameObject,	NAME);
		labelDamage			= GameTools.GetComponent<UILabel>(gameObject,	DAMAGE);
		// Each Max label is searched under its stat label's object, so that stat label has to be
		// assigned on the line before.
		labelDamageMax		= GameTools.GetComponent<UILabel>(labelDamage.gameObject,	MAX);
		labelCriticalHit	= GameTools.GetComponent<UILabel>(gameObject,	CRITICAL_HIT);
		labelCriticalHitMax	= GameTools.GetComponent<UILabel>(labelCriticalHit.gameObject, MAX);
		labelReloadTime		= GameTools.GetComponent<UILabel>(gameObject,	RELOAD_TIME);
		labelReloadTimeMax	= GameTools.GetComponent<UILabel>(labelReloadTime.gameObject,	MAX);
		labelScore			= GameTools.GetComponent<UILabel>(gameObject,	SCORE);
		labelBulletCount	= GameTools.GetComponent<UILabel>(gameObject,	BULLET_COUNT);
		labelBulletCountMax	= GameTools.GetComponent<UILabel>(labelBulletCount.gameObject,	MAX);
		labelArmorLevel		= GameTools.GetComponent<UILabel>(gameObject,	ARMOR_LEVEL);
		labelHP				= GameTools.GetComponent<UILabel>(gameObject,	HP);
		labelHPMax			= GameTools.GetComponent<UILabel>(labelHP.gameObject,	MAX);
		labelEquip			= GameTools.GetComponent<UILabel>(gameObject,	LABEL_EQUIP);

		buttonEquip = GameTools.GetComponent<UIButton>(gameObject, BUTTON_EQUIP);
		bottom		= GameTools.GetGameObject(gameObject, BOTTOM);

		// The equip button and the UIButton on the card's root run the same handler.
		EventDelegate.Add(buttonEquip.onClick, OnButtonSelect);
		EventDelegate.Add(GetComponent<UIButton>().onClick, OnButtonSelect);
	}
	
	public void Init(Equipment equipment, bool showEquipButton, OnSelect os)
	{
		this.equipment		= equipment;
		this.showEquipButton = showEquipButton;
		this.onSelect		= os;

		Show();
	}
	#endregion

	#region private function
	void Show()
	{
		// Indexes below 10 get a leading zero, e.g. 7 becomes "07" and 12 stays "12", so names for
		// indexes 0 to 99 are all two characters long.
		gameObject.name				= equipment.index < 10 ? "0" + equipment.index : equipment.index.ToString();
		textureIcon.mainTexture		= ShowModelManager.GetTexture(equipment);
		spriteQuality.color			= EquipmentManager.GetQualityColor((EquipmentQuality)equipment.quality);
		ShowText(equipment);
		// && binds tighter than ||, so each line is one type-and-index match. The marker shows
		// when the record matches any one of the three worn slots.
		spriteEquipped.gameObject.SetActive(equipment.type == EquipmentManager.GetMainWeapon().type && equipment.index == EquipmentManager.GetMainWeapon().index || 
		                                    equipment.type == EquipmentManager.GetDeputyWeapon().type && equipment.index == EquipmentManager.GetDeputyWeapon().index ||
		                                    equipment.type == EquipmentManager.GetArmor().type && equipment.index == EquipmentManager.GetArmor().index);
		// The label and the equip button are opposites: a worn item shows the equipped label and
		// any other item shows the button.
		labelEquip.gameObject.SetActive(spriteEquipped.gameObject.activeSelf);
		buttonEquip.gameObject.SetActive(!spriteEquipped.gameObject.activeSelf);

		// Bottom is the parent of both, so when showEquipButton is false neither shows, whatever
		// the two lines above set.
		bottom.SetActive(showEquipButton);
	}

	void ShowText(Equipment equipment)
	{
		labelName.text = equipment.showName;
		// Types other than the three weapon types and Armor match no case, so only the name
		// changes and both panels keep their previous state.
		switch(equipment.type) {
			case (int)EquipmentType.LightWeapon:
			case (int)EquipmentType.HeavyWeapon:
			case (int)EquipmentType.Sniper:
				labelDamage.text  			= equipment.damage.ToString();
				// Each Max value comes from the matching EquipmentManager lookup, called with this
				// index and a fixed second argument of 59.
				labelDamageMax.text			= EquipmentManager.GetWeaponDamage(equipment.index, 59).ToString();
				labelCriticalHit.text		= equipment.criticalHit + "%";
				labelCriticalHitMax.text	= EquipmentManager.GetWeaponCriticalHit(equipment.index, 59) + "%";
				labelReloadTime.text		= equipment.reloadTime + "S";
				labelReloadTimeMax.text		= EquipmentManager.GetWeaponReloadTime(equipment.index, 59) + "S";
				labelBulletCount.text		= equipment.bulletCount.ToString();
				// Current and Max bullet count both show the record's own bulletCount, so the two
				// always match.
				labelBulletCountMax.text	= equipment.bulletCount.ToString();
				labelScore.text				= equipment.score.ToString();
				infoWeapon.SetActive(true);
				infoArmor.SetActive(false);
				break;
			case (int)EquipmentType.Armor:
				// The level shown is one higher than the stored value, e.g. level 0 shows as "1".
				labelArmorLevel.text		= (equipment.level + 1).ToString();
				labelHP.text				= equipment.addHp.ToString();
                labelHPMax.text = EquipmentManager.GetArmorHP (equipment.index, 59).ToString ();
				infoArmor.SetActive(true);
				infoWeapon.SetActive(false);
				break;
		}
	}

	#endregion

	#region callback

	private void OnButtonSelect()
	{
		if(onSelect != null)
			onSelect(equipment);
	}

	#endregion

}
