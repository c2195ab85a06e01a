/*
 * Main menu panel. DoInit finds the buttons by the path constants and wires each to a handler that
 * opens a mode, panel or sale offer through UIManager. DoShow and two event subscriptions keep the
 * mission badge and the sale buttons current. The general-mode and upgrade handlers also advance
 * the tutorial when GuideManager is at the matching step. Two getters hand out sprites so other
 * code can refer to those buttons.
 */
using UnityEngine;

public class PanelMain : PanelBasic
{
    const string BUTTON_MODE_GENERAL = "Buttons/Button_Mode_General";
    const string BUTTON_MODE_ENDLESS = "Buttons/Button_Mode_Endless";
    const string BUTTON_MODE_OTHER = "Buttons/Button_Mode_Other";
    const string BUTTON_EQUIPMENT = "Buttons/MenuButtons/Button_Equipment";
    const string BUTTON_SHOP = "Buttons/MenuButtons/Button_Shop";
    const string BUTTON_UPGRADE = "Buttons/MenuButtons/Button_Upgrade";
    const string BUTTON_MISSION = "Buttons/MenuButtons/Button_Mission";
    const string BUTTON_SALE_FIRST = "Buttons/Button_SaleFirst";
    /// <summary>
    /// This button is shown only while the player has weapon sale offers; see UpdateSaleView.
    /// </summary>
    const string BUTTON_SALE_WEAPON = "Buttons/GiftButtons/Button_Weapon";
    const string BUTTON_SALE_CURRENCY = "Buttons/GiftButtons/Button_Currency";
    const string BUTTON_SALE_PROP = "Buttons/GiftButtons/Button_Prop";
    const string BUTTON_GIFTS = "Buttons/GiftButtons/Button_All";
    const string BUTTON_GIFTS_BG = "Buttons/GiftButtons/Bg";

    UISprite spriteBG;
    UISprite spriteGiftButtonsBG;
    UISprite spriteModeGeneral;
    UISprite spriteUpgradeLevel;
    UISprite missionFinishedIcon;
    TweenWidth giftButtonsTweener;

    GameObject buttonSaleWeapon;
    GameObject buttonSaleFirst;

    public override void DoInit()
    {
        buttonSaleWeapon = GameTools.GetGameObject(gameObject, BUTTON_SALE_WEAPON);
        buttonSaleFirst = GameTools.GetGameObject(gameObject, BUTTON_SALE_FIRST);
        spriteGiftButtonsBG = GameTools.GetComponent<UISprite>(gameObject, BUTTON_GIFTS_BG);
        // Cached for GetSpriteUpgradeLevel; it stays null until DoInit has run.
        spriteUpgradeLevel = GameTools.GetComponent<UISprite>(gameObject, BUTTON_UPGRADE);

        GameTools.SetButton(gameObject, BUTTON_MODE_GENERAL, OnButtonModeGeneral);
        GameTools.SetButton(gameObject, BUTTON_MODE_ENDLESS, OnButtonModeEndless);
        GameTools.SetButton(gameObject, BUTTON_MODE_OTHER, OnButtonModeOther);
        GameTools.SetButton(gameObject, BUTTON_EQUIPMENT, OnButtonEquipment);
        GameTools.SetButton(gameObject, BUTTON_SHOP, OnButtonShop);
        GameTools.SetButton(gameObject, BUTTON_UPGRADE, OnButtonUpgrade);
        GameTools.SetButton(gameObject, BUTTON_MISSION, OnButtonMission);
        GameTools.SetButton(gameObject, BUTTON_SALE_WEAPON, OnButtonSaleWeapon);
        GameTools.SetButton(gameObject, BUTTON_SALE_CURRENCY, OnButtonSaleCurrency);
        GameTools.SetButton(gameObject, BUTTON_SALE_PROP, OnButtonSaleProp);
        GameTools.SetButton(gameObject, BUTTON_SALE_FIRST, OnButtonSaleFirst);

        giftButtonsTweener = GameTools.GetComponent<TweenWidth>(gameObject, BUTTON_GIFTS_BG);
        missionFinishedIcon = GameTools.GetComponent<UISprite>(gameObject, "Buttons/MenuButtons/Button_Mission/MissionFinishedIcon");

        // These handlers are added on every DoInit call and removed when the panel is destroyed.
        MissionManager.onUpdateMission += UpdateMissionFinishedIcon;
        SystemManager.GetInstance().onUpdatePlayerData += UpdateSaleView;
    }

    /// <summary>
    /// Removes the subscriptions made in DoInit, so the static mission event and SystemManager's
    /// event stop calling back into a destroyed panel.
    /// </summary>
    void OnDestroy()
    {
        MissionManager.onUpdateMission -= UpdateMissionFinishedIcon;
        SystemManager.GetInstance().onUpdatePlayerData -= UpdateSaleView;
    }

