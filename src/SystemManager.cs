/*
 * Holds the single persistent PlayerData and routes changes to it through static helpers that fire
 * update callbacks and save. InitData builds a new profile: currencies, fourteen weapons, four
 * armors, props, thirty maps, parts and missions. GetGift and GetGifts run the weekly gift cycle,
 * LoadScene picks a scene from a map id, and coin and gem totals are kept split across two masked
 * fields. Reward notices collect in five static hint lists that GetGift fills. The static methods
 * that go through instance need Awake to have run first.
 */
using UnityEngine;
using System.Collections.Generic;

public class SystemManager : MonoBehaviour {

    /// <summary>
    /// Each of the three callbacks is invoked, after a null check, by its matching static update
    /// method before the data is saved.
    /// </summary>
    public delegate void OnUpdatePlayerData();
    public OnUpdatePlayerData onUpdatePlayerData;

    public delegate void OnUpdateEquipments();
    public OnUpdateEquipments onUpdateEquipments;

    public delegate void OnUpdateMap();
    public OnUpdateMap onUpdateMap;

    /// <summary>
    /// Five hint lists, indexed by the slot argument of AddHint. GetGift puts single rewards in
    /// slot 0 and the bundle's rewards in slots 0 to 3. Being static, the lists outlive scene loads
    /// until ClearHints empties them.
    /// </summary>
    static List<Hint>[] hints = new List<Hint>[] { 
        new List<Hint>(), 
        new List<Hint>(), 
        new List<Hint>(),
        new List<Hint>(),
        new List<Hint>(),
    };

    static SystemManager instance;
    /// <summary>
    /// SetData replaces this object and InitData fills it. GetPlayerData returns this same object,
    /// so edits made through it change the stored data in place.
    /// </summary>
    PlayerData playerData = new PlayerData();

    public static bool isDebug = false;

    /// <summary>
    /// Registers the singleton and keeps the object across scene loads, so playerData and the
    /// callbacks persist while LoadScene switches levels.
    /// </summary>
    void Awake()
    {
        instance = this;
        DontDestroyOnLoad(this);
    }

    public static SystemManager GetInstance()
    {
        return instance;
    }

    public void SetData(PlayerData data)
    {
        playerData = data;

        Debug.Log("player data | mission count: " + playerData.missions.Count);

        Debug.Log("Sound" + playerData.soundValue);
    }

