/*
 * Drives an enemy whose state follows the player's. Init subscribes OnPlayerStatusChange to
 * PlayerManager.onUpdateStatus and starts in Idle, and each player status picks Move, Grenade,
 * Idle or Attack through IsRandom checks. SetStatus applies the state, plays its animation and
 * schedules UpdateStatus_Invoke to repeat the choice with the last known player status. While
 * walking, isMoving makes SetStatus ignore every request until Update sees arrival and returns to
 * Idle. Update fires the gun in Attack and turns and aims through FollowTarget, and Died stops
 * everything once.
 */
using UnityEngine;
using System.Collections.Generic;

public class EnemyIntelligent : Enemy
{
	const int ANIM_NULL = 0;
	const int ANIM_SQUAT = 1;
	const int ANIM_IDLE = 2;
	const int ANIM_SHOOT = 3;
	const int ANIM_MOVE = 4;
	const int ANIM_GRENADE = 5;
	const int ANIM_RELOAD = 6;

	/// <summary>
	/// Period after which the last decision is re-run. OnPlayerStatusChange cancels the pending run
	/// and SetStatus queues a new one, so a decision made there leaves one queued.
	/// </summary>
	const float UPDATE_STATUS_TIME = 3f;	//状态更新间隔时间
	
	ItemPoint itemPoint;
	GameObject bulletPoint;
	/// <summary>
	/// Set by Update while walking toward destination and cleared on arrival. While true, SetStatus
	/// drops every request.
	/// </summary>
	bool isMoving;
	/// <summary>
	/// Last player status received; UpdateStatus_Invoke replays it.
	/// </summary>
	int playerStatus;
	bool isDied;
	float markTime;
	Quaternion markRotation;
	Vector3 playerPosition;
	GameObject markObject;
	Vector3 bulletPointEuler;
	Vector3 grenadeTargetPoint;

	public override void Init(Vector3 position, List<Destination> destinations, int destinationIndex, OnDied od)
	{
		onDied = od;
		this.destinations = destinations;
		// Kept so GetNextDestination can step to a neighbouring entry.
		this.destinationIndex = destinationIndex;
		destination = destinations[destinationIndex];
		destination.currentEnemy = this;

		transform.position = position;
		gameObject.GetComponent<Status>().hp = HP;
		gun.Damage = Damage;
		playerPosition = PlayerManager.GetInstance().GetBodyPosition();
		bulletPoint = transform.FindChild("RayEmitterPoint").gameObject;
		playerStatus = PlayerManager.STATUS_IDLE;

		if (itemHpBar != null) {
			itemHpBar.Init(name, HP, enemyType, GameConst.HP_BAR_ENEMY, false);
		}

		// This subscription on the static event is removed in Died, or when the enemy is destroyed
		// without dying.
		PlayerManager.onUpdateStatus += OnPlayerStatusChange;

		ChangeStatus(EnemyStatus.Idle);
	}

	public override void ChangeStatus(EnemyStatus statusIndex, float delayTime = 0f)
	{
		nextStatus = statusIndex;
		if (delayTime > 0f) {
			Invoke("Change_Invoke", delayTime);
		} else {
			Change_Invoke();
		}
	}

	void Change_Invoke()
	{
		SetStatus(nextStatus);
	}

	void OnDestroy()
	{
		PlayerManager.onUpdateStatus -= OnPlayerStatusChange;
	}

	public override void Died(bool isHeadShot)
	{
		this.isHeadShot = isHeadShot;
		// Sets currentStatus directly rather than through ChangeStatus, so Update stops shooting
		// and turning. CancelInvoke drops pending state changes, the periodic re-decision and any
		// queued grenade.
		if (!isDied) {
			isDied = true;
			currentStatus = EnemyStatus.Died;
			
			PlayerManager.onUpdateStatus -= OnPlayerStatusChange;
			agent.enabled = false;
			CancelInvoke();
			
			if (gun != null) {
				gun.Drop();
			}
			
			if (GameTools.IsRandom(0.5f)) {
				audio.PlayOneShot(deathAudios[Random.Range(0, deathAudios.Length)]);
			}
			
			if (destination != null) {
				destination.currentEnemy = null;
			}
			
			if(itemHpBar != null)
			{
				Destroy(itemHpBar.gameObject);
			}
			if (markObject != null) {
				Destroy(markObject);
			}

			if(onDied != null)
			{
				onDied(this);
			}
		}
	}

