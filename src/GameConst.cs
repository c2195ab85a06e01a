/*
 * Read-only tables of text and numbers, mostly string grids read as [row, index], sit beside
 * static fields that carry state from one scene to the next. In a grid, one index names the same
 * item in every row: weaponData[3, 3] is "60" and weaponData[6, 3] is "2", so gun 3 costs 60 gems.
 * Tables read by levelID have 33 entries, for levelIDs 0 to 32. The map grids have 30 columns, and
 * the mission tables have 15 rows. GameHost.LevelScenes reads mapData rows 2 and 3, and
 * EnemyManager resets and fills waveIndex and WaveCount for each level.
 */
using UnityEngine;

/// <summary>Game tables (display text and numbers) and the runtime state shared between scenes.</summary>
public static class GameConst
{
    /// <summary>Weapons by index: type (0 light, 1 heavy, 2 sniper), name, model, price, bullets, spread delay, currency (1 coin, 2 gem).</summary>
    public static readonly string[,] weaponData = new string[,]
    {
        { "0", "0", "0", "0", "0", "1", "1", "1", "1", "2", "2", "2", "2", "0" },
        { "M4", "尖刺", "暴风", "杀戮之手", "火蛇", "子弹风暴", "毁灭者", "巨人之怒", "死亡之轮", "鹰眼", "神射手", "死光", "煌龙", "黄金M4" },
        {
            "Gun0_M4", "Gun1_JianCi", "Gun2_BaoFeng", "Gun3_ShaLuZhiShou", "Gun4_HuoShe", "Gun5_ZiDanFengBao", "Gun6_HuiMieZhe",
            "Gun7_JuRenZhiNu", "Gun8_SiWangZhiLun", "Gun9_YingYan", "Gun10_ShenSheShou", "Gun11_SiGuang", "Gun12_HuangLong", "Gun13_M4Gold"
        },
        { "1000", "3000", "8000", "60", "80", "12000", "20000", "150", "200", "2000", "120", "50000", "300", "288" },
        { "30", "30", "30", "30", "30", "30", "30", "30", "30", "5", "5", "5", "5", "30" },
        { "0.4", "0.4", "0.4", "0.4", "0.4", "0.2", "0.2", "0.2", "0.2", "0.8", "0.8", "0.8", "0.8", "0.4" },
        { "1", "1", "1", "2", "2", "1", "1", "2", "2", "1", "2", "1", "2", "2" }
    };

    /// <summary>Armours by index: name, price, currency (1 coin, 2 gem).</summary>
    public static readonly string[,] armorData = new string[,]
    {
        { "普通护甲", "军用护甲", "加固护甲", "复合护甲" },
        { "1000", "5000", "100", "200" },
        { "1", "1", "2", "2" }
    };

    /// <summary>Props by PropIndex: name, info, value, shop price, currency (1 coin, 2 gem), in-game gem price.</summary>
    public static readonly string[,] props = new string[,]
    {
        { "急救包", "天启支援", "手雷" },
        { "立即恢复一半生命值", "呼叫空中火力支援，轰炸战场上的敌人", "投掷手雷，对爆炸范围内的敌人造成大量伤害" },
        { "0.5", "1500", "1500" },
        { "800", "1200", "500" },
        { "1", "1", "1" },
        { "5", "8", "3" }
    };

    /// <summary>Upgrade part names by [type (weapon, armour, body), quality (white, green, blue), location].</summary>
    public static readonly string[,,] upgradeParts = new string[,,]
    {
        {
            { "普通枪管", "普通瞄准镜", "普通弹匣" },
            { "精良枪管", "精良瞄准镜", "精良弹匣" },
            { "稀有枪管", "稀有瞄准镜", "稀有弹匣" }
        },
        {
            { "普通护板", "普通内衬", "普通扣带" },
            { "精良护板", "精良内衬", "精良扣带" },
            { "稀有护板", "稀有内衬", "稀有扣带" }
        },
        {
            { "普通头盔", "普通手套", "普通战靴" },
            { "精良头盔", "精良手套", "精良战靴" },
            { "稀有头盔", "稀有手套", "稀有战靴" }
        }
    };

