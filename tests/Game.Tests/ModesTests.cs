/*
 * Covers the endless mode with its rank server, the tank level, the weapon trial and the sniper
 * requirement, each from a freshly booted profile driven by typed commands. The two endless tests
 * start a RankServer.Server and put its port into the RANK_SERVER_URL environment variable before
 * booting; a finally block clears the variable so later tests boot without it. The first test
 * registers a name, plays a round to death, and checks that the next rank fetch lists the uploaded
 * round and offers a reward. The second runs with nothing listening and checks that ranks stay
 * empty while the waves go on. ToChapter2 edits, saves and reboots a profile so the game reads the
 * second chapter from disk.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The other modes: endless with the rank server, the tank level, the weapon trial and the sniper
/// requirement.
/// </summary>
public class ModesTests
{
    [Fact]
    public void EndlessRegistersRanksPlaysToDeathUploadsAndTheNextRanksListItWithAReward()
    {
        RankServer.Server server = new RankServer.Server();
        // Start(0) returns the port the server listens on, which is built into the URL; the
        // variable is set before the game is booted below.
        Environment.SetEnvironmentVariable("RANK_SERVER_URL", "http://127.0.0.1:" + server.Start(0) + "/");
        try
        {
            Play.ToMainMenu();
            Play.Do("click Popup_Gift(Clone)/Button_Close", "click Button_Mode_Endless", "wait 1");
            // A profile with no name gets the register popup on opening endless.
            Assert.Contains("Popup_Register(Clone)/Button_OK", Play.Screen());
            // Confirming the typed name stores it in the player data and lists it at position 01
            // of the rank panel.
            Play.Do("type Input_Name 张三", "click Popup_Register(Clone)/Button_OK", "wait 1");
            Assert.Equal("张三", SystemManager.GetPlayerData().name);
            Assert.Contains("Panel_Rank(Clone)/Info/01/Label_Name: 张三", Play.Screen());
            // No rank reward is offered before a round has been uploaded.
            Assert.DoesNotContain("Popup_RankReward", Play.Screen());

            // Kills, then out of cover until the enemies win; the refused revival ends the round.
            Play.Do("click Button_Fight", "wait 1", "click Button_Play", "wait 3", "click Button_Squat", "wait 0.5");
            // Fires at the first living enemy's head every half second, up to 60 times, until one
            // wave is counted; with no enemy alive it fires without aiming.
            for (int i = 0; i < 60 && StatisticsManager.GetWaveCount() < 1; i++)
            {
                Enemy enemy = EngineHost.Roots().Select(g => g.GetComponent<Enemy>()).FirstOrDefault(e => e != null && e.GetComponent<Status>().hp > 0);
                if (enemy != null)
                {
                    Play.AimAt(enemy.transform.FindChild("Head").position);
                }
                Play.Do("press Button_Shoot", "release Button_Shoot", "wait 0.5");
            }
            // Waits up to 300 one-second steps for the revival offer, which marks the player's
            // death.
            for (int i = 0; i < 300 && GameHost.Find("Message_Revival(Clone)") == null; i++)
            {
                Play.Do("wait 1");
            }
            // Waves and kills are read before the revival is refused, so they are the finished
            // round's figures that the result page and the upload must show.
            int waves = StatisticsManager.GetWaveCount();
            int kills = StatisticsManager.GetEnemyCount();
            Assert.True(waves >= 1);
            Play.Do("click Message_Revival(Clone)/Button_Cancel", "wait 1");
            string screen = Play.Screen();
            Assert.Contains("Endless/Condition/Label_WaveCount: " + waves, screen);
            Assert.Contains("Endless/Condition/Label_KillCount: " + kills, screen);
            Assert.Contains("Endless/Condition/Label_HeadShot: " + StatisticsManager.GetHeadShotCount(), screen);
            Assert.Contains("Endless/Reward/Label_Coin: " + StatisticsManager.GetCoinCount(), screen);

            // The next ranks list the uploaded round, and the new best brings first place's reward.
            Play.Do("click Endless/Button_Confirm", "wait 3", "click Button_Mode_Endless", "wait 1");
            // myRank is the player's own entry from the next rank fetch; its counts field must
            // hold the waves and hits the kills.
            Assert.Equal(waves, GameConst.myRank.counts);
            Assert.Equal(kills, GameConst.myRank.hits);
            screen = Play.Screen();
            Assert.Contains("Rank/Items/01/Label_Wave: " + waves, screen);
            Assert.Contains("Rank/Items/01/Label_Kill: " + kills, screen);
            // With this round as the best, the first reward item shows 30, and taking it must add
            // 30 gems, so 10 before gives 40.
            Assert.Contains("Popup_RankReward(Clone)/Grid/Item_RankReward0/Label_Count: 30", screen);
            int gems = SystemManager.GetGemCount();
            Play.Do("click Popup_RankReward(Clone)/Button_Get");
            Assert.Equal(gems + 30, SystemManager.GetGemCount());
            // The same reward leaves the grenade prop at a count of 3.
            Assert.Equal(3, EquipmentManager.GetProp(PropIndex.Grenade).count);
            Assert.Empty(EngineHost.errors);
        }
        finally
        {
            // In finally, so a failed assertion cannot leave the server running or the variable
            // set for the next test.
            server.Stop();
            Environment.SetEnvironmentVariable("RANK_SERVER_URL", null);
        }
    }

    [Fact]
    public void WithTheRankServerStoppedTheRanksStayEmptyAndTheGameGoesOn()
    {
        RankServer.Server server = new RankServer.Server();
        Environment.SetEnvironmentVariable("RANK_SERVER_URL", "http://127.0.0.1:" + server.Start(0) + "/");
        // The server is started only to get a port and stopped at once, so the URL names a port
        // with nothing listening.
        server.Stop();
        try
        {
            Play.ToMainMenu();
            // A name is set directly so endless does not stop at the register popup.
            SystemManager.GetPlayerData().name = "张三";
            Play.Do("click Popup_Gift(Clone)/Button_Close", "click Button_Mode_Endless", "wait 1");
            // The failed fetch leaves myRank null and the rank panel without Info rows, yet the
            // fight button below still starts the round.
            Assert.Null(GameConst.myRank);
            Assert.DoesNotContain("Panel_Rank(Clone)/Info", Play.Screen());
            Play.Do("click Button_Fight", "wait 1", "click Button_Play", "wait 3");
            Assert.Contains("Panel_Game/Label_Wave_Endless: 1", Play.Screen());
            // The endless level's three waves start over, and its label counts on.
            Play.ShootEveryEnemy(() => StatisticsManager.GetWaveCount() == 3);
            // ShootEveryEnemy stops once three waves are counted; the label began at 1 with none
            // counted, so it now reads 4.
            Assert.Contains("Panel_Game/Label_Wave_Endless: 4", Play.Screen());
            Assert.Empty(EngineHost.errors);
        }
        finally
        {
            // Only the variable is reset here, since the server was stopped before the try.
            Environment.SetEnvironmentVariable("RANK_SERVER_URL", null);
        }
    }

    [Fact]
    public void TheTankAimsByTouchShootsAndDrivesOnForEachNewEnemy()
    {
        Play.ToMainMenu();
        Play.Do("click Popup_Gift(Clone)/Button_Close", "click Button_Mode_Other", "wait 1");
        // The other-mode button opens level 32.
        Assert.Equal(32, GameConst.levelID);
        Play.Do("click Button_Play", "wait 3");
        TankController tank = PlayerManager.GetInstance().GetTank();
        Assert.NotNull(tank);
        // The tank starts at the first player point.
        Assert.Equal(EnemyManager.GetInstance().playerPoints[0].point, tank.transform.position);

        Transform gunHandler = tank.transform.FindChild("GunHandler");
        Play.Do("drag 100 0");
        // A 100-pixel drag must turn the gun handler's local y rotation past 5 degrees; the next
        // drag moves the same distance back.
        Assert.True(gunHandler.localRotation.eulerAngles.y > 5f);
        Play.Do("drag -100 0");

        // The enemies come straight down the road; the first kill brings a wave of two, and each
        // new enemy sends the tank one stand on.
        for (int i = 0; i < 20 && StatisticsManager.GetEnemyCount() == 0; i++)
        {
            // Fires every half second, up to 20 times, until the first kill.
            Play.Do("press Button_Shoot", "release Button_Shoot", "wait 0.5");
        }
        Assert.Equal(1, StatisticsManager.GetEnemyCount());
        Play.Do("wait 1");
        // The first kill brings two enemies, so the tank moves two stands from point 0 to point 2
        // within a second, and that point is also its destination.
        Assert.Equal(EnemyManager.GetInstance().playerPoints[2].point, tank.transform.position);
        Assert.Same(EnemyManager.GetInstance().playerPoints[2], tank.GetDestination());

        // The last of the three waves down, the win page follows.
        for (int i = 0; i < 60 && GameHost.Find("Panel_GameFinish") == null; i++)
        {
            // Keeps firing every half second, up to 60 times, until the finish panel opens.
            Play.Do("press Button_Shoot", "release Button_Shoot", "wait 0.5");
        }
        Play.Do("wait 4");
        // Four kills in all: after the first and the wave of two, one is left for the last wave.
        Assert.Equal(4, StatisticsManager.GetEnemyCount());
        // Coins read on the win page must match the menu's top bar after the click, so the win
        // pays before leaving; above 1000 means the level paid something over the fresh profile's
        // 1000.
        int coins = SystemManager.GetCoinCount();
        Play.Do("click Win/Button_Any", "wait 1");
        Assert.Contains("Panel_Main(Clone)/Buttons/Button_Mode_General", Play.Screen());
        Assert.Contains("Panel_Top/Coin/Label_Number: " + coins, Play.Screen());
        Assert.True(coins > 1000);
        // Winning the tank level does not open map 1.
        Assert.False(SystemManager.GetPlayerData().maps[1].isOpen);
        Assert.Empty(EngineHost.errors);
    }

    [Fact]
    public void OnLevelSixReadyLendsTheTrialWeaponAndTheWinOffersIt()
    {
        ToChapter2();
        // The map area marked #1 holds the second chapter, whose first map must be level 6.
        Play.Do("click Item_Map_Area(Clone)#1/Item_Map0", "wait 1");
        Assert.Equal(6, GameConst.levelID);
        // Before play, the talk shows the GetTalkText(false) text and the main weapon slot holds
        // the lent trial weapon.
        Assert.Contains("Item_Talk(Clone)/Label_Text: " + TryWeaponManager.GetTalkText(false), Play.Screen());
        Play.Do("click Item_Talk(Clone)/Button_Any", "wait 1");
        Assert.Contains("Item_MainWeapon/Label_Name: 煌龙", Play.Screen());

        Play.Do("click Button_Play", "wait 3", "click Button_Squat", "wait 0.5");
        Play.ShootEveryEnemy();
        Play.Do("wait 4");
        // A won round sets tryWeaponStep to 1 and switches the talk to the GetTalkText(true) text.
        Assert.Equal(1, SystemManager.GetPlayerData().tryWeaponStep);
        Assert.Contains("Item_Talk(Clone)/Label_Text: " + TryWeaponManager.GetTalkText(true), Play.Screen());
        // The talk, the level-gift popup and the win page are dismissed in that order before the
        // weapon sale appears.
        Play.Do("click Item_Talk(Clone)/Button_Any", "click Message_LevelGift(Clone)/Buttons/Button_Close", "click Win/Button_Any", "wait 3");
        Assert.Contains("Sale_Weapon(Clone)/Label_Name: 煌龙", Play.Screen());
        Assert.Empty(EngineHost.errors);
    }

    [Fact]
    public void ASniperMapRefusesASniperThatFallsShort()
    {
        ToChapter2();
        // The second map of chapter two is level 7, whose sniper map ToChapter2 opened through
        // maps[6].
        Play.Do("click Item_Map_Area(Clone)#1/Item_Map1/Item_MissionMap", "wait 1");
        Assert.Equal(MapType.Sniper, GameConst.mapType);
        // The ready page lists a requirement of 3900, which the profile's sniper falls short of.
        Assert.Contains("Info_Sniper/Labels/Label_Req_Value: 3900", Play.Screen());
        Play.Do("click Button_Play", "wait 2");
        Assert.Contains("Message_Sniper_Require(Clone)/Label_Info: 狙击枪火力不足", Play.Screen());
        // The refusal keeps the game scene from loading, so no PlayerManager clone exists.
        Assert.Null(GameObject.Find("PlayerManager(Clone)"));
        Play.Do("click Message_Sniper_Require(Clone)/Button_Close");
        Assert.DoesNotContain("Message_Sniper_Require", Play.Screen());
        // Closing the message returns to the ready page with its play button.
        Assert.Contains("Panel_Ready(Clone)/Info/Button_Play", Play.Screen());
    }

    /// <summary>
    /// A profile with ten stars, level 6 and level 7's sniper map open, on the map browser.
    /// </summary>
    private static void ToChapter2()
    {
        // The folder is kept so the edited profile can be saved there and booted again.
        string saveFolder = Play.ToMainMenu();
        PlayerData data = SystemManager.GetPlayerData();
        for (int i = 0; i < 5; i++)
        {
            // Two stars on each of the first five maps gives the ten stars.
            data.maps[i].starCount = 2;
        }
        data.maps[5].isOpen = true;
        data.maps[6].isOpen = true;
        data.maps[6].isSpecialMapOpen = true;
        DataManager.SaveData();
        // Rebooting on the same folder makes the game load the saved edits from disk, as a restart
        // would.
        Play.Boot(saveFolder);
        // The same taps as ToMainMenu, then the gift popup is closed and the map browser opened.
        Play.Do("wait 3", "click Button_Any", "wait 1", "click Popup_Gift(Clone)/Button_Close", "click Button_Mode_General", "wait 1");
    }
}
