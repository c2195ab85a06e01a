/*
 * Lists the player's owned weapons and armor as item widgets. Each widget goes into one of four
 * grids, one per equipment category, and four toggles choose which grid is visible. DoInit finds
 * the grids and toggles, subscribes UpdateItems to the SystemManager equipment-update event and
 * builds the widgets. DoShow initialises every widget and then matches the toggles to
 * GameConst.equipmentType. The widget lists and the Equipment lists are kept index-aligned so Show
 * can pair each widget with its data. Picking an item marks it through EquipmentManager.Selected,
 * redraws, and opens the upgrade panel when the selection type is All.
 */
using UnityEngine;
using UnityEngine.SocialPlatforms;
using System.Collections.Generic;

public class PanelSelectEquipment : PanelBasic
{
	private const string ROOT_LIGHT_WEAPON 	= "Items/Items_LightWeapon";
	private const string ROOT_HEAVY_WEAPON 	= "Items/Items_HeavyWeapon";
	private const string ROOT_SNIPER 		= "Items/Items_Sniper";
	private const string ROOT_ARMOR 		= "Items/Items_Armor";
	
	private const string TOGGLE_LIGHT_WEAPON = "Buttons/Toggle_LightWeapon";
	private const string TOGGLE_HEAVY_WEAPON = "Buttons/Toggle_HeavyWeapon";
	private const string TOGGLE_SNIPER 		 = "Buttons/Toggle_Sniper";
	private const string TOGGLE_ARMOR 		 = "Buttons/Toggle_Armor";
	
	private UIGrid rootLightWeapon;
	private UIGrid rootHeavyWeapon;
	private UIGrid rootSniper;
	private UIGrid rootArmor;
	
	private UIToggle toggleLightWeapon;
	private UIToggle toggleHeavyWeapon;
	private UIToggle toggleSniper;
	private UIToggle toggleArmor;
	
	/// <summary>
	/// weaponItems[i] is the widget built for weapons[i], and armorItems[i] for armors[i]; each
	/// pair is added and cleared together, so Show can index both lists with the same i.
	/// </summary>
	List<ItemEquipmentInfo> weaponItems = new List<ItemEquipmentInfo>();
	List<ItemEquipmentInfo> armorItems  = new List<ItemEquipmentInfo>();
	
	List<Equipment> weapons = new List<Equipment>();
	List<Equipment> armors  = new List<Equipment>();
	
	public override void DoInit()
	{
		rootLightWeapon 	= GameTools.GetComponent<UIGrid>(gameObject, ROOT_LIGHT_WEAPON);
		rootHeavyWeapon 	= GameTools.GetComponent<UIGrid>(gameObject, ROOT_HEAVY_WEAPON);
		rootSniper 			= GameTools.GetComponent<UIGrid>(gameObject, ROOT_SNIPER);
		rootArmor 			= GameTools.GetComponent<UIGrid>(gameObject, ROOT_ARMOR);
		
		toggleLightWeapon 	= GameTools.GetToggle(gameObject, TOGGLE_LIGHT_WEAPON, OnToggleChange);
		toggleHeavyWeapon 	= GameTools.GetToggle(gameObject, TOGGLE_HEAVY_WEAPON, OnToggleChange);
		toggleSniper 		= GameTools.GetToggle(gameObject, TOGGLE_SNIPER, OnToggleChange);
		toggleArmor 		= GameTools.GetToggle(gameObject, TOGGLE_ARMOR, OnToggleChange);
		
		// Paired with the removal in OnDestroy, so the event stops calling UpdateItems once this
		// panel is destroyed.
		SystemManager.GetInstance().onUpdateEquipments += UpdateItems;
		
		CreateItems();
	}

	void OnDestroy()
	{
		SystemManager.GetInstance().onUpdateEquipments -= UpdateItems;
	}
	
	public override void DoShow()
	{	
		Show();	
		ChangePage();
	}
	
	private void ChangePage()
	{
		// At most one of the four becomes true; for any other equipmentType, such as Prop, all
		// four go off and OnToggleChange hides every grid.
		toggleLightWeapon.value = GameConst.equipmentType == EquipmentType.LightWeapon;
		toggleHeavyWeapon.value = GameConst.equipmentType == EquipmentType.HeavyWeapon;
		toggleSniper.value 		= GameConst.equipmentType == EquipmentType.Sniper;
		toggleArmor.value 		= GameConst.equipmentType == EquipmentType.Armor;
		
		// Called directly so the grids, backgrounds and checkmarks follow the values just
		// assigned.
		OnToggleChange();
	}
						
