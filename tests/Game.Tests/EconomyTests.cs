/*
 * Tests the menu economy with the same Play commands as the campaign. Each test starts from
 * ToMenu, which reaches the main menu, closes the gift popup and can credit extra coins to the
 * profile directly. Command chains used more than once are kept as '|'-separated strings, which Do
 * splits before appending more commands. Results come from Play.Screen, from objects such as the
 * turn camera and the weapon model, and from the managers' data. The expected sums start from the
 * profile's 1000 coins and 10 gems.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The menu economy: shop, equipping, level and quality upgrades, missions.
/// </summary>
public class EconomyTests
{
    static void ToMenu(int extraCoins = 0)
    {
        Play.ToMainMenu();
        Play.Do("click Popup_Gift(Clone)/Button_Close");
        // The extra coins go straight into the profile, after the popup has closed.
        SystemManager.AddCoin(extraCoins);
    }

    /// <summary>
    /// Buys light weapon 01, which costs 3000 coins; callers add 2000 to the starting 1000 so that
    /// the purchase succeeds.
    /// </summary>
    const string BUY_JIANCI = "click Button_Shop|wait 1|click Toggle_LightWeapon|click Items_LightWeapon/01"
        + "|click Infos/Button_Buy|wait 1";
    /// <summary>
    /// Opens the equipment screen and then the main weapon's level-upgrade panel.
    /// </summary>
    const string UPGRADE_MAIN = "click Button_Equipment|wait 1|click Item_MainWeapon/Button_Upgrade|wait 1";

    static string Do(string commands, params string[] more)
    {
        // For example, Do("click A|wait 1", "click B") runs click A, wait 1 and click B, in that
        // order.
        return Play.Do(commands.Split('|').Concat(more).ToArray());
    }

    [Fact]
    public void ShopShowsStatsRefusesShortCoinsAndSellsAProp()
    {
        ToMenu();
        // M4 shows first under the light weapons, with a maximum damage of 218.
        Play.Do("click Button_Shop", "wait 1", "click Toggle_LightWeapon");
        Assert.Contains("Panel_Shop(Clone)/Infos/Label_Name: M4", Play.Screen());
        Assert.Contains("Info_Weapon/Label_Damage/Label_Max: 218", Play.Screen());
        // Each weapon's clip in the shop is the one its gun fires with in a level.
        for (int i = 0; i < GameConst.weaponData.GetLength(1); i++)
        {
            // Row 2 of weaponData names the prefab under Resources/Weapons and row 4 gives its
            // clip; each column is one weapon.
            Assert.Equal(int.Parse(GameConst.weaponData[4, i]), ((GameObject)Resources.Load("Weapons/" + GameConst.weaponData[2, i])).GetComponent<GunNew>().BulltCount);
        }

        // With 1000 coins the 3000-coin weapon is refused and stays unowned, while the turn camera
        // already sits on its model.
        Play.Do("click Items_LightWeapon/01", "click Infos/Button_Buy");
        Assert.Contains("Button_Buy/Label_Price: 3000", Play.Screen());
        Assert.Contains("Message_Fly(Clone)/Label_Text: 金币不足", Play.Screen());
        Assert.False(EquipmentManager.IsHaveWeapon(1));
        Assert.Equal("Gun1_JianCi", GameObject.Find("TurnCamera").transform.parent.name);

        // Prop 02 costs 500 of the 1000 coins and adds one grenade, shown with its icon in the
        // hint.
        Play.Do("click Toggle_Prop", "click Items_Prop/02", "click Infos/Button_Buy", "wait 1");
        Assert.Equal(1, EquipmentManager.GetProp(PropIndex.Grenade).count);
        Assert.Equal(500, SystemManager.GetCoinCount());
        Assert.Contains("Message_Hint(Clone)/Grid0/Item_Hint0/Items_2D/Sprite_Icon: [Item_Grenade]", Play.Screen());
    }

    [Fact]
    public void SaleOffersAskForGemsThenGiveTheirGoodsAndTheRandomOfferAWeapon()
    {
        ToMenu();
        // With the other sale weapons sold, the random offer is the last one.
        SystemManager.GetPlayerData().saleWeaponsIndex.RemoveRange(0, GameConst.saleWeapon.Length - 1);
        Play.Do("click Button_Shop", "wait 1", "click Toggle_Sale", "click Infos/Button_Buy");
        // With only 10 gems the first sale offer is refused.
        Assert.Contains("Message_Ask(Clone)/Label_Large: 宝石不足", Play.Screen());
        Play.Do("click Message_Ask(Clone)/Button_Cancel");

        // 140 more makes 150 gems. The offer costs 45 of them and brings the coins from 1000 to
        // 26000, leaving 105 gems.
        SystemManager.AddGem(140);
        Play.Do("click Infos/Button_Buy", "wait 1");
        Assert.Equal(26000, SystemManager.GetCoinCount());
        Assert.Equal(105, SystemManager.GetGemCount());

        // Child 3 of Items_Sale is the random weapon offer, named by its weapon index: a child
        // named 12 previews a Gun12_ model.
        string offer = GameHost.Find("Items_Sale").transform.GetChild(3).name;
        int weapon = int.Parse(offer);
        Play.Do("click Message_Hint(Clone)/Button_Any", "click Items_Sale/" + offer);
        Assert.StartsWith("Gun" + weapon + "_", GameObject.Find("TurnCamera").transform.parent.name);
        // The weapon costs 100 gems (105 to 5) and comes at level 59. Its index then leaves
        // saleWeaponsIndex.
        Play.Do("click Infos/Button_Buy", "wait 1");
        Assert.Equal(5, SystemManager.GetGemCount());
        Assert.True(EquipmentManager.IsHaveWeapon(weapon));
        Assert.Equal(59, EquipmentManager.GetWeapon(weapon).level);
        Assert.DoesNotContain(weapon, SystemManager.GetPlayerData().saleWeaponsIndex);
    }

    [Fact]
    public void BoughtWeaponEquipsFromTheShopAndTheSelectionPanelAndTheMenuModelFollows()
    {
        ToMenu(2000);
        // Equip asks for a slot. Button_Main makes weapon 1 the main weapon, closes the popup and
        // puts its clone in the menu's WeaponModel.
        Do(BUY_JIANCI, "click Message_Hint(Clone)/Button_Any", "click Infos/Button_Equip");
        Play.Do("click Popup_Equip(Clone)/Button_Main", "wait 1");
        Assert.Equal(1, EquipmentManager.GetMainWeapon().index);
        Assert.DoesNotContain("Popup_Equip", Play.Screen());
        Assert.Equal("Gun1_JianCi(Clone)", GameObject.Find("WeaponModel").transform.GetChild(0).name);

        Play.Do("click Panel_Top/Button_Back", "wait 1", "click Button_Equipment", "wait 1");
        Assert.Contains("Item_MainWeapon/Label_Name: 尖刺", Play.Screen());
        // Item 00, the M4, becomes the main weapon again through the selection panel; it is marked
        // equipped and takes the model's place.
        Play.Do("click Item_MainWeapon/Button_Change", "wait 1", "click Items_LightWeapon/00", "wait 1");
        Assert.Equal(0, EquipmentManager.GetMainWeapon().index);
        Assert.Contains("Items_LightWeapon/00/Bottom/Label_Equip: 已装备", Play.Screen());
        Assert.Equal("Gun0_M4(Clone)", GameObject.Find("WeaponModel").transform.GetChild(0).name);
        Play.Do("click Panel_Top/Button_Back", "wait 1");
        Assert.Contains("Item_MainWeapon/Label_Name: M4", Play.Screen());
    }

    [Fact]
    public void LevelUpgradeSpendsTheChosenCardThenSaysWhenNoCardsAreLeft()
    {
        ToMenu();
        // A new profile holds exactly one exp card, and Single fails if it holds any other number.
        ExpCard card = SystemManager.GetPlayerData().expCards.Single();
        Do(UPGRADE_MAIN, "click Item_UpgradeLevel0", "wait 1", "click Item_ExpCard(Clone)");
        Assert.Contains("Item_ExpCard(Clone)/Selected", Play.Screen());
        Play.Do("click Button_Accept", "wait 1");
        // The panel shows the card's coin cost, taken from expCardData[1] by card type.
        Assert.Contains("Icon_Coin/Label_Coin: " + GameConst.expCardData[1][card.type], Play.Screen());

        // Upgrade spends that cost from the 1000 coins along with the card, and plays the Upgrade
        // effect.
        Play.Do("click Panel_UpgradeLevel(Clone)/Button_Upgrade");
        Equipment m4 = EquipmentManager.GetMainWeapon();
        Assert.True(m4.level > 0);
        Assert.Equal(1000 - GameConst.expCardData[1][card.type], SystemManager.GetCoinCount());
        Assert.Empty(SystemManager.GetPlayerData().expCards);
        Assert.NotNull(GameHost.Find("Upgrade(Clone)"));
        Play.Do("wait 3");
        // The label counts from 1: stored level 3 shows as 4.
        Assert.Contains("Info/Label_Level: " + (m4.level + 1), Play.Screen());

        // With no cards left, a tap on the card slot only brings a fly message.
        Play.Do("click Item_UpgradeLevel0");
        Assert.Contains("Message_Fly(Clone)/Label_Text: 缺少道具“经验牌”", Play.Screen());
    }

    [Fact]
    public void LevelCapLeadsToTheQualityUpgradeWhichSpendsPartsAndCoins()
    {
        ToMenu(9000);
        // Ten large cards and 10000 coins in all pay for two rounds of quick-add and upgrade, each
        // waited out for 3 s.
        EquipmentManager.AddExpCard(ExpCardType.Large, 10);
        string upgrade = "|click Button_Qiack_Add|click Panel_UpgradeLevel(Clone)/Button_Upgrade|wait 3";
        Do(UPGRADE_MAIN + upgrade + upgrade);
        // The two rounds stop at stored level 19, where the quality panel takes over: 100 coins
        // and part 0, held 5 against 1 needed.
        Assert.Equal(19, EquipmentManager.GetMainWeapon().level);
        Assert.Contains("Panel_UpgradeQuality(Clone)/Icon_Coin/Label_Coin: 100", Play.Screen());
        Assert.Contains("Item_UpgradeQuality0/Label_Count: 5/1", Play.Screen());

        int coins = SystemManager.GetCoinCount();
        Play.Do("click Panel_UpgradeQuality(Clone)/Button_Upgrade");
        // Quality 1 takes 100 coins and one part (5 to 4); 2 s later the level panel is back with
        // label 20, that is, stored level 19 plus one.
        Assert.Equal(1, EquipmentManager.GetMainWeapon().quality);
        Assert.Equal(coins - 100, SystemManager.GetCoinCount());
        Assert.Equal(4, SystemManager.GetPlayerData().weaponParts[0].count);
        Play.Do("wait 2");
        Assert.Contains("Panel_UpgradeLevel(Clone)/Info/Label_Level: 20", Play.Screen());
    }

    [Fact]
    public void FinishedMissionShowsOnTheMenuAndGetPaysAndMovesToTheNextStage()
    {
        ToMenu(2000);
        // The purchase alone finishes the mission's first stage, so the menu shows the finished
        // icon.
        Do(BUY_JIANCI, "click Message_Hint(Clone)/Button_Any", "click Panel_Top/Button_Back", "wait 1");
        Assert.Contains("Button_Mission/MissionFinishedIcon", Play.Screen());

        Play.Do("click Button_Mission", "wait 1");
        // Row _08 is the stage ready to claim and row 08 the stage after it. Coins go from 3000 to
        // 0 on the purchase and to 500 on the claim; gems go from 10 to 15, with the 5 shown in
        // the hint.
        Assert.Contains("Items/_08/Label_Count: (1/1)", Play.Screen());
        Play.Do("click Items/_08/Button_Get", "wait 1");
        Assert.Equal(500, SystemManager.GetCoinCount());
        Assert.Equal(15, SystemManager.GetGemCount());
        Assert.Contains("Message_Hint(Clone)/Grid0/Item_Hint1/Items_2D/Label_Count: 5", Play.Screen());
        Assert.Contains("Items/08/Label_Info: 购买3把新武器", Play.Screen());

        // Go on the next stage opens the shop on the light-weapon tab. Back on the menu, the icon
        // is gone because nothing is left to claim.
        Play.Do("click Message_Hint(Clone)/Button_Any", "click Items/08/Button_Go", "wait 1");
        Assert.Contains("Panel_Shop(Clone)/Buttons/Toggle_LightWeapon: (toggle on)", Play.Screen());
        Play.Do("click Panel_Top/Button_Back", "wait 1");
        Assert.DoesNotContain("MissionFinishedIcon", Play.Screen());
    }

    [Fact]
    public void ClaimingTheLastStageHidesTheRowAndStopsCounting()
    {
        ToMenu();
        Play.Do("click Button_Mission", "wait 1");
        // Check is called directly with the count reached: 1 finishes the quality mission's first
        // stage and 3 its second, each claimed on row _14.
        MissionManager.Check(MissionType.UpgradeQualityWeapon, 1);
        Play.Do("click Items/_14/Button_Get", "wait 1");
        MissionManager.Check(MissionType.UpgradeQualityWeapon, 3);
        Play.Do("click Items/_14/Button_Get", "wait 1");
        Assert.DoesNotContain("Items/14", Play.Screen());

        // Once the last stage is claimed, a further Check leaves the mission at step 2 with count
        // 0.
        MissionManager.Check(MissionType.UpgradeQualityWeapon, 1);
        Mission mission = MissionManager.GetMission(MissionType.UpgradeQualityWeapon);
        Assert.Equal(2, mission.step);
        Assert.Equal(0, mission.count);
    }
}
