/*
 * Drives one gun, either the player's or an enemy's. Shoot passes a fire-rate gate, updates the
 * mission flags on Sniper and Elite maps, spends a round and asks a RayEmitter to fire; the
 * emitter later calls OnHit to spawn a visible bullet or bomb. m_bulletCount holds the rounds left
 * against the capacity BulltCount, and an empty magazine leads into Reload. The player's reload
 * runs through a delayed ReloadStart and a reloading item that is handed ReloadFinish, with the
 * shared GameConst.isReloading flag blocking a second start; ReloadOver cancels it. CreateRayHit,
 * called in Start, must run before Shoot, and CreateInfrared before ShowInfrared or HideInfrared.
 */
using UnityEngine;

public class GunNew : MonoBehaviour
{
	public float Damage;//伤害
	public float FireRate;//射速
	public float ReloadTime;//换弹时间
	public float SpreadMax, SpreadMin, SpreadDelayTime;//偏移最大值，偏移最小值、偏移开始时间
	public int BulltCount;//子弹数
	public float CriticalHit;
	public bool isEnemy;//是否是敌人
	public bool IsSniper;

	public Transform RayEmitterPoint;//射线发出点
	public Transform BulletPoint;//子弹发出点

	public GameObject BulletPrefab;//子弹

	public AudioClip SoundFire;

	/// <summary>
	/// Time of the last shot that IsTimeDone accepted; it starts at 0, so the first shot passes
	/// once Time.time exceeds FireRate.
	/// </summary>
	float markTime;
	/// <summary>
	/// Rounds left in the magazine; reloads refill it to BulltCount.
	/// </summary>
	int m_bulletCount;

	Vector3 bulletPosition;
	Quaternion bulletRotation;

	Animator myAnimator;

	RayEmitter rayEmitter;
	GameObject muzzleFlashes;

	LineRenderer infrared;
	GameObject flare;

	BoxCollider boxCollider;

	ItemReloading itemReload;

	void Awake()
	{
		InitAnimation();
		// On Target maps the capacity is forced to 999 before the magazine is filled from it.
		BulltCount = GameConst.mapType == MapType.Target ? 999 : BulltCount;
		m_bulletCount = BulltCount;
		boxCollider = GetComponent<BoxCollider>();
	}

	bool isShooting;
	/// <summary>
	/// Counts an enemy's OnHit callbacks so the fly-by sound plays only on every twelfth one.
	/// </summary>
	int enemyBulletsCount;


	void Start()
	{
		CreateRayHit();
	}


	public void Reload(bool isDelay)
	{
		// Only the player's gun touches the shared player sound and the sight UI.
		if (!isEnemy)
		{
			PlayerManager.GetInstance().GetPlayer().GetGunHandler().StopNoBulletsSound();
			GameUIManager.FrontSightAnimation(0);
		}
		// The reload starts 0.3 seconds after the request; an enemy's gun just refills after its
		// ReloadTime.
		Invoke(isEnemy ? "ReloadFinish" : "ReloadStart", isEnemy ? ReloadTime : 0.3f);
	}

	public bool IsBulletsFull()
	{
		// True only when the magazine is exactly at capacity.
		return m_bulletCount == BulltCount;
	}

	void ReloadStart()
	{
		// GameConst.isReloading is shared, so a ReloadStart that arrives while a reload is running
		// does nothing; ReloadOver and ReloadFinish clear the flag.
		if (GameConst.isReloading)
		{
			return;
		}
		GameConst.isReloading = true;

		PlayerManager.GetInstance().GetPlayer().GetGunHandler().PlayReloadSound();

		PlayerManager.GetInstance().ReloadStart();

		GameUIManager.GetPanelGame().ShowNoBullets(false);
		GameUIManager.GetPanelGame().ShowFrontSight(false);
		GameUIManager.GetPanelGame().ShowFrontSightCircle(false);

		// The item receives ReloadTime and ReloadFinish as its callback; itemReload is kept so
		// ReloadOver can destroy it.
		itemReload = (ItemReloading)UIManager.GetInstance().LoadItem("Item_Reloading", GameUIManager.panelGameParent);
		itemReload.Init(ReloadTime, ReloadFinish);
	}

