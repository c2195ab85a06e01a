using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Runs a level (the root of Scenes/MapData...): the player's stands, and the waves of the
/// Spawners below it. Wave i spawns the Waves/Wave(i) of every spawner that has one; when its last
/// enemy dies the next wave starts, and after the last wave the level is won. The endless level and
/// the guide level start over from the first wave instead (endless waves grow stronger each round).
/// It also keeps the round's time and wave labels, judges the sniper map's one shot and starts the
/// elite map's mission.
/// </summary>
public class EnemyManager : MonoBehaviour
{
    /// <summary>
    /// Boss type codes. They give no kill coins, and a level with one is a boss level.
    /// </summary>
    public enum Type
    {
        BossBat = 20,
        BossDog = 21,
        BossDragon = 22,
    }

    public delegate void OnCreateEnemy();

    /// <summary>
    /// Fired for every enemy spawned.
    /// </summary>
    public static OnCreateEnemy onCreateEnemy;

    /// <summary>
    /// Share of the shots of non-sniper enemies that hurt the player.
    /// </summary>
    private const float HIT_RATE = 0.3f;
    /// <summary>
    /// The sniper map's shot is judged this long after it is fired, once the hit has landed.
    /// </summary>
    private const float MISSION_RESULT_DELAY = 1f;
    /// <summary>
    /// Length of the kill-cam on the last enemy before the result screen.
    /// </summary>
    private const float END_CAMERA_TIME = 3f;

    /// <summary>
    /// The player's stands, left to right.
    /// </summary>
    public List<Destination> playerPoints = new List<Destination>();
    [HideInInspector]
    public bool isEndless;
    [HideInInspector]
    public bool isBossLevel;
    [HideInInspector]
    public int endlessWaveCount;

    private static EnemyManager instance;

    private Spawner[] spawners;
    private List<Enemy> enemies = new List<Enemy>();
    private Enemy lastDiedEnemy;
    private int enemyCount;
    private int waveNumber;
    private bool isGuide;
    private bool isFinish;
    private float useTime;
    private int shownTime;

    /// <summary>
    /// Guide steps that wait for the next wave to come (the RPG step comes on the tank's shell, or
    /// on the next wave when the tank dies first).
    /// </summary>
    private static readonly int[] GUIDE_WAVE_STEPS =
    {
        GuideManager.TALK_WAIT0, GuideManager.TALK_WAIT1, GuideManager.TALK_TANK, GuideManager.RPG, GuideManager.ARROW
    };

    public static EnemyManager GetInstance()
    {
        return instance;
    }

    void Awake()
    {
        instance = this;
        // Handlers of an earlier level's objects are dropped.
        onCreateEnemy = null;
        isEndless = GameConst.levelID == 0;
        isGuide = SystemManager.GetPlayerData().guideStep == GuideManager.TALK_START;
        spawners = GetComponentsInChildren<Spawner>();

        GameConst.waveIndex = 0;
        GameConst.WaveCount = 0;
        foreach (Spawner spawner in spawners)
        {
            int count = 0;
            while (spawner.transform.FindChild("Waves/Wave" + count) != null)
            {
                count++;
            }
            GameConst.WaveCount = Mathf.Max(GameConst.WaveCount, count);
        }

        foreach (SpawnerWave wave in GetComponentsInChildren<SpawnerWave>())
        {
            foreach (int enemyType in wave.Enemies)
            {
                if (System.Enum.IsDefined(typeof(Type), enemyType))
                {
                    isBossLevel = true;
                }
            }
        }
    }

    void Start()
    {
        StartWave();
    }

    void Update()
    {
        if (isFinish)
        {
            return;
        }
        useTime += Time.deltaTime;
        StatisticsManager.SetUseTime(useTime);
        if ((int)useTime != shownTime)
        {
            shownTime = (int)useTime;
            GameUIManager.GetPanelGame().UpdateTime(shownTime);
        }
    }

    private void StartWave()
    {
        int index = waveNumber % GameConst.WaveCount;
        // Each time the endless level starts over, its enemies get one more times their HP and damage.
        int multiple = isEndless ? 1 + waveNumber / GameConst.WaveCount : 1;
        if (isEndless)
        {
            endlessWaveCount = waveNumber;
        }
        GameConst.waveIndex = (isEndless ? waveNumber : index) + 1;
        StatisticsManager.AddWaveCount();
        GameUIManager.GetPanelGame().UpdateTime(shownTime);

        foreach (Spawner spawner in spawners)
        {
            if (spawner.transform.FindChild("Waves/Wave" + index) != null)
            {
                spawner.CreateEnemies(index, multiple, multiple);
            }
        }

        if (isGuide && waveNumber > 0 && System.Array.IndexOf(GUIDE_WAVE_STEPS, GuideManager.GetStep()) >= 0)
        {
            GuideManager.Guide();
        }
    }

    /// <summary>
    /// Instantiates the enemy prefab of the type (Enemies/Enemy(type)).
    /// </summary>
    public GameObject LoadEnemy(int enemyType, GameObject parent)
    {
        GameObject enemy = GameTools.Create("Enemies/Enemy" + enemyType, parent);
        enemies.Add(enemy.GetComponent<Enemy>());
        if (onCreateEnemy != null)
        {
            onCreateEnemy();
        }
        return enemy;
    }

    public void AddEnemyCount()
    {
        enemyCount++;
    }

    public void MinusEnemyCount()
    {
        enemyCount--;
        if (enemyCount > 0 || isFinish)
        {
            return;
        }

        waveNumber++;
        if (waveNumber < GameConst.WaveCount || isEndless || isGuide)
        {
            StartWave();
        }
        else
        {
            Win();
        }
    }

    public static void SetLastDiedEnemy(Enemy enemy)
    {
        instance.lastDiedEnemy = enemy;
    }

    /// <summary>
    /// Sniper map: the one shot wins if every mission enemy is dead once it has landed.
    /// </summary>
    public static void CheckMissionResult()
    {
        instance.Invoke("MissionResult_Invoke", MISSION_RESULT_DELAY);
    }

    private void MissionResult_Invoke()
    {
        if (isFinish)
        {
            return;
        }
        foreach (Enemy enemy in enemies)
        {
            if (enemy.isMissionType && enemy.GetComponent<Status>().hp > 0)
            {
                isFinish = true;
                GameUIManager.GetInstance().GameFinish(false);
                return;
            }
        }
        Win();
    }

    /// <summary>
    /// Elite map: the first shot wakes the enemies waiting on their covers.
    /// </summary>
    public static void MissionStart()
    {
        foreach (Enemy enemy in instance.enemies)
        {
            if (!enemy.isMissionType && enemy.GetComponent<Status>().hp > 0)
            {
                enemy.ChangeStatus(EnemyStatus.Idle);
            }
        }
    }

    public static bool IsHit()
    {
        return GameTools.IsRandom(HIT_RATE);
    }

    /// <summary>
    /// Shows the kill-cam on the last enemy killed, then the result screen.
    /// </summary>
    private void Win()
    {
        isFinish = true;
        if (lastDiedEnemy != null)
        {
            SceneManager.ShowEndCamera(PlayerManager.GetInstance().GetBodyPosition(), lastDiedEnemy.transform.position, lastDiedEnemy.enemyType);
        }
        Invoke("Win_Invoke", END_CAMERA_TIME);
    }

    private void Win_Invoke()
    {
        GameUIManager.GetInstance().GameFinish(true);
    }
}
