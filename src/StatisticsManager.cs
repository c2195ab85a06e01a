/*
 * Collects per-level play statistics on a scene singleton and turns them into end-of-level
 * results: coin totals, exp card and part rewards, and the three star conditions. Callers use the
 * static Add and Use methods while the level runs. GetPassLevelConditions then evaluates the
 * conditions and stores them with their names, so GetPassLevelConditionCount and
 * GetPassLevelConditionInfo can read them afterwards. Every static member reads instance, so Awake
 * must have run first.
 */
using System.Collections.Generic;
using UnityEngine;

public class StatisticsManager : MonoBehaviour
{
    private static StatisticsManager instance;

    private int headShotCount;
    private int killMaxCount;//最大击杀数
    private int grenadeCount;//投掷手雷数量
    private bool isUseBloodVial;//使用血瓶
    private bool isUseSupport;//使用援护
    private float useTime;//使用时间
    private int enemyCount;//击杀人数
    private int waveCount;//击杀波数
    private int coin;//游戏中获得的金币数
    /// <summary>
    /// Each GetExpCardRewards call appends to this list and returns this same list.
    /// </summary>
    private List<ExpCard> expCards = new List<ExpCard>();

    /// <summary>
    /// Hold the names and flags from the last GetPassLevelConditions call; until then they are
    /// three null names and three false flags, so the count is 0.
    /// </summary>
    string[] LevelConditionName = new string[3];

    bool[] LevelConditions = new bool[3];

    private void Awake()
    {
        instance = this;
    }

    #region 结算界面的方法

    /// <summary>
    /// 增加爆头计数
    /// </summary>
    public static void AddHeadShotCount()
    {
        instance.headShotCount++;
    }

    public static int GetHeadShotCount()
    {
        return instance.headShotCount;
    }
    /// <summary>
    /// 增加最大击杀计数
    /// </summary>
    public static void AddKillMaxCount(int count)
    {
        // Keeps only the highest streak reported, so a value at or below the current maximum is
        // ignored.
        if (count > instance.killMaxCount)
        {
            instance.killMaxCount = count;
        }
    }

    public static void AddGrenadeCount()
    {
        instance.grenadeCount++;
    }

    public static void AddEnemyCount()
    {
        instance.enemyCount++;
    }

    public static int GetEnemyCount()
    {
        return instance.enemyCount;
    }

    public static void AddWaveCount()
    {
        instance.waveCount++;
    }

    public static int GetWaveCount()
    {
        // Returns one less than the number of AddWaveCount calls: 4 calls report 3 waves, and no
        // calls report -1.
        return instance.waveCount - 1;
    }

    public static void SetUseTime(float time)
    {
        instance.useTime = time;
    }

    /// <summary>
    /// 使用了血瓶
    /// </summary>
    public static void UseBloodVial()
    {
        // Set by PropManager when blood is used; in this class it appears only in the log of
        // GetPassLevelConditions.
        instance.isUseBloodVial = true;
    }

    /// <summary>
    /// 使用了援护
    /// </summary>
    public static void UseSupport()
    {
        instance.isUseSupport = true;
    }
    /// <summary>
    /// 累加计数金币
    /// </summary>
    public static void AddCoin(int enemyType, bool isHeadShot)
    {
        // Non-boss kills give 1 coin on Target maps and 10 elsewhere, and a head shot adds 5 on
        // top, bosses included. Example: a head-shot non-boss kill on another map type adds 15,
        // and a head-shot boss kill adds 5.
        if (enemyType != (int)EnemyManager.Type.BossBat
            && enemyType != (int)EnemyManager.Type.BossDog
            && enemyType != (int)EnemyManager.Type.BossDragon)
        {
            if (GameConst.mapType == MapType.Target)
            {
                instance.coin++;
            }
            else
            {
                instance.coin += 10;
            }
        }

        if (isHeadShot)
        {
            instance.coin += 5;
        }
    }
    /// <summary>
    /// 游戏中获得得金币数
    /// </summary>
    public static int GetCoinCount()
    {
        return instance.coin;
    }
    /// <summary>
    /// 返回结算后得金币数
    /// </summary>
    public static int GetCoinRewards()
    {
        // Indexed directly by levelID, so the table needs an entry for every level that reaches
        // this call, including 0.
        return GameConst.levelCoinReward[GameConst.levelID];
    }
    /// <summary>
    /// 返回经验卡列表
    /// </summary>
    public static List<ExpCard> GetExpCardRewards()
    {
        ExpCard card;
        // Read as pairs: cards[i] is the kind passed to NewExpCard and cards[i+1] is how many to
        // make, so {0, 2, 1, 1} gives two kind-0 cards and one kind-1 card. The array length must
        // be even.
        int[] cards = GameConst.expCardRewards[GameConst.levelID];
        for (int i = 0; i < cards.Length; i += 2)
        {
            for (int j = 0; j < cards[i + 1]; j++)
            {
                card = EquipmentManager.NewExpCard(cards[i]);
                instance.expCards.Add(card);
            }
        }
        return instance.expCards;
    }