	public override void Back()
	{
		UIManager.GetInstance().BackPanel();
	}
	
	private void CreateItems()
	{
		// Widgets from an earlier call are destroyed first, so a rebuild from UpdateItems does not
		// leave the old widgets next to the new ones.
		if (weaponItems.Count > 0)
		{
			for (int i = 0; i < weaponItems.Count; i++)
			{
				GameObject.Destroy(weaponItems[i].gameObject);
			}
			
			weaponItems.Clear();
			weapons.Clear();
		}
		
		if (armorItems.Count > 0)
		{
			for (int i = 0; i < armorItems.Count; i++)
			{
				GameObject.Destroy(armorItems[i].gameObject);
			}
			
			armorItems.Clear();
			armors.Clear();
		}
		
		List<Equipment> weaponsD = SystemManager.GetPlayerData().weapons;
		
		for (int i = 0; i < weaponsD.Count; i++)
		{
			// Only owned equipment gets a widget, so list positions here differ from positions in
			// the player data. GetRoot picks the grid by type.
			if (weaponsD[i].isGot)
			{
				ItemEquipmentInfo item = 
					(ItemEquipmentInfo)UIManager.GetInstance().LoadItem("Item_EquipmentInfo", GetRoot(weaponsD[i]));
				
				weaponItems.Add(item);
				weapons.Add(weaponsD[i]);
			}
		}
		
		List<Equipment> armorsD = SystemManager.GetPlayerData().armors;
		
		for (int i = 0; i < armorsD.Count; i++)
		{
			if (armorsD[i].isGot)
			{
				ItemEquipmentInfo item = 
					(ItemEquipmentInfo)UIManager.GetInstance().LoadItem("Item_EquipmentInfo", GetRoot(armorsD[i]));
				
				armorItems.Add(item);
				armors.Add(armorsD[i]);
			}
		}
	}
	
	private void UpdateItems()
	{
		CreateItems();
		// CreateItems only loads widgets; Show must follow to Init them with their Equipment.
		Show();
	}
	
	/// <summary>
	/// Only grids whose toggle is on are laid out again; hidden grids are skipped.
	/// </summary>
	private void Reposition()
	{
		if (toggleLightWeapon.value)
			rootLightWeapon.Reposition();
		
		if (toggleHeavyWeapon.value)
			rootHeavyWeapon.Reposition();
		
		if (toggleSniper.value)
			rootSniper.Reposition();
		
		if (toggleArmor.value)
			rootArmor.Reposition();
	}
	
	private void Show()
	{
		for (int i = 0; i < weaponItems.Count; i++)
		{
			// The second argument is true for every selection type except All.
			weaponItems[i].Init(weapons[i], GameConst.selectionType != SelectionType.All, OnSelect);
		}
		
		for (int i = 0; i < armorItems.Count; i++)
		{
			armorItems[i].Init(armors[i], GameConst.selectionType != SelectionType.All, OnSelect);
		}
		
		Reposition();
	}
	
	/// <summary>
	/// equipment.type is an int, so each case casts the enum; a type outside these four returns
	/// null.
	/// </summary>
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

		// The Background sprite shows only while its toggle is off, and the Checkmark only while
		// it is on.
		toggleLightWeapon.transform.FindChild("Background").gameObject.SetActive(!toggleLightWeapon.value);
		toggleHeavyWeapon.transform.FindChild("Background").gameObject.SetActive(!toggleHeavyWeapon.value);
		toggleSniper.transform.FindChild("Background").gameObject.SetActive(!toggleSniper.value);
		toggleArmor.transform.FindChild("Background").gameObject.SetActive(!toggleArmor.value);
		
		toggleLightWeapon.transform.FindChild("Checkmark").gameObject.SetActive(toggleLightWeapon.value);
		toggleHeavyWeapon.transform.FindChild("Checkmark").gameObject.SetActive(toggleHeavyWeapon.value);
		toggleSniper.transform.FindChild("Checkmark").gameObject.SetActive(toggleSniper.value);
		toggleArmor.transform.FindChild("Checkmark").gameObject.SetActive(toggleArmor.value);
		
		Reposition();
	}
	
	private void OnSelect(Equipment e)
	{
		EquipmentManager.Selected(e);
		// Redrawn right after selecting, so widgets reflect the new selection before the upgrade
		// panel may open.
		Show();
		
		if (GameConst.selectionType == SelectionType.All) 
		{
			UIManager.GetInstance().ShowUpgradePanel();
		}
	}
}
