/*
 * Plays the tutorial from a new profile, following GuideManager's current step and the guideStep
 * saved in the player data. Menu steps are checked with PointsAt, which compares the guide
 * pointer's text, frame and finger with the target sprite. In a level, PlayUntil shoots or waits
 * until a condition holds, most often that the guide is paused on a given step, as Showing tests.
 * Reboots from the save folder that Boot returns show which steps were saved and where a restart
 * resumes.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The tutorial from a new profile: the menu steps, the guide level, the sniper part and restarts.
/// </summary>
public class GuideTests
{
    /// <summary>
    /// The guide panel's path prefix; a screen without it has no guide showing.
    /// </summary>
    const string GUIDE = "Panel_Guide(Clone)/";

    [Fact]
    public void MenuStepsPointAtModeMapAndPlayThenWalkThroughTheUpgradeToTheSniperStart()
    {
        // Boot without a folder starts a new profile and returns its save folder for later
        // reboots.
        string saveFolder = Play.Boot();
        Play.Do("wait 3", "click Button_Any", "wait 1");
        string screen = Play.Screen();
        Assert.Contains("UIManager/UI Root/Panel_Effects/" + GUIDE + "Talk/Label_Text: 敌人已经攻占了城市", screen);
        Assert.Contains(GUIDE + "BG: []", screen);
        // Escape during the opening talk must not quit the game.
        Play.Do("key Escape");
        Assert.False(EngineHost.quit);

        Play.Do("click " + GUIDE + "Talk", "wait 1");
        // Menu pointers carry no finger and no text; Play then starts the guide level at step 5,
        // with five waves.
        PointsAt("Panel_Main(Clone)/Item_Mode_General", null, "");
        Play.Do("click Button_Mode_General", "wait 1");
        PointsAt("Panel_Map(Clone)/Item_Map0", null, "");
        Play.Do("click Item_Map_Area(Clone)/Item_Map0", "wait 1");
        PointsAt("Panel_Ready(Clone)/Item_Play", null, "");
        Play.Do("click Button_Play", "wait 3");
        Assert.Equal(5, GuideManager.GetStep());
        Assert.Contains("GameUIManager(Clone)/UI Root/Panel_Game/Label_Wave: 1/5", Play.Screen());

        // Back from the guide level the gift saves step 21; a start there goes on with the upgrade.
        SystemManager.GetPlayerData().guideStep = GuideManager.TALK_UI1;
        DataManager.SaveData();
        Play.Boot(saveFolder);
        Play.Do("wait 3", "click Button_Any", "wait 1");
        Assert.Contains(GUIDE + "Talk/Label_Text: 我们要夺回城市的控制权", Play.Screen());
        // The back button's key binding stays off during the menu guide and is on again once the
        // sniper level starts.
        Assert.False(UIManager.GetButtonBack().GetComponent<UIKeyBinding>().enabled);
        Play.Do("click " + GUIDE + "Talk", "wait 1", "click " + GUIDE + "Talk", "wait 1");
        PointsAt("Panel_Main(Clone)/Buttons/MenuButtons/Button_Upgrade", null, "");
        // The talk on the upgrade screen gives one exp card, which the next steps spend.
        int cards = SystemManager.GetPlayerData().expCards.Count;
        Play.Do("click MenuButtons/Button_Upgrade", "wait 1");
        Assert.Contains(GUIDE + "Talk/Label_Text: 经验牌是你升级装备必不可少的物品", Play.Screen());
        Play.Do("click " + GUIDE + "Talk", "wait 1");
        Assert.Equal(cards + 1, SystemManager.GetPlayerData().expCards.Count);
        PointsAt("Panel_UpgradeLevel(Clone)/Item_Exp", null, "");
        Play.Do("click Item_UpgradeLevel0", "wait 1");
        PointsAt("Panel_ExpCards(Clone)/Item_ExpCard", null, "");
        Play.Do("click Item_ExpCard(Clone)", "wait 1");
        PointsAt("Panel_ExpCards(Clone)/Buttons/Button_Accept", null, "");
        Play.Do("click Buttons/Button_Accept", "wait 1");
        PointsAt("Panel_UpgradeLevel(Clone)/Item_ButtonUpgrade", null, "");
        Play.Do("click Panel_UpgradeLevel(Clone)/Button_Upgrade", "wait 1.5");
        // The upgrade saves SNIPER_LEVEL_START at once. The box shows while the upgrade plays, and
        // the talk comes 3 s later.
        Assert.Contains(GUIDE + "Box: []", Play.Screen());
        Assert.Equal(GuideManager.SNIPER_LEVEL_START, SystemManager.GetPlayerData().guideStep);
        Assert.True(EquipmentManager.GetMainWeapon().level > 1);
        Play.Do("wait 3");
        Assert.Contains(GUIDE + "Talk/Label_Text: 你的战斗力更强了", Play.Screen());
        Play.Do("click " + GUIDE + "Talk", "wait 1");
        PointsAt("Panel_Top/Button_Back", null, "");
        Play.Do("click Panel_Top/Button_Back", "wait 1");
        PointsAt("Panel_Main(Clone)/Item_Mode_General", null, "");
        Play.Do("click Button_Mode_General", "wait 1");
        // The pointer sits on Item_Map1, yet a tap on map 0 still starts the level.
        PointsAt("Panel_Map(Clone)/Item_Map1", null, "");
        Play.Do("click Item_Map_Area(Clone)/Item_Map0", "wait 1");
        PointsAt("Panel_Ready(Clone)/Item_Play", null, "");
        Play.Do("click Button_Play", "wait 3");
        Assert.True(UIManager.GetButtonBack().GetComponent<UIKeyBinding>().enabled);
        screen = Play.Screen();
        // The sniper level runs three waves with the guide box shown inside the game UI root, and
        // 2 s later the sniper talk appears.
        Assert.Contains("GameUIManager(Clone)/UI Root/Panel_Effects/" + GUIDE + "Box: []", screen);
        Assert.Contains("Panel_Game/Label_Wave: 1/3", screen);
        Play.Do("wait 2");
        Assert.Contains(GUIDE + "Talk/Label_Text: 敌人的狙击手会在远处进行攻击", Play.Screen());
        Assert.Empty(EngineHost.errors);
    }

    [Fact]
    public void GuideLevelTeachesEachControlOnItsTargetAndEndsWithTheGift()
    {
        ToGuideLevel();
        Assert.Contains("GameUIManager(Clone)/UI Root/Panel_Effects/" + GUIDE + "Talk/Label_Text: 敌人来了，准备战斗！", Play.Screen());
        Play.Do("click " + GUIDE + "Talk", "wait 1");
        // In the level each pointer carries a finger, a Position one for the swipe and Scale ones
        // for buttons, which gives it 8 children instead of 7.
        PointsAt("Panel_Game/AimPressChecker", "Item_Finger(Position)(Clone)", "滑动屏幕进行瞄准");
        Play.Do("drag 20 0", "wait 3.5");
        PointsAt("Panel_Game/Button_Squat", "Item_Finger(Scale)(Clone)", "下方按键进行躲避");
        Play.Do("click Button_Squat", "wait 2.5");
        PointsAt("Panel_Game/Button_Shoot", "Item_Finger(Scale)(Clone)", "右侧按键进行射击");
        // The shot ends the control lessons: the game runs again at timeScale 1 and the guide
        // panel is gone.
        Play.Do("press Button_Shoot", "release Button_Shoot");
        Assert.Equal(1f, Time.timeScale);
        Assert.DoesNotContain(GUIDE, Play.Screen());

        // Each new wave brings the next talk: hold on, the fighter is coming, then the grenade.
        PlayUntil(() => Showing(GuideManager.TALK_WAIT0), true);
        // The first of these talks comes with wave 2.
        Assert.Equal(2, GameConst.waveIndex);
        Assert.Contains(GUIDE + "Talk/Label_Text: 敌人又过来了", Play.Screen());
        Play.Do("click " + GUIDE + "Talk");
        PlayUntil(() => Showing(GuideManager.TALK_WAIT1), true);
        Play.Do("click " + GUIDE + "Talk", "wait 1.5");
        // The grenade button shows one grenade for this lesson.
        PointsAt("Panel_Game/Button_Grenade", "Item_Finger(Scale)(Clone)", "使用手雷可同时消灭多名敌人。");
        Assert.Contains("Button_Grenade/Label_Count: 1", Play.Screen());
        Play.Do("click Button_Grenade");

        // The tank's shell lands on the player, who is then shown the medkit, then the way out of
        // the next wave's grenades.
        PlayUntil(() => Showing(GuideManager.TALK_TANK), true);
        Assert.Contains(GUIDE + "Talk/Label_Text: 敌人的坦克过来了，小心！", Play.Screen());
        Play.Do("click " + GUIDE + "Talk");
        // With no shooting, play goes on until the shell has hit, so the BLOOD step finds HP below
        // full.
        PlayUntil(() => Showing(GuideManager.BLOOD), false);
        Assert.False(PlayerManager.IsHPFull());
        PointsAt("Panel_Game/Button_Blood", "Item_Finger(Scale)(Clone)", "你的生命值降低了，快使用急救包治疗自己。");
        Play.Do("click Button_Blood");
        PlayUntil(() => Showing(GuideManager.ARROW), true);
        PointsAt("Panel_Game/Item_Right", "Item_Finger(Scale)(Clone)", "掩体是无法挡手雷或炮击的伤害的，一定要及时躲避！");
        // The ARROW step points right. After 10.5 s the player stands at stand 2 and the right
        // button has left the screen.
        Play.Do("click Button_Right", "wait 10.5");
        Assert.Equal(EnemyManager.GetInstance().playerPoints[2].point, PlayerController.GetInstance().transform.position);
        Assert.DoesNotContain("Panel_Game/Button_Right", Play.Screen());
        Play.Do("click " + GUIDE + "Talk", "wait 1.5");
        PointsAt("Panel_Game/Button_Support", "Item_Finger(Scale)(Clone)", "援护攻击可以同时消灭大量敌人");
        // Support takes one charge and, 6.5 s on, the player is invincible.
        int supports = EquipmentManager.GetProp(PropIndex.Support).count;
        Play.Do("click Button_Support", "wait 6.5");
        Assert.Equal(supports - 1, EquipmentManager.GetProp(PropIndex.Support).count);
        Assert.True(GameConst.isInvincible);
        // The guide level's five waves start over, and so does the label.
        Assert.Matches(@"Panel_Game/Label_Wave: [1-5]/5\s", Play.Screen());
        Assert.Contains(GUIDE + "Box: []", Play.Screen());

        // Back in the menu: the talk, then the gift of props, which saves step 21.
        Play.Do("click " + GUIDE + "Talk", "wait 1");
        Assert.Null(GameObject.Find("PlayerManager(Clone)"));
        Assert.Contains("UIManager/UI Root/Panel_Effects/" + GUIDE + "Talk/Label_Text: 我们失去了大部分的物资和装备", Play.Screen());
        Play.Do("click " + GUIDE + "Talk", "wait 1");
        Assert.Contains(GUIDE + "Gift/Button_Any: (button)", Play.Screen());
        // The gift sets the three prop counts to 5, 3 and 5 and saves TALK_UI1 before it is
        // closed.
        Assert.Equal(new[] { 5, 3, 5 }, SystemManager.GetPlayerData().props.Select(p => p.count));
        Assert.Equal(GuideManager.TALK_UI1, SystemManager.GetPlayerData().guideStep);
        // Closing the gift leads straight to the talk that a reboot at TALK_UI1 also opens.
        Play.Do("click " + GUIDE + "Gift/Button_Any", "wait 1");
        Assert.Contains(GUIDE + "Talk/Label_Text: 我们要夺回城市的控制权", Play.Screen());
        Assert.Empty(EngineHost.errors);
    }

    [Fact]
    public void AShotAtTheSquatStepAndATankKilledBeforeItFiresStillLeadOnToTheMedkit()
    {
        ToGuideLevel();
        Play.Do("click " + GUIDE + "Talk", "wait 1", "drag 20 0", "wait 3.5");
        // The shot comes before the squat, yet after the squat the guide still shows the shoot
        // step.
        Play.Do("press Button_Shoot", "release Button_Shoot", "click Button_Squat", "wait 2.5");
        PointsAt("Panel_Game/Button_Shoot", "Item_Finger(Scale)(Clone)", "右侧按键进行射击");
        Play.Do("press Button_Shoot", "release Button_Shoot");

        PlayUntil(() => Showing(GuideManager.TALK_WAIT0), true);
        Play.Do("click " + GUIDE + "Talk");
        PlayUntil(() => Showing(GuideManager.TALK_WAIT1), true);
        Play.Do("click " + GUIDE + "Talk", "wait 1.5", "click Button_Grenade", "wait 3");
        PlayUntil(() => Showing(GuideManager.TALK_TANK), true);
        // Wave and kill count are noted at the tank talk, so the tank's death shows as one more of
        // each.
        int tankWave = GameConst.waveIndex;
        int kills = StatisticsManager.GetEnemyCount();
        Play.Do("click " + GUIDE + "Talk");
        // No shell has landed: the tank's death alone brings the next wave, and with it the
        // medkit, which serves at full HP too.
        PlayUntil(() => GuideManager.GetStep() != GuideManager.RPG, true);
        Assert.Equal(tankWave + 1, GameConst.waveIndex);
        Assert.Equal(kills + 1, StatisticsManager.GetEnemyCount());
        Play.Do("wait 1.5");
        PointsAt("Panel_Game/Button_Blood", "Item_Finger(Scale)(Clone)", "你的生命值降低了，快使用急救包治疗自己。");
        Play.Do("click Button_Blood");
        // The medkit tap moves on to ARROW and the game runs again.
        Assert.Equal(GuideManager.ARROW, GuideManager.GetStep());
        Assert.Equal(1f, Time.timeScale);
        Assert.Empty(EngineHost.errors);
    }

    [Fact]
    public void SniperPartEndsTheGuideAndTheDailyGiftShowsOnTheNextStart()
    {
        string saveFolder = Play.Boot();
        // With SNIPER_LEVEL_START saved, the reboot skips the menu guide, and the first map opens
        // the sniper part.
        SystemManager.GetPlayerData().guideStep = GuideManager.SNIPER_LEVEL_START;
        DataManager.SaveData();
        Play.Boot(saveFolder);
        Play.Do("wait 3", "click Button_Any", "wait 1");
        Assert.DoesNotContain(GUIDE, Play.Screen());
        // The 5 s cover the load and the 2 s before the talk.
        Play.Do("click Button_Mode_General", "wait 1", "click Item_Map_Area(Clone)/Item_Map0", "wait 1", "click Button_Play", "wait 5");
        Play.Do("click " + GUIDE + "Talk");

        // The others of the second wave are shot as they come; the sniper, off their line of fire,
        // takes its cover: switch to the sniper rifle, aim, scope.
        PlayUntil(() => GameConst.waveIndex == 2, true);
        PlayUntil(() => Showing(GuideManager.CHANGE_WEAPON), true);
        PointsAt("Panel_Game/Button_Weapon", "Item_Finger(Scale)(Clone)", "点击按钮将武器换为狙击枪");
        // Step 38 runs the game on, so a reload the rifle's switch left running ends meanwhile.
        Play.Do("click Button_Weapon", "wait 3.5");
        Assert.True(PlayerController.GetInstance().GetGunHandler().GetCurrentGun().IsSniper);
        PointsAt("Panel_Game/AimPressChecker", "Item_Finger(Position)(Clone)", "移动准星到敌人身上");
        // enemyType 1 marks the sniper, which PlayUntil never aims at.
        Enemy sniper = EngineHost.Roots().Select(g => g.GetComponent<Enemy>()).First(e => e != null && e.enemyType == 1);
        // Aimed at the sniper's head, the shoot button at this step opens the scope.
        Play.AimAt(sniper.transform.FindChild("Head").position);
        PointsAt("Panel_Game/Button_Shoot", "Item_Finger(Scale)(Clone)", "点击按钮打开瞄准镜");
        Play.Do("press Button_Shoot", "release Button_Shoot", "wait 1.5");
        Assert.Contains(GUIDE + "Talk/Label_Text: 开枪消灭敌人，攻击头部会造成更大伤害。", Play.Screen());
        Play.Do("click " + GUIDE + "Talk", "wait 0.5");
        // FINISH is saved as soon as this talk closes, before the last shot.
        Assert.Equal(GuideManager.FINISH, SystemManager.GetPlayerData().guideStep);
        Play.Do("press Button_Shoot", "release Button_Shoot", "wait 2.5");
        Assert.Contains(GUIDE + "Talk/Label_Text: 记住，根据不同情况选择不同的武器", Play.Screen());
        Play.Do("click " + GUIDE + "Talk");
        Assert.Equal(GuideManager.FINISH, GuideManager.GetStep());
        Assert.Equal(1f, Time.timeScale);
        Assert.Empty(EngineHost.errors);

        // With the guide finished, the next start shows the daily gift popup and no guide.
        Play.Boot(saveFolder);
        Play.Do("wait 3", "click Button_Any", "wait 1");
        Assert.Contains("Popup_Gift(Clone)/Button_Close", Play.Screen());
        Assert.DoesNotContain(GUIDE, Play.Screen());
    }

    [Fact]
    public void ARestartBeforeTheFirstSavedStepBeginsTheGuideAgain()
    {
        string saveFolder = ToGuideLevel();
        // One talk tap reaches AIM, and no step has been saved yet, so the reboot goes back to
        // TALK_START.
        Play.Do("click " + GUIDE + "Talk", "wait 1");
        Assert.Equal(GuideManager.AIM, GuideManager.GetStep());

        Play.Boot(saveFolder);
        Play.Do("wait 3", "click Button_Any", "wait 1");
        Assert.Equal(GuideManager.TALK_START, GuideManager.GetStep());
        Assert.Contains(GUIDE + "Talk/Label_Text: 敌人已经攻占了城市", Play.Screen());
    }

    /// <summary>
    /// A new profile tapped through the first talk, Mode General, the first map and Play.
    /// </summary>
    private static string ToGuideLevel()
    {
        string saveFolder = Play.Boot();
        // The 3 s after Play cover the guide level's load.
        Play.Do("wait 3", "click Button_Any", "wait 1", "click " + GUIDE + "Talk", "wait 1", "click Button_Mode_General", "wait 1",
            "click Item_Map_Area(Clone)/Item_Map0", "wait 1", "click Button_Play", "wait 3");
        return saveFolder;
    }

    /// <summary>
    /// The pointer shows its text, and its finger (if any) and the first piece of its frame sit on
    /// the target.
    /// </summary>
    private static void PointsAt(string target, string finger, string text)
    {
        GameObject point = GameHost.Find(GUIDE + "Point");
        Assert.NotNull(point);
        Assert.Equal(text, point.transform.FindChild("Label_Text").GetComponent<UILabel>().text);
        UISprite sprite = GameHost.Find(target).GetComponent<UISprite>();
        Vector3 position = sprite.transform.localPosition;
        // The frame piece sits half the sprite's width plus 0.5 to the right of the target and
        // half its height above it, halved as integers. For example, a 100 by 40 sprite at (10,
        // 20) puts Sprite_Bg0 at (60.5, 40, 0).
        Assert.Equal(position + new Vector3(sprite.width / 2 + 0.5f, sprite.height / 2, 0f), point.transform.FindChild("Sprite_Bg0").localPosition);
        if (finger != null)
        {
            Assert.Equal(position, point.transform.FindChild(finger).localPosition);
        }
        // Seven children without a finger and eight with one, so no finger from an earlier step is
        // left behind.
        Assert.Equal(finger == null ? 7 : 8, point.transform.childCount);
    }

    private static bool Showing(int step)
    {
        // A step counts as showing only once the game is also paused.
        return GuideManager.GetStep() == step && Time.timeScale == 0f;
    }

    /// <summary>
    /// Plays on, shooting the enemies (but the sniper) if asked, until the condition holds.
    /// </summary>
    private static void PlayUntil(System.Func<bool> condition, bool shoot)
    {
        // Each pass either aims at the head of the first non-sniper enemy with hp left and shoots,
        // or plays 0.5 s on. After at most 300 passes, the assert below fails the test if the
        // condition never came.
        for (int i = 0; i < 300 && !condition(); i++)
        {
            Enemy enemy = EngineHost.Roots().Select(g => g.GetComponent<Enemy>())
                .FirstOrDefault(e => e != null && e.enemyType != 1 && e.GetComponent<Status>().hp > 0);
            if (shoot && enemy != null)
            {
                Play.AimAt(enemy.transform.FindChild("Head").position);
                Play.Do("press Button_Shoot", "release Button_Shoot");
            }
            else
            {
                Play.Do("wait 0.5");
            }
        }
        Assert.True(condition());
    }
}
