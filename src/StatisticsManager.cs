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
    private List<ExpCard> expCards = new List<ExpCard>();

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
        int goldRest = GameConst.levelCoinReward[GameConst.levelID];
        return goldRest;
    }
    /// <summary>
    /// 返回经验卡列表
    /// </summary>
    public static List<ExpCard> GetExpCardRewards()
    {
        ExpCard card;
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
        int partType = 0;
        UpgradePart part = null;

        if (EnemyManager.GetInstance().isBossLevel)
        {
            switch (GameConst.levelID)
            {
                case 5:
                    typeID = 0; partType = 0;
                    break;
                case 10:
                    typeID = 1; partType = 0;
                    break;
                case 15:
                    typeID = 0; partType = 1;
                    break;
                case 20:
                    typeID = 1; partType = 1;
                    break;
                case 25:
                    typeID = 0; partType = 2;
                    break;
                case 30:
                    typeID = 1; partType = 2;
                    break;
            }
            part = EquipmentManager.NewPart(typeID, partType, UnityEngine.Random.Range(0, 3), 1);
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
        instance.LevelConditions = GetPassLevelConditions(GameConst.levelID, isLevelFinish);
        return instance.LevelConditions;
    }

    /// <summary>
    /// 根据关卡ID获取过关条件状态
    /// </summary>
    /// <param name="index"></param>
    /// <returns></returns>
    private static bool[] GetPassLevelConditions(int index, bool isLevelFinish)
    {
        bool[] a = new bool[3];
        string[] c = new string[3];
        int b = instance.headShotCount;//爆头
        float d = PlayerManager.GetInstance().GetHP();//最后hp
        int e = instance.killMaxCount;//最大连杀
        int f = instance.grenadeCount;//手雷
        bool g = instance.isUseBloodVial;//使用回血
        bool h = instance.isUseSupport;//使用援护
        float j = instance.useTime;//使用时间
        bool k = isLevelFinish;
        float m = d / SystemManager.GetPlayerData().hp;
        c = GameConst.passLevelConditions[index - 1];
        switch (index)
        {
            case 1:
                a[0] = k;
                a[1] =(b >= 1);
                a[2] = (m >= 0.5f);
                break;
            case 2:
                a[0] = (b >= 2);
                a[1] = (m >= 0.5f);
                a[2] = k;
                break;
            case 3:
                a[0] = (j <= 90);
                a[1] = (b >= 2);
                a[2] = k;
                break;
            case 4:
                a[0] = (b >= 2);
                a[1] = (j <= 90);
                a[2] = (m >= 0.5f);
                break;
            case 5:
                a[0] = (j <= 90);
                a[1] = (b >= 2);
                a[2] = k;
                break;
            case 6:
                a[0] = (e >= 3);
                a[1] = k;
                a[2] = (j <= 80);
                break;
            case 7:
                a[0] = k;
                a[1] = (b >= 3);
                a[2] = (e >= 2);
                break;
            case 8:
                a[0] = (b >= 4);
                a[1] = (m >= 0.6f);
                a[2] = k;
                break;
            case 9:
                a[0] = (b >= 3);
                a[1] = (j <= 90);
                a[2] = (m >= 0.5f);
                break;
            case 10:
                a[0] = (m >= 0.8f);
                a[1] = k;
                a[2] = (b >= 3);
                break;
            case 11:
                a[0] = (j <= 90);
                a[1] = (b >= 3);
                a[2] = (m >= 0.8f);
                break;
            case 12:
                a[0] = (j <= 80);
                a[1] = (m >= 0.7f);
                a[2] = (b >= 3);
                break;
            case 13:
                a[0] = k;
                a[1] = (e >= 3);
                a[2] = (j <= 90);
                break;
            case 14:
                a[0] = (b >= 5);
                a[1] = (m >= 0.7f);
                a[2] = (e >= 3);
                break;
            case 15:
                a[0] = (m >= 0.6f);
                a[1] = k;
                a[2] = (b >= 3);
                break;
            case 16:
                a[0] = (b >= 5);
                a[1] = (e >= 3);
                a[2] = (j <= 80);
                break;
            case 17:
                a[0] = k;
                a[1] = (b >= 7);
                a[2] = (e >= 3);
                break;
            case 18:
                a[0] = (b >= 6);
                a[1] = (j <= 90);
                a[2] = (m >= 0.5f);
                break;
            case 19:
                a[0] = (j <= 90);
                a[1] = (b >= 6);
                a[2] = k;
                break;
            case 20:
                a[0] = (e >= 3);
                a[1] = k;
                a[2] = (j <= 80);
                break;
            case 21:
                a[0] = k;
                a[1] = (b >= 7);
                a[2] = (e >= 3);
                break;
            case 22:
                a[0] = (b >= 6);
                a[1] = (m >= 0.8f);
                a[2] = k;
                break;
            case 23:
                a[0] = (b >= 7);
                a[1] = (j <= 90);
                a[2] = (m >= 0.8f);
                break;
            case 24:
                a[0] = (m >= 0.8f);
                a[1] = (j <= 80);
                a[2] = (b >= 6);
                break;
            case 25:
                a[0] = j <= 90;
                a[1] = (b >= 2);
                a[2] = (m >= 0.8f);
                break;
            case 26:
                a[0] = (j <= 80);
                a[1] = (m >= 0.7f);
                a[2] = (b >= 6);
                break;
            case 27:
                a[0] = (m >= 0.9f);
                a[1] = k;
                a[2] = (j <= 90);
                break;
            case 28:
                a[0] = k;
                a[1] = (m >= 0.7f);
                a[2] = (e >= 3);
                break;
            case 29:
                a[0] = (m >= 0.8f);
                a[1] = k;
                a[2] = (b >= 7);
                break;
            case 30:
                a[0] = (b >= 3);
                a[1] = (m >= 0.8f);
                a[2] = (j <= 80);
                break;
        }

        Debug.LogWarning("----------过关星级条件----------");
        Debug.LogWarning("爆头: " + b);
        Debug.LogWarning("生命值: " + d + "/" + SystemManager.GetPlayerData().hp + "  " + m);
        Debug.LogWarning("连杀: " + e);
        Debug.LogWarning("手雷: " + f);
        Debug.LogWarning("N秒内过关: " + j);
        Debug.LogWarning("使用1次急救包: " + g);
        Debug.LogWarning("使用1次援护: " + h);
        Debug.LogWarning("------------------------------");
        instance.LevelConditionName = c;
        return a;
    }
}