    /// <summary>
    /// Appends to the lists in playerData rather than clearing them, so it expects a PlayerData
    /// whose lists are still empty.
    /// </summary>
    public PlayerData InitData()
    {
        this.playerData.guideStep = DebugManager.GetGuideIndex();
        playerData.soundValue = true;
        playerData.sensitivity = 0.5f;
        playerData.hp = 500f;

        for (int i = 0; i < GameConst.saleWeapon.Length; i++)
        {
            playerData.saleWeaponsIndex.Add(GameConst.saleWeapon[i]);
        }

        // These go through the static instance rather than this, so they change this object's data
        // only when it is the registered instance.
        AddCoin(1000);
        AddGem(10);
        playerData.power = 9;


        // 武器初始化
        for (int i = 0; i < 14; i++)
        {
            // Weapon 0 starts owned and set as main, and weapon 9 starts owned and set as deputy.
            // The other twelve start unowned.
            Equipment weapon = EquipmentManager.NewWeapon(i);
            if (i == 0)
            {
                weapon.isGot = true;
                playerData.mainWeaponIndex = weapon.index;
            }
            else if (i == 9)
            {
                playerData.deputyWeaponIndex = weapon.index;
                weapon.isGot = true;
            }
            playerData.weapons.Add(weapon);
        }

        // A separate copy of weapon 7, held as the trial weapon outside the weapons list.
        playerData.tryWeapon = EquipmentManager.NewWeapon(7);

        // 装备初始化
        for (int i = 0; i < 4; i++)
        {
            // Only armor 0 starts owned and equipped.
            Equipment armor = EquipmentManager.NewArmor(i);
            if (i == 0)
            {
                playerData.armorIndex = armor.index;
                armor.isGot = true;
            }
            playerData.armors.Add(armor);
        }

        // 物品初始化
        for (int i = 0; i < (int)PropIndex.Length; i++)
        {
            // One prop for each PropIndex value below Length.
            Equipment prop = EquipmentManager.NewProp(i);

            playerData.props.Add(prop);
        }

        // 地图初始化
        int[] iconIndexes = { 0, 1, 2, 3, 4 };
        // Thirty maps in rows of five. Each row refills the pool with icons 0 to 4 and draws
        // without replacement, so every row uses each icon exactly once, in random order. For
        // example, i = 7 passes 1 and 2 as the first two values.
        List<int> ids = new List<int>();
        int count = 30;
        for (int i = 0; i < count; i++)
        {
            if ((i % 5) == 0)
            {
                ids = new List<int>(iconIndexes);
            }

            // The integer Random.Range excludes its upper bound, so rangeValue is always a valid
            // index into the shrinking pool of 5, 4, 3, 2 and then 1 entries.
            int rangeValue = Random.Range(0, ids.Count);
            Map map = new Map(i / 5, i % 5, i, ids[rangeValue]);
            playerData.maps.Add(map);

            ids.RemoveAt(rangeValue);
        }

        // 经验卡初始化
        playerData.expCards.Add(EquipmentManager.NewExpCard(Random.Range(0, 2)));

        // 强化部件初始化
        for (int i = 0; i < GameConst.upgradeParts.GetLength(0); i++)
        {
            for (int j = 0; j < GameConst.upgradeParts.GetLength(1); j++)
            {
                for (int k = 0; k < GameConst.upgradeParts.GetLength(2); k++)
                {
                    // One part for each cell of the three-dimensional upgradeParts table, each
                    // created with 5 as its last argument. The first index chooses the list: 0 for
                    // weapon, 1 for armor, 2 for body.
                    UpgradePart part = EquipmentManager.NewPart(i, j, k, 5);
                    switch (i)
                    {
                        case 0: playerData.weaponParts.Add(part); break;
                        case 1: playerData.armorParts.Add(part); break;
                        case 2: playerData.bodyParts.Add(part); break;
                    }
                }
            }
        }

        // 任务初始化
        for (int i = 0; i < GameConst.missionInfo.Length; i++)
        {
            // One mission per missionInfo row. finishStep is that row's length, so a row with
            // three entries finishes at step 3.
            Mission mission = new Mission();
            mission.type = i;
            mission.finishStep = GameConst.missionInfo[i].Length;
            playerData.missions.Add(mission);
        }

        return this.playerData;
    }


    public static PlayerData GetPlayerData()
    {
        return instance.playerData;
    }

    /// <summary>
    /// The central change point: it runs the listeners first and then saves through DataManager.
    /// UpdateEquipments and SaveLastMapID both end here.
    /// </summary>
    public static void UpdatePlayerData()
    {
        if (instance.onUpdatePlayerData != null)
        {
            instance.onUpdatePlayerData();
        }
        DataManager.SaveData();
    }

    public static void UpdateEquipments()
    {
        if (instance.onUpdateEquipments != null)
        {
            instance.onUpdateEquipments();
        }
        UpdatePlayerData();
    }

