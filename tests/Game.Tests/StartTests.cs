/*
 * Drives the game with text commands through Play.Do and reads the UI tree from Play.Screen, where
 * each line is an object path, a colon and the shown state. Results are checked on that text and
 * on the static managers behind it. Tests that check saving keep the save folder from Play.Boot or
 * Play.ToMainMenu and boot again from it.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>
/// The start: boot to the main menu, settings, about and help, the daily gift, more games and exit.
/// </summary>
public class StartTests
{
    [Fact]
    public void BootLoadsModelsThenTheTapOpensTheMainMenuWithTheTopBar()
    {
        Play.Boot();
        // Right after boot the progress label reads 1%; after "wait 3" the init panel's tap button
        // is present.
        Assert.Contains("Label_Progress: 1%", Play.Screen());
        Play.Do("wait 3");
        Assert.Contains("PanelInit/Button_Any", Play.Screen());
        Assert.NotNull(GameObject.Find("ShowModelManager"));

        Play.Do("click Button_Any", "wait 1");
        string screen = Play.Screen();
        Assert.Contains("Panel_Top/Coin/Label_Number: 1000", screen);
        Assert.Contains("Panel_Top/Gem/Label_Number: 10", screen);
        Assert.Contains("Panel_Top/Power/Label_Number: X9", screen);
        Assert.Contains("Panel_Main(Clone)/Buttons/Button_Mode_General", screen);
    }

    [Fact]
    public void SettingsKeepSoundAndSensitivityAcrossARestart()
    {
        string saveFolder = Play.ToMainMenu();
        // Play.ToMainMenu leaves the daily gift popup open, so it is closed before other main menu
        // buttons are clicked.
        Play.Do("click Popup_Gift(Clone)/Button_Close", "click Button_Set", "wait 1");
        Assert.Contains("Toggle_Sound: (toggle on)", Play.Screen());
        Play.Do("click Toggle_Sound");
        // Turning sound off sets AudioListener.volume to 0 at once, before any restart.
        Assert.Equal(0f, AudioListener.volume);
        Play.Do("slide Slider_Sensitivity 0.8", "click Button_Back", "wait 1");
        Assert.Contains("Panel_Main(Clone)/Buttons", Play.Screen());
        Assert.DoesNotContain("Toggle_Sound", Play.Screen());

        // After the reboot, the saved sound flag mutes the listener again and the slider's 0.8
        // comes back as the stored sensitivity.
        Play.Boot(saveFolder);
        Assert.False(SystemManager.GetPlayerData().soundValue);
        Assert.Equal(0f, AudioListener.volume);
        Assert.Equal(0.8f, SystemManager.GetPlayerData().sensitivity);
    }

    [Fact]
    public void AboutAndHelpOpenAndClose()
    {
        Play.ToMainMenu();
        Play.Do("click Button_About");
        Assert.Contains("Message_About(Clone)/Label_Title: 关于", Play.Screen());
        Play.Do("click Message_About(Clone)/Button_Close", "click Button_Help");
        Assert.DoesNotContain("Message_About", Play.Screen());
        Assert.Contains("Message_Help(Clone)/Label_Title: 帮助", Play.Screen());
        Play.Do("click Message_Help(Clone)/Button_Close");
        Assert.DoesNotContain("Message_Help", Play.Screen());
    }

    [Fact]
    public void DailyGiftIsClaimedOnceADayAndTheNextDayOffersTheNextBox()
    {
        string saveFolder = Play.ToMainMenu();
        // A new profile shows the gift popup with its claim button and a notify dot on the sign
        // button.
        Assert.Contains("Popup_Gift(Clone)/Button_Get:", Play.Screen());
        Assert.Contains("Button_Sign/NotifyIcon", Play.Screen());

        Play.Do("click Popup_Gift(Clone)/Button_Get", "wait 1");
        // Claiming the first box adds 1000 coins to the starting 1000, giving 2000, and removes
        // the notify dot.
        Assert.Equal(2000, SystemManager.GetCoinCount());
        Assert.Contains("Message_Hint(Clone)", Play.Screen());
        Assert.DoesNotContain("Button_Sign/NotifyIcon", Play.Screen());
        Play.Do("click Message_Hint(Clone)/Button_Any", "click Button_Sign", "wait 1");
        Assert.DoesNotContain("Popup_Gift(Clone)/Button_Get:", Play.Screen());

        Play.Boot(saveFolder);
        // A reboot on the same day is not a new day. The saved date is then moved back one day and
        // saved, so the next boot counts a new day and moves the gift day to 1. That day's box
        // leaves the Blood prop count at 2.
        Assert.False(DataManager.GetInstance().gameData.timeLine.isNewDay);
        DateTime yesterday = DateTime.Now.AddDays(-1);
        TimeLine timeLine = DataManager.GetInstance().gameData.timeLine;
        timeLine.TimeYear = yesterday.Year;
        timeLine.TimeMonth = yesterday.Month;
        timeLine.TimeDay = yesterday.Day;
        DataManager.SaveData();
        Play.Boot(saveFolder);
        Play.Do("wait 3", "click Button_Any", "wait 1");
        Assert.Equal(1, DataManager.GetInstance().gameData.timeLine.day);
        Play.Do("click Popup_Gift(Clone)/Button_Get", "wait 1");
        Assert.Equal(2, EquipmentManager.GetProp(PropIndex.Blood).count);
    }

    [Fact]
    public void BackOnTheMainMenuExitsThroughTheSdkAndMoreGamesReachesIt()
    {
        Play.ToMainMenu();
        Assert.Contains("Button_Back/Label_Text: 退出", Play.Screen());
        Assert.Contains("Panel_Top/Button_MoreGames: (button)", Play.Screen());
        // Console.Error is redirected only around the More Games click, because the test checks
        // that click through the text written there. The old writer is restored before the assert.
        StringWriter log = new StringWriter();
        TextWriter stderr = Console.Error;
        Console.SetError(log);
        Play.Do("click Popup_Gift(Clone)/Button_Close", "click Button_MoreGames");
        Console.SetError(stderr);
        Assert.Contains("View more games", log.ToString());
        // On the main menu the top bar back button, labelled exit, sets EngineHost.quit instead of
        // going to another panel.
        Play.Do("click Panel_Top/Button_Back");
        Assert.True(EngineHost.quit);
    }
}