    /// <summary>
    /// Both views are refreshed on every show, so they match the current data even if no event has
    /// fired yet.
    /// </summary>
    public override void DoShow()
    {
        UpdateMissionFinishedIcon();
        UpdateSaleView();
    }

    /// <summary>
    /// 是否显示完成成就图标
    /// </summary>
    private void UpdateMissionFinishedIcon()
    {
        missionFinishedIcon.gameObject.SetActive(MissionManager.IsHaveMissionFinished());
    }

    /// <summary>
    /// 更新奖励购买界面 
    /// </summary>
    private void UpdateSaleView()
    {
        // The first-purchase button disappears once the player data marks it bought.
        buttonSaleFirst.SetActive(!SystemManager.GetPlayerData().isBuySaleFirst);

        // A weapon sale counts as available while the player's saleWeaponsIndex list is not empty.
        bool haveSale = SystemManager.GetPlayerData().saleWeaponsIndex.Count > 0;
        buttonSaleWeapon.SetActive(haveSale);
        // The width is written directly only while it is above 100. Otherwise only the tween's
        // target changes, so the new width applies when the tween next plays.
        if (spriteGiftButtonsBG.width > 100)//初始状态
        {
            spriteGiftButtonsBG.width = haveSale ? 368 : 276;
        }
        // 368 leaves room for the extra weapon button; 276 is used when there is none.
        giftButtonsTweener.to = haveSale ? 368 : 276;
    }

    /// <summary>
    /// 进入通用模式
    /// </summary>
    private void OnButtonModeGeneral()
    {
        UIManager.GoModeGeneral();
        // The guide step is completed only at its two general-mode steps, after the mode has been
        // entered.
        if (GuideManager.GetStep() == GuideManager.MODE_GENERAL0 || GuideManager.GetStep() == GuideManager.MODE_GENERAL1)
        {
            GuideManager.StepDone();
        }
    }

    /// <summary>
    /// 进入无尽模式
    /// </summary>
    private void OnButtonModeEndless()
    {
        UIManager.GoModeEndless();
    }

    /// <summary>
    /// 其他模式
    /// </summary>
    private void OnButtonModeOther()
    {
        UIManager.GoModeOther();
    }

    /// <summary>
    /// 进入装备
    /// </summary>
    private void OnButtonEquipment()
    {
        UIManager.GetInstance().ShowPanel("Panel_Equipment");
    }

    /// <summary>
    /// 进入商店
    /// </summary>
    private void OnButtonShop()
    {
        UIManager.GetInstance().ShowPanel("Panel_Shop");
    }

    /// <summary>
    /// 进入训练营
    /// </summary>
    private void OnButtonUpgrade()
    {
        UIManager.GetInstance().ShowUpgradePanel();
        // The tutorial advances only when its current step is the upgrade-menu step.
        if (GuideManager.GetStep() == GuideManager.MENU_UPGRADE_LEVEL)
        {
            GuideManager.StepDone();
        }
    }

    /// <summary>
    /// 进入成就
    /// </summary>
    private void OnButtonMission()
    {
        UIManager.GetInstance().ShowPanel("Panel_Mission");
    }

    /// <summary>
    /// 首冲
    /// </summary>
    private void OnButtonSaleFirst()
    {
        UIManager.ShowSale(SaleType.First);
    }

    /// <summary>
    /// 进入礼包面板
    /// </summary>
    private void OnButtonGifts()
    {

    }

    /// <summary>
    /// 进入武器优惠面板
    /// </summary>
    private void OnButtonSaleWeapon()
    {
        UIManager.ShowSale(SaleType.Weapon);
    }

    /// <summary>
    /// 进入钻石优惠面板
    /// </summary>
    private void OnButtonSaleCurrency()
    {
        UIManager.ShowSale(SaleType.Currency);
    }

    /// <summary>
    /// 进入道具优惠面板
    /// </summary>
    private void OnButtonSaleProp()
    {
        UIManager.ShowSale(SaleType.Prop);
    }

    /// <summary>
    /// Looked up on first request and cached. Unlike the buttons, the sprite is searched directly
    /// under the panel root.
    /// </summary>
    public UISprite GetModeGeneral()
    {
        if (spriteModeGeneral == null)
        {
            spriteModeGeneral = GameTools.GetComponent<UISprite>(gameObject, "Item_Mode_General");
        }
        return spriteModeGeneral;
    }

    /// <summary>
    /// Returns the sprite cached in DoInit from the upgrade button's path.
    /// </summary>
    public UISprite GetSpriteUpgradeLevel()
    {
        return spriteUpgradeLevel;
    }

}
