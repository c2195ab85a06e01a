/*
 * Handles consumable props, currency grants and end-of-level gift rolls as static methods that
 * change SystemManager player data and then save it with UpdatePlayerData. UsePropIngame spends
 * one owned prop or buys one with gems, applies its effect through PlayerManager, records
 * statistics and missions, then calls the callback. GetLevelGifts rebuilds the level gifts from
 * GameConst.levelGiftData on every call and keeps them in the static gifts list, which
 * AddAllLevelGift reads later to grant the gifts that were not rolled. AddRewards maps reward
 * records by type and item id onto props, coins and gems.
 */
using System.Collections.Generic;
using UnityEngine;

public class PropManager
{
    public delegate void OnUsed(Equipment prop);

    /// <summary>
    /// Holds the callback from the latest UsePropIngame call; each call replaces it.
    /// </summary>
    private static OnUsed onUsed;

    /// <summary>
    /// Filled by CreateLevelGifts. AddAllLevelGift relies on the isSelected flags left by the
    /// previous GetLevelGifts call.
    /// </summary>
    private static List<LevelGift> gifts = new List<LevelGift>();

    /// <summary>
    /// GetRewards handles only this reward type; records of any other type grant nothing.
    /// </summary>
    private const int REWARD_TYPE_PROP = 1;

    public const int REWARD_ID_GRENADE = 18;
    public const int REWARD_ID_BLOOD = 19;
    public const int REWARD_ID_SUPPORT = 20;
    public const int REWARD_ID_COIN = 24;
    public const int REWARD_ID_GEM = 25;

    private static Equipment currentProp;

    /// <summary>
    /// 游戏中使用道具
    /// </summary>
    public static void UsePropIngame(PropIndex index, OnUsed ou)
    {
        // Uses an owned prop when its count is above zero, otherwise buys one with gems. A failed
        // purchase returns before any effect, statistic, analytics event or callback. The index
        // must have an entry in the player's props.
        onUsed = ou;

        Equipment prop = GetProp(index);
        if (prop.count > 0)
        {
            prop.count--;
        }
        else
        {
            if (BuyPropIngame(prop) == false)
                return;
        }

        switch (index)
        {
            case PropIndex.Blood:
                // Heals half the max HP from player data, e.g. 75 for a max of 150; AddHP also
                // leaves firing stance first.
                PlayerManager.GetInstance().AddHP(SystemManager.GetPlayerData().hp / 2f);
                StatisticsManager.UseBloodVial();
                MissionManager.Check(MissionType.UseBlood, 1);
                break;
            case PropIndex.Grenade:
                PlayerManager.GetInstance().Grenade();
                StatisticsManager.AddGrenadeCount();
                MissionManager.Check(MissionType.UseGrenade, 1);
                break;
            case PropIndex.Support:
                PlayerManager.GetInstance().Support();
                StatisticsManager.UseSupport();
                MissionManager.Check(MissionType.UseSupport, 1);
                break;
            default:
                break;
        }
        // Analytics and the callback run after every successful use, including an index the switch
        // does not handle.
        UmengManager.UseProp(index.ToString());
        if (onUsed != null)
        {
            onUsed(prop);
        }
        SystemManager.UpdatePlayerData();
    }

    /// <summary>
    /// 游戏中购买道具
    /// </summary>
    private static bool BuyPropIngame(Equipment prop)
    {
        // Pays ingameBuyPrice in gems when the balance covers it, and an exact balance also buys:
        // 30 gems against a price of 10 leaves 20. Otherwise it shows a prompt that can open the
        // currency shop and returns false without charging.
        bool canBuy = true;
        int hasMoney = SystemManager.GetGemCount();

        if (hasMoney >= prop.ingameBuyPrice)
        {
            SystemManager.MinusGem(prop.ingameBuyPrice);
        }
        else
        {
            UIManager.ShowAsk("宝石不足,前往充值商店,以获得更多.", string.Empty, "确定",
                "取消", UIManager.ShowCurrencyShop, null);

            canBuy = false;
        }
        return canBuy;
    }

    private static Equipment GetProp(PropIndex index)
    {
        // Linear search on the PropIndex value cast to int. The first match wins, and null comes
        // back when nothing matches.
        List<Equipment> props = SystemManager.GetPlayerData().props;
        for (int i = 0; i < props.Count; i++)
        {
            if (props[i].index == (int)index)
            {
                return props[i];
            }
        }
        return null;
    }