    /// <summary>
    /// 返回配件奖励
    /// </summary>
    public static UpgradePart GetPartReward()
    {
        int typeID = 0;
        int quality = 0;
        UpgradePart part = null;

        // Only boss levels give a part. Levels 5 to 30 in steps of 5 alternate typeID 0 and 1 and
        // raise quality every ten levels; any other boss level keeps typeID 0 and quality 0. The
        // third argument is a random 0, 1 or 2, because integer Random.Range excludes its upper
        // bound.
        if (EnemyManager.GetInstance().isBossLevel)
        {
            switch (GameConst.levelID)
            {
                case 5:
                    typeID = 0; quality = 0;
                    break;
                case 10:
                    typeID = 1; quality = 0;
                    break;
                case 15:
                    typeID = 0; quality = 1;
                    break;
                case 20:
                    typeID = 1; quality = 1;
                    break;
                case 25:
                    typeID = 0; quality = 2;
                    break;
                case 30:
                    typeID = 1; quality = 2;
                    break;
            }
            part = EquipmentManager.NewPart(typeID, quality, UnityEngine.Random.Range(0, 3), 1);
        }
        return part;
    }
    #endregion

    /// <summary>
    /// 获取过关任务Count
    /// </summary>
    /// <returns></returns>
    public static int GetPassLevelConditionCount()
    {
        int count = 0;

        // Counts the true flags in the stored array, so the result is between 0 and 3.
        for (int i = 0; i < instance.LevelConditions.Length; i++)
        {
            if (instance.LevelConditions[i])
            {
                count++;
            }
        }

        return count;
    }

    /// <summary>
    /// 返回保存的过关条件
    /// </summary>
    /// <returns></returns>
    public static string[] GetPassLevelConditionInfo()
    {
        return instance.LevelConditionName;
    }

    /// <summary>
    /// 获取和保存过关条件
    /// </summary>
    /// <param name="isLevelFinish"></param>
    /// <returns></returns>
    public static bool[] GetPassLevelConditions(bool isLevelFinish)
    {
        // Overwrites the stored flags here and the stored names in the private overload; call this
        // before the count and info getters.
        instance.LevelConditions = GetPassLevelConditions(GameConst.levelID, isLevelFinish);
        return instance.LevelConditions;
    }

