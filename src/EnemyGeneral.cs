/*
 * Drives a scripted enemy through a timed state machine. ChangeStatus records the next state in
 * nextStatus and applies it either at once or through Invoke. SetStatus runs each state's entry
 * actions, and most of them schedule the following state with a randomised delay. Init sets one
 * role flag from enemyType, claims a destination and starts in Wait or Move. Update detects
 * arrival, fires the gun in Attack and MoveAttack, and turns toward the player through
 * FollowTarget. attackCount, shared by Hide, Find and Idle, decides when general and grenade
 * enemies throw or relocate, and EnemyDied releases the destination and UI objects once.
 */
using UnityEngine;
using System.Collections.Generic;

public class EnemyGeneral : Enemy
{
	/// <summary>
	/// Number of Find passes a general or grenade enemy makes before Idle resets attackCount and
	/// chooses between relocating and hiding. A grenade enemy can throw only on the pass where
	/// attackCount reaches this value.
	/// </summary>
	const int ATTACK_MAX_COUNT = 2;
	const float MIN_INTERVAL = 0.2f; //最小间隔时间

	GameObject bulletPoint;	//枪的发射点
	Vector3 grenadeTargetPoint;	//目标点（手榴弹炸弹）
	bool isUseGrenade;

	/// <summary>
	/// At most one role flag is set, in Init, from enemyType. With an enemyType outside the listed
	/// pairs all five stay false, so no role branch matches and Idle schedules no further state.
	/// </summary>
	bool isGeneralEnemy;
	bool isGrenadeEnemy;
	bool isRPGEnemy;
	bool isSniperEnemy;
	bool isHMGEnemy;

	/// <summary>
	/// Chosen by IsSquatShoot in Init and again on every Hide. Read by the idle, attack and hide
	/// animation helpers.
	/// </summary>
	bool isSquatShoot;	//站立是否半蹲射击
	/// <summary>
	/// Counts Find passes since the last reset. HMG enemies never count Find passes and use this
	/// only to allow a single MoveAttack.
	/// </summary>
	int attackCount;
	/// <summary>
	/// itemPointEnemy is created in Init, follows the enemy overhead each frame and is destroyed on
	/// death. itemPoint holds the short-lived target marker of a grenade or RPG throw.
	/// </summary>
	ItemPoint itemPointEnemy;
	ItemPoint itemPoint;

	/// <summary>
	/// Set the first time a sniper enters Find and never cleared here, so that branch aims the
	/// emitter at the player only once.
	/// </summary>
	bool isShowInfrared;
	/// <summary>
	/// Turns true on the first Attack. Until then, hide animations never pick a reload.
	/// </summary>
	bool isShot;

	/// <summary>
	/// Makes EnemyDied's cleanup run only once.
	/// </summary>
	bool isDied;

	/// <summary>
	/// markTime and markRotation hold the start of the current turn toward the player, and
	/// markObject's rotation is the goal of that turn (see FollowTarget).
	/// </summary>
	float markTime;
	Quaternion markRotation;

	Vector3 playerPosition;
	GameObject markObject;

