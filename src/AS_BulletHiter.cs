using UnityEngine;

/// <summary>
/// A hit box of an enemy (body or head, tagged "Enemy" on layer 17). Bullets and explosions call
/// OnHit; the damage goes to the Status on the enemy's root.
/// </summary>
public class AS_BulletHiter : MonoBehaviour
{
    /// <summary>
    /// A bullet on the head hit box counts as a head shot and does double damage.
    /// </summary>
    private const float HEAD_SHOT_MULTIPLE = 2f;

    public bool isHead;

    private Status status;

    void Awake()
    {
        status = transform.root.GetComponent<Status>();
    }

    /// <param name="isEnemy">The shot came from an enemy.</param>
    /// <param name="isExplosion">Blast damage (grenade, air support, oil barrel).</param>
    public void OnHit(Ray ray, RaycastHit hit, float damage, bool isEnemy, bool isExplosion)
    {
        // Enemy bullets pass their own side; a blast hurts every hit box it reaches.
        if (isEnemy && !isExplosion)
        {
            return;
        }

        bool isHeadShot = isHead && !isExplosion;
        status.ApplyDamage(isHeadShot ? damage * HEAD_SHOT_MULTIPLE : damage, isHeadShot);
    }
}
