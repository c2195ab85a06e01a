/*
 * Casts a ray every frame from this transform along its forward, with a random spread added while
 * a player shot is pending. Shoot only stores the damage and sets isShoot. The next Update applies
 * the hit to whichever component the collider carries, spawns an impact particle chosen by tag,
 * calls the onHit callback from Init and clears the flag. For the player the same ray also colors
 * the front sight and shows an enemy's HP. The latest RaycastHit is kept for GetHitInfo.
 */
using UnityEngine;

public class RayEmitter : MonoBehaviour
{
	public GameObject ParticleBuilding;
	public GameObject ParticleMetal;
	public GameObject ParticleEnemy;

	public delegate void OnHit(RaycastHit hit);

	float criticalHit;
	float damage;
	float spreadMax, spreadMin, spreadDelayTime;
	Vector3 currentSpread;
	bool isSniper;
	/// <summary>
	/// Set by Shoot and consumed by the next Update, so two Shoot calls in one frame produce one
	/// ray carrying the later damage.
	/// </summary>
	bool isShoot;
	bool isEnemy;

	bool isHit;
	RaycastHit hit;

	float timeCount;

	/// <summary>
	/// Keeps the guide step from firing more than once for this emitter.
	/// </summary>
	bool isGuideHit;
	Transform hitTarget;

	OnHit onHit;

	void Update()
	{
		if (!isEnemy)
		{
			if (isShoot)
			{
				// Spread grows with GameConst.shootTime: each axis is random within ±spread ×
				// shootTime × 0.001. For example, spreadMax 10 and shootTime 2 give up to ±0.02.
				// Before spreadDelayTime, spreadMin is used instead.
				if (GameConst.shootTime >= spreadDelayTime)
				{
					currentSpread = new Vector3(Random.Range(-spreadMax * GameConst.shootTime, spreadMax * GameConst.shootTime),
					                            Random.Range(-spreadMax * GameConst.shootTime, spreadMax * GameConst.shootTime),
					                            Random.Range(-spreadMax * GameConst.shootTime, spreadMax * GameConst.shootTime)) * 0.001f;
				}
				else
				{
					currentSpread = new Vector3(Random.Range(-spreadMin * GameConst.shootTime, spreadMin * GameConst.shootTime),
					                            Random.Range(-spreadMin * GameConst.shootTime, spreadMin * GameConst.shootTime),
					                            Random.Range(-spreadMin * GameConst.shootTime, spreadMin * GameConst.shootTime)) * 0.001f;
				}
			}
			else
			{
				// No spread while not firing, so the sight ray stays exact.
				currentSpread = Vector3.zero;
			}
		}
		else
		{
			currentSpread = Vector3.zero;
		}

		Ray ray = new Ray(transform.position, transform.forward + currentSpread);
		int layerMask;
		if (isEnemy)
		{
			// Enemy rays test layers 0 and 19; player rays test layers 0 and 17.
			layerMask = 1 << 0 | 1 << 19;
		}
		else
		{
			layerMask = 1 << 0 | 1 << 17;
		}
		// Casting every frame keeps hit and isHit current for the sight and for GetHitInfo, not
		// just for shots.
		isHit = Physics.Raycast(ray, out hit, 100, layerMask);

		if (isShoot)
		{
			isShoot = false;
			if (isHit)
			{
				HitTarget(ray, hit);
				CreateParticle(hit, GetParticlePrefab(hit.collider.tag));
			}
			// onHit runs on a miss as well, with hit holding no collider.
			if (onHit != null)
			{
				onHit(hit);
			}
		}
		
		// Only the player's ray drives the sight color and enemy HP display.
		if (isHit && !isEnemy)
		{
			hitTarget = hit.collider.transform;
			GameUIManager.FrontSightColor(hitTarget.root.tag == "Enemy");
			if (hitTarget.root.tag == "Enemy")
			{
				hitTarget.root.GetComponent<Enemy>().ShowHP();
				if (GuideManager.GetStep() == GuideManager.HIT_ENEMY && hitTarget.root.GetComponent<Enemy>().enemyType == (int)EnemyType.Sniper && !isGuideHit)
				{
					isGuideHit = true;
					GuideManager.Guide();
				}
			}
		}
	}

	public void Init(bool isEnemy, bool isSniper, float spreadMax, float spreadMin, float spreadDelayTime, OnHit onHit)
	{
		this.isEnemy = isEnemy;
		this.isSniper = isSniper;
		this.spreadMax = spreadMax;
		this.spreadMin = spreadMin;
		this.spreadDelayTime = spreadDelayTime;
		this.onHit = onHit;
	}

	public void Shoot(float criticalHit, float damage)
	{
		this.criticalHit = criticalHit;
		this.damage = damage;
		isShoot = true;
	}

    void HitTarget(Ray ray, RaycastHit hit)
	{
		bool isEnemyHit = false;
		// The first matching component wins, so a collider carrying AS_BulletHiter is never
		// treated as a barrel or a body.
		if (hit.collider.gameObject.GetComponent<AS_BulletHiter>())
		{
			AS_BulletHiter hitTarget = hit.collider.gameObject.GetComponent<AS_BulletHiter>();
			// A critical hit doubles the damage, for example 40 becomes 80, when
			// EquipmentManager.IsCriticalHit(criticalHit) returns true.
			hitTarget.OnHit(ray, hit, EquipmentManager.IsCriticalHit(criticalHit) ? damage * 2 : damage, isEnemy, false);
			isEnemyHit = true;
		}
		else if (hit.collider.gameObject.GetComponent<OilBarrel>())
		{
			OilBarrel hitTarget = hit.collider.gameObject.GetComponent<OilBarrel>();
			hitTarget.Init();
		}
		else if (hit.collider.gameObject.GetComponent<PlayerBody>())
		{
			PlayerBody hitTarget = hit.collider.gameObject.GetComponent<PlayerBody>();
			// Sniper shots always hurt the player; other guns hurt the player only when
			// EnemyManager.IsHit returns true.
			if (isSniper)
			{
				hitTarget.ApplyDamage(damage);
			}
			else
			{
				if (EnemyManager.IsHit())
				{
					hitTarget.ApplyDamage(damage);
				}
			}
		}
		else if (hit.collider.gameObject.GetComponent<TargetBody>())
		{
			hit.collider.gameObject.GetComponent<TargetBody>().Hit(damage);
		}

		if (!isEnemy)
		{
			// A hit status only for AS_BulletHiter targets. Barrels, walls and every other hit report
			// a miss.
			PlayerManager.UpdateStatus(isEnemyHit ? PlayerController.STATUS_HIT : PlayerController.STATUS_MISS);
		}
	}

	void CreateParticle(RaycastHit hit, GameObject particle)
	{
		if (particle != null)
		{
			// The particle is turned to face along the surface normal and removed after two
			// seconds.
			GameObject tmp = GameTools.Create(particle, hit.point, hit.transform.rotation, null);
			tmp.transform.forward = hit.normal;
            Destroy(tmp, 2);
		}
	}

	GameObject GetParticlePrefab(string name)
	{
		switch (name)
		{
		case "Building":
			return ParticleBuilding;
		case "Metal":
			return ParticleMetal;
		case "Enemy":
			// Enemy-tagged hits show ParticleEnemy only for the player's gun. Enemy guns and
			// unknown tags get null, which CreateParticle skips.
			if (!isEnemy)
			{
				return ParticleEnemy;
			}
			break;
		default:
			break;
		}
		return null;
	}

	public RaycastHit GetHitInfo()
	{
		// Returns the hit from the most recent Update, whether or not a shot was fired.
		return hit;
	}
}
