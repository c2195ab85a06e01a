/*
 * Shows one shop cell for an Equipment with its icon texture, prop count, owned mark, and an
 * equipped mark when it matches the main weapon, deputy weapon or armor. DoInit subscribes
 * UpdateItem to SystemManager.onUpdatePlayerData so changes to player data refresh the cell, and
 * OnDestroy removes it. A tap hands the current equipment to onSelect, and GetEquipment returns
 * it, including any replacement made in UpdateItem.
 */
using UnityEngine;

public class ItemShop : ItemBasic {


    public delegate void OnSelect(Equipment e);

    const string COUNT = "Label_Count";
    const string ICON = "Icon";
    const string GOT = "Sprite_Got";
    const string EQUIP = "Sprite_Equip";

    UILabel labelCount;
    UISprite spriteGot;
    UISprite spriteEquip;
    UITexture textureIcon;

    Equipment equipment;

    OnSelect onSelect;

    public override void DoInit()
    {
        labelCount = GameTools.GetComponent<UILabel>(gameObject, COUNT);
        spriteGot = GameTools.GetComponent<UISprite>(gameObject, GOT);
        spriteEquip = GameTools.GetComponent<UISprite>(gameObject, EQUIP);
        textureIcon = GameTools.GetComponent<UITexture>(gameObject, ICON);

        EventDelegate.Add(GetComponent<UIButton>().onClick, OnButtonSelect);
        SystemManager.GetInstance().onUpdatePlayerData += UpdateItem;
    }

    void OnDestroy()
    {
        SystemManager.GetInstance().onUpdatePlayerData -= UpdateItem;
    }

    public void Init(Equipment equipment, OnSelect os)
    {
        this.equipment = equipment;
        this.onSelect = os;

        Show();
    }

    void UpdateItem()
    {
        // Weapons are replaced by the instance from GetNewWeapon, and the equipped check
        // in Show then compares that instance with the current slots.
        if(equipment.type == (int)EquipmentType.HeavyWeapon ||
            equipment.type == (int)EquipmentType.LightWeapon ||
            equipment.type == (int)EquipmentType.Sniper)
        {
            equipment = EquipmentManager.GetNewWeapon(equipment);
        }
        Show(); 
    }

    public Equipment GetEquipment()
    {
        return equipment;
    }
    void Show()
    {
        // An index below 10 gets a leading zero, so 4 becomes 04 and cells sort by name in index
        // order.
        gameObject.name = equipment.index < 10 ? "0" + equipment.index : equipment.index.ToString();

        // Only a prop shows a count.
        if(equipment.type == (int)EquipmentType.Prop)
        {
            labelCount.gameObject.SetActive(true);
            labelCount.text = equipment.count.ToString();
        }
        else
            labelCount.gameObject.SetActive(false);

        spriteGot.gameObject.SetActive(equipment.isGot);
        // Checks all three equipped slots; a match with any of them shows the equipped mark.
        spriteEquip.gameObject.SetActive(equipment == EquipmentManager.GetMainWeapon() ||
            equipment == EquipmentManager.GetDeputyWeapon() || equipment == EquipmentManager.GetArmor());
        
        textureIcon.mainTexture = ShowModelManager.GetTexture(equipment);
    }

    void OnButtonSelect()
    {
        if(onSelect != null)
            onSelect(equipment);
    }
}