	public override void Init(Vector3 position, List<Destination> destinations, int destinationIndex, OnDied od)
	{
		onDied = od;

		this.destinations = destinations;
		// destination must be set before IsSquatShoot and the Sniper/Elite placement below,
		// because they read its hideType, point and direction.
		destination = destinations[destinationIndex];
		
		bulletPoint = transform.FindChild("RayEmitterPoint").gameObject;

		// Two enemyType codes map to each role; for example, 4 or 14 selects the grenade thrower.
		if ((enemyType == 0) || (enemyType == 10)) {
			isGeneralEnemy = true;
		} else if ((enemyType == 4) || (enemyType == 14)) {
			isGrenadeEnemy = true;
		} else if ((enemyType == 3) || (enemyType == 13)) {
			isRPGEnemy = true;
		} else if ((enemyType == 1) || (enemyType == 11)) {
			isSniperEnemy = true;
		} else if ((enemyType == 2) || (enemyType == 12)) {
			isHMGEnemy = true;
		}

		// Claiming the point keeps other enemies' GetMoveDestination from choosing it.
		destination.currentEnemy = this;
		
		gameObject.GetComponent<Status>().hp = HP;
		gun.Damage = Damage;

		playerPosition = PlayerManager.GetInstance().GetBodyPosition();
		// Reads both the role flags and destination, so it must come after both are set.
		isSquatShoot = IsSquatShoot();

		if (itemHpBar != null) {
			itemHpBar.Init(name, HP, enemyType, GameConst.HP_BAR_ENEMY, false);
		}

		itemPointEnemy = UIManager.GetInstance().LoadItem("Item_Point", GameUIManager.GetPanelGame().gameObject) as ItemPoint;

		if (isSniperEnemy) {    //狙击AI
			gun.CreateInfrared();
		}

		// On Sniper and Elite maps the enemy starts on its destination, faces its direction and
		// waits. Elsewhere it spawns at position and starts walking after a random 0–5 s delay,
		// which staggers enemies spawned together.
		if ((GameConst.mapType == MapType.Sniper) || (GameConst.mapType == MapType.Elite)) {
			transform.position = destination.point;
			transform.rotation = destination.direction;
			ChangeStatus(EnemyStatus.Wait);
		} else {
			transform.position = position;
			ChangeStatus(EnemyStatus.Move, Random.Range(0f, 5f));
		}
	}

	/// <summary>
	/// Only one target state is stored. A later call overwrites nextStatus, and every pending
	/// Change_Invoke applies the newest value when it fires.
	/// </summary>
	public override void ChangeStatus(EnemyStatus statusIndex, float delayTime = 0f)
	{
		nextStatus = statusIndex;
		if (delayTime > 0f) {
			Invoke("Change_Invoke", delayTime);
		} else {
			Change_Invoke();
		}
	}

	/// <summary>
	/// Died is applied with no delay, so EnemyDied runs inside this call.
	/// </summary>
	public override void Died(bool isHeadShot)
	{
		this.isHeadShot = isHeadShot;

		ChangeStatus(EnemyStatus.Died);
	}

	void Update()
	{
		if (currentStatus == EnemyStatus.Move) {
			// Arrival is tested only in the XZ plane, within 0.1 units, so a height difference
			// does not block it. Switching to Idle moves currentStatus off Move, so this fires
			// once.
			if (Vector2.Distance(new Vector2(transform.position.x, transform.position.z), new Vector2(destination.point.x, destination.point.z)) <= 0.1f) {
				ChangeStatus(EnemyStatus.Idle);
				
			}
		} else if (currentStatus == EnemyStatus.Attack || currentStatus == EnemyStatus.MoveAttack) {
			// SetStatus stops the gun on entry to every state except Attack. MoveAttack therefore
			// relies on this per-frame Shoot to fire while walking.
			gun.Shoot();
		}

		if (currentStatus == EnemyStatus.Attack || currentStatus == EnemyStatus.Find || currentStatus == EnemyStatus.MoveAttack || currentStatus == EnemyStatus.Hide) {
			FollowTarget();
		}
		if (currentStatus == EnemyStatus.Find && isSniperEnemy) {
			if (!isShowInfrared) {
				isShowInfrared = true;
				bulletPoint.transform.LookAt(PlayerManager.GetInstance().GetBody());
			}

			gun.ShowInfrared();
		}

		if (itemPointEnemy != null) {
			// The marker sits 2 units and the HP bar 2.1 units above the enemy, both recomputed
			// every frame.
			itemPointEnemy.SetPosition(transform.position + Vector3.up * 2f);
		}
		if (itemHpBar != null) {
			itemHpBar.SetPosition(transform.position + Vector3.up * 2.1f);
		}
	}

