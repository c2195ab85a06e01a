/*
 * Shows the equipment chosen for upgrading, five exp-card slots and the coin price, and animates
 * the experience bar when a level upgrade completes. DoInit resolves widgets once; DoShow and
 * later refreshes go through UpdateView, which reads the equipment from EquipmentManager and the
 * placed cards from the player data. OnButtonUpgrade records the starting level and bar value,
 * EquipmentManager.UpgradeLevel reports back through OnUpgradeFinish, and Update then plays the
 * bar filling across each gained level before either opening the quality panel or redrawing this
 * one. The box raised on upgrade is lowered on an unfinished result or three seconds after the
 * effect.
 */
using UnityEngine;
using System.Collections.Generic;

public class PanelUpgradeLevel : PanelBasic 
{
    const string ICON = "Button_Equipment/Icon";
    const string UPGRADE_LEVEL = "Items/Item_UpgradeLevel";
    const string LABEL_INFO = "Info/Label";
    const string QUALITY = "Info/Sprite_Quality";
    const string LABEL_MAX = "Label_MAX";
    const string BUTTON_EQUIPMENT = "Button_Equipment";
    const string BUTTON_UPGRADE = "Button_Upgrade";
    const string BUTTON_QUICK_ADD = "Button_Qiack_Add";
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

    List<ItemUpgradeLevel> itemsUpgrade = new List<ItemUpgradeLevel>();
    UISprite spriteUpgradeItem;
    UISprite spriteButtonUpgrade;
    UISprite spriteQuality;
    UILabel labelMAX;
    UIButton buttonUpgrade;
    UIButton buttonQuickAdd;
    UISprite spriteCoin;
    UILabel labelCoin;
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

    /// <summary>
    /// Level before the upgrade; with currentCount it gives the level number shown during the
    /// animation.
    /// </summary>
    int markLevel = 0;
    Equipment currentEquipment;

    public override void DoInit()
    {
        GameTools.SetButton(gameObject, BUTTON_EQUIPMENT, OnSelectEquipment);
        GameTools.SetButton(gameObject, BUTTON_UPGRADE, OnButtonUpgrade);
        GameTools.SetButton(gameObject, BUTTON_QUICK_ADD, OnButtonQuickAddExpCards);
        spriteQuality = GameTools.GetComponent<UISprite>(gameObject, QUALITY);
        labelMAX = GameTools.GetComponent<UILabel>(gameObject, LABEL_MAX);
        buttonUpgrade = GameTools.GetComponent<UIButton>(gameObject, BUTTON_UPGRADE);
        buttonQuickAdd = GameTools.GetComponent<UIButton>(gameObject, BUTTON_QUICK_ADD);
        spriteCoin = GameTools.GetComponent<UISprite>(gameObject, ICON_COIN);
        labelCoin = GameTools.GetComponent<UILabel>(gameObject, LABEL_COIN);

        for (int i = 0; i < 5; i++)
        {
			// Slots are named by appending the index, Items/Item_UpgradeLevel0 through
			// Item_UpgradeLevel4, and a click on any slot goes to OnSelectExpCard.
			ItemUpgradeLevel item = GameTools.GetComponent<ItemUpgradeLevel>(gameObject, UPGRADE_LEVEL + i);
            item.Init(OnSelectExpCard);
            itemsUpgrade.Add(item);
        }

        infoWeapon = transform.FindChild(INFO_WEAPON).gameObject;
        infoArmor = transform.FindChild(INFO_ARMOR).gameObject;
        labelName = GameTools.GetComponent<UILabel>(gameObject, NAME);
        labelDamage = GameTools.GetComponent<UILabel>(gameObject, DAMAGE);
        // Each max label is a Label_Max child of its stat label, so it is looked up under that
        // label rather than under the panel.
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
    }

