/*
 * Drives the game through its campaign by scripted commands to Play.Do, and reads the outcome from
 * Play.Screen's text dump, whose lines pair an object path with what it shows, from named
 * GameObjects and from the static managers. Each test starts a fresh run with Play.ToMainMenu or
 * Play.Boot. ToMap and ToLevel chain the taps that reach the map browser or the first level.
 * WaitWhile advances game time in one-second steps and asserts that the player is not reloading.
 * Label reads a UILabel's text by path.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The campaign: map browser, ready screen, playing a level, pause, results and the next map.
/// </summary>
public class CampaignTests
{
    [Fact]
    public void MapBrowserShowsSixChaptersOfFiveMapsWithStarsAndLockedPagesAndMapsRefuse()
    {
        // Gives each of the first five maps two stars, ten in all, then taps past the title and
        // the gift popup into General mode.
        string saveFolder = Play.ToMainMenu();
        for (int i = 0; i < 5; i++)
        {
            SystemManager.GetPlayerData().maps[i].starCount = 2;
        }
        // The save is written before the reboot from the same folder, so the new run starts with
        // the stars.
        DataManager.SaveData();
        Play.Boot(saveFolder);
        Play.Do("wait 3", "click Button_Any", "wait 1", "click Popup_Gift(Clone)/Button_Close", "click Button_Mode_General", "wait 1");

        string screen = Play.Screen();
        Assert.Contains("Panel_Map(Clone)/Title/Label_Index: 第1章", screen);
        // Six chapter points, and 30 map numbers laid out five to a page: for example, map 7 shows
        // under Item_Map2 (7 % 5) with mapData[0, 7].
        Assert.Equal(6, screen.Split('\n').Count(l => l.Contains("/Item_Map_Point(Clone)") && l.EndsWith(": [Point]")));
        for (int i = 0; i < 30; i++)
        {
            Assert.Contains("/Item_Map" + i % 5 + "/Label_Number: " + GameConst.mapData[0, i], screen);
        }
        // Ten stars open the second page; the third asks for 22.
        Assert.Equal(2, screen.Split('\n').Count(l => l.Contains("/Item_Map0/Sprites/Stars/") && l.EndsWith("[Map_Star_Open]")));
        // The counters read 10 over each page's need; a 10/10 counter would mean the now open
        // second page still shows its lock.
        Assert.DoesNotContain("Lock/Label_Count: 10/10", screen);
        Assert.Contains("Lock/Label_Count: 10/22", screen);
        Assert.Contains("Lock/Label_Count: 10/58", screen);

        // Map 1 only had its starCount set and was never opened, so the tap plays the lock's Close
        // animation and no ready panel follows.
        Play.Do("click Item_Map_Area(Clone)/Item_Map1", "wait 1");
        Assert.True(GameHost.Find("Item_Map_Area(Clone)").transform.FindChild("Item_Map1/Effect21_Lock").GetComponent<Animator>().GetBool("Close"));
        Assert.DoesNotContain("Panel_Ready", Play.Screen());
    }

    [Fact]
    public void ReadyShowsTheLevelAndLoadoutAndPlayLoadsTheLevelBehindTheLoadingScreen()
    {
        ToMap();
        Play.Do("click Item_Map_Area(Clone)/Item_Map0", "wait 1");
        string screen = Play.Screen();
        // The ready panel names the level 1-1 followed by mapData[0, 0], and lists level 0's three
        // pass conditions in order.
        Assert.Contains("Info_General/Labels/Label_Name: 1-1 " + GameConst.mapData[0, 0], screen);
        for (int i = 0; i < 3; i++)
        {
            Assert.Contains("Labels/Label_Condition" + i + ": " + GameConst.passLevelConditions[0][i], screen);
        }
        // The loadout of a fresh profile, with no grenades.
        Assert.Contains("Item_MainWeapon/Label_Name: M4", screen);
        Assert.Contains("Item_DeputyWeapon/Label_Name: 鹰眼", screen);
        Assert.Contains("Item_Armor/Label_Name: 普通护甲", screen);
        Assert.Contains("Item_Grenade/Label_Count: 0", screen);

        // Change on the side weapon sets GameConst.selectionType for the selection panel; Back
        // returns to the ready panel, where Buy on the support item opens the shop.
        Play.Do("click Item_DeputyWeapon/Button_Change", "wait 1");
        Assert.Equal(SelectionType.DeputyWeapon, GameConst.selectionType);
        Assert.Contains("Panel_SelectEquipment(Clone)/Items", Play.Screen());
        Play.Do("click Panel_Top/Button_Back", "wait 1", "click Item_Support/Button_Buy", "wait 1");
        Assert.Contains("Panel_Shop(Clone)/Infos", Play.Screen());
        // After 0.9 s the loading panel is still up with its progress label; one more second and
        // the level has loaded.
        Play.Do("click Panel_Top/Button_Back", "wait 1", "click Button_Play", "wait 0.9");
        Assert.Contains("Panel_Loading(Clone)/Label_Progress:", Play.Screen());

        Play.Do("wait 1");
        Assert.NotNull(GameObject.Find("PlayerManager(Clone)"));
        // Once loaded, the level's own GameUIManager root holds the UI at wave 1 of 3, and the
        // menu's UIManager root has left the screen.
        Assert.Contains("GameUIManager(Clone)/UI Root/Panel_Game/Label_Wave: 1/3", Play.Screen());
        Assert.DoesNotContain("UIManager/UI Root", Play.Screen());
    }

    [Fact]
    public void ALevelIsPlayedWithItsControlsUntilARefusedRevivalLosesIt()
    {
        ToMap();
        // The 2 s after Play cover the load, which the ready test shows to take more than 0.9 s.
        Play.Do("click Item_Map_Area(Clone)/Item_Map0", "wait 1", "click Button_Play", "wait 2");
        PlayerController player = PlayerController.GetInstance();
        // The player starts at stand 1. Assert.Equal compares through Vector3.Equals, exactly, not
        // with the small tolerance of ==.
        Assert.Equal(EnemyManager.GetInstance().playerPoints[1].point, player.transform.position);
        // A graze keeps the armour's bonus hp.
        player.playerBody.ApplyDamage(5);
        // The expected HP is the profile's hp plus the armour's addHp, minus the 5 damage.
        Assert.Equal(SystemManager.GetPlayerData().hp + EquipmentManager.GetArmor().addHp - 5, PlayerManager.GetInstance().GetHP());
        // Slot 0 holds the main weapon and slot 1 the sniper rifle, which key Q later selects.
        Assert.False(player.GetGunHandler().useWeapons[0].IsSniper);
        Assert.True(player.GetGunHandler().useWeapons[1].IsSniper);

        // Shots, reload and the weapon switch (Q); the switch puts the player back in cover.
        Play.Do("click Button_Squat", "wait 0.5", "press Button_Shoot", "wait 0.5", "release Button_Shoot");
        // Any shot leaves the 30-round clip short; R starts a reload, and 3 s later the clip is
        // full again.
        Assert.NotEqual("30/30", Label("Label_BulletCount"));
        Play.Do("key R", "wait 0.5");
        Assert.True(GameConst.isReloading);
        Play.Do("wait 3");
        Assert.Equal("30/30", Label("Label_BulletCount"));
        Play.Do("key Q");
        Assert.Same(player.GetGunHandler().useWeapons[1], player.GetGunHandler().GetCurrentGun());

        // Left to the end stand, where a further step left goes nowhere and leaves the controls on.
        Play.Do("click Button_Left", "wait 2", "key A", "wait 1");
        // Button_Left and then key A leave the player at stand 0. The extra A must not switch
        // touch input off, and D brings the player back to stand 1.
        Assert.Equal(EnemyManager.GetInstance().playerPoints[0].point, player.transform.position);
        Assert.True(GameUIManager.GetInstance().IsCanTouch());
        Play.Do("key D", "wait 2");
        Assert.Equal(EnemyManager.GetInstance().playerPoints[1].point, player.transform.position);

        // No grenade left: it costs gems.
        Play.Do("click Button_Grenade", "wait 2");
        // The profile starts with 10 gems, and the grenade takes the gem price in props[5, 2].
        Assert.Equal(10 - int.Parse(GameConst.props[5, 2]), SystemManager.GetGemCount());

        // Out of cover the enemies wear the player down (their reloads are theirs alone); the
        // medkit (B) costs gems too and puts the player back in cover.
        Play.Do("key C");
        // Stops once HP is 400 or lower, or after 300 steps, whichever comes first.
        WaitWhile(() => PlayerManager.GetInstance().GetHP() > 400);
        float hp = PlayerManager.GetInstance().GetHP();
        // The slider shows HP as a share of the profile's hp alone, without the armour bonus, and
        // is checked to three decimal places.
        Assert.Equal(hp / SystemManager.GetPlayerData().hp, GameHost.Find("Slider_HP").GetComponent<UISlider>().value, 3);
        // A hit while the bar still fills shows at once.
        Play.Do("key B");
        Assert.True(PlayerManager.GetInstance().GetHP() > hp);
        // The 200 damage lands while the medkit's fill is still running, and 0.6 s later the
        // slider must already match the new HP.
        player.playerBody.ApplyDamage(200);
        Play.Do("wait 0.6");
        Assert.Equal(PlayerManager.GetInstance().GetHP() / SystemManager.GetPlayerData().hp, GameHost.Find("Slider_HP").GetComponent<UISlider>().value, 3);
        // Out of cover again; the gems now show both the grenade price, props[5, 2], and the
        // medkit price, props[5, 0], spent.
        Play.Do("key C");
        Assert.Equal(10 - int.Parse(GameConst.props[5, 2]) - int.Parse(GameConst.props[5, 0]), SystemManager.GetGemCount());
        // Played on until the revival message appears. After 3 s more it must show exactly one
        // Cancel button.
        WaitWhile(() => GameHost.Find("Message_Revival(Clone)") == null);
        Play.Do("wait 3");
        Assert.Single(Play.Screen().Split('\n'), l => l.EndsWith("Message_Revival(Clone)/Button_Cancel: (button)"));

        // Refusing revival loses the level with one of two reasons. Upgrade then unloads the level
        // and opens the menu's level-upgrade panel.
        Play.Do("click Message_Revival(Clone)/Button_Cancel");
        Assert.Contains(Label("Lose/Info_General/Label_Desc"), new[] { "失败原因：火力不足", "失败原因：护甲值过低" });
        Play.Do("click Lose/Button_Upgrade", "wait 1");
        Assert.Null(GameObject.Find("PlayerManager(Clone)"));
        Assert.Contains("UIManager/UI Root/Panel_UpgradeLevel(Clone)", Play.Screen());
        Assert.Empty(EngineHost.errors);
    }

    [Fact]
    public void PauseShowsTheConditionsAndHelpThenResumesAndExitsToMain()
    {
        ToLevel();
        // Pause stops the game clock, and Continue sets timeScale back to 1.
        Play.Do("click Button_Pause");
        Assert.Equal(0f, Time.timeScale);
        string screen = Play.Screen();
        // Condition 1 of level 0 shows with a closed star, and the sensitivity slider stands at
        // 0.50.
        Assert.Contains("Panel_Pause/Conditions/Label_Condition1: " + GameConst.passLevelConditions[0][1], screen);
        Assert.Contains("Panel_Pause/Conditions/Label_Condition1/Sprite_Star: [Star_Middle_Close]", screen);
        Assert.Contains("Panel_Pause/Slider_Sensitivity: (slider 0.50)", screen);
        Play.Do("click Panel_Pause/Button_Help");
        Assert.Contains("Message_Help(Clone)/Label_Title: 帮助", Play.Screen());
        Play.Do("click Message_Help(Clone)/Button_Close", "click Button_Continue");
        Assert.Equal(1f, Time.timeScale);
        Assert.DoesNotContain("Panel_Pause", Play.Screen());

        // Exit asks first. Accepting unloads the level and returns to the menu with timeScale back
        // at 1, though the game was paused.
        Play.Do("click Button_Pause", "click Panel_Pause/Button_Exit");
        Assert.Contains("Message_Ask(Clone)/Label_Large: 是否退出当前游戏", Play.Screen());
        Play.Do("click Message_Ask(Clone)/Button_Accept", "wait 1");
        Assert.Null(GameObject.Find("PlayerManager(Clone)"));
        Assert.Contains("UIManager/UI Root/Panel_Top", Play.Screen());
        Assert.Equal(1f, Time.timeScale);
        // The level's panels leave no handler on the player data behind.
        Assert.All(SystemManager.GetInstance().onUpdatePlayerData.GetInvocationList(), d => Assert.True((UnityEngine.Object)d.Target != null));
    }

    [Fact]
    public void TheLastEnemyWinsStarsRewardsAndAGiftAndTheNextMapOpens()
    {
        ToLevel();
        // The win must add exactly one exp card to this count.
        int cards = SystemManager.GetPlayerData().expCards.Count;
        // A move to each side stand and back leaves the aim on the field.
        Play.Do("click Button_Right", "wait 3", "click Button_Left", "wait 3", "click Button_Left", "wait 3", "click Button_Right", "wait 3");
        // Right, left, left, right, 3 s each, ends back at stand 1.
        Assert.Equal(EnemyManager.GetInstance().playerPoints[1].point, PlayerController.GetInstance().transform.position);
        Play.Do("click Button_Squat", "wait 0.5");
        // ShootEveryEnemy clears all three waves, nine kills.
        Play.ShootEveryEnemy();
        Assert.Equal(9, StatisticsManager.GetEnemyCount());
        // The kill-cam comes to rest 2 units before the last enemy, or 10 before an explosive one.
        Vector3 endCamera = EngineHost.Roots().Select(g => g.GetComponent<EndCamera>()).Single(c => c != null).transform.position;
        // It is enough that one enemy's head-height point, 1.5 above its position, lies within
        // 0.05 of distance 2 or 10 from the camera.
        Assert.Contains(EngineHost.Roots().Select(g => g.GetComponent<Enemy>()).Where(e => e != null),
            e => new[] { 2f, 10f }.Any(d => Mathf.Abs(Vector3.Distance(endCamera, e.transform.position + Vector3.up * 1.5f) - d) < 0.05f));
        Assert.True(StatisticsManager.GetHeadShotCount() >= 1);
        Assert.Equal("3/3", Label("Label_Wave"));

        // Coins are levelCoinReward[1] plus the coins picked up in the level. For example, 300 and
        // 40 show 340 and raise the balance from 1000 to 1340.
        int coins = GameConst.levelCoinReward[1] + StatisticsManager.GetCoinCount();
        Assert.Equal(coins.ToString(), Label("Win/Reward/Label_Coin"));
        Assert.Equal(1000 + coins, SystemManager.GetCoinCount());
        Assert.Equal(cards + 1, SystemManager.GetPlayerData().expCards.Count);
        // 2 s later the first star shows open, and map 0 has at least 2 stars stored.
        Play.Do("wait 2");
        Assert.Contains("Win/Effects/Star1: [Star_Middle_Open]", Play.Screen());
        Assert.True(SystemManager.GetPlayerData().maps[0].starCount >= 2);

        // Gift box 2 can be taken after a further 1.5 s. Taking it marks it got and opens a hint
        // and a gift message, both closed before Win/Button_Any leaves the level.
        Play.Do("wait 1.5", "click Item_LevelGift2/Sprite_Box");
        Assert.Contains("Item_LevelGift2/Sprite_Got", Play.Screen());
        Play.Do("click Message_Hint(Clone)/Button_Any", "click Message_LevelGift(Clone)/Buttons/Button_Close", "click Win/Button_Any", "wait 3");
        Assert.Null(GameObject.Find("PlayerManager(Clone)"));
        // Winning map 0 opens map 1 and stores it as the last map, so the browser hides its lock
        // effect and shows its Effect.
        Assert.True(SystemManager.GetPlayerData().maps[1].isOpen);
        Assert.Equal(1, SystemManager.GetPlayerData().lastMapID);
        Assert.False(GameHost.Find("Item_Map_Area(Clone)").transform.FindChild("Item_Map1/Effect21_Lock").gameObject.activeSelf);
        Assert.Contains("Item_Map_Area(Clone)/Item_Map1/Effect: [Effect]", Play.Screen());
        Assert.Empty(EngineHost.errors);
    }

    [Fact]
    public void BossMapsAreMarkedAndWinningOneGrantsAnUpgradePart()
    {
        Play.ToMainMenu();
        // maps[4] is opened in memory only, without a save or a reboot, and the browser opened
        // next already shows it.
        SystemManager.GetPlayerData().maps[4].isOpen = true;
        Play.Do("click Popup_Gift(Clone)/Button_Close", "click Button_Mode_General", "wait 1");
        // The boss sprite marks the fifth map of the page but not the fourth.
        Assert.Contains("Item_Map_Area(Clone)/Item_Map4/Sprites/Sprite_Boss", Play.Screen());
        Assert.DoesNotContain("Item_Map3/Sprites/Sprite_Boss", Play.Screen());

        // The parts are summed over every entry, so the check holds whichever part is granted.
        int parts = SystemManager.GetPlayerData().weaponParts.Sum(p => p.count);
        Play.Do("click Item_Map_Area(Clone)/Item_Map4", "wait 1", "click Button_Play", "wait 2", "click Button_Squat", "wait 0.5");
        Play.ShootEveryEnemy();
        Assert.True(EnemyManager.GetInstance().isBossLevel);
        // The reward list shows a part icon whose sprite name starts with Part_0_0_.
        Assert.Contains("/Sprite_Icon: [Part_0_0_", Play.Screen());
        Assert.Equal(parts + 1, SystemManager.GetPlayerData().weaponParts.Sum(p => p.count));
        Assert.Empty(EngineHost.errors);
    }

    /// <summary>
    /// Closes the gift popup shown after Play.ToMainMenu and enters General mode, which ends on the
    /// map browser.
    /// </summary>
    private static void ToMap()
    {
        Play.ToMainMenu();
        Play.Do("click Popup_Gift(Clone)/Button_Close", "click Button_Mode_General", "wait 1");
    }

    /// <summary>
    /// Starts map 0 from the browser and waits the 2 s its loading takes.
    /// </summary>
    private static void ToLevel()
    {
        ToMap();
        Play.Do("click Item_Map_Area(Clone)/Item_Map0", "wait 1", "click Button_Play", "wait 2");
    }

    /// <summary>
    /// Plays on a second at a time while the condition holds; meanwhile the player never reloads.
    /// </summary>
    private static void WaitWhile(System.Func<bool> condition)
    {
        // Bounded at 300 steps. Unlike GuideTests.PlayUntil, it does not assert that the condition
        // ended, so callers check the outcome themselves.
        for (int i = 0; i < 300 && condition(); i++)
        {
            Play.Do("wait 1");
            Assert.False(GameConst.isReloading);
        }
    }

    private static string Label(string path)
    {
        // A path that finds nothing, or finds an object without a UILabel, throws here rather than
        // failing an assert.
        return GameHost.Find(path).GetComponent<UILabel>().text;
    }
}