	public void ReloadOver()
	{
		// A reload still waiting for its start is dropped too.
		CancelInvoke("ReloadStart");
		// Only a reload that has already started has UI to restore; m_bulletCount is left
		// unchanged, so an interrupted reload does not refill the magazine.
		if (GameConst.isReloading)
		{
			GameConst.isReloading = false;
			GameUIManager.GetPanelGame().ShowFrontSightCircle(true);
			Object.Destroy(itemReload.gameObject);
		}
	}

	public void ReloadContinue()
	{
		// Starts a new reload only when the magazine is empty.
		if (!IsBulletEnough())
		{
			Reload(false);
		}
	}

	void ReloadFinish()
	{
		// Enemies only refill here; the player's gun also clears the shared reloading flag and
		// refreshes the sight and the count display.
		m_bulletCount = BulltCount;
		if (!isEnemy)
		{
			GameConst.isReloading = false;
			GameUIManager.GetPanelGame().ShowFrontSightCircle(true);
			ShowBulletCount();
		}
	}

	public void Shoot()
	{
		// IsTimeDone stamps markTime as soon as it passes, even when the shot is then dropped
		// below because the sniper mission has already been shot or the magazine is empty.
		if (IsTimeDone())
		{
			// On Sniper maps only the first shot counts: it sets isMissionShoot and checks the
			// mission result, and every later shot returns here. On Elite maps the first shot
			// starts the mission and firing goes on.
			if (GameConst.mapType == MapType.Sniper)
			{
				if (GameConst.isMissionShoot)
				{
					return;
				}
				GameConst.isMissionShoot = true;
				EnemyManager.CheckMissionResult();
			}
			else if (GameConst.mapType == MapType.Elite)
			{
				if (!GameConst.isMissionShoot)
				{
					GameConst.isMissionShoot = true;
					EnemyManager.MissionStart();
				}
			}

			// With no rounds left the trigger is released through StopShoot, which also starts a
			// reload.
			if (!IsBulletEnough())
			{
				StopShoot();
				return;
			}

			ShowMuzzleFlashes(true);

			rayEmitter.Shoot(CriticalHit, Damage);

			m_bulletCount--;
			// Before the guide reaches SNIPER_LEVEL_START the magazine refills at once instead of
			// reloading. For example, with a capacity of 5, the fifth shot takes the count from 1
			// to 0 and it is reset to 5.
			if (m_bulletCount <= 0)
			{
				if (SystemManager.GetPlayerData().guideStep < GuideManager.SNIPER_LEVEL_START)
				{
					m_bulletCount = BulltCount;
				}
				else
				{
					Reload(IsSniper);
				}
			}

			if (isEnemy)
			{
				this.audio.PlayOneShot(SoundFire);
			}
			else
			{
				PlayerManager.GetInstance().PlaySound(SoundFire);
				PlayerManager.GetInstance().Stun(IsSniper ? 5 : 1);

				// Level 32 skips the arm animation, the sight animation and the count display.
				if (GameConst.levelID != 32)
				{
					PlayAnimation(1);
					GameUIManager.FrontSightAnimation(1);
					ShowBulletCount();
				}
			}
		}
	}

	public void StopShoot()
	{
		if (GameConst.levelID != 32)
		{
			PlayAnimation(0);
			if (!isEnemy)
			{
				GameUIManager.FrontSightAnimation(0);
			}
		}

		ShowMuzzleFlashes(false);

		if (!IsBulletEnough())
		{
			Reload(true);
		}
	}

	bool IsTimeDone()
	{
		// The comparison is strict: with FireRate 0.5 and the last shot at 10.0, a call at 10.5
		// fails, while one at 10.6 passes and moves markTime to 10.6.
		bool isDone = markTime + FireRate < Time.time;
		if (isDone)
		{
			markTime = Time.time;
		}
		return isDone;
	}

	bool IsBulletEnough()
	{
		return m_bulletCount > 0;
	}

	public void ShowBulletCount()
	{
		// Shows the count as left over capacity, for example "7/30".
		GameUIManager.GetInstance().UpdateBulletCount(m_bulletCount + "/" + BulltCount);
	}

