/*
 * Describes a purchasable bundle (Sale) and grants its contents (SaleManager). Each Sale
 * constructor fills the fields for one kind of bundle and a fixed price. The type field picks the
 * branch in BuyFinish that adds coins, gems, exp cards, props, a weapon or the starter pack to
 * player data. BuyInPopup and BuyInShop both store the bundle in the static currentSale and call
 * BuyFinish straight away. BuyFinish then invokes and clears onBuyFinish, shows the queued hints
 * and calls UpdateEquipments.
 */
using System.Collections.Generic;
using UnityEngine;

public class Sale
{
    public int type;//0金币宝石 1小中大经验卡 2道具 3武器 4新手礼包
    public int price;

    /// <summary>
    /// Stored by most constructors, but only the coin-and-gem constructor reads it, to choose a
    /// price of 28 over 12.
    /// </summary>
    public bool isTimeLine;

    //金币宝石
    public int coin; //金币
    public int gem;//宝石

    //经验书
    public int smallCount; //小经验卡
    public int middleCount; //中经验卡
    public int largeCount;//大经验卡

    //道具
    public int grenadeCount; //手雷
    public int supportCount;//援护
    public int bloodCount;//血包
    public int unnamedCount; //未命名

    //武器
    public Equipment weapon;

    public Sale()
    {
    }

    //金币宝石 
    public Sale(bool isTimeLine, int coin, int gem)
    {
        price = (isTimeLine ? 28 : 12);
        type = 0;
        this.isTimeLine = isTimeLine;
        this.coin = coin;
        this.gem = gem;
    }

    //小中大经验书
    public Sale(bool isTimeLine, int smallCount, int middleCount, int largeCount)
    {
        // This constructor leaves type at its default 0, so callers must set type to 1 themselves,
        // as BuyInShop does.
        price = (8);
        this.isTimeLine = isTimeLine;
        this.middleCount = middleCount;
        this.smallCount = smallCount;
        this.largeCount = largeCount;
    }


    //手雷援护血包
    public Sale(bool isTimeLine, int grenadeCount, int supportCount, int bloodCount, int unnamedCount)
    {
        // unnamedCount is stored, but BuyFinish grants nothing for it.
        price = 6;
        type = 2;
        this.isTimeLine = isTimeLine;
        this.grenadeCount = grenadeCount;
        this.supportCount = supportCount;
        this.bloodCount = bloodCount;
        this.unnamedCount = unnamedCount;

    }

    //武器
    public Sale(bool isTimeLine, Equipment weapon)
    {
        price = 25;
        type = 3;
        this.isTimeLine = isTimeLine;
        this.weapon = weapon;
    }

    //新手礼包
    public Sale(int bloodCount, int coin, int gem)
    {
        // The starter pack takes no isTimeLine argument, so the flag stays false.
        price = 1;
        type = 4;
        this.bloodCount = bloodCount;
        this.coin = coin;
        this.gem = gem;
    }
}

public class SaleManager
{
    public delegate void OnBuyFinish();
    /// <summary>
    /// BuyInPopup adds to this delegate; BuyFinish invokes every subscriber once and then sets it
    /// to null.
    /// </summary>
    public static OnBuyFinish onBuyFinish;
    private static Sale currentSale;

    public static void BuyInPopup(Sale sale, OnBuyFinish obf)
    {
        currentSale = sale;
        // Because BuyFinish runs right after this line, the call invokes obf plus any handlers
        // added to the public field since the last purchase.
        onBuyFinish += obf;
        BuyFinish();
    }

