/*
 * Checks four real-money offers: the currency shop behind the gem plus button, the first-purchase
 * sale, the sign-in take-all and the level gift's take-all. Each is bought twice, first while the
 * payment SDK's answerPaid flag is false, where balances must stay as they were, then inside Paid,
 * after which the offer's goods must appear. Paid sets the flag for one action and clears it in
 * finally, so a failing action cannot leave later purchases paid.
 */
using System;
using UnityEngine;
using Xunit;

/// <summary>
/// Real-money offers: each pays through RaldabexPayObserver, refuses on the billing stand-in's unpaid
/// answer and grants its goods once the test makes it answer paid.
/// </summary>
public class PaymentTests
{
    [Fact]
    public void GemPlusOpensThePausedCurrencyShopWhosePackGrantsGemsOnlyWhenPaid()
    {
        Play.ToMainMenu();
        Play.Do("click Popup_Gift(Clone)/Button_Close", "click Panel_Top/Gem/Button_Plus");
        // Opening the shop pauses the game: timeScale is 0 while it is open and 1 once it is
        // closed.
        Assert.Equal(0f, Time.timeScale);
        Assert.Contains("Popup_CurrencyShop(Clone)/Item2/Label_Price: 8元", Play.Screen());

        Play.Do("click Popup_CurrencyShop(Clone)/Item2/Button_Buy");
        // Unpaid, gems stay at the fresh profile's 10.
        Assert.Equal(10, SystemManager.GetGemCount());
        Paid(() => Play.Do("click Popup_CurrencyShop(Clone)/Item2/Button_Buy"));
        // Paid, gems go from 10 to 106 and a hint message opens.
        Assert.Equal(106, SystemManager.GetGemCount());
        Assert.Contains("Message_Hint(Clone)", Play.Screen());

        Play.Do("click Popup_CurrencyShop(Clone)/Button_Close");
        Assert.Equal(1f, Time.timeScale);
        Assert.DoesNotContain("Popup_CurrencyShop", Play.Screen());
    }

    [Fact]
    public void FirstPurchaseSaleShowsItsContentsAndOncePaidGrantsThemAndHidesItsButton()
    {
        Play.ToMainMenu();
        Play.Do("click Popup_Gift(Clone)/Button_Close", "click Button_SaleFirst");
        string screen = Play.Screen();
        Assert.Contains("Sale_First(Clone)/Label_Price: 1元", screen);
        Assert.Contains("Sale_First(Clone)/Label_Coin: 5000", screen);

        Play.Do("click Sale_First(Clone)/Button_Buy");
        // Unpaid, coins stay at 1000 and the sale button remains.
        Assert.Equal(1000, SystemManager.GetCoinCount());
        Assert.Contains("Button_SaleFirst", Play.Screen());
        Paid(() => Play.Do("click Sale_First(Clone)/Button_Buy"));
        // Paid, coins go from 1000 to 6000, gems reach 20, one blood prop is added, and both the
        // sale popup and its button are gone.
        Assert.Equal(6000, SystemManager.GetCoinCount());
        Assert.Equal(20, SystemManager.GetGemCount());
        Assert.Equal(1, EquipmentManager.GetProp(PropIndex.Blood).count);
        Assert.DoesNotContain("Sale_First(Clone)", Play.Screen());
        Assert.DoesNotContain("Button_SaleFirst", Play.Screen());
    }

    [Fact]
    public void SignInTakeAllGrantsTheWeekBundleOnlyWhenPaid()
    {
        Play.ToMainMenu();
        Play.Do("click Popup_Gift(Clone)/Button_GetAll");
        // Unpaid, coins stay at 1000 and weapon 13 is not owned.
        Assert.Equal(1000, SystemManager.GetCoinCount());
        Assert.False(EquipmentManager.IsHaveWeapon(13));

        Paid(() => Play.Do("click Popup_Gift(Clone)/Button_GetAll"));
        // Paid, coins go from 1000 to 6680, gems reach 80, weapon 13 and armor 2 are owned and the
        // take-all button is gone.
        Assert.Equal(6680, SystemManager.GetCoinCount());
        Assert.Equal(80, SystemManager.GetGemCount());
        Assert.True(EquipmentManager.IsHaveWeapon(13));
        Assert.True(EquipmentManager.IsHaveArmor(2));
        Assert.DoesNotContain("Popup_Gift(Clone)/Button_GetAll", Play.Screen());

        // On the day the weapon is claimed, the bundle gives the ten small exp cards it shows.
        Play.ToMainMenu();
        // The day is set on the new profile's time line before the sign-in popup is opened.
        DataManager.GetInstance().gameData.timeLine.day = 2;
        // The day's Get claims weapon 13 before the take-all is tried.
        Play.Do("click Popup_Gift(Clone)/Button_Close", "click Panel_Top/Button_Sign", "click Popup_Gift(Clone)/Button_Get");
        Assert.True(EquipmentManager.IsHaveWeapon(13));
        // The card count is read before the take-all so the ten added can be checked.
        int cards = SystemManager.GetPlayerData().expCards.Count;
        Play.Do("click Message_Hint(Clone)/Button_Any", "click Panel_Top/Button_Sign");
        Paid(() => Play.Do("click Popup_Gift(Clone)/Button_GetAll"));
        Assert.Contains("Message_Hint(Clone)/Grid1/Item_Hint0/Items_2D/Label_Count: 10", Play.Screen());
        Assert.Equal(cards + 10, SystemManager.GetPlayerData().expCards.Count);
    }

    [Fact]
    public void LevelGiftTakeAllGrantsTheOtherBoxesOnlyWhenPaid()
    {
        Play.ToMainMenu();
        Play.Do("click Popup_Gift(Clone)/Button_Close");
        // Opened as a won level opens it; the picked box grants one gift, the take-all the other five.
        UIManager.ShowLevelGift();
        Play.Do("click Item_LevelGift0/Sprite_Box", "click Message_LevelGift(Clone)/Buttons/Button_GetAll");
        int coin = SystemManager.GetCoinCount();
        Play.Do("click Message_LevelGiftGetAll(Clone)/Button_Accept");
        // Unpaid, accepting the take-all leaves coins unchanged.
        Assert.Equal(coin, SystemManager.GetCoinCount());

        Paid(() => Play.Do("click Message_LevelGiftGetAll(Clone)/Button_Accept"));
        // Paid, coins go from 1000 to 1060, gems reach 50, one support prop is added and the popup
        // closes.
        Assert.Equal(1060, SystemManager.GetCoinCount());
        Assert.Equal(50, SystemManager.GetGemCount());
        Assert.Equal(1, EquipmentManager.GetProp(PropIndex.Support).count);
        Assert.DoesNotContain("Message_LevelGiftGetAll", Play.Screen());
    }

    static void Paid(Action action)
    {
        // The flag is static, so it applies to every purchase made during the action.
        RaldabexSdk.Pay.answerPaid = true;
        try
        {
            action();
        }
        finally
        {
            // Cleared in finally so a throwing action does not leave later purchases paid.
            RaldabexSdk.Pay.answerPaid = false;
        }
    }
}