	public void CreateRayHit()
	{
		// The emitter is created once under RayEmitterPoint, or under the player's camera when
		// that point is unset, and is moved one unit along its forward. Later calls only re-run
		// Init with the current settings.
		if (rayEmitter == null)
		{
			string RayPath = "Bullets/RayHit";
			GameObject parent;
			if (RayEmitterPoint != null)
			{
				parent = RayEmitterPoint.gameObject;
			}
			else
			{
				parent = PlayerManager.GetInstance().GetMyCamera().gameObject;
			}
			rayEmitter = GameTools.Create(RayPath, parent).GetComponent<RayEmitter>();
			rayEmitter.transform.position = rayEmitter.transform.position + rayEmitter.transform.forward;
		}
		rayEmitter.Init(isEnemy, IsSniper, SpreadMax, SpreadMin, SpreadDelayTime, OnHit);
	}

	public RayEmitter GetRayEmitter()
	{
		return rayEmitter;
	}

	/// <summary>
	/// The RayEmitter calls this after each shot; on a miss hit has no collider, so the bullet or
	/// bomb is started without a target point. The sound counter still advances when no prefab is
	/// set.
	/// </summary>
	void OnHit(RaycastHit hit)
	{
		GameObject bullet = CreateBullet();
		//处理声效
		if (isEnemy)
		{
			// Random.Range with ints excludes the upper bound, so the clip index is 0 or 1.
			if (++enemyBulletsCount % 12 == 0)
			{
				GameUIManager.PlayBulletFlySound(Random.Range(0, 2));
			}
		}
		if (bullet == null)
		{
			return;
		}


		Bullets bullets = bullet.GetComponent<Bullets>();
		Bomb bomb = bullet.GetComponent<Bomb>();
		if (hit.collider != null)
		{
			if (bullets != null)
			{
				bullets.Init(hit.point, isEnemy);
			}
			if (bomb != null)
			{
				bomb.InitAndLook(1500, hit.point);
			}
		}
		else
		{
			if (bullets != null)
			{
				bullets.Init();
			}
			if (bomb != null)
			{
				bomb.Init(1500);
			}
		}
	}

	GameObject CreateBullet()
	{
		if (BulletPrefab != null)
		{
			// BulletPoint must be assigned whenever BulletPrefab is.
			return GameTools.Create(BulletPrefab, BulletPoint.position, BulletPoint.rotation, null);
		}
		return null;
	}

	void ShowMuzzleFlashes(bool isShow)
	{
		// Sniper guns never show a muzzle flash; other guns create it under BulletPoint on first
		// use and then only toggle it.
		if (!IsSniper)
		{
			if (muzzleFlashes == null)
			{
				muzzleFlashes = GameTools.Create("Effects/MuzzleFlashes", BulletPoint.gameObject);
			}
			muzzleFlashes.SetActive(isShow);
		}
	}

	void InitAnimation()
	{
		Transform trans = transform.FindChild("Arm");
		if (trans != null)
		{
			myAnimator = trans.GetComponent<Animator>();
		}
	}

	void PlayAnimation(int status)
	{
		if (myAnimator != null)
		{
			myAnimator.SetInteger("Status", status);
		}
	}

	public void CreateInfrared()
	{
		infrared = GameTools.Create("Effects/Infrared", RayEmitterPoint.gameObject).GetComponent<LineRenderer>();
		flare = GameTools.Create("Effects/Flare", RayEmitterPoint.gameObject);
		flare.GetComponentInChildren<SniperFlare>().Init(PlayerManager.GetInstance().GetPlayer().gameObject);
		HideInfrared();
	}

	public void ShowInfrared()
	{
		flare.SetActive(true);
		// The line is hidden while the scope is shown. Its second point is placed along
		// Vector3.forward at the distance from the emitter point to the player's body.
		infrared.gameObject.SetActive(!GameConst.isShowScope);
		float distance = Vector3.Distance(RayEmitterPoint.transform.position, PlayerManager.GetInstance().GetBodyPosition());
		infrared.SetPosition(1, Vector3.forward * distance);
	}

	public void HideInfrared()
	{
		flare.SetActive(false);
		infrared.gameObject.SetActive(false);
	}

	public void Drop()
	{
		if (boxCollider != null)
		{
			boxCollider.enabled = true;
		}
		// Enables the collider, detaches the gun from its parent half a second later, and destroys
		// it after three seconds.
		Invoke("Drop_Invoke", 0.5f);
		Destroy(gameObject, 3);
	}

	void Drop_Invoke()
	{
		transform.parent = null;
	}
}
