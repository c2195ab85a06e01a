/*
 * Shows the equipment chosen for a quality upgrade: its level and exp progress, its stats beside
 * their level-59 values, up to three required parts and the coin price. DoInit resolves widgets
 * once and DoShow redraws through Show. The upgrade button raises the box and calls
 * EquipmentManager.UpgradeQuality with OnUpgradeFinish, which plays the effect on a finished
 * upgrade. Two seconds later ChangePanel lowers the box and moves to the level panel when the flag
 * it received is false.
 */
using UnityEngine;
using System.Collections.Generic;

public class PanelUpgradeQuality : PanelBasic
{
    const string ICON = "Button_Equipment/Icon";
    const string LABEL_INFO = "Info/Label";
    const string QUALITY = "Info/Sprite_Quality";
    const string BUTTON_EQUIPMENT = "Button_Equipment";
    const string BUTTON_UPGRADE = "Button_Upgrade";
    const string UPGRADE_QUALITY = "Items/Item_UpgradeQuality";
    const string ICON_COIN = "Icon_Coin";
    const string LABEL_COIN = "Icon_Coin/Label_Coin";
    const string INFO_WEAPON = "Info/Info_Weapon";
    const string INFO_ARMOR = "Info/Info_Armor";
	const string NAME = "Info/Label_Name";
    const string DAMAGE = "Info/Info_Weapon/Label_Damage";
    const string CRITICAL_HIT = "Info/Info_Weapon/Label_CriticalHit";
    const string RELOAD_TIME = "Info/Info_Weapon/Label_ReloadTime";
    const string SCORE = "Info/Info_Weapon/Label_Score";
    const string BULLET_COUNT = "Info/Info_Weapon/Label_BulletCount"; 
    const string HP = "Info/Info_Armor/Label_HP";
    const string MAX = "Label_Max";
    const string LV = "Info/Label_Level";
    const string EXP = "Info/Slider_Exp";

    List<ItemUpgradeQuality> itemUpgrades = new List<ItemUpgradeQuality>();
    UILabel labelPrice;
    UISprite spriteQuality;
    UIButton buttonUpgrade;
    GameObject infoWeapon;
    GameObject infoArmor;
	UILabel labelName;
    UILabel labelDamage;
    UILabel labelDamageMax;
    UILabel labelCriticalHit;
    UILabel labelCriticalHitMax;
    UILabel labelReloadTime;
    UILabel labelReloadTimeMax;
    UILabel labelBulletCount;
    UILabel labelBulletCountMax;
    UILabel labelScore;
    UILabel labelHP;
    UILabel labelHPMax;
    UILabel labelLv;
    UISlider sliderExp;
    UILabel labelCoin;

    public override void DoInit()
    {
        GameTools.SetButton(gameObject, BUTTON_EQUIPMENT, OnSelectEquipment);
        buttonUpgrade = GameTools.SetButton(gameObject, BUTTON_UPGRADE, OnButtonUpgrade);
        spriteQuality = GameTools.GetComponent<UISprite>(gameObject, QUALITY);

        // Part slots are Items/Item_UpgradeQuality0 to 2, resolved by appended index.
        for (int i = 0; i < 3; i++)
        {
            ItemUpgradeQuality item = GameTools.GetComponent<ItemUpgradeQuality>(gameObject, UPGRADE_QUALITY + i);
            itemUpgrades.Add(item);
        }

        infoWeapon = transform.FindChild(INFO_WEAPON).gameObject;
        infoArmor = transform.FindChild(INFO_ARMOR).gameObject;
        labelName = GameTools.GetComponent<UILabel>(gameObject, NAME);
        labelDamage = GameTools.GetComponent<UILabel>(gameObject, DAMAGE);
        labelDamageMax = GameTools.GetComponent<UILabel>(labelDamage.gameObject, MAX);
        labelCriticalHit = GameTools.GetComponent<UILabel>(gameObject, CRITICAL_HIT);
        labelCriticalHitMax = GameTools.GetComponent<UILabel>(labelCriticalHit.gameObject, MAX);
        labelReloadTime = GameTools.GetComponent<UILabel>(gameObject, RELOAD_TIME);
        labelReloadTimeMax = GameTools.GetComponent<UILabel>(labelReloadTime.gameObject, MAX);
        labelScore = GameTools.GetComponent<UILabel>(gameObject, SCORE);
        labelBulletCount = GameTools.GetComponent<UILabel>(gameObject, BULLET_COUNT);
        labelBulletCountMax = GameTools.GetComponent<UILabel>(labelBulletCount.gameObject, MAX);
        labelHP = GameTools.GetComponent<UILabel>(gameObject, HP);
        labelHPMax = GameTools.GetComponent<UILabel>(labelHP.gameObject, MAX);
        labelLv = GameTools.GetComponent<UILabel>(gameObject, LV);
        sliderExp = GameTools.GetComponent<UISlider>(gameObject, EXP);
        labelCoin = GameTools.GetComponent<UILabel>(gameObject, LABEL_COIN);
    }

    public override void DoShow()
    {
        Show();
    }