    /// <summary>
    /// 根据关卡ID获取过关条件状态
    /// </summary>
    /// <param name="levelID"></param>
    /// <returns></returns>
    private static bool[] GetPassLevelConditions(int levelID, bool isLevelFinish)
    {
        // Copies the counters into locals, works out HP as a fraction of max HP and sets three
        // flags from a per-level table of thresholds. Names come from row levelID - 1 of
        // passLevelConditions, so levelID must be at least 1 and within that table. A level with
        // no case keeps three false flags.
        bool[] conditions = new bool[3];
        int headShotCount = instance.headShotCount;//爆头
        float hp = PlayerManager.GetInstance().GetHP();//最后hp
        int killMaxCount = instance.killMaxCount;//最大连杀
        int grenadeCount = instance.grenadeCount;//手雷
        bool isUseBloodVial = instance.isUseBloodVial;//使用回血
        bool isUseSupport = instance.isUseSupport;//使用援护
        float useTime = instance.useTime;//使用时间
        // Example: 90 HP left of 150 gives 0.6, which passes a 0.6 threshold but not a 0.7 one. On
        // level 32 GetHP returns 0, so the ratio is 0.
        float hpRatio = hp / SystemManager.GetPlayerData().hp;
        string[] conditionNames = GameConst.passLevelConditions[levelID - 1];
        // Each condition is one of these: isLevelFinish, head shots at or above a count, hpRatio
        // at or above a fraction, useTime at or below a number of seconds, or killMaxCount at or
        // above a streak. Bounds are inclusive, so a useTime of exactly 90 passes a 90-second
        // check.
        switch (levelID)
        {
            case 1:
                conditions[0] = isLevelFinish;
                conditions[1] =(headShotCount >= 1);
                conditions[2] = (hpRatio >= 0.5f);
                break;
            case 2:
                conditions[0] = (headShotCount >= 2);
                conditions[1] = (hpRatio >= 0.5f);
                conditions[2] = isLevelFinish;
                break;
            case 3:
                conditions[0] = (useTime <= 90);
                conditions[1] = (headShotCount >= 2);
                conditions[2] = isLevelFinish;
                break;
            case 4:
                conditions[0] = (headShotCount >= 2);
                conditions[1] = (useTime <= 90);
                conditions[2] = (hpRatio >= 0.5f);
                break;
            case 5:
                conditions[0] = (useTime <= 90);
                conditions[1] = (headShotCount >= 2);
                conditions[2] = isLevelFinish;
                break;
            case 6:
                conditions[0] = (killMaxCount >= 3);
                conditions[1] = isLevelFinish;
                conditions[2] = (useTime <= 80);
                break;
            case 7:
                conditions[0] = isLevelFinish;
                conditions[1] = (headShotCount >= 3);
                conditions[2] = (killMaxCount >= 2);
                break;
            case 8:
                conditions[0] = (headShotCount >= 4);
                conditions[1] = (hpRatio >= 0.6f);
                conditions[2] = isLevelFinish;
                break;
            case 9:
                conditions[0] = (headShotCount >= 3);
                conditions[1] = (useTime <= 90);
                conditions[2] = (hpRatio >= 0.5f);
                break;
            case 10:
                conditions[0] = (hpRatio >= 0.8f);
                conditions[1] = isLevelFinish;
                conditions[2] = (headShotCount >= 3);
                break;
            case 11:
                conditions[0] = (useTime <= 90);
                conditions[1] = (headShotCount >= 3);
                conditions[2] = (hpRatio >= 0.8f);
                break;
            case 12:
                conditions[0] = (useTime <= 80);
                conditions[1] = (hpRatio >= 0.7f);
                conditions[2] = (headShotCount >= 3);
                break;
            case 13:
                conditions[0] = isLevelFinish;
                conditions[1] = (killMaxCount >= 3);
                conditions[2] = (useTime <= 90);
                break;
            case 14:
                conditions[0] = (headShotCount >= 5);
                conditions[1] = (hpRatio >= 0.7f);
                conditions[2] = (killMaxCount >= 3);
                break;
            case 15:
                conditions[0] = (hpRatio >= 0.6f);
                conditions[1] = isLevelFinish;
                conditions[2] = (headShotCount >= 3);
                break;
            case 16:
                conditions[0] = (headShotCount >= 5);
                conditions[1] = (killMaxCount >= 3);
                conditions[2] = (useTime <= 80);
                break;
            case 17:
                conditions[0] = isLevelFinish;
                conditions[1] = (headShotCount >= 7);
                conditions[2] = (killMaxCount >= 3);
                break;
            case 18:
                conditions[0] = (headShotCount >= 6);
                conditions[1] = (useTime <= 90);
                conditions[2] = (hpRatio >= 0.5f);
                break;
            case 19:
                conditions[0] = (useTime <= 90);
                conditions[1] = (headShotCount >= 6);
                conditions[2] = isLevelFinish;
                break;
            case 20:
                conditions[0] = (killMaxCount >= 3);
                conditions[1] = isLevelFinish;
                conditions[2] = (useTime <= 80);
                break;
            case 21:
                conditions[0] = isLevelFinish;
                conditions[1] = (headShotCount >= 7);
                conditions[2] = (killMaxCount >= 3);
                break;
            case 22:
                conditions[0] = (headShotCount >= 6);
                conditions[1] = (hpRatio >= 0.8f);
                conditions[2] = isLevelFinish;
                break;
            case 23:
                conditions[0] = (headShotCount >= 7);
                conditions[1] = (useTime <= 90);
                conditions[2] = (hpRatio >= 0.8f);
                break;
            case 24:
                conditions[0] = (hpRatio >= 0.8f);
                conditions[1] = (useTime <= 80);
                conditions[2] = (headShotCount >= 6);
                break;
            case 25:
                conditions[0] = useTime <= 90;
                conditions[1] = (headShotCount >= 2);
                conditions[2] = (hpRatio >= 0.8f);
                break;
            case 26:
                conditions[0] = (useTime <= 80);
                conditions[1] = (hpRatio >= 0.7f);
                conditions[2] = (headShotCount >= 6);
                break;
            case 27:
                conditions[0] = (hpRatio >= 0.9f);
                conditions[1] = isLevelFinish;
                conditions[2] = (useTime <= 90);
                break;
            case 28:
                conditions[0] = isLevelFinish;
                conditions[1] = (hpRatio >= 0.7f);
                conditions[2] = (killMaxCount >= 3);
                break;
            case 29:
                conditions[0] = (hpRatio >= 0.8f);
                conditions[1] = isLevelFinish;
                conditions[2] = (headShotCount >= 7);
                break;
            case 30:
                conditions[0] = (headShotCount >= 3);
                conditions[1] = (hpRatio >= 0.8f);
                conditions[2] = (useTime <= 80);
                break;
        }

        // Logs the raw counters as warnings. The grenade, blood vial and support values appear
        // here but in no condition.
        Debug.LogWarning("----------过关星级条件----------");
        Debug.LogWarning("爆头: " + headShotCount);
        Debug.LogWarning("生命值: " + hp + "/" + SystemManager.GetPlayerData().hp + "  " + hpRatio);
        Debug.LogWarning("连杀: " + killMaxCount);
        Debug.LogWarning("手雷: " + grenadeCount);
        Debug.LogWarning("N秒内过关: " + useTime);
        Debug.LogWarning("使用1次急救包: " + isUseBloodVial);
        Debug.LogWarning("使用1次援护: " + isUseSupport);
        Debug.LogWarning("------------------------------");
        // The names for this level are stored here, and the public overload stores the returned
        // flags.
        instance.LevelConditionName = conditionNames;
        return conditions;
    }
}