    /// <summary>
    /// 内购
    /// </summary>
    public static void AddProp(PropIndex index, int count)
    {
        // Adds count to the stored prop, saves, and advances the matching Get mission by the same
        // count; other indexes change only the count.
        Debug.Log("PropIndex: " + index + "  count: " + count);
        GetProp(index).count += count;
        SystemManager.UpdatePlayerData();

        switch (index)
        {
            case PropIndex.Grenade:
                MissionManager.Check(MissionType.GetGrenade, count);
                break;
            case PropIndex.Blood:
                MissionManager.Check(MissionType.GetBlood, count);
                break;
            case PropIndex.Support:
                MissionManager.Check(MissionType.GetSupport, count);
                break;
        }
    }

    /// <summary>
    /// 购买积分
    /// </summary>
    public static void BuyCurrency(Currency currency)
    {
        OnBuyCurrencyFinish(currency);
    }

    private static void OnBuyCurrencyFinish(Currency currency)
    {
        // Gem purchases also advance the BuyGem mission by one; coin purchases advance no mission.
        if (currency.isGem)
        {
            SystemManager.AddGem(currency.value);
            MissionManager.Check(MissionType.BuyGem, 1);
            SystemManager.AddHint(HintType.Gem, currency.value, 0); 
        }
        else
        {
            SystemManager.AddCoin(currency.value);
            SystemManager.AddHint(HintType.Coin, currency.value, 0); 
        }
        UIManager.ShowMessageHint();
        SystemManager.UpdatePlayerData();
    }

    /// <summary>
    /// 关卡奖励
    /// </summary>
    public static List<LevelGift> GetLevelGifts(bool gotGift)
    {
        // Rebuilding the list here resets every isSelected flag before the roll.
        CreateLevelGifts();
        int type = (int)RandomGiftType();
        // Each gift whose type equals the rolled type is marked selected. With gotGift true it is
        // also granted, saved and shown as a hint; otherwise it is only marked.
        for (int i = 0; i < gifts.Count; i++)
        {
            if (gifts[i].type == type)
            {
                gifts[i].isSelected = true;
                if (gotGift)
                {
                    AddLevelGift(gifts[i]);
                    SystemManager.UpdatePlayerData();
                    SystemManager.AddHint(gifts[i].hintType, gifts[i].count, 0);
                    GameUIManager.ShowMessageHint();
                }
            }
        }
        return gifts;
    }

    /// <summary>
    /// 关卡奖励表
    /// </summary>
    private static void CreateLevelGifts()
    {
        // Builds six entries, one per column of levelGiftData. Row 0 is read as probability, row 1
        // as count and row 3 as hint type; row 2 is not read. The column index becomes the gift
        // type that is compared with LevelGiftType values.
        gifts = new List<LevelGift>();
        for (int i = 0; i < 6; i++)
        {
            gifts.Add(new LevelGift(i,
                GameTools.String2Float(GameConst.levelGiftData[0, i]),//概率
                GameTools.String2Int(GameConst.levelGiftData[1, i]),//数量
                (HintType)GameTools.String2Int(GameConst.levelGiftData[3, i])));  //提示信息
        }
    }

    /// <summary>
    /// 随机关卡奖励类型,赋值奖励数量
    /// </summary>
    private static LevelGiftType RandomGiftType()
    {
        // The probabilities act as cumulative upper bounds on a roll from 0 to 99. With bounds 40,
        // 60, 75, 85, 95, 100, a roll of 70 falls in [60, 75) and gives OneGrenade. A roll that
        // lands in no band, such as one at or above the last bound, keeps the Coin default.
        LevelGiftType type = LevelGiftType.Coin;

        int num = Random.Range(0, 100);
        if (num >= 0 && num < gifts[0].probability)
        {
            type = LevelGiftType.Coin;
        }
        else if (num >= gifts[0].probability && num < gifts[1].probability)
        {
            type = LevelGiftType.MiddleExpCard;
        }
        else if (num >= gifts[1].probability && num < gifts[2].probability)
        {
            type = LevelGiftType.OneGrenade;
        }
        else if (num >= gifts[2].probability && num < gifts[3].probability)
        {
            type = LevelGiftType.OneBlood;
        }
        else if (num >= gifts[3].probability && num < gifts[4].probability)
        {
            type = LevelGiftType.OneSupport;
        }
        else if (num >= gifts[4].probability && num < gifts[5].probability)
        {
            type = LevelGiftType.OneGem;
        }

        return type;
    }

