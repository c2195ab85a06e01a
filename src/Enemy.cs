using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Base of every enemy. Awake finds the gun, the NavMeshAgent and the animation driver of the
/// prefab and makes its floating HP bar, so they are ready when the spawner calls Init. The
/// Status on the same object takes the damage and calls Died at zero HP.
/// </summary>
public abstract class Enemy : MonoBehaviour
{
    public delegate void OnDied(Enemy enemy);

    [HideInInspector]
    public int enemyType;
    public float HP;
    public float Damage;
    public float HideTime;
    public float FindTime;
    public float AttackTime;
    public float FindDelay;
    public AudioClip[] deathAudios;
    public EnemyMissionType enemyMissionType;

    /// <summary>
    /// Set by mission enemies; their death is what a sniper map's one shot is judged on.
    /// </summary>
    [HideInInspector]
    public bool isMissionType;

    protected OnDied onDied;
    protected List<Destination> destinations;
    protected Destination destination;
    protected int destinationIndex;
    protected GunNew gun;
    protected ItemHPBar itemHpBar;
    protected NavMeshAgent agent;
    protected AnimatorController myAnimator;
    protected EnemyStatus currentStatus;
    protected EnemyStatus nextStatus;
    protected bool isHeadShot;

    void Awake()
    {
        gun = GetComponentInChildren<GunNew>();
        agent = GetComponent<NavMeshAgent>();
        myAnimator = GetComponentInChildren<AnimatorController>();
        itemHpBar = UIManager.GetInstance().LoadItem("Item_HPBar", GameUIManager.GetPanelGame().gameObject) as ItemHPBar;
    }

    public abstract void Init(Vector3 position, List<Destination> destinations, int destinationIndex, OnDied od);

    public abstract void ChangeStatus(EnemyStatus status, float delayTime = 0f);

    public abstract void Died(bool isHeadShot);

    /// <summary>
    /// Shows the HP bar while the player aims at this enemy.
    /// </summary>
    public void ShowHP()
    {
        if (itemHpBar != null)
        {
            itemHpBar.ShowHP();
        }
    }

    /// <summary>
    /// Shows a hit on the HP bar.
    /// </summary>
    public void SetHP(float hp)
    {
        if (itemHpBar != null)
        {
            itemHpBar.SetHP(hp);
            itemHpBar.ShowHP();
        }
    }
}