	/// <summary>
	/// 设置状态
	/// </summary>
	/// <param name="statusIndex">Status.</param>
	void SetStatus(EnemyStatus statusIndex)
	{
		// Set before the switch, because a zero-delay ChangeStatus inside a case re-enters
		// SetStatus and overwrites it.
		currentStatus = statusIndex;

		if(statusIndex != EnemyStatus.Attack)
		{
			gun.StopShoot();
		}

		switch (statusIndex)
		{
		case EnemyStatus.Wait:
			PlayIdleAnimation(destination.hideType);
			break;

		case EnemyStatus.Move:	//移动
			agent.enabled = true;
			agent.destination = destination.point;
			myAnimator.SetStatus(AnimationStatus.Stand_Move);
			break;

		case EnemyStatus.Hide:	//躲藏
			// General and grenade enemies may skip cover and look again at once. RPG and sniper
			// enemies may do so only while attackCount is 0, and only the general/grenade branch
			// of Idle resets it, so after their first Find they always hide and show. HMG enemies
			// never hide.
			if ((isGeneralEnemy || isGrenadeEnemy) && GameTools.IsRandom(0.5f)) {
				ChangeStatus(EnemyStatus.Find);
			} else if ((isRPGEnemy || isSniperEnemy) && GameTools.IsRandom(0.5f) && (attackCount == 0)) {
				ChangeStatus(EnemyStatus.Find);
			} else if (isHMGEnemy) {
				ChangeStatus(EnemyStatus.Find);
			} else {
				PlayHideAnimation(destination.hideType);
				// Example: HideTime 3 gives a Show after 2.5–3.5 s.
				ChangeStatus(EnemyStatus.Show, RandomTime(HideTime));
			}

            // Re-rolled after the branch above has run. When Hide jumps straight to Find, Find's
            // idle animation still uses the previous value and the later Attack uses the new one.
            isSquatShoot = IsSquatShoot();
			break;

		case EnemyStatus.Show:	//探身
			PlayShowAnimation(destination.hideType);
			ChangeStatus(EnemyStatus.Find, MIN_INTERVAL);
			break;

		case EnemyStatus.Find:	//寻找
		{
			// HMG enemies do not count here, so their attackCount stays 0 until the MoveAttack
			// branch raises it.
			if (!isHMGEnemy) {
				attackCount++;
			}
			PlayIdleAnimation(destination.hideType);
			
			// The target is the player's position now, at decision time, not when the grenade
			// leaves 0.7 s after the Grenade state starts. Example: a grenade enemy can throw on
			// its second Find (attackCount 2); on its first it attacks.
			if (isGrenadeEnemy && (attackCount == ATTACK_MAX_COUNT) && GameTools.IsRandom(0.6f)) {
				grenadeTargetPoint = PlayerManager.GetInstance().GetPosition();
				ChangeStatus(EnemyStatus.Grenade, RandomTime(FindTime));
			} else if (isRPGEnemy) {
				grenadeTargetPoint = PlayerManager.GetInstance().GetPosition();
				ChangeStatus(EnemyStatus.RPG, RandomTime(FindTime));
			} else if ((isHMGEnemy) && (attackCount == 0) && GameTools.IsRandom(0.5f)) {
				ChangeStatus(EnemyStatus.MoveAttack);
				attackCount++;
			} else {
				ChangeStatus(EnemyStatus.Attack, RandomTime(FindTime));
			}
			break;
		}

		case EnemyStatus.Attack:
			isShot = true;
			if(!isSniperEnemy)
			{
				PlayAttackAnimation(destination.hideType);
			}
			// Idle is queued with a delay, so the aim set below holds for the whole Attack.
			ChangeStatus(EnemyStatus.Idle, RandomTime(AttackTime));

			// Aims the emitter at the player, then keeps only its local pitch and zeroes yaw and
			// roll, leaving horizontal aim to the body turn in FollowTarget.
			bulletPoint.transform.LookAt(PlayerManager.GetInstance().GetBody());
			Vector3 euler = new Vector3(bulletPoint.transform.localRotation.eulerAngles.x, 0f, 0f);
			bulletPoint.transform.localRotation = Quaternion.Euler(euler);
			break;

		case EnemyStatus.Grenade:
			CreateGrenade();
			myAnimator.SetStatus(AnimationStatus.Stand_Grenade);
			// Grenade holds for 1 s and RPG for 2 s before Idle. Their projectiles spawn 0.7 s and
			// 1.5 s after entry.
			ChangeStatus(EnemyStatus.Idle, 1f);
			break;

		case EnemyStatus.RPG:
			CreateRPG();
			ChangeStatus(EnemyStatus.Idle, 2f);
			break;

		case EnemyStatus.MoveAttack:
			agent.enabled = true;
			// Walks slowly toward where the player's body was on entry. The target is not
			// refreshed, and Idle after AttackTime disables the agent.
			agent.speed = 0.7f;
			agent.destination = PlayerManager.GetInstance().GetBodyPosition();
			myAnimator.SetStatus(AnimationStatus.Stand_Move_Shot);
			ChangeStatus(EnemyStatus.Idle, RandomTime(AttackTime));
			break;

		case EnemyStatus.Idle:
			if (isSniperEnemy) {
				gun.HideInfrared();

                // When the guide is at its CHANGE_WEAPON step, a sniper returning to Idle calls
                // GuideManager.Guide().
                if (GuideManager.GetStep() == GuideManager.CHANGE_WEAPON) {
                    GuideManager.Guide();
                }
			}

			agent.enabled = false;
			PlayIdleAnimation(destination.hideType);
			// Example for general/grenade enemies: Idle with attackCount 0 goes to Hide, with 1
			// goes to Find, and with 2 resets to 0 and then either relocates or hides.
			if (isGeneralEnemy || isGrenadeEnemy) {
				if (attackCount <= 0) {
					ChangeStatus(EnemyStatus.Hide, MIN_INTERVAL);
				} else if ((attackCount > 0) && (attackCount < ATTACK_MAX_COUNT)) {
					ChangeStatus(EnemyStatus.Find, MIN_INTERVAL);
				} else {
					attackCount = 0;
					if (GameTools.IsRandom(0.4f)) {
						// The current point is released before choosing, so GetMoveDestination can
						// return the same point again.
						destination.currentEnemy = null;
						destination = GetMoveDestination();
						destination.currentEnemy = this;
						ChangeStatus(EnemyStatus.Move, MIN_INTERVAL);
					} else {
						ChangeStatus(EnemyStatus.Hide, MIN_INTERVAL);
					}
				}
			} else if (isSniperEnemy || isRPGEnemy) {
				ChangeStatus(EnemyStatus.Hide, MIN_INTERVAL);
			} else if (isHMGEnemy) {
				ChangeStatus(EnemyStatus.Find, MIN_INTERVAL);
			}
			break;

		case EnemyStatus.Died:
			if (isSniperEnemy) {
				gun.HideInfrared();
			}
			EnemyDied();
			break;
		}
	}