    /// <summary>
    /// Grants either one daily gift or, when isGetAll is true, the whole bundle; gift is read only
    /// on the single path. A single claim marks the timeline's gift as taken. Both paths then
    /// refresh the timeline time and save.
    /// </summary>
    public static void GetGift(Gift gift,bool isGetAll)
    {
        if (!isGetAll)
        {
            DataManager.GetInstance().gameData.timeLine.isGotGift = true; 
        }

        // The bundle gives 5680 coins, 3 blood and 3 support. It adds armor 2 if missing,
        // otherwise 150 gems instead of 70, and weapon 13 if missing, otherwise 10 small
        // experience cards.
        if (isGetAll)
        {
            AddCoin(5680); // 大礼包2
            PropManager.AddProp(PropIndex.Blood, 3);
            PropManager.AddProp(PropIndex.Support, 3);

            // When a new armor takes hint slot 2, the weapon hint moves to slot 3 so the two land
            // in separate lists.
            bool hasNewArmor = false;
            if (!EquipmentManager.IsHaveArmor(2))   // 大礼包1-6
            {
                Equipment armor = EquipmentManager.NewArmor(2, 3, 59, 0, true);
                EquipmentManager.UpdateEquipment(armor);
                AddHint(armor, 2);
                AddGem(70); // 大礼包3:没有护甲赠送的宝石
                AddHint(HintType.Gem, 70);
                GameConst.refreshGiftList = true;
                hasNewArmor = true;
            }
            else
            {
                AddGem(150);  // 大礼包3:有护甲
                AddHint(HintType.Gem, 150);
            }

            if (!EquipmentManager.IsHaveWeapon(13))  // 大礼包1-5
            {
                Equipment weapon = EquipmentManager.NewWeapon(13, 3, 59, 0, true);
                EquipmentManager.UpdateEquipment(weapon);
                AddHint(weapon, hasNewArmor ? 3 : 2);
                GameConst.refreshGiftList = true;
            }
            else
            {
                EquipmentManager.AddExpCard(ExpCardType.Small, 10);   // 大礼包4
                AddHint(HintType.SmallExpCard, 10, 1);
            }

            // Clearing both round flags makes GetGifts decide again from ownership of weapon 13
            // and armor 2.
            SystemManager.GetPlayerData().isThisRoundGetWeaponGift = false;
            SystemManager.GetPlayerData().isThisRoundGetArmorGift = false;

            AddHint(HintType.Coin, 5680);
            AddHint(HintType.Blood, 3, 1);
            AddHint(HintType.Support, 3, 1);

            UIManager.ShowMessageHint();
        }
        else
        {
            switch (gift.type)
            {
                case (int)GiftType.Coin: // 金币
                    {
                        AddCoin(gift.count);
                        AddHint(HintType.Coin, gift.count);
                        break;
                    }
                case (int)GiftType.Gem: // 宝石
                    {
                        AddGem(gift.count);
                        AddHint(HintType.Gem, gift.count);
                        break;
                    }
                case (int)GiftType.Grenade: // 手雷
                    {
                        PropManager.AddProp(PropIndex.Grenade, gift.count);
                        AddHint(HintType.Grenade, gift.count);
                        break;
                    }
                case (int)GiftType.Blood: // 治疗包
                    {
                        PropManager.AddProp(PropIndex.Blood, gift.count);
                        AddHint(HintType.Blood, gift.count);
                        break;
                    }
                case (int)GiftType.Support: // 天启支援
                    {
                        PropManager.AddProp(PropIndex.Support, gift.count);
                        AddHint(HintType.Support, gift.count);
                        break;
                    }
                // The weapon and armor gifts are always weapon 13 and armor 2. Each sets its round
                // flag, which stops GetGifts from switching that day slot until the flags are
                // cleared.
                case (int)GiftType.Weapon: // 武器
                    {
                        Equipment weapon = EquipmentManager.NewWeapon(13, 3, 59, 0, true);
                        EquipmentManager.UpdateEquipment(weapon);
                        AddHint(weapon);
                        SystemManager.GetPlayerData().isThisRoundGetWeaponGift = true;
                        break;
                    }
                case (int)GiftType.Armor: // 护甲
                    {
                        Equipment armor = EquipmentManager.NewArmor(2, 3, 59, 0, true);
                        EquipmentManager.UpdateEquipment(armor);
                        AddHint(armor);
                        SystemManager.GetPlayerData().isThisRoundGetArmorGift = true;
                        break;
                    }
                case (int)GiftType.SmallExpCard: // 经验卡
                    {
                        EquipmentManager.AddExpCard(ExpCardType.Small, gift.count);
                        AddHint(HintType.SmallExpCard, gift.count);
                        break;
                    }
                // Unknown gift types grant nothing, but the single path still marks the gift as
                // taken, shows hints and saves.
                default:
                    {
                        break;
                    }
            }

            UIManager.ShowMessageHint();
        }

        DataManager.GetInstance().UpdateTime();
        UpdatePlayerData();
    }

