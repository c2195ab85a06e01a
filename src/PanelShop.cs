/*
 * Shop panel with one ItemShop widget for each weapon, armor and prop, plus sale entries built
 * from GameConst.shopSaleData. The widgets are spread over six grids switched by six toggles.
 * Picking an item goes through OnSelect to ShowInfo, which stores selectedEquipment, shows Buy or
 * Equip and Upgrade by ownership, fills the stat block for its type and updates the preview
 * through ShowModelManager. Each tab change selects the first item in the visible grid. Equip and
 * Upgrade set GameConst.selectionType before calling EquipmentManager.Selected, and weapons go
 * through a popup that picks the main or deputy slot.
 */
using UnityEngine;
using System.Collections.Generic;

public class PanelShop : PanelBasic {
	
	/// <summary>
	/// Four stat blocks; ShowText turns exactly one on for the four handled types, and
	/// ShowInfo(null) turns all off.
	/// </summary>
	private const string INFO_WEAPON 	= "Infos/Info_Weapon";
	private const string INFO_ARMOR 	= "Infos/Info_Armor";
	private const string INFO_PROP 		= "Infos/Info_Prop";
	private const string INFO_SALE		= "Infos/Info_Sale";
	
	private const string NAME 		  		= "Infos/Label_Name";
	
	private const string DAMAGE 		 	= "Infos/Info_Weapon/Label_Damage";
	private const string CRITICAL_HIT 		= "Infos/Info_Weapon/Label_CriticalHit";
	private const string RELOAD_TIME 		= "Infos/Info_Weapon/Label_ReloadTime";
	private const string SCORE 		 		= "Infos/Label_Score";
	private const string BULLET_COUNT 		= "Infos/Info_Weapon/Label_BulletCount";
	
	private const string HP 		   		= "Infos/Info_Armor/Label_HP";
	
	private const string TEXT 			   	= "Infos/Info_Prop/Label_Text";
	private const string INFO				= "Infos/Info_Sale/Label_Text";
	
	/// <summary>
	/// MAX and PRICE are relative paths, looked up under a stat label or the buy button rather than
	/// under the panel root.
	/// </summary>
	private const string MAX 			   	= "Label_Max";
	private const string PRICE 		   	 	= "Label_Price";
	
	private const string BUTTON_BUY        	= "Infos/Button_Buy";
	private const string BUTTON_EQUIP      	= "Infos/Button_Equip";
	private const string BUTTON_UPGRADE 	= "Infos/Button_Upgrade";
	private const string UNIT 				= "Sprite_Unit";
	
	private const string ROOT_LIGHT_WEAPON 	= "Items/Items_LightWeapon";
	private const string ROOT_HEAVY_WEAPON 	= "Items/Items_HeavyWeapon";
	private const string ROOT_SNIPER 		= "Items/Items_Sniper";
	private const string ROOT_ARMOR 		= "Items/Items_Armor";
	private const string ROOT_PROP 			= "Items/Items_Prop";
	private const string ROOT_SALE			= "Items/Items_Sale";
	
	private const string TOGGLE_LIGHT_WEAPON = "Buttons/Toggle_LightWeapon";
	private const string TOGGLE_HEAVY_WEAPON = "Buttons/Toggle_HeavyWeapon";
	private const string TOGGLE_SNIPER 		 = "Buttons/Toggle_Sniper";
	private const string TOGGLE_ARMOR 		 = "Buttons/Toggle_Armor";
	private const string TOGGLE_PROP 		 = "Buttons/Toggle_Prop";
	private const string TOGGLE_SALE 		 = "Buttons/Toggle_Sale";
	
	private const string TEXTURE_MODEL 		= "Texture_Show";

	private GameObject infoWeapon;
	private GameObject infoArmor;
	private GameObject infoProp;
	private GameObject infoSale;
	
	private UILabel labelName;
	