    /// <summary>Exp cards by ExpCardType: [0] exp given, [1] coin price to use.</summary>
    public static readonly int[][] expCardData = new int[][]
    {
        new int[] { 500, 2000, 8000 },
        new int[] { 50, 200, 800 }
    };

    /// <summary>
    /// expCardName, expCardIconName and each row of expCardData are indexed by the same
    /// ExpCardType, 0 to 2. So the third card gives expCardData[0][2] = 8000 exp, costs
    /// expCardData[1][2] = 800 coins, and uses icon "Exp_b". Every card costs a tenth of its exp in
    /// coins: 500/50, 2000/200 and 8000/800.
    /// </summary>
    public static readonly string[] expCardName = new string[] { "小经验卡", "中经验卡", "大经验卡" };

    /// <summary>
    /// The icon order must match expCardName, or a card would show another card's icon.
    /// </summary>
    public static readonly string[] expCardIconName = new string[] { "Exp", "Exp_m", "Exp_b" };

    /// <summary>Exp cards won by levelID (0 endless, 1-30 maps, 31 PK, 32 tank): pairs of ExpCardType and count, at most 4 cards.</summary>
    public static readonly int[][] expCardRewards = new int[][]
    {
        new int[] { 0, 1 }, new int[] { 0, 1 }, new int[] { 0, 1 }, new int[] { 0, 2 }, new int[] { 0, 2 }, new int[] { 0, 2, 1, 1 },
        new int[] { 0, 2 }, new int[] { 0, 2 }, new int[] { 0, 3 }, new int[] { 0, 3 }, new int[] { 0, 2, 1, 2 }, new int[] { 0, 2, 1, 1 },
        new int[] { 0, 2, 1, 1 }, new int[] { 0, 2, 1, 1 }, new int[] { 0, 2, 1, 1 }, new int[] { 1, 3 }, new int[] { 1, 2 }, new int[] { 1, 2 },
        new int[] { 1, 2 }, new int[] { 1, 2 }, new int[] { 1, 3, 2, 1 }, new int[] { 0, 1, 1, 2 }, new int[] { 0, 1, 1, 2 }, new int[] { 0, 1, 1, 2 },
        new int[] { 0, 1, 1, 2 }, new int[] { 1, 2, 2, 1 }, new int[] { 1, 2, 2, 1 }, new int[] { 1, 2, 2, 1 }, new int[] { 1, 2, 2, 1 }, new int[] { 1, 2, 2, 1 },
        new int[] { 1, 2, 2, 2 }, new int[] { 1, 2 }, new int[] { 1, 2 }
    };

    /// <summary>Coins won by levelID; boss levels (every fifth) pay double.</summary>
    public static readonly int[] levelCoinReward = new int[]
    {
        0, 100, 110, 120, 130, 280, 150, 160, 170, 180, 380,
        200, 210, 220, 230, 480, 250, 260, 270, 280, 580, 300,
        310, 320, 330, 680, 350, 360, 370, 380, 780, 500, 500
    };

    /// <summary>Sign-in gifts: rows 0-6 the days, row 7 replaces day 3 when weapon 13 is owned, row 8 day 7 when armour 2 is owned. GiftType, count, value, day label.</summary>
    public static readonly string[,] giftData = new string[,]
    {
        { "0", "1000", "10", "第1天" },
        { "3", "2", "10", "第2天" },
        { "5", "1", "288", "第3天" },
        { "2", "3", "9", "第4天" },
        { "1", "20", "20", "第5天" },
        { "4", "2", "16", "第6天" },
        { "6", "1", "100", "第7天" },
        { "7", "10", "20", "第3天" },
        { "7", "10", "20", "第7天" }
    };

    /// <summary>Level gift by LevelGiftType: cumulative probability, count, name, HintType.</summary>
    public static readonly string[,] levelGiftData = new string[,]
    {
        { "0.45", "0.65", "0.77", "0.89", "0.97", "1" },
        { "60", "2", "1", "1", "1", "40" },
        { "金币", "中经验卡", "手雷", "急救包", "天启支援", "宝石" },
        { "0", "3", "5", "6", "7", "1" }
    };