    public override void Back()
    {
        // Back goes to ready, equipment or shop when one of those came before, else to the main
        // panel.
        switch (UIManager.GetInstance().GetOldPanel())
        {
            case "Panel_Ready":
            case "Panel_Equipment":
            case "Panel_Shop":
                UIManager.GetInstance().BackPanel();
                break;
            default:
                UIManager.GetInstance().ShowMainPanel();
                break;
        }
    }

    void Show()
    {
        Equipment equipment = EquipmentManager.GetUpgradeEquipment();
        ShowModelManager.ChangeTurnCamera(equipment);
        // The upgrade button and the part slots show only while quality is below PurpleQuality, so
        // at that quality no further step is offered.
        buttonUpgrade.gameObject.SetActive(equipment.quality < (int)QualityType.PurpleQuality);
        spriteQuality.color = EquipmentManager.GetQualityColor((EquipmentQuality) equipment.quality);
        ShowText(equipment);

        for (int i = 0; i < itemUpgrades.Count; i++)
        {
            // Slots are cleared before the parts list fills them in order, so slots past the
            // list's end stay empty.
            itemUpgrades[i].Show(null, null);
            itemUpgrades[i].gameObject.SetActive(equipment.quality < (int)QualityType.PurpleQuality);
        }
        List<UpgradePart> list = EquipmentManager.GetParts(equipment);
        for (int i = 0; i < list.Count; i++)
        {
            itemUpgrades[i].Show(list[i], equipment);
        }
        labelCoin.text = equipment.upgradeQualityPrice.ToString();
    }

    void ShowText(Equipment equipment)
    {
        labelName.text = equipment.showName;
        labelLv.text = (equipment.level + 1).ToString();
        // The bar shows progress within the current level, e.g. with exp values 100 for this level
        // and 250 for the next and exp 160, it reads (160 - 100) / (250 - 100) = 0.4.
        int curValue = equipment.exp - EquipmentManager.GetExpValue(equipment.level);
        int maxValue = EquipmentManager.GetExpValue(equipment.level + 1) - EquipmentManager.GetExpValue(equipment.level);;
        sliderExp.value = GameTools.Int2Float(curValue) / GameTools.Int2Float(maxValue); 

        switch(equipment.type)
        {
            case (int)EquipmentType.LightWeapon:
            case (int)EquipmentType.HeavyWeapon:
            case (int)EquipmentType.Sniper:
                labelDamage.text = equipment.damage.ToString();
                // Max values come from the stat lookups at level 59, the top level.
                labelDamageMax.text = EquipmentManager.GetWeaponDamage(equipment.index, 59).ToString();
                labelCriticalHit.text = GameTools.FloatLimit2(equipment.criticalHit) + "%";
                labelCriticalHitMax.text = GameTools.FloatLimit2(EquipmentManager.GetWeaponCriticalHit(equipment.index, 59)) + "%";
                labelReloadTime.text = equipment.reloadTime + "s";
                labelReloadTimeMax.text = EquipmentManager.GetWeaponReloadTime(equipment.index, 59) + "s";
                labelBulletCount.text = equipment.bulletCount.ToString();
                labelBulletCountMax.text = equipment.bulletCount.ToString();
				labelScore.text = equipment.score + "/" + EquipmentManager.GetWeaponScore(equipment.index, 59);
                infoWeapon.SetActive(true);
                infoArmor.SetActive(false);
                break;
            case (int)EquipmentType.Armor:
                labelHP.text = equipment.addHp.ToString();
                labelHPMax.text = EquipmentManager.GetArmorHP(equipment.index, 59).ToString();
                infoArmor.SetActive(true);
                infoWeapon.SetActive(false);
                break;
        }
    }

    void OnSelectEquipment()
    {
        GameConst.selectionType = SelectionType.All;
        UIManager.GetInstance().ShowPanel("Panel_SelectEquipment");
    }

    void OnButtonUpgrade()
    {
        UIManager.ShowBox(true);
        EquipmentManager.UpgradeQuality(OnUpgradeFinish);
        // Show runs right after UpgradeQuality returns and redraws from whatever EquipmentManager
        // now holds; the box stays up until ChangePanel.
        Show();
    }

    bool isCanUpgrade = false;
    void OnUpgradeFinish(bool isCanUpgrade, bool isFinish)
    {
        // The flag is kept for ChangePanel, which runs two seconds later whether or not the
        // upgrade finished; only a finished one plays the effect.
        this.isCanUpgrade = isCanUpgrade;
        if (isFinish)
        {
            CreateEffect();
        }
        // Invoke finds ChangePanel by its string name, so renaming that method stops the delayed
        // panel change and leaves the box raised.
        Invoke("ChangePanel", 2);
    }

    void ChangePanel()
    {
        UIManager.ShowBox(false);
        // A false flag moves to the level panel; a true one stays here with the box lowered.
        if (!isCanUpgrade)
        {
            UIManager.GetInstance().ShowPanel("Panel_UpgradeLevel");
        }
    }

    void CreateEffect()
    {
        UIManager.GetInstance().CreateEffect(EffectType.Upgrade);
    }
}