	private UILabel labelDamage;
	private UILabel labelDamageMax;
	private UILabel labelCriticalHit;
	private UILabel labelCriticalHitMax;
	private UILabel labelReloadTime;
	private UILabel labelReloadTimeMax;
	private UILabel labelBulletCount;
	private UILabel labelBulletCountMax;
	private UILabel labelScore;
	
	private UILabel labelHP;
	private UILabel labelHPMax;
	
	private UILabel labelText;
	private UILabel labelInfo;
	private UILabel labelPrice;
	
	private UIButton buttonBuy;
	private UIButton buttonEquip;
	private UIButton buttonUpgrade;
	private UISprite spriteUnit;

	private UIGrid rootLightWeapon;
	private UIGrid rootHeavyWeapon;
	private UIGrid rootSniper;
	private UIGrid rootArmor;
	private UIGrid rootProp;
	private UIGrid rootSale;

	private UIToggle toggleLightWeapon;
	private UIToggle toggleHeavyWeapon;
	private UIToggle toggleSniper;
	private UIToggle toggleArmor;
	private UIToggle toggleProp;
	private UIToggle toggleSale;
	
	private UITexture textureModel;
	
	/// <summary>
	/// The equipment the info area shows, set only by ShowInfo. Buy, Equip and Upgrade all act on
	/// it, and it is null when the visible grid has no items.
	/// </summary>
	private Equipment selectedEquipment;
	
	public override void DoInit()
	{
		
		infoWeapon 			= transform.FindChild(INFO_WEAPON).gameObject;
		infoArmor 			= transform.FindChild(INFO_ARMOR).gameObject;
		infoProp 			= transform.FindChild(INFO_PROP).gameObject;
		infoSale 			= transform.FindChild(INFO_SALE).gameObject;
		
		labelName 			= GameTools.GetComponent<UILabel>(gameObject, NAME);
		
		labelDamage 		= GameTools.GetComponent<UILabel>(gameObject, DAMAGE);
		// Each Max label is a child of its stat label, so each stat label must be found before its
		// Max label.
		labelDamageMax 		= GameTools.GetComponent<UILabel>(labelDamage.gameObject, MAX);
		labelCriticalHit 	= GameTools.GetComponent<UILabel>(gameObject, CRITICAL_HIT);
		labelCriticalHitMax = GameTools.GetComponent<UILabel>(labelCriticalHit.gameObject, MAX);
		labelReloadTime 	= GameTools.GetComponent<UILabel>(gameObject, RELOAD_TIME);
		labelReloadTimeMax 	= GameTools.GetComponent<UILabel>(labelReloadTime.gameObject, MAX);
		labelScore 			= GameTools.GetComponent<UILabel>(gameObject, SCORE);
		labelBulletCount 	= GameTools.GetComponent<UILabel>(gameObject, BULLET_COUNT);
		labelBulletCountMax = GameTools.GetComponent<UILabel>(labelBulletCount.gameObject, MAX);
		
		labelHP 			= GameTools.GetComponent<UILabel>(gameObject, HP);
		labelHPMax 			= GameTools.GetComponent<UILabel>(labelHP.gameObject, MAX);
		
		labelText 			= GameTools.GetComponent<UILabel>(gameObject, TEXT);
		labelInfo 			= GameTools.GetComponent<UILabel>(gameObject, INFO);
		
		buttonBuy 			= GameTools.GetComponent<UIButton>(gameObject, BUTTON_BUY);
		buttonEquip 		= GameTools.GetComponent<UIButton>(gameObject, BUTTON_EQUIP);
		buttonUpgrade 		= GameTools.GetComponent<UIButton>(gameObject, BUTTON_UPGRADE);
		
		// The currency sprite and price label are children of the buy button; ShowText updates
		// them for every selection.
		spriteUnit 			= GameTools.GetComponent<UISprite>(buttonBuy.gameObject, UNIT);
		labelPrice 			= GameTools.GetComponent<UILabel>(buttonBuy.gameObject, PRICE);
		
		GameTools.SetButton(gameObject, BUTTON_BUY, OnButtonBuy);
		GameTools.SetButton(gameObject, BUTTON_EQUIP, OnButtonEquip);
		GameTools.SetButton(gameObject, BUTTON_UPGRADE, OnButtonUpgrade);
		
		rootLightWeapon 	= GameTools.GetComponent<UIGrid>(gameObject, ROOT_LIGHT_WEAPON);
		rootHeavyWeapon 	= GameTools.GetComponent<UIGrid>(gameObject, ROOT_HEAVY_WEAPON);
		rootSniper 			= GameTools.GetComponent<UIGrid>(gameObject, ROOT_SNIPER);
		rootArmor 			= GameTools.GetComponent<UIGrid>(gameObject, ROOT_ARMOR);
		rootProp 			= GameTools.GetComponent<UIGrid>(gameObject, ROOT_PROP);
		rootSale 			= GameTools.GetComponent<UIGrid>(gameObject, ROOT_SALE);
		
		toggleLightWeapon 	= GameTools.GetToggle(gameObject, TOGGLE_LIGHT_WEAPON, OnToggleChange);
		// Light weapon is the only toggle marked startsActive.
		toggleLightWeapon.startsActive = true;
		toggleHeavyWeapon 	= GameTools.GetToggle(gameObject, TOGGLE_HEAVY_WEAPON, OnToggleChange);
		toggleSniper 		= GameTools.GetToggle(gameObject, TOGGLE_SNIPER, OnToggleChange);
		toggleArmor 		= GameTools.GetToggle(gameObject, TOGGLE_ARMOR, OnToggleChange);
		toggleProp 			= GameTools.GetToggle(gameObject, TOGGLE_PROP, OnToggleChange);
		toggleSale 			= GameTools.GetToggle(gameObject, TOGGLE_SALE, OnToggleChange);


		textureModel 		= GameTools.GetComponent<UITexture>(gameObject, TEXTURE_MODEL);
		
		// Widgets are built once, here. Nothing in this class clears or rebuilds them, so each
		// keeps the Equipment it was given, including the random sale weapon.
		CreateItems();
	}
	