    /// <summary>Maps by index: name, special MapType, general scene, special scene, sniper score required.</summary>
    public static readonly string[,] mapData = new string[,]
    {
        {
            "沙漠哨所", "废弃油田", "绿洲村落", "峡谷要道", "沙漠要塞", "边境小镇", "中心广场", "老城街区", "火车站", "市政大楼",
            "码头仓库", "货运港口", "海岸灯塔", "船坞", "钻井平台", "雪山哨站", "冰封山谷", "雷达站", "索道站", "雪峰堡垒",
            "丛林营地", "河谷渡口", "古庙遗迹", "瀑布桥", "毒枭庄园", "外围防线", "导弹发射场", "地下工事", "指挥中心", "最终决战"
        },
        {
            "0", "2", "3", "4", "0", "1", "2", "3", "1", "0",
            "2", "4", "3", "2", "0", "4", "2", "3", "4", "0",
            "2", "3", "4", "2", "0", "3", "2", "4", "2", "0"
        },
        {
            "Map1", "Map2", "Map3", "Map4", "Map5", "Map6", "Map7", "Map8", "Map9", "Map10",
            "Map11", "Map12", "Map13", "Map14", "Map15", "Map16", "Map17", "Map18", "Map19", "Map20",
            "Map21", "Map22", "Map23", "Map24", "Map25", "Map26", "Map27", "Map28", "Map29", "Map30"
        },
        {
            "Map1(mission)", "Map2(mission)", "Map3(mission)", "Map4(mission)", "Map5(mission)", "Map6(mission)", "Map7(mission)", "Map8(mission)", "Map9(mission)", "Map10(mission)",
            "Map11(mission)", "Map12(mission)", "Map13(mission)", "Map14(mission)", "Map15(mission)", "Map16(mission)", "Map17(mission)", "Map18(mission)", "Map19(mission)", "Map20(mission)",
            "Map21(mission)", "Map22(mission)", "Map23(mission)", "Map24(mission)", "Map25(mission)", "Map26(mission)", "Map27(mission)", "Map28(mission)", "Map29(mission)", "Map30(mission)"
        },
        {
            "3000", "3150", "3300", "3450", "3600", "3750", "3900", "4050", "4200", "4350",
            "4500", "4650", "4800", "4950", "5100", "5250", "5400", "5550", "5700", "5850",
            "6000", "6150", "6300", "6450", "6600", "6750", "6900", "7050", "7200", "7350"
        }
    };

    /// <summary>Stars needed to unlock each map page.</summary>
    public static readonly int[] mapUnlockStarCount = new int[] { 0, 10, 22, 34, 46, 58 };

    /// <summary>Three star conditions by map index, in the order StatisticsManager judges them.</summary>
    public static readonly string[][] passLevelConditions = new string[][]
    {
        new string[] { "成功通关", "爆头1次", "剩余生命值不低于50%" },
        new string[] { "爆头2次", "剩余生命值不低于50%", "成功通关" },
        new string[] { "90秒内通关", "爆头2次", "成功通关" },
        new string[] { "爆头2次", "90秒内通关", "剩余生命值不低于50%" },
        new string[] { "90秒内通关", "爆头2次", "成功通关" },
        new string[] { "达成3连杀", "成功通关", "80秒内通关" },
        new string[] { "成功通关", "爆头3次", "达成2连杀" },
        new string[] { "爆头4次", "剩余生命值不低于60%", "成功通关" },
        new string[] { "爆头3次", "90秒内通关", "剩余生命值不低于50%" },
        new string[] { "剩余生命值不低于80%", "成功通关", "爆头3次" },
        new string[] { "90秒内通关", "爆头3次", "剩余生命值不低于80%" },
        new string[] { "80秒内通关", "剩余生命值不低于70%", "爆头3次" },
        new string[] { "成功通关", "达成3连杀", "90秒内通关" },
        new string[] { "爆头5次", "剩余生命值不低于70%", "达成3连杀" },
        new string[] { "剩余生命值不低于60%", "成功通关", "爆头3次" },
        new string[] { "爆头5次", "达成3连杀", "80秒内通关" },
        new string[] { "成功通关", "爆头7次", "达成3连杀" },
        new string[] { "爆头6次", "90秒内通关", "剩余生命值不低于50%" },
        new string[] { "90秒内通关", "爆头6次", "成功通关" },
        new string[] { "达成3连杀", "成功通关", "80秒内通关" },
        new string[] { "成功通关", "爆头7次", "达成3连杀" },
        new string[] { "爆头6次", "剩余生命值不低于80%", "成功通关" },
        new string[] { "爆头7次", "90秒内通关", "剩余生命值不低于80%" },
        new string[] { "剩余生命值不低于80%", "80秒内通关", "爆头6次" },
        new string[] { "90秒内通关", "爆头2次", "剩余生命值不低于80%" },
        new string[] { "80秒内通关", "剩余生命值不低于70%", "爆头6次" },
        new string[] { "剩余生命值不低于90%", "成功通关", "90秒内通关" },
        new string[] { "成功通关", "剩余生命值不低于70%", "达成3连杀" },
        new string[] { "剩余生命值不低于80%", "成功通关", "爆头7次" },
        new string[] { "爆头3次", "剩余生命值不低于80%", "80秒内通关" }
    };