	void Change_Invoke()
	{
		SetStatus(nextStatus);
	}
	
	void EnemyDied()
	{
        Debug.LogWarning("---------- EnemyDied Start ----------");
        if (!isDied) {
            Debug.Log("     EnemyDied 000");
            isDied = true;
            
            agent.enabled = false;
            // Cancels every pending Invoke on this component, including queued state changes and
            // grenade or RPG throws that have not fired.
            CancelInvoke();
            if (gun != null) {
                Debug.Log("     EnemyDied 111");
                gun.Drop();
            }
            if (GameTools.IsRandom(0.5f)) {
                Debug.Log("     EnemyDied 222");
                audio.PlayOneShot(deathAudios[Random.Range(0, deathAudios.Length)]);
            }
            if (destination != null) {
                Debug.Log("     EnemyDied 333");
                destination.currentEnemy = null;
            }
            if (itemPointEnemy != null) {
                Debug.Log("     EnemyDied 444");
                Destroy(itemPointEnemy.gameObject);
            }
            if(itemHpBar != null)
            {
                Debug.Log("     EnemyDied 555");
				Destroy(itemHpBar.gameObject);
            }
            if (markObject != null) {
                Destroy(markObject);
            }
            if (onDied != null) {
                Debug.Log("     EnemyDied 666");
                // Called last, after the gun, destination and UI objects are released.
                onDied(this);
            }
        }
        Debug.LogWarning("---------- EnemyDied End ----------");
	}