	public override void DoShow()
	{
		// When the pay observer reports its UI open, a currency sale is shown before the page is
		// set.
		if(RaldabexPayObserver.instance.IsOpenUI()){
			UIManager.ShowSale(SaleType.Currency, true, false, -1);
		}
		// ChangePage only assigns toggle values; the selection shown afterwards comes from the
		// branches below or from OnToggleChange.
		ChangePage();
		
		// A pending GameConst.shopEquipment is shown once and then cleared, so later visits do not
		// jump back to it.
		if (GameConst.shopEquipment != null)
		{
			ShowInfo(GameConst.shopEquipment);
			GameConst.shopEquipment = null;
		}
		else if (selectedEquipment != null)
		{
			// Otherwise only the preview is redrawn for the last selection; labels and buttons
			// keep what ShowInfo set before.
			ShowModel(selectedEquipment);
		}
	}
	
	private void ChangePage()
	{
		toggleLightWeapon.value = GameConst.equipmentType == EquipmentType.LightWeapon;
		toggleHeavyWeapon.value = GameConst.equipmentType == EquipmentType.HeavyWeapon;
		toggleSniper.value 		= GameConst.equipmentType == EquipmentType.Sniper;
		toggleArmor.value 		= GameConst.equipmentType == EquipmentType.Armor;
		toggleProp.value 		= GameConst.equipmentType == EquipmentType.Prop;
		toggleSale.value 		= GameConst.equipmentType == EquipmentType.Sale;
	}
	
	public override void Back()
	{
		UIManager.GetInstance().BackPanel();
	}
	
