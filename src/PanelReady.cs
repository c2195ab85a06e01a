/*
 * Sets up the screen shown before a level. On each show it hides the general, endless, sniper and
 * PK info groups, turns on the one that fits GameConst's map type and level ID, and binds the six
 * equipment and prop slots. For levels other than 0, 31 and 32, pressing play checks whether a
 * sniper weapon meets the map's required score and records which slot qualifies. Sniper maps that
 * fail this check are blocked; otherwise the box is shown and the level scene loads one second
 * later. The selection handlers write GameConst fields before opening the selection or shop panel.
 */
using UnityEngine;

public class PanelReady : PanelBasic
{
    private UILabel[] labelConditions;
    private UILabel labelName;
    private UILabel labelSniperName;
    private UILabel labelSniperRequireValue;

    private const string WEAPON_MAIN = "Itmes_Equipment/Item_MainWeapon";
    private const string WEAPON_DEPUTY = "Itmes_Equipment/Item_DeputyWeapon";
    private const string ARMOR = "Itmes_Equipment/Item_Armor";
    private const string PROP_BLOOD = "Items_Prop/Item_Blood";
    private const string PROP_GRENADE = "Items_Prop/Item_Grenade";
    private const string PROP_SUPPORT = "Items_Prop/Item_Support";

    private const string ITEM_RANK = "Info/Info_Endless/Item_Rank";

    private const string INFO_GENERAL = "Info/Info_General";
    private const string INFO_ENDLESS = "Info/Info_Endless";
    private const string INFO_SNIPER = "Info/Info_Sniper";
    private const string INFO_PK = "Info/Info_PK";

    private const string INFO_SNIPER_REQUIRE_VALUE = "Info/Info_Sniper/Labels/Label_Req_Value";

    private ItemEquipment weaponMain;
    private ItemEquipment weaponDeputy;
    private ItemEquipment armor;
    private ItemEquipment propBlood;
    private ItemEquipment propGrenade;
    private ItemEquipment propSupport;

    private ItemRank itemRank;

    /// <summary>
    /// These paths are relative to the panel and are resolved in DoInit through GameTools.
    /// </summary>
    private string BUTTON_PLAY = "Info/Button_Play";
    private string BUTTON_GIFT_LIMIT = "Button_Gift_Limit";
    private UISprite spritePlay;

    /// <summary>
    /// Each label reads entries 0 to 2 of a level's row in passLevelConditions.
    /// </summary>
    private const int CONDITION_COUNT = 3;
    private GameObject infoGeneral;
    private GameObject infoEndless;
    private GameObject infoSniper;
    private GameObject infoPK;

    public override void DoInit()
    {
        GameTools.SetButton(gameObject, BUTTON_PLAY, OnButtonPlay);
        GameTools.SetButton(gameObject, BUTTON_GIFT_LIMIT, OnButtonGiftLimit);
        labelName = GameTools.GetComponent<UILabel>(gameObject, "Info/Info_General/Labels/Label_Name");
        labelSniperName = GameTools.GetComponent<UILabel>(gameObject, "Info/Info_Sniper/Labels/Label_Name");
        labelSniperRequireValue = GameTools.GetComponent<UILabel>(gameObject, INFO_SNIPER_REQUIRE_VALUE);
        labelConditions = new UILabel[CONDITION_COUNT];
        for (int i = 0; i < labelConditions.Length; i++)
        {
            labelConditions[i] = GameTools.GetComponent<UILabel>(gameObject, "Info/Info_General/Labels/Label_Condition" + i);
        }
        weaponMain = GameTools.GetComponent<ItemEquipment>(gameObject, WEAPON_MAIN);
        weaponDeputy = GameTools.GetComponent<ItemEquipment>(gameObject, WEAPON_DEPUTY);
        armor = GameTools.GetComponent<ItemEquipment>(gameObject, ARMOR);
        propBlood = GameTools.GetComponent<ItemEquipment>(gameObject, PROP_BLOOD);
        propGrenade = GameTools.GetComponent<ItemEquipment>(gameObject, PROP_GRENADE);
        propSupport = GameTools.GetComponent<ItemEquipment>(gameObject, PROP_SUPPORT);
        itemRank = GameTools.GetComponent<ItemRank>(gameObject, ITEM_RANK);

        infoGeneral = transform.FindChild(INFO_GENERAL).gameObject;
        infoEndless = transform.FindChild(INFO_ENDLESS).gameObject;
        infoSniper = transform.FindChild(INFO_SNIPER).gameObject;
        infoPK = transform.FindChild(INFO_PK).gameObject;
    }