	/// <summary>
	/// 跟随目标
	/// </summary>
	void FollowTarget()
	{
		// The helper object is created on first use and destroyed in EnemyDied.
		if (markObject == null) {
			markObject = new GameObject();
			markObject.name = gameObject.name + "(MarkObject)";
		}

		// Every FindDelay seconds the turn restarts: the current rotation becomes the start, and
		// the helper, placed on the enemy and looking at the player's body, gives the goal.
		// markTime starts at 0, so the first call restarts at once.
		if ((Time.time - markTime) >= FindDelay) {	//不在显示的转动结束期间，重置参数
			markTime = Time.time;	
			markRotation = transform.rotation;

			playerPosition = PlayerManager.GetInstance().GetBodyPosition();

			markObject.transform.position = transform.position;
			markObject.transform.LookAt(playerPosition);
		}

		// Between restarts the rotation moves from start to goal by elapsed/FindDelay. Example:
		// with FindDelay 1 and 0.25 s elapsed, a quarter of the turn is done. Quaternion.Lerp
		// clamps t at 1, so the body holds the goal until the next restart.
		transform.rotation = Quaternion.Lerp(markRotation, markObject.transform.rotation, (Time.time - markTime) / FindDelay);
	}

	void CreateRPG()
	{
		// Shows a marker at the target and plays the warning sound only when the marker reports it
		// is shown. The marker is removed after 2 s, and the rocket leaves after 1.5 s.
		itemPoint = UIManager.GetInstance().LoadItem("Item_Point", GameUIManager.GetPanelGame().gameObject) as ItemPoint;
		itemPoint.SetCenterPosition(ItemPoint.PointType.RPG, grenadeTargetPoint);
		if (itemPoint.IsShow()) {
			PlayerManager.GetInstance().BombHintSound();
		}
		Destroy(itemPoint.gameObject, 2f);
		Invoke("RPG_Invoke", 1.5f);
	}

	void RPG_Invoke()
	{
		Vector3 position = bulletPoint.transform.position;
		Quaternion rotation = bulletPoint.transform.rotation;
		GameObject go = Instantiate(Resources.Load("Bullets/Bomb_Support"), position, rotation) as GameObject;
        Bomb bomb = go.GetComponent<Bomb>();
        // Example: Damage 10 gives a rocket bomb of 50, against 40 for the grenade below.
        bomb.Init(Damage * 5, true, grenadeTargetPoint, 2f);       //炸弹伤害为子弹伤害的___倍
	}

	void CreateGrenade()
	{
		itemPoint = UIManager.GetInstance().LoadItem("Item_Point", GameUIManager.GetPanelGame().gameObject) as ItemPoint;
		itemPoint.SetCenterPosition(ItemPoint.PointType.Grenade, grenadeTargetPoint);
		
		if (itemPoint.IsShow()) {
			PlayerManager.GetInstance().GrenadeHintSound();
		}
		Destroy(itemPoint.gameObject, 2f);
		Invoke("Grenade_Invoke", 0.7f);
	}

	void Grenade_Invoke()
	{
		Vector3 position = bulletPoint.transform.position;
		Quaternion rotation = bulletPoint.transform.rotation;
		GameObject go = Instantiate(Resources.Load("Bullets/Grenade"), position, rotation) as GameObject;
		Bomb bomb = go.GetComponent<Bomb>();
        bomb.Init(Damage * 4, false, grenadeTargetPoint, 0.5f);      //炸弹伤害为子弹伤害的___倍
	}

	/// <summary>
	/// Only Down and Up cover lets a general or grenade enemy squat, and then only when
	/// IsRandom(0.5f) passes. Every other case returns false.
	/// </summary>
	bool IsSquatShoot()
	{
		switch (destination.hideType)   //检查是否半蹲射击
		{
		case HideType.Down:
		case HideType.Up:
			if (isGeneralEnemy || isGrenadeEnemy) {
				if (GameTools.IsRandom(0.5f)) {
					return true;
				}
			}
			break;
		}
		return false;
	}

	/// <summary>
	/// Both branches use Stand_Idle; squatting shows only as blend 1 behind Down or Up cover.
	/// </summary>
	void PlayIdleAnimation(HideType hideType)
	{
		AnimationStatus animationStatus = AnimationStatus.Stand_Idle;
		float blendValue = 0f;
		switch (hideType)
		{
		case HideType.Down:
		case HideType.Up:
			if (isSquatShoot) {
				blendValue = 1f;
			}
			break;
		}
        myAnimator.SetStatus(animationStatus, blendValue);
	}

