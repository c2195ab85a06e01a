/*
 * Checks that the first boot builds a new profile with 1000 coins, 10 gems, power 9, weapons 0 and
 * 9 owned, armor 0, and 30 maps with only map 0 open. It then checks that a coin spend saved
 * before a second boot from the same save folder is loaded back.
 */
using System.Linq;
using Xunit;

public class ProfileTests
{
    [Fact]
    public void NewProfileIsBuiltThenLoadedBackByTheNextStart()
    {
        string saveFolder = Play.Boot();
        PlayerData data = SystemManager.GetPlayerData();
        Assert.Equal(1000, SystemManager.GetCoinCount());
        Assert.Equal(10, SystemManager.GetGemCount());
        Assert.Equal(9, data.power);
        Assert.Equal(0, data.mainWeaponIndex);
        Assert.Equal(9, data.deputyWeaponIndex);
        Assert.Equal(new[] { 0, 9 }, data.weapons.Where(w => w.isGot).Select(w => w.index));
        Assert.Equal(new[] { 0 }, data.armors.Where(a => a.isGot).Select(a => a.index));
        Assert.Equal(30, data.maps.Count);
        Assert.Equal(new[] { 0 }, data.maps.Where(m => m.isOpen).Select(m => m.index));

        // The spend is saved with UpdatePlayerData before rebooting, so the reloaded profile reads
        // 1000 - 100 = 900 rather than a fresh 1000.
        SystemManager.MinusCoin(100);
        SystemManager.UpdatePlayerData();
        Play.Boot(saveFolder);
        Assert.Equal(900, SystemManager.GetCoinCount());
        Assert.Equal(30, SystemManager.GetPlayerData().maps.Count);
    }
}