	private void CreateItems()
	{
		List<Equipment> weaponsD = SystemManager.GetPlayerData().weapons;
		List<Equipment> armorsD  = SystemManager.GetPlayerData().armors;
		List<Equipment> propsD   = SystemManager.GetPlayerData().props;
		
		for (int i = 0; i < weaponsD.Count; i++)
		{
			// The skip goes by list position, so it relies on weapons[i] matching WeaponType value
			// i.
			if(i == (int)WeaponType.Weapon13_M4Gold)
				continue;
			ItemShop item = (ItemShop)UIManager.GetInstance().LoadItem("Item_Shop", GetRoot(weaponsD[i]));
			item.Init(weaponsD[i], OnSelect);
		}
		
		for (int i = 0; i < armorsD.Count; i++)
		{
			ItemShop item = (ItemShop)UIManager.GetInstance().LoadItem("Item_Shop", GetRoot(armorsD[i]));
			item.Init(armorsD[i], OnSelect);
		}
		
		for (int i = 0; i < propsD.Count; i++)
		{
			ItemShop item = (ItemShop)UIManager.GetInstance().LoadItem("Item_Shop", GetRoot(propsD[i]));
			item.Init(propsD[i], OnSelect);
		}

		// add sale items
		Equipment e;
		// shopSaleData is a 2D string table: row 0 is the name, row 1 the info text, row 2 the
		// price. Each column i becomes one sale entry with saleType i, so column 2 gives saleType
		// 2 and the price String2Int makes of its row-2 string.
		for(int i = 0; i < GameConst.shopSaleData.GetLength(1); i++)
        {
			e = new Equipment();
			e.type = (int)EquipmentType.Sale;
			e.saleType = i;
			e.showName = GameConst.shopSaleData[0, i];
			e.saleInfo = GameConst.shopSaleData[1, i];		
			e.price = GameTools.String2Int(GameConst.shopSaleData[2, i]);
			// Every sale entry is priced in gems, so ShowText gives it the gem unit sprite.
			e.isGemItem = true;

			if(e.saleType == (int)SaleType.Weapon)
            {
				List<int> weaponsL = SystemManager.GetPlayerData().saleWeaponsIndex;
				// break, not continue: with an empty saleWeaponsIndex list, the weapon sale column
				// and every later column get no widget.
				if(weaponsL.Count <= 0)
					break;
				// Random.Range with ints excludes the upper bound, so 3 entries give a position of
				// 0, 1 or 2. saleWeaponIndex keeps that position, and index holds the weapon index
				// stored there.
				e.saleWeaponIndex = UnityEngine.Random.Range(0, weaponsL.Count);
				e.index = weaponsL[e.saleWeaponIndex];
            }

			ItemShop item = (ItemShop)UIManager.GetInstance().LoadItem("Item_Shop", GetRoot(e));
			item.Init(e, OnSelect);
        }
	}
	
	private void ShowInfo(Equipment equipment)
	{
		// Stored before the null check, so an empty tab also clears the selection the buttons act
		// on.
		selectedEquipment = equipment;
		
		// A null equipment hides the name, stats, preview and the buy, equip and upgrade buttons.
		if (equipment == null)
		{
			buttonBuy.gameObject.SetActive(false);
			buttonEquip.gameObject.SetActive(false);
			buttonUpgrade.gameObject.SetActive(false);
			labelName.gameObject.SetActive(false);
			infoWeapon.SetActive(false);
			infoArmor.SetActive(false);
			infoProp.SetActive(false);
			infoSale.SetActive(false);
			
			textureModel.enabled = false;
			return;
		}
		
		// Not owned shows Buy only, and owned shows Equip and Upgrade; the same call after a
		// purchase swaps them.
		buttonBuy.gameObject.SetActive(!equipment.isGot);
		buttonEquip.gameObject.SetActive(equipment.isGot);
		buttonUpgrade.gameObject.SetActive(equipment.isGot);
		
		labelName.gameObject.SetActive(true);
		labelName.text = equipment.showName;
		
		// Re-enabled here because the null branch above disables the preview texture.
		textureModel.enabled = true;
        
        ShowText(equipment);
        
        ShowModel(equipment);
	}
	