    float GetSliderValue()
    {
		Equipment equipment = EquipmentManager.GetUpgradeEquipment();
		// Total exp divided by the exp value for the next level, both as floats; e.g. exp 150
		// against a next value of 300 gives 0.5.
		return GameTools.Int2Float(equipment.exp) / GameTools.Int2Float(EquipmentManager.GetExpValue (equipment.level + 1));
    }

    int GetLevel()
    {
		return EquipmentManager.GetUpgradeEquipment().level;
    }

    public override void DoShow()
    {
        UpdateView();
    }

    public override void Back()
    {
        // Returns to the previous panel when this one was opened from ready, equipment or shop;
        // from anywhere else it goes to the main panel.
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

    void UpdateView(bool turnCamera = true)
    {
        Equipment equipment = EquipmentManager.GetUpgradeEquipment();
        // Refreshes after a card change or the animation pass false so the model camera is not
        // turned again.
        if (turnCamera)
        {
            ShowModelManager.ChangeTurnCamera(equipment);
        }
        currentEquipment = equipment;
        // Level 59 is the cap, displayed as 60; at the cap the MAX label replaces the upgrade,
        // quick-add and coin widgets.
        bool isMax = equipment.level >= 59;
        spriteQuality.color = EquipmentManager.GetQualityColor((EquipmentQuality)equipment.quality);
        labelMAX.gameObject.SetActive(isMax);
        buttonUpgrade.gameObject.SetActive(!isMax);
        buttonQuickAdd.gameObject.SetActive(!isMax);
        spriteCoin.gameObject.SetActive(!isMax);
        ShowText(equipment);

        for (int i = 0; i < 5; i++)
        {
            // All five slots are cleared first so slots past the end of the card list show empty;
            // cards then fill slots by list position.
            itemsUpgrade[i].Show(null);
        }

        List<ExpCard> list = SystemManager.GetPlayerData().upgradeExpCards;
        for (int i = 0; i < list.Count; i++)
        {
            itemsUpgrade[i].Show(list[i]); 
        }

        int price = EquipmentManager.GetUpgradePrice();
        labelCoin.text = price.ToString();
    }

    void ShowText(Equipment equipment)
    {
        labelName.text = equipment.showName;
        // Displayed levels are one-based, so stored level 0 reads 1.
        labelLv.text = (GetLevel() + 1).ToString();
        sliderExp.value = GetSliderValue();

		// Only the three weapon types and Armor are handled; any other type leaves both info
		// blocks as they were.
		switch(equipment.type)
		{
			case (int)EquipmentType.LightWeapon:
			case (int)EquipmentType.HeavyWeapon:
			case (int)EquipmentType.Sniper:
                labelDamage.text = equipment.damage.ToString();
                // The max column evaluates the same stat lookups at level 59; bullet count has no
                // such lookup here and repeats the current value.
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

    void OnSelectExpCard()
    {
        // Checks owned cards, not the ones already placed in slots; with none owned a floating
        // message about the missing exp card item appears instead of the picker.
        if (SystemManager.GetPlayerData().expCards.Count <= 0)
        {
            UIManager.ShowMessageFly("缺少道具“经验牌”");
        }
        else
        {
            UIManager.GetInstance().ShowPanel("Panel_ExpCards");

            if (GuideManager.GetStep() == GuideManager.BUTTON_UPGRADE_ITEM)
            {
                GuideManager.StepDone();
            }
        }
    }

    void OnButtonUpgrade()
    {
        UIManager.ShowBox(true);
        // Level and bar value are taken before the upgrade so Update can animate from the old
        // state to the new one.
        markLevel = currentEquipment.level;
        markValue = sliderExp.value;
        EquipmentManager.UpgradeLevel(OnUpgradeFinish);

        if (GuideManager.GetStep() == GuideManager.BUTTON_UPGRADE_LEVEL)
        {
            GuideManager.StepDone();
        }
    }

    void OnButtonQuickAddExpCards()
    {
        EquipmentManager.QuickAddExpCards();
        // The view is refreshed before the check, so the message appears only when quick-add left
        // the slots empty.
        UpdateView(false);

        if (SystemManager.GetPlayerData().upgradeExpCards.Count <= 0)
        {
            UIManager.ShowMessageFly("缺少道具“经验牌”");
        }
    }

    /// <summary>
    /// Animation state shared by OnUpgradeFinish and Update: markTime starts the current phase,
    /// showCount is the number of levels gained, currentCount the phase index and targetValue the
    /// final bar value.
    /// </summary>
    float markTime = 0;
    float targetValue = 0;
    bool isUpdateExp = false;
    int showCount = 0;
    int currentCount = 0;
    float markValue = 0;
    bool isCanUpgrade = false;
    void Update()
    {
        // Each phase lasts 0.125 s, since the factor (Time.time - markTime) * 8 reaches 1 then,
        // and Lerp clamps it there. Phase 0 fills from the old value to full, or to the target
        // when no level was gained; middle phases fill 0 to 1; phase showCount fills 0 to the
        // target. Example: level 3 at 0.4 gaining two levels to 0.3 runs 0.4 to 1, 0 to 1, 0 to
        // 0.3 over 0.375 s while the label steps to 5, then 6.
        if (isUpdateExp)
        {
            if (currentCount == 0)
            {
                sliderExp.value = Mathf.Lerp(markValue, showCount > 0 ? 1 : targetValue, (Time.time - markTime) * 8);
            }
            else if (currentCount > 0 && currentCount < showCount)
            {
                sliderExp.value = Mathf.Lerp(0, 1, (Time.time - markTime) * 8);
            }
            else if (currentCount == showCount)
            {
                sliderExp.value = Mathf.Lerp(0, targetValue, (Time.time - markTime) * 8);
            }

            if ((Time.time - markTime) * 8 >= 1)
            {
                markTime = Time.time;
                currentCount++;
                if (currentCount > showCount)
                {
                    isUpdateExp = false;
                    showCount = 0;
                    currentCount = 0;

                    // With the flag from the upgrade callback set, the quality panel opens;
                    // otherwise this view redraws without turning the camera.
                    if (isCanUpgrade)
                    {
                        UIManager.GetInstance().ShowPanel("Panel_UpgradeQuality");
                    }
                    else
                    {
                        UpdateView(false);
                    }
                }
                else
                {
                    labelLv.text = (markLevel + currentCount + 1).ToString();
                }
            }
        }
    }

    void OnUpgradeFinish(bool isCanUpgrade, bool isFinished)
    {
        if (isFinished)
        {
            // Levels gained, e.g. level 3 to 5 gives 2, which Update plays as three phases.
            showCount = currentEquipment.level - markLevel;
            markTime = Time.time;
            targetValue = GetSliderValue();
            isUpdateExp = true;
            CreateEffect();
            this.isCanUpgrade = isCanUpgrade;
        }
        else
        {
            // An unfinished upgrade lowers the box at once, with no animation or effect.
            UIManager.ShowBox(false);
        }
    }

    void CreateEffect()
    {
        UIManager.GetInstance().CreateEffect(EffectType.Upgrade);
        // Invoke finds the method by its string name, so renaming HideBox_Invoke leaves the box
        // raised.
        Invoke("HideBox_Invoke", 3);
    }

    void HideBox_Invoke()
    {
        UIManager.ShowBox(false);
    }

    public UISprite GetUpgradeItem()
    {
        // Looked up on first use and cached; while the field is null the lookup repeats on each
        // call.
        if (spriteUpgradeItem == null)
        {
            spriteUpgradeItem = GameTools.GetComponent<UISprite>(gameObject, "Item_Exp");
        }
        return spriteUpgradeItem;
    }

    public UISprite GetButtonUpgrade()
    {
        if (spriteButtonUpgrade == null)
        {
            spriteButtonUpgrade = GameTools.GetComponent<UISprite>(gameObject, "Item_ButtonUpgrade");
        }
        return spriteButtonUpgrade;
    }
}