    /// <summary>
    /// While the guide is at its starting talk step, any id loads scene "10" through the loader.
    /// Otherwise 0 loads endless, 31 PK, 32 tank, and any other id is treated as a 1-based map
    /// number.
    /// </summary>
    public static void LoadScene(int id)
    {
        // 新手之路
        if (SystemManager.GetPlayerData().guideStep == GuideManager.TALK_START)
        {
            LoadScene("10", false);
        }
        else if (id == 0)
        {
            LoadScene("Endless");
        }
        else if (id == 31)  // pk场景
        {
            LoadScene("PK");
        }
        else if(id == 32)  // 坦克场景
        {
            LoadScene("Tank0");
        }
        else
        {
            // Stores the zero-based index, which also saves. For example, id 5 records 4 and reads
            // mapData column 4.
            instance.SaveLastMapID(id - 1);
            // The general map type reads scene names from row 2 of mapData, and any other reads row
            // 3.
            int dataRow = GameConst.mapType == MapType.General ? 2 : 3;
            LoadScene(GameConst.mapData[dataRow, id - 1]);
        }
    }

    /// <summary>
    /// With directLoad the level switches at once through Application.LoadLevel; otherwise
    /// LoadingManager performs the load.
    /// </summary>
    public static void LoadScene(string name, bool directLoad = false)
    {
        if (directLoad)
        {
            Application.LoadLevel(name);
        }
        else
        {
            LoadingManager.GetInstance().LoadLevel(name);
        }
    }

    /// <summary>
    /// Applies the volume DebugManager returns for the on/off state and saves at once, without
    /// running the update callbacks.
    /// </summary>
    public static void SetSoundValue(bool isOn)
    {
        AudioListener.volume = DebugManager.GetSoundValue(isOn);
        SystemManager.GetPlayerData().soundValue = isOn;
        DataManager.SaveData();
    }

    /// <summary>
    /// TankController reads this factor every frame and turns it into a turn speed of 4·factor + 1.
    /// </summary>
    public static void SetSensitivity(float factor)
    {
        SystemManager.GetPlayerData().sensitivity = factor;
        DataManager.SaveData();
    }


    /// <summary>
    /// Opens the map after the current one and flags the special map on the current one, then
    /// notifies listeners and saves. At index 29, the last of the thirty maps InitData builds,
    /// nothing opens.
    /// </summary>
    public static void UpdateMapData()
    {
        int curIndex = GameConst.currentMap.index;
        // 开启下一张地图
        if (curIndex + 1 < 30 && SystemManager.GetPlayerData().maps[curIndex + 1] != null)
        {
            SystemManager.GetPlayerData().maps[curIndex + 1].isOpen = true;
            SystemManager.GetPlayerData().maps[curIndex].isSpecialMapOpen = true;
        }

        if (instance.onUpdateMap != null)
        {
            instance.onUpdateMap();
        }

        DataManager.SaveData();
    }

    /// <summary>
    /// When the balance covers price, it deducts the price in the same call and returns true; an
    /// equal balance counts as enough. On failure nothing is deducted: gems show a recharge prompt,
    /// coins a short message, and it returns false.
    /// </summary>
    public static bool IsCurrencyEnough(int price, bool isGemItem)
    {
        bool isFull = false;

        if (isGemItem)
        {
            if (SystemManager.GetGemCount() >= price)
            {
                SystemManager.MinusGem(price);
                isFull = true;
            }
            else
            {
                UIManager.ShowAsk("宝石不足,前往充值商店,以获得更多.宝石", string.Empty, "确定", "取消", UIManager.ShowCurrencyShop, null);
                isFull = false;
            }
        }
        else
        {
            if (SystemManager.GetCoinCount() >= price)
            {
                SystemManager.MinusCoin(price);
                isFull = true;
            }
            else
            {
                UIManager.ShowMessageFly("金币不足");
                isFull = false;
            }
        }

        return isFull;
    }