    /// <summary>Missions by MissionType: title, text and target of each stage, reward pairs (MissionReward, count).</summary>
    public static readonly string[] missionTitle = new string[]
    {
        "战役征途", "无尽杀戮", "武器强化", "护甲强化", "充值达人", "手雷储备", "医疗储备", "支援储备",
        "军火收藏", "神枪手", "爆破专家", "浴火重生", "天降神兵", "战地医生", "品质飞跃"
    };

    /// <summary>
    /// missionInfo has one row per MissionType, in the same 15-row order as missionTitle, and one
    /// text per stage. Most rows have three stages. Rows 4, 11 and 14 have two.
    /// </summary>
    public static readonly string[][] missionInfo = new string[][]
    {
        new string[] { "赢得3场战役关卡", "赢得10场战役关卡", "赢得20场战役关卡" },
        new string[] { "在无尽模式中击杀50名敌人", "在无尽模式中击杀200名敌人", "在无尽模式中击杀500名敌人" },
        new string[] { "升级武器等级1次", "升级武器等级5次", "升级武器等级15次" },
        new string[] { "升级护甲等级1次", "升级护甲等级5次", "升级护甲等级15次" },
        new string[] { "在充值商店购买1次宝石", "在充值商店购买3次宝石" },
        new string[] { "获得5个手雷", "获得20个手雷", "获得50个手雷" },
        new string[] { "获得5个急救包", "获得20个急救包", "获得50个急救包" },
        new string[] { "获得3个天启支援", "获得10个天启支援", "获得30个天启支援" },
        new string[] { "购买1把新武器", "购买3把新武器", "购买6把新武器" },
        new string[] { "爆头10次", "爆头50次", "爆头200次" },
        new string[] { "在战斗中使用5次手雷", "在战斗中使用20次手雷", "在战斗中使用50次手雷" },
        new string[] { "在战斗中复活1次", "在战斗中复活5次" },
        new string[] { "在战斗中使用3次天启支援", "在战斗中使用10次天启支援", "在战斗中使用30次天启支援" },
        new string[] { "在战斗中使用5次急救包", "在战斗中使用20次急救包", "在战斗中使用50次急救包" },
        new string[] { "提升武器品质1次", "提升武器品质3次" }
    };

    /// <summary>
    /// Row lengths match missionInfo exactly, so stage s of mission m reads its text from
    /// missionInfo[m][s] and its target from here. For example, mission 1 stage 2 needs 500.
    /// </summary>
    public static readonly int[][] missionTargetCount = new int[][]
    {
        new int[] { 3, 10, 20 }, new int[] { 50, 200, 500 }, new int[] { 1, 5, 15 }, new int[] { 1, 5, 15 }, new int[] { 1, 3 },
        new int[] { 5, 20, 50 }, new int[] { 5, 20, 50 }, new int[] { 3, 10, 30 }, new int[] { 1, 3, 6 }, new int[] { 10, 50, 200 },
        new int[] { 5, 20, 50 }, new int[] { 1, 5 }, new int[] { 3, 10, 30 }, new int[] { 5, 20, 50 }, new int[] { 1, 3 }
    };