    public override void DoShow()
    {
        // All four groups are hidden first, so only the one Show picks stays visible. Levels 31
        // and 32 on non-sniper maps show none.
        infoGeneral.SetActive(false);
        infoEndless.SetActive(false);
        infoSniper.SetActive(false);
        infoPK.SetActive(false);
        Show();
    }

    public override void Back()
    {
        // Level 0 uses the endless rank info, so Back goes to Panel_Rank; other levels go back to
        // Panel_Map.
        if (GameConst.levelID == 0)
        {
            UIManager.GetInstance().ShowPanel("Panel_Rank");
        }
        else
        {
            UIManager.GetInstance().ShowPanel("Panel_Map");
        }
    }

    private void Show()
    {
        string levelName= string.Empty;
        if (GameConst.mapType == MapType.Sniper)
        {
            infoSniper.SetActive(true);
            Map map = GameConst.currentMap;
            // Zero-based chapter and progress are shown one-based with a fixed suffix: chapter 0,
            // progress 2 gives "1-3-1". The required value comes from row 4 of mapData for this
            // map.
            levelName = (map.chapter + 1) + "-" + (map.progress + 1) + "-1";
            labelSniperName.text = levelName + "目标狙杀";
            labelSniperRequireValue.text = GameConst.mapData[4, GameConst.currentMap.index];
            UmengManager.SetLevelName(levelName);
        }
        else if (GameConst.levelID == 0)
        {
            ShowEndlessRank();
        }
        else if(GameConst.levelID != 31 && GameConst.levelID != 32)
        {
            infoGeneral.SetActive(true);
            Map map = GameConst.currentMap;
            // Uses the same numbering without the suffix, e.g. "1-3", followed by row 0 of mapData
            // for this map.
            levelName = (map.chapter + 1) + "-" + (map.progress + 1);
            labelName.text = levelName + " " + GameConst.mapData[0, map.index];

            UmengManager.SetLevelName(levelName);
            for (int i = 0; i < labelConditions.Length; i++)
            {
                if (GameConst.levelID == 0)
                {
                    labelConditions[i].text = GameConst.passLevelConditions[0][i];
                }
                else
                {
                    labelConditions[i].text = GameConst.passLevelConditions[map.index][i];
                }
            }
            // When a trial weapon is active, a talk is shown whose finish callback puts the trial
            // weapon in the main slot with no selection callback.
            ShowWeaponTry();
        }

        // Every branch reaches this point, so the slots show the current equipment even when no
        // info group is visible.
        weaponMain.Init(EquipmentManager.GetMainWeapon(), OnSelectWeaponMain);
        weaponDeputy.Init(EquipmentManager.GetDeputyWeapon(), OnSelectWeaponDeputy);
        armor.Init(EquipmentManager.GetArmor(), OnSelectArmor);
        propBlood.Init(EquipmentManager.GetProp(PropIndex.Blood), OnSelectProp);
        propGrenade.Init(EquipmentManager.GetProp(PropIndex.Grenade), OnSelectProp);
        propSupport.Init(EquipmentManager.GetProp(PropIndex.Support), OnSelectProp);
    }

    private void ShowWeaponTry()
    {
        if (TryWeaponManager.IsTry())
        {
            UIManager.ShowTalk(TryWeaponManager.GetTalkText(false), OnShowWeaponTryFinish);
        }
    }

