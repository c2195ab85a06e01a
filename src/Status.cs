using UnityEngine;

/// <summary>
/// The enemy's hit points. Its hit boxes hand the damage here; at zero the kill is counted for
/// the round (kills, coins, head shots, kill streak) and the enemy dies.
/// </summary>
public class Status : MonoBehaviour
{
    [HideInInspector]
    public float hp;

    private Enemy enemy;

    void Awake()
    {
        enemy = GetComponent<Enemy>();
    }

    public void ApplyDamage(float damage, bool isHeadShot)
    {
        // A blast can reach the hit boxes of an enemy already dead.
        if (hp <= 0)
        {
            return;
        }

        hp -= damage;
        enemy.SetHP(Mathf.Max(hp, 0));

        if (hp <= 0)
        {
            StatisticsManager.AddEnemyCount();
            StatisticsManager.AddCoin(enemy.enemyType, isHeadShot);
            if (isHeadShot)
            {
                StatisticsManager.AddHeadShotCount();
                MissionManager.Check(MissionType.HeadShot, 1);
            }
            GameUIManager.GetInstance().ShowKillCount(isHeadShot);
            // The body falls out of the line of fire.
            foreach (AS_BulletHiter hiter in GetComponentsInChildren<AS_BulletHiter>())
            {
                hiter.GetComponent<Collider>().enabled = false;
            }
            enemy.Died(isHeadShot);
        }
    }
}