    /// <summary>
    /// The total is stored split by bit mask. coinSingle keeps the even bits (0x55555555),
    /// coinDouble keeps the odd bits (0xAAAAAAAA), and OR-ing them restores the value. For example,
    /// 1000 becomes 320 in coinSingle and 680 in coinDouble.
    /// </summary>
    public static void AddCoin(int count)
    {
        int coin = GetPlayerData().coinSingle | GetPlayerData().coinDouble;
        coin += count;
        GetPlayerData().coinSingle = (coin & 1431655765);
        // The long mask is cast back to int, so a negative total keeps its sign bit in coinDouble
        // and the OR still rebuilds the same int.
        GetPlayerData().coinDouble = (int)(coin & 2863311530L);
    }

    /// <summary>
    /// Uses the same split as AddCoin. Nothing here stops the total going below zero, so
    /// IsCurrencyEnough compares the balance before calling it.
    /// </summary>
    public static void MinusCoin(int count)
    {
        int coin = GetPlayerData().coinSingle | GetPlayerData().coinDouble;
        coin -= count;
        GetPlayerData().coinSingle = (coin & 1431655765);
        GetPlayerData().coinDouble = (int)(coin & 2863311530L);
    }

    public static int GetCoinCount()
    {
        return GetPlayerData().coinSingle | GetPlayerData().coinDouble;
    }

    /// <summary>
    /// Gems use the same even/odd bit split as coins.
    /// </summary>
    public static void AddGem(int count)
    {
        int gem = GetPlayerData().gemSingle | GetPlayerData().gemDouble;
        gem += count;
        GetPlayerData().gemSingle = (gem & 1431655765);
        GetPlayerData().gemDouble = (int)(gem & 2863311530L);
    }

    public static void MinusGem(int count)
    {
        int gem = GetPlayerData().gemSingle | GetPlayerData().gemDouble;
        gem -= count;
        GetPlayerData().gemSingle = (gem & 1431655765);
        GetPlayerData().gemDouble = (int)(gem & 2863311530L);
    }

    public static int GetGemCount()
    {
        return GetPlayerData().gemSingle | GetPlayerData().gemDouble;
    }


    /// <summary>
    /// 礼物功能说明
    /// 0-6:没有武器和护甲的时候，为武器或护甲(重复出现)
    /// 0-5:没有武器的时候为武器，有武器时为经验
    /// 0-6:没有护甲的时候为护甲，有护甲的时候位经验
    /// 7:一周所有物品为经验卡
    /// </summary>
    public static List<Gift> GetGifts()
    {
        List<Gift> gifts = new List<Gift>();
        // The timeline day is wrapped into a 0–6 position in the week. Position 0 starts a new
        // round and clears both round gift flags.
        int day = DataManager.GetInstance().gameData.timeLine.day % 7;
        bool hasWeapon = false; // 是否有武器
        bool hasArmor = false;  // 是否有护甲

        if (day == 0)
        {
            SystemManager.GetPlayerData().isThisRoundGetWeaponGift = false;
            SystemManager.GetPlayerData().isThisRoundGetArmorGift = false;
        }

        // hasWeapon ends up true when the weapon gift was already taken this round or weapon 13 is
        // not owned. Only otherwise does slot 2 switch to row 7; the same rule with armor 2
        // governs slot 6 and row 8.
        if (SystemManager.GetPlayerData().isThisRoundGetWeaponGift == true)
        {
            Debug.Log("This Round");
            hasWeapon = true;
        }
        else if (!EquipmentManager.IsHaveWeapon(13))
        {
            Debug.Log("NOT HAVE");
            hasWeapon = true;
        }

        if (SystemManager.GetPlayerData().isThisRoundGetArmorGift == true)
        {
            hasArmor = true;
        }
        else if (!EquipmentManager.IsHaveArmor(2))
        {
            hasArmor = true;
        }

        // 循环七次得到gifts数组
        for (int i = 0; i < 7; i++)
        {
            // Row j of giftData supplies three fields parsed with String2Int. For example, with
            // hasWeapon false, slot 2 is built from row 7 while keeping 2 as its slot number.
            int j = i;
            if (i == 2 && !hasWeapon) // 检测如果没有武器则武器代替经验
            {
                j = 7;
            }
            else if (i == 6 && !hasArmor) // 检测如果没有护甲则护甲代替经验
            {
                j = 8;
            }
            Gift gift = new Gift(i, GameTools.String2Int(GameConst.giftData[j, 0]), GameTools.String2Int(GameConst.giftData[j, 1]), GameTools.String2Int(GameConst.giftData[j, 2]), day);
            gifts.Add(gift);
        }

        return gifts;
    }