	void Update()
	{
		if (currentStatus == EnemyStatus.Move) {
			// Arrival is tested only in the XZ plane, within 0.1 units.
			if (Vector2.Distance(new Vector2(transform.position.x, transform.position.z), new Vector2(destination.point.x, destination.point.z)) <= 0.1f) {
				isMoving = false;
				ChangeStatus(EnemyStatus.Idle);
				
			} else {
				isMoving = true;
			}
		} else if (currentStatus == EnemyStatus.Attack) {
			gun.Shoot();
		}
		
		if (currentStatus == EnemyStatus.Attack || currentStatus == EnemyStatus.Find || currentStatus == EnemyStatus.Hide) {
			FollowTarget();
		}
		
		if (itemHpBar != null) {
			itemHpBar.SetPosition(transform.position + Vector3.up * 2.1f);
		}
	}

	void SetStatus(EnemyStatus status)
	{
		// This early return also skips the rescheduling below, so during a walk the next decision
		// comes from the arrival in Update. On the first frame after entering Move, isMoving is
		// still false, so a request can still override the walk then.
		if (isMoving) {
			return;
		}
		currentStatus = status;

		if (status != EnemyStatus.Attack) {
			gun.StopShoot();
		}

		switch (status)
		{
		case EnemyStatus.Move:
			// The old point is freed and the neighbour is claimed before the agent starts.
			destination.currentEnemy = null;
			destination = GetNextDestination();
			destination.currentEnemy = this;
			agent.enabled = true;
			agent.destination = destination.point;
			break;
			
		case EnemyStatus.Attack:
			break;
			
		case EnemyStatus.Grenade:
			CreateGrenade();
			break;
			
		case EnemyStatus.Idle:
			agent.enabled = false;
			break;
		}

		PlayAnimation(status);
		Invoke("UpdateStatus_Invoke", UPDATE_STATUS_TIME);
	}

	void UpdateStatus_Invoke()
	{
		OnPlayerStatusChange(playerStatus);
	}

	void OnPlayerStatusChange(int playerStatus)
	{
		// Cancels the queued replay so each decision restarts the UPDATE_STATUS_TIME wait.
		CancelInvoke("UpdateStatus_Invoke");
		this.playerStatus = playerStatus;
		
		switch (playerStatus)
		{
		// Checks run in order and each later one runs only if the earlier ones failed, so Attack
		// is the fallback for a moving player. A squat-moving player always triggers Move. An
		// unlisted status changes nothing and, with the replay cancelled above, schedules none.
		case PlayerManager.STATUS_MOVE  :
			if (GameTools.IsRandom(0.25f)) {
				ChangeStatus(EnemyStatus.Move);
			} else if (GameTools.IsRandom(0.25f)) {
				ChangeStatus(EnemyStatus.Grenade);
			} else if (GameTools.IsRandom(0.25f)) {
				ChangeStatus(EnemyStatus.Idle);
			} else {
				ChangeStatus(EnemyStatus.Attack);
			}
			break;
			
		case PlayerManager.STATUS_IDLE:
			if (GameTools.IsRandom(0.5f)) {
				ChangeStatus(EnemyStatus.Idle);
			} else {
				ChangeStatus(EnemyStatus.Attack);
			}
			break;
			
		case PlayerManager.STATUS_SQUAT_MOVE:
			ChangeStatus(EnemyStatus.Move);
			break;
			
		case PlayerManager.STATUS_SQUAT:
			if (GameTools.IsRandom(0.3f)) {
				ChangeStatus(EnemyStatus.Move);
			} else if (GameTools.IsRandom(0.3f)) {
				ChangeStatus(EnemyStatus.Idle);
			} else {
				ChangeStatus(EnemyStatus.Attack);
			}
			break;
			
		case PlayerManager.STATUS_OPENDOOR:
			if (GameTools.IsRandom(0.3f)) {
				ChangeStatus(EnemyStatus.Move);
			} else if (GameTools.IsRandom(0.3f)) {
				ChangeStatus(EnemyStatus.Idle);
			} else {
				ChangeStatus(EnemyStatus.Attack);
			}
			break;
			
		case PlayerManager.STATUS_SNIPE:
			if (GameTools.IsRandom(0.5f)) {
				ChangeStatus(EnemyStatus.Attack);
			} else {
				ChangeStatus(EnemyStatus.Idle);
			}
			break;
		}
	}