    public static void BuyInShop(Equipment equipment)
    {
        Sale sale = new Sale();
        // saleType picks a fixed shop bundle: 25000 coins and 5 gems; 5 small, 2 middle and 1
        // large exp cards; 2 grenades, 1 support and 1 blood; or a new weapon built from the
        // equipment index. Any other saleType keeps the empty Sale, whose type 0 grants zero coins
        // and zero gems.
        switch (equipment.saleType)
        {
            case 0:
                sale = new Sale(false, 25000, 5);
                sale.type = 0;
                break;
            case 1:
                sale = new Sale(false, 5, 2, 1);
                sale.type = 1;
                break;
            case 2:
                sale = new Sale(false, 2, 1, 1, 0);
                sale.type = 2;
                break;
            case 3:
                sale = new Sale(false, EquipmentManager.NewWeapon(equipment.index, 3, 59, 0, true));
                break;
            default:
                break;
        }
        currentSale = sale;
        BuyFinish();
    }

    private static void BuyFinish()
    {
        // Each branch queues hints per item, and ShowMessageHint shows them together after the
        // switch.
        switch (currentSale.type)
        {
            case 0:
                SystemManager.AddCoin(currentSale.coin);
                SystemManager.AddGem(currentSale.gem);
                SystemManager.AddHint(HintType.Coin, currentSale.coin, 0);
                SystemManager.AddHint(HintType.Gem, currentSale.gem, 0);
                break;
            case 1:
                // Cards are appended to the list held in player data, using codes 0, 1 and 2 for
                // small, middle and large in line with the hint types.
                List<ExpCard> expCards = SystemManager.GetPlayerData().expCards;
                for (int i = 0; i < currentSale.smallCount; i++)
                {
                    expCards.Add(EquipmentManager.NewExpCard(0));
                }
                for (int i = 0; i < currentSale.middleCount; i++)
                {
                    expCards.Add(EquipmentManager.NewExpCard(1));
                }
                for (int i = 0; i < currentSale.largeCount; i++)
                {
                    expCards.Add(EquipmentManager.NewExpCard(2));
                }
                SystemManager.AddHint(HintType.SmallExpCard, currentSale.smallCount, 0);
                SystemManager.AddHint(HintType.MiddleExpCard, currentSale.middleCount, 0);
                SystemManager.AddHint(HintType.LargeExpCard, currentSale.largeCount, 0);
                break;
            case 2:
                PropManager.AddProp(PropIndex.Grenade, currentSale.grenadeCount);
                PropManager.AddProp(PropIndex.Support, currentSale.supportCount);
                PropManager.AddProp(PropIndex.Blood, currentSale.bloodCount);
                SystemManager.AddHint(HintType.Grenade, currentSale.grenadeCount, 0);
                SystemManager.AddHint(HintType.Support, currentSale.supportCount, 0);
                SystemManager.AddHint(HintType.Blood, currentSale.bloodCount, 0);
                break;
            case 3:
                EquipmentManager.UpdateEquipment(currentSale.weapon);
                // Only the first entry equal to the bought weapon's index is removed from the sale
                // list.
                List<int> weapons = SystemManager.GetPlayerData().saleWeaponsIndex;
                for (int i = 0; i < weapons.Count; i++)
                {
                    if (weapons[i] == currentSale.weapon.index)
                    {
                        weapons.RemoveAt(i);
                        break;
                    }
                }
                SystemManager.AddHint(currentSale.weapon, 0);
                break;
            case 4:
                PropManager.AddProp(PropIndex.Blood, currentSale.bloodCount);
                SystemManager.AddCoin(currentSale.coin);
                SystemManager.AddGem(currentSale.gem);
                // Marks the starter pack as bought in player data.
                SystemManager.GetPlayerData().isBuySaleFirst = true;
                SystemManager.AddHint(HintType.Blood, currentSale.bloodCount, 0);
                SystemManager.AddHint(HintType.Coin, currentSale.coin, 0);
                SystemManager.AddHint(HintType.Gem, currentSale.gem, 0);
                break;
        }
        if (onBuyFinish != null)
        {
            onBuyFinish();
            onBuyFinish = null;
        }
        UIManager.ShowMessageHint();
        // Runs after every branch, including a type with no case.
        SystemManager.UpdateEquipments();
    }
}