	void PlayAttackAnimation(HideType hideType)
	{
		AnimationStatus animationStatus = AnimationStatus.Stand_Shoot;
		switch (hideType)
		{
		case HideType.Down:
		case HideType.Up:
			if (isSquatShoot) {
				animationStatus = AnimationStatus.Squat_Shoot;
			}
			break;
		}
		myAnimator.SetStatus(animationStatus);
	}

	/// <summary>
	/// Reloads appear only for general and grenade enemies with isShot set. Down cover reloads when
	/// IsRandom passes, otherwise it plays Stand_To_Squat fully blended when squat-shooting. Up
	/// cover always reloads. Left and Right play the side hide unless IsRandom(0.35f) passes. Other
	/// hide types use Stand_To_Squat with blend 0.
	/// </summary>
	void PlayHideAnimation(HideType hideType)
	{
		AnimationStatus animationStatus = AnimationStatus.Stand_To_Squat;
		float blendValue = 0f;
		switch (hideType)
		{
		case HideType.Down:
			if (isGeneralEnemy || isGrenadeEnemy) {
				if (GameTools.IsRandom(0.5f) && isShot) {
					animationStatus = isSquatShoot ? AnimationStatus.Squat_Reload : AnimationStatus.Stand_Reload;
				} else if (isSquatShoot) {
					blendValue = 1f;
				}
			}
			break;
		
		case HideType.Up:
			if (isGeneralEnemy || isGrenadeEnemy) {
				if (isShot) {
					animationStatus = isSquatShoot ? AnimationStatus.Squat_Reload : AnimationStatus.Stand_Reload;
				}
			}
			break;
		
		case HideType.Left:
			animationStatus = (!(isGeneralEnemy || isGrenadeEnemy) || !GameTools.IsRandom(0.35f) || !isShot) ? AnimationStatus.Stand_Hide_Left : AnimationStatus.Stand_Reload;
			break;
		
		case HideType.Right:
			animationStatus = (!(isGeneralEnemy || isGrenadeEnemy) || !GameTools.IsRandom(0.35f) || !isShot) ? AnimationStatus.Stand_Hide_Right : AnimationStatus.Stand_Reload;
			break;
		}

		myAnimator.SetStatus(animationStatus, blendValue);
	}

	/// <summary>
	/// Rises from a squat behind Down or Up cover and leans out behind Left or Right. Other hide
	/// types stand idle.
	/// </summary>
	void PlayShowAnimation(HideType hideType)
	{
		AnimationStatus animationStatus = AnimationStatus.Stand_Idle;
		switch (hideType)
		{
		case HideType.Down:
		case HideType.Up:
			animationStatus = AnimationStatus.Squat_To_Stand;
			break;
		
		case HideType.Left:
			animationStatus = AnimationStatus.Stand_Show_Left;
			break;
		
		case HideType.Right:
			animationStatus = AnimationStatus.Stand_Show_Right;
			break;
		}

		myAnimator.SetStatus(animationStatus);
	}

	/// <summary>
	/// Returns a value uniform in off ± 0.5; for example, off 2 gives a value from 1.5 to 2.5.
	/// </summary>
	float RandomTime(float off)
	{
		return Random.Range(off - 0.5f, off + 0.5f);
	}
	
	/// <summary>
	/// Collects every destination with no currentEnemy and picks one with Random.Range(int, int),
	/// whose upper bound is exclusive. Example: 3 free points give index 0, 1 or 2. Returns null
	/// when none is free.
	/// </summary>
	Destination GetMoveDestination()
	{
		List<Destination> moveDestinations = new List<Destination>();
		for (int i = 0; i < destinations.Count; i++) {
			if (destinations[i].currentEnemy == null) {
				moveDestinations.Add(destinations[i]);
			}
		}

		if (moveDestinations.Count > 0) {
			return moveDestinations[Random.Range(0, moveDestinations.Count)];
		}

		return null;
	}
}