	private void ShowText(Equipment equipment)
	{
		// Gem items show the gem icon and all others the coin icon; MakePixelPerfect resizes the
		// sprite to the chosen image.
		spriteUnit.spriteName = equipment.isGemItem ? "Unit_Gem_Small" : "Unit_Coin_Small";
		spriteUnit.MakePixelPerfect();
		
		labelPrice.text = equipment.price.ToString();
		
		// The score label sits outside Info_Weapon, so it is hidden by default and shown only in
		// the weapon branch.
		labelScore.gameObject.SetActive(false);
		
		switch(equipment.type)
		{
		case (int)EquipmentType.LightWeapon :  
		case (int)EquipmentType.HeavyWeapon :  
		case (int)EquipmentType.Sniper :
			labelDamage.text = equipment.damage.ToString();
			// Each Max label shows what EquipmentManager returns for this item's index with 59 as
			// the second argument. Bullet count has no such lookup and shows the current value
			// twice.
			labelDamageMax.text = EquipmentManager.GetWeaponDamage(equipment.index, 59).ToString();
			labelCriticalHit.text = GameTools.FloatLimit2(equipment.criticalHit) + "%";
			labelCriticalHitMax.text = GameTools.FloatLimit2(EquipmentManager.GetWeaponCriticalHit(equipment.index, 59)) + "%";
			labelReloadTime.text = equipment.reloadTime + "s";
			labelReloadTimeMax.text = EquipmentManager.GetWeaponReloadTime(equipment.index, 59) + "s";
			labelBulletCount.text = equipment.bulletCount.ToString();
			labelBulletCountMax.text = equipment.bulletCount.ToString();
			labelScore.text = EquipmentManager.GetWeaponScore(equipment.index, 59).ToString();
			labelScore.gameObject.SetActive(true);
					
			infoWeapon.SetActive(true);
			infoArmor.SetActive(false);
			infoProp.SetActive(false);
			infoSale.SetActive(false);
			break;
		case (int)EquipmentType.Armor :
			labelHP.text = equipment.addHp.ToString();
			labelHPMax.text = EquipmentManager.GetArmorHP(equipment.index, 59).ToString();
			infoArmor.SetActive(true);
			infoWeapon.SetActive(false);
			infoProp.SetActive(false);
			infoSale.SetActive(false);
			break;
		case (int)EquipmentType.Prop :
			labelText.text = equipment.info;
			infoProp.SetActive(true);
			infoArmor.SetActive(false);
			infoWeapon.SetActive(false);
			infoSale.SetActive(false);
			break;
		case (int)EquipmentType.Sale :
			labelInfo.text = equipment.saleInfo;
			infoSale.SetActive(true);
			infoArmor.SetActive(false);
			infoWeapon.SetActive(false);
			infoProp.SetActive(false);
			break;
		}
	}

	private void ShowModel(Equipment equipment)
	{
		ShowModelManager.ChangeTurnCamera(equipment);
	}
	
	private void GetFirstEquipment()
	{
		// Starts as an empty array, so if no toggle is on, ShowInfo gets null and hides the whole
		// info area.
		ItemShop[] items = new ItemShop[0];
		
		if (toggleLightWeapon.value)
			items = rootLightWeapon.GetComponentsInChildren<ItemShop>();
		else if (toggleHeavyWeapon.value)
			items = rootHeavyWeapon.GetComponentsInChildren<ItemShop>();
		else if (toggleSniper.value)
			items = rootSniper.GetComponentsInChildren<ItemShop>();
		else if (toggleArmor.value)
			items = rootArmor.GetComponentsInChildren<ItemShop>();
		else if (toggleProp.value) 
			items = rootProp.GetComponentsInChildren<ItemShop>();
		else if (toggleSale.value) 
			items = rootSale.GetComponentsInChildren<ItemShop>();
		
		// Takes the first widget in the order GetComponentsInChildren returns; an empty grid
		// yields null.
		ShowInfo(items.Length > 0 ? items[0].GetEquipment() : null);
	}
	