    /// <summary>
    /// An instance method, but it writes through the static accessor. Saving goes through
    /// UpdatePlayerData, so listeners run too.
    /// </summary>
    public void SaveLastMapID(int id)
    {
        SystemManager.GetPlayerData().lastMapID = id;
        UpdatePlayerData();
    }


    /// <summary>
    /// Adds starCount over every map; an empty list gives 0.
    /// </summary>
    public static int GetMapsStarCount()
    {
        List<Map> maps = SystemManager.GetPlayerData().maps;
        int starCount = 0;
        for (int i = 0; i < maps.Count; i++)
        {
            starCount += maps[i].starCount;
        }

        return starCount;
    }


    /// <summary>
    /// Enemy types n and n + 10 share one icon for n from 0 to 4. Any other value returns an empty
    /// string.
    /// </summary>
    public static string GetJobIconName(int enemyType)
    {
        string spriteName = string.Empty;
        switch (enemyType)
        {
            // 战场内敌人
            case 0:
            case 10:
                spriteName = "JobIcon_Private"; break;

            case 1:
            case 11:
                spriteName = "JobIcon_Sniper"; break;

            case 2:
            case 12:
                spriteName = "JobIcon_HMG"; break;

            case 3:
            case 13:
                spriteName = "JobIcon_RPG"; break;

            case 4:
            case 14:
                spriteName = "JobIcon_Grenade"; break;
            default: break;
        }

        return spriteName;
    }

    #region Hint

    /// <summary>
    /// slot picks one of the five lists, and a slot outside 0–4 throws. Single rewards use the
    /// default 0.
    /// </summary>
    public static void AddHint(HintType type, int count, int slot = 0)
    {
        hints[slot].Add(new Hint(type, count));
    }

    public static void AddHint(Equipment equipment, int slot = 0)
    {
        hints[slot].Add(new Hint(equipment));
    }

    public static List<Hint>[] GetHints()
    {
        return hints;
    }

    /// <summary>
    /// Empties each list but keeps the five list objects, so arrays already returned by GetHints
    /// stay current.
    /// </summary>
    public static void ClearHints()
    {
        for (int i = 0; i < hints.Length; i++)
        {
            hints[i].Clear();
        }
    }

    /// <summary>
    /// Covers count-based hints only. Equipment hints and any other type get an empty string.
    /// </summary>
    public static string GetHintSpriteName(Hint hint)
    {
        string spriteName = string.Empty;

        switch (hint.type)
        {
            case HintType.Coin: spriteName = "Item_Coin"; break;

            case HintType.Gem: spriteName = "Item_Gem"; break;

            case HintType.SmallExpCard: spriteName = "Exp"; break;

            case HintType.MiddleExpCard: spriteName = "Exp_m"; break;

            case HintType.LargeExpCard: spriteName = "Exp_b"; break;

            case HintType.Grenade: spriteName = "Item_Grenade"; break;

            case HintType.Blood: spriteName = "Item_Blood"; break;

            case HintType.Support: spriteName = "Item_Support"; break;

            default: break;
        }

        return spriteName;
    }


    #endregion

}