	void FollowTarget()
	{
		if (markObject == null) {
			markObject = new GameObject();
			markObject.name = gameObject.name + "(MarkObject)";
		}
		
		// markTime starts at 0, so the first call restarts the turn at once. Each restart also
		// aims the emitter at the player and keeps only its local pitch. Between restarts, t is
		// elapsed/FindDelay; for example, half of FindDelay elapsed gives half the turn.
		if ((Time.time - markTime) >= FindDelay) {
			markTime = Time.time;
			markRotation = transform.rotation;
			
			playerPosition = PlayerManager.GetInstance().GetBodyPosition();
			
			markObject.transform.position = transform.position;
			markObject.transform.LookAt(playerPosition);
			bulletPoint.transform.LookAt(PlayerManager.GetInstance().GetBody());
			bulletPointEuler = new Vector3(bulletPoint.transform.localRotation.eulerAngles.x, 0f, 0f);
			bulletPoint.transform.localRotation = Quaternion.Euler(bulletPointEuler);
		}
		
		transform.rotation = Quaternion.Lerp(markRotation, markObject.transform.rotation, (Time.time - markTime) / FindDelay);
	}

	void CreateGrenade()
	{
		// The target is taken when the Grenade state starts. The grenade spawns from the emitter
		// 0.7 s later, and the marker is removed after 2 s.
		grenadeTargetPoint = PlayerManager.GetInstance().GetPosition();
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
        // Example: Damage 10 gives a grenade of 40.
        bomb.Init(Damage * 4, false, grenadeTargetPoint, 0.5f);      //炸弹伤害为子弹伤害的___倍
	}

	void PlayAnimation(EnemyStatus status)
	{
		// Statuses without a case, such as Hide, fall back to Squat_Idle.
		AnimationStatus animationStatus = AnimationStatus.Squat_Idle;

		switch (status)
		{
		case EnemyStatus.Idle:
            animationStatus = AnimationStatus.Squat_Idle;
			break;
		
		case EnemyStatus.Find:
			animationStatus = AnimationStatus.Stand_Idle;
			break;
		
		case EnemyStatus.Move:
			animationStatus = AnimationStatus.Stand_Move;
			break;
		
		case EnemyStatus.Grenade:
			animationStatus = AnimationStatus.Squat_Grenade;
			break;

		case EnemyStatus.Attack:
			animationStatus = AnimationStatus.Stand_Shoot;
			break;

		case EnemyStatus.Reload:
			animationStatus = AnimationStatus.Squat_Reload;
			break;
		}

		myAnimator.SetStatus(animationStatus);
	}

	Destination GetNextDestination()
	{
		// Steps one entry along destinations, bouncing at the ends. Index 0 goes to 1, the last
		// index goes down one, and any other index moves up or down depending on IsRandom(0.5f).
		// Example: with 5 entries, index 4 becomes 3.
		if (destinationIndex == 0) {
			destinationIndex++;
		} else if (destinationIndex == (destinations.Count - 1)) {
			destinationIndex--;
		} else if (GameTools.IsRandom(0.5f)) {
			destinationIndex--;
		} else {
			destinationIndex++;
		}

		return destinations[destinationIndex];
	}
}