	private GameObject GetRoot(Equipment equipment)
	{
		switch (equipment.type)
		{
		case (int)EquipmentType.LightWeapon : 
			return rootLightWeapon.gameObject;
		case (int)EquipmentType.HeavyWeapon : 
			return rootHeavyWeapon.gameObject;
		case (int)EquipmentType.Sniper : 
			return rootSniper.gameObject;
		case (int)EquipmentType.Armor : 
			return rootArmor.gameObject;
		case (int)EquipmentType.Prop : 
			return rootProp.gameObject;
		case (int)EquipmentType.Sale : 
			return rootSale.gameObject;
		default :
			return null;
		}
	}
	
	private void OnToggleChange()
	{
		rootLightWeapon.gameObject.SetActive(toggleLightWeapon.value);
		rootHeavyWeapon.gameObject.SetActive(toggleHeavyWeapon.value);
		rootSniper.gameObject.SetActive(toggleSniper.value);
		rootArmor.gameObject.SetActive(toggleArmor.value);
		rootProp.gameObject.SetActive(toggleProp.value);
		rootSale.gameObject.SetActive(toggleSale.value);

		toggleLightWeapon.transform.FindChild("Background").gameObject.SetActive(!toggleLightWeapon.value);
		toggleHeavyWeapon.transform.FindChild("Background").gameObject.SetActive(!toggleHeavyWeapon.value);
		toggleSniper.transform.FindChild("Background").gameObject.SetActive(!toggleSniper.value);
		toggleArmor.transform.FindChild("Background").gameObject.SetActive(!toggleArmor.value);
		toggleProp.transform.FindChild("Background").gameObject.SetActive(!toggleProp.value);
		toggleSale.transform.FindChild("Background").gameObject.SetActive(!toggleSale.value);
		
		toggleLightWeapon.transform.FindChild("Checkmark").gameObject.SetActive(toggleLightWeapon.value);
		toggleHeavyWeapon.transform.FindChild("Checkmark").gameObject.SetActive(toggleHeavyWeapon.value);
		toggleSniper.transform.FindChild("Checkmark").gameObject.SetActive(toggleSniper.value);
		toggleArmor.transform.FindChild("Checkmark").gameObject.SetActive(toggleArmor.value);
		toggleProp.transform.FindChild("Checkmark").gameObject.SetActive(toggleProp.value);
		toggleSale.transform.FindChild("Checkmark").gameObject.SetActive(toggleSale.value);
		
		// Every tab change replaces the current selection with the first item of the newly visible
		// grid.
		GetFirstEquipment();
	}
	
	private void OnSelect(Equipment equipment)
	{
		ShowInfo(equipment);
	}
	
	private void OnButtonBuy()
	{
		EquipmentManager.Buy(selectedEquipment);
		// Redrawn after the purchase so the buttons follow any change to isGot.
		ShowInfo(selectedEquipment);
	}
	
	private void OnButtonEquip()
	{
		// Armor is equipped directly with selection type Armor. Weapons open Popup_Equip, which
		// reports the chosen slot through OnEquip.
		if (selectedEquipment.type == (int)EquipmentType.Armor)
		{
			GameConst.selectionType = SelectionType.Armor;
			EquipmentManager.Selected(selectedEquipment);
		}
		else
		{
			PopupEquip.onSelect = OnEquip;
			UIManager.GetInstance().ShowPopup("Popup_Equip");
		}
	}
	
	private void OnButtonUpgrade()
	{
		// All is the selection type under which the equipment-selection panel sends a pick on to
		// the upgrade panel.
		GameConst.selectionType = SelectionType.All;
		EquipmentManager.Selected(selectedEquipment);
		UIManager.GetInstance().ShowUpgradePanel();
	}
	
	private void OnEquip(bool isMain)
	{
		// true selects the main weapon slot and false the deputy slot before the selected weapon
		// is applied.
		GameConst.selectionType = (isMain ? SelectionType.MainWeapon : SelectionType.DeputyWeapon);
		EquipmentManager.Selected(selectedEquipment);
	}
}