    /// <summary>
    /// Each row is a flat list of pairs, a MissionReward code followed by its count. A row of four
    /// entries gives two rewards, so row 0 gives code 1 × 500 and code 2 × 5. There is one list per
    /// mission and none per stage.
    /// </summary>
    public static readonly string[][] missionReward = new string[][]
    {
        new string[] { "1", "500", "2", "5" }, new string[] { "1", "800" }, new string[] { "1", "300" }, new string[] { "1", "300" },
        new string[] { "2", "10" }, new string[] { "1", "200" }, new string[] { "1", "200" }, new string[] { "1", "300" },
        new string[] { "1", "500", "2", "5" }, new string[] { "1", "500" }, new string[] { "1", "300" }, new string[] { "1", "300" },
        new string[] { "1", "300" }, new string[] { "1", "300" }, new string[] { "2", "10" }
    };

    /// <summary>Shop sale offers by SaleType: name, description, gem price.</summary>
    public static readonly string[,] shopSaleData = new string[,]
    {
        { "超值金币", "经验礼包", "道具礼包", "特价武器" },
        { "获得25000金币和5宝石", "获得5张小经验卡、2张中经验卡和1张大经验卡", "获得2个手雷、1个天启支援和1个急救包", "随机一把高级武器限时特价" },
        { "50", "30", "20", "100" }
    };

    /// <summary>Weapons on sale at the start, in ShowModelManager's sale order.</summary>
    public static readonly int[] saleWeapon = new int[] { 3, 4, 7, 8, 12, 10 };

    /// <summary>
    /// Struct values such as Vector2 and Color cannot be C# consts, so these are static readonly
    /// fields, set once when the class is first used.
    /// </summary>
    public static readonly Vector2 HP_BAR_ENEMY = new Vector2(100f, 10f);
    /// <summary>
    /// Unity Color channels run from 0 to 1, so 0-255 values are divided by 255, e.g. 213f/255 ≈
    /// 0.835. The f suffix keeps the division in floating point; integer 213/255 would give 0.
    /// </summary>
    public static readonly Color COLOR_CONDITION_OK = new Color(255f / 255, 213f / 255, 52f / 255);
    /// <summary>
    /// Equal channels of 153/255 = 0.6 make a grey, used for the failed-condition colour.
    /// </summary>
    public static readonly Color COLOR_CONDITION_FAIL = new Color(153f / 255, 153f / 255, 153f / 255);

    // Runtime state
    public static int levelID;
    /// <summary>
    /// These fields are static, so they last for the whole run rather than one scene. A value set
    /// in one scene is still there in the next until some code writes it again. mapType starts as
    /// General, selectionType as All and equipmentType as LightWeapon.
    /// </summary>
    public static MapType mapType = MapType.General;
    public static Map currentMap;
    public static SelectionType selectionType = SelectionType.All;
    public static EquipmentType equipmentType = EquipmentType.LightWeapon;
    public static Equipment shopEquipment;
    public static int sniperLevelGunIndex;
    public static Rank myRank;
    public static float shootTime;
    public static bool isReloading;
    public static bool isShowScope;
    public static bool isMissionShoot;
    public static bool isInvincible;
    public static bool isUpdateMap;
    public static bool refreshGiftList;
    /// <summary>
    /// EnemyManager.Awake sets this to 0, and each StartWave makes it the 1-based number shown for
    /// the wave. On a normal level with WaveCount 3, waveNumber 2 gives 3. On the endless level it
    /// keeps counting: waveNumber 5 gives 6, while the wave spawned is 5 % 3 = 2.
    /// </summary>
    public static int waveIndex;
    /// <summary>
    /// EnemyManager.Awake sets this to the largest number of consecutive Waves/Wave(n) children
    /// found under any one spawner. StartWave takes waveNumber modulo this value, and
    /// MinusEnemyCount compares waveNumber with it to decide on a win.
    /// </summary>
    public static int WaveCount;
}