    private void OnShowWeaponTryFinish()
    {
        weaponMain.Init(TryWeaponManager.GetWeapon(), null);
    }

    private void ShowEndlessRank()
    {
        Rank rank = GameConst.myRank;
        if (rank != null)
        {
            infoEndless.SetActive(true);
            itemRank.Init(rank, true);
        }
    }

    private void OnButtonGiftLimit()
    {
        UIManager.ShowSale(SaleType.Currency, false, true, -1);
    }

    private void OnButtonPlay()
    {
        bool isOk = false;
        int myScore = 0;
        int requireScore = 0;
        // Levels 0, 31 and 32 skip the score check, leaving isOk false and both scores at 0.
        if (GameConst.levelID != 0 && GameConst.levelID != 31 && GameConst.levelID != 32)
        {
            requireScore = int.Parse(GameConst.mapData[4, GameConst.currentMap.index]);
            // The main weapon is checked first. The deputy is checked only if the main one is not
            // a sniper or scores too low. Example: with a requirement of 300, a main sniper
            // scoring 250 and a deputy sniper scoring 320, sniperLevelGunIndex becomes 1 and play
            // continues.
            if (EquipmentManager.GetMainWeapon().type == (int)EquipmentType.Sniper)
            {
                isOk = true;
                myScore = EquipmentManager.GetWeaponScore(EquipmentManager.GetMainWeapon().index, EquipmentManager.GetMainWeapon().level);
                if (myScore >= requireScore)
                {
                    GameConst.sniperLevelGunIndex = 0;
                }
            }
            if (!isOk || myScore < requireScore)
            {
                if (EquipmentManager.GetDeputyWeapon().type == (int)EquipmentType.Sniper)
                {
                    isOk = true;
                    myScore = EquipmentManager.GetWeaponScore(EquipmentManager.GetDeputyWeapon().index, EquipmentManager.GetDeputyWeapon().level);
                    if (myScore >= requireScore)
                    {
                        GameConst.sniperLevelGunIndex = 1;
                    }
                }
            }
        }
        if (GameConst.mapType == MapType.Sniper)
        {
            // With a requirement of 300 and only a main sniper scoring 250, isOk is true and 250 <
            // 300, so the requirement popup gets true. With no sniper at all, it gets false.
            if (!isOk || myScore < requireScore)
            {
                UIManager.ShowSniperRequire(isOk, requireScore);
                return;
            }
        }
        UIManager.ShowBox(true);
        // The box stays up for one second, until Play hides it and loads the scene.
        Invoke("Play", 1.0f);
    }

    private void Play()
    {
        UIManager.ShowBox(false);
        if (GuideManager.GetStep() == GuideManager.BUTTON_PLAY0)
        {
            GuideManager.StepDone();
        }
        else if (GuideManager.GetStep() == GuideManager.BUTTON_PLAY1)
        {
            GuideManager.StepDone();
            // The second play-button guide step also re-enables the back-button binding.
            UIManager.EnableButtonBackBinding();
        }
        SystemManager.LoadScene(GameConst.levelID);
    }

    private void OnSelectWeaponMain(Equipment e)
    {
        // The selection type and the current item's type are stored before the panel opens.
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
        GameConst.equipmentType = EquipmentType.Armor;
        UIManager.GetInstance().ShowPanel("Panel_SelectEquipment");
    }

    private void OnSelectProp(Equipment e)
    {
        // Props open the shop instead, with the clicked item stored in shopEquipment.
        GameConst.equipmentType = EquipmentType.Prop;
        GameConst.shopEquipment = e;
        UIManager.GetInstance().ShowPanel("Panel_Shop");
    }

    public UISprite GetPlayButton()
    {
        if (spritePlay == null)
        {
            // Looked up lazily on the first request and cached.
            spritePlay = GameTools.GetComponent<UISprite>(gameObject, "Item_Play");
        }
        return spritePlay;
    }
}