    public static void AddAllLevelGift()
    {
        // Grants each gift that the last GetLevelGifts roll did not mark.
        for (int i = 0; i < gifts.Count; i++)
        {
            if (gifts[i].isSelected == false)
            {
                AddLevelGift(gifts[i]);
            }
        }
        SystemManager.UpdatePlayerData();
        // These hints use fixed amounts and cover all six kinds, whatever the table counts are and
        // whichever gift was selected.
        SystemManager.AddHint(HintType.Coin, 60, 0); 
        SystemManager.AddHint(HintType.Gem, 40, 0); 
        SystemManager.AddHint(HintType.MiddleExpCard, 2, 1);
        SystemManager.AddHint(HintType.Blood, 1, 1); 
        SystemManager.AddHint(HintType.Support, 1, 1); 
        SystemManager.AddHint(HintType.Grenade, 1, 1);
        GameUIManager.ShowMessageHint();
    }

    private static void AddLevelGift(LevelGift gift)
    {
        // Coins, gems and exp cards are added directly; props go through AddProp, which also saves
        // and updates missions.
        switch (gift.type)
        {
            case (int)LevelGiftType.Coin:
                SystemManager.AddCoin(gift.count);
                break;
            case (int)LevelGiftType.MiddleExpCard:
                EquipmentManager.AddExpCard(ExpCardType.Middle, gift.count);
                break;
            case (int)LevelGiftType.OneGrenade:
                AddProp(PropIndex.Grenade, gift.count);
                break;
            case (int)LevelGiftType.OneBlood:
                AddProp(PropIndex.Blood, gift.count);
                break;
            case (int)LevelGiftType.OneSupport:
                AddProp(PropIndex.Support, gift.count);
                break;
            case (int)LevelGiftType.OneGem:
                SystemManager.AddGem(gift.count);
                break;
        }
    }

    /// <summary>
    /// 获得奖励
    /// </summary>
    private static void GetRewards(int type, int itemID, int count)
    {
        // Coin and gem item ids are also handled under REWARD_TYPE_PROP; item ids without a case
        // are skipped.
        switch (type)
        {
            case REWARD_TYPE_PROP:
                switch (itemID)
                {
                    case REWARD_ID_GRENADE:
                        AddProp(PropIndex.Grenade, count);
                        break;
                    case REWARD_ID_BLOOD:
                        AddProp(PropIndex.Blood, count);
                        break;
                    case REWARD_ID_SUPPORT:
                        AddProp(PropIndex.Support, count);
                        break;
                    case REWARD_ID_COIN:
                        SystemManager.AddCoin(count);
                        break;
                    case REWARD_ID_GEM:
                        SystemManager.AddGem(count);
                        break;
                }
                break;
        }
    }

    public static void AddRewards(List<RewardsData> data)
    {
        for (int i = 0; i < data.Count; i++)
        {
            GetRewards(data[i].types, data[i].itemid, data[i].num);
        }
        SystemManager.UpdatePlayerData();
    }

    /// <summary>
    /// 返回礼品的Sprite名
    /// </summary>
    public static string GetGiftItemSpriteName(Gift gift)
    {
        // Returns the sprite name for a gift type, or an empty string for any type without a case.
        string sprite = string.Empty;
        switch (gift.type)
        {
            case (int)GiftType.Coin:
                sprite = "Item_Coin";
                break;
            case (int)GiftType.Gem:
                sprite = "Item_Gem";
                break;
            case (int)GiftType.Grenade:
                sprite = "Item_Grenade";
                break;
            case (int)GiftType.Blood:
                sprite = "Item_Blood";
                break;
            case (int)GiftType.Support:
                sprite = "Item_Support";
                break;
            case (int)GiftType.SmallExpCard:
                sprite = "Exp";
                break;
        }
        return sprite;
    }

    public static string GetLevelSpriteName(LevelGiftType type)
    {
        string str = string.Empty;
        switch (type)
        {
            case LevelGiftType.Coin:
                str = "Item_Coin";
                break;
            case LevelGiftType.MiddleExpCard:
                str = "Exp_m";
                break;
            case LevelGiftType.OneGrenade:
                str = "Item_Grenade";
                break;
            case LevelGiftType.OneBlood:
                str = "Item_Blood";
                break;
            case LevelGiftType.OneSupport:
                str = "Item_Support";
                break;
            case LevelGiftType.OneGem:
                str = "Item_Gem";
                break;
        }
        return str;
    }
}
