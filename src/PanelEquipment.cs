/*
 * Equipment panel with three slots: main weapon, deputy weapon and armor. Each slot is filled from
 * EquipmentManager and wired to a selection callback. Choosing a slot writes the selection kind
 * and equipment type into shared GameConst fields, then opens Panel_SelectEquipment. The slots
 * refresh on every panel show and on each player data update for as long as the panel exists.
 */
using UnityEngine;

public class PanelEquipment : PanelBasic
{
    private const string WEAPON_MAIN = "Items/Item_MainWeapon";
    private const string WEAPON_DEPUTY = "Items/Item_DeputyWeapon";
    private const string ARMOR = "Items/Item_Armor";

    private ItemEquipment weaponMain;
    private ItemEquipment weaponDeputy;
    private ItemEquipment armor;

    public override void DoInit()
    {
        weaponMain = GameTools.GetComponent<ItemEquipment>(gameObject, WEAPON_MAIN);
        weaponDeputy = GameTools.GetComponent<ItemEquipment>(gameObject, WEAPON_DEPUTY);
        armor = GameTools.GetComponent<ItemEquipment>(gameObject, ARMOR);
        // Re-shows the slots whenever player data changes, even while the panel is hidden, until
        // the panel is destroyed.
        SystemManager.GetInstance().onUpdatePlayerData += Show;
    }

    void OnDestroy()
    {
        // Detaches the handler added in DoInit, so a destroyed panel is no longer called on player
        // data updates.
        SystemManager.GetInstance().onUpdatePlayerData -= Show;
    }

    public override void DoShow()
    {
        Show();
    }

    public override void Back()
    {
        UIManager.GetInstance().ShowMainPanel();
    }

    private void Show()
    {
        // Each slot gets the currently equipped item and the callback for its own slot kind.
        weaponMain.Init(EquipmentManager.GetMainWeapon(), OnSelectWeaponMain);
        weaponDeputy.Init(EquipmentManager.GetDeputyWeapon(), OnSelectWeaponDeputy);
        armor.Init(EquipmentManager.GetArmor(), OnSelectArmor);
    }

    private void OnSelectWeaponMain(Equipment e)
    {
        GameConst.selectionType = SelectionType.MainWeapon;
        GameConst.equipmentType = (EquipmentType)e.type;
        UIManager.GetInstance().ShowPanel("Panel_SelectEquipment");
    }

    private void OnSelectWeaponDeputy(Equipment e)
    {
        GameConst.selectionType = SelectionType.DeputyWeapon;
        GameConst.equipmentType = (EquipmentType)e.type;
        UIManager.GetInstance().ShowPanel("Panel_SelectEquipment"); 
    }

    private void OnSelectArmor(Equipment e)
    {
        GameConst.selectionType = SelectionType.Armor;
        // Armor uses a fixed EquipmentType rather than the slot's own e.type.
        GameConst.equipmentType = EquipmentType.Armor;
        UIManager.GetInstance().ShowPanel("Panel_SelectEquipment"); 
    }
}
