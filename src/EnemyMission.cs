/*
 * Drives one mission enemy through a small state machine of Idle, Move and Died. Init builds a
 * private waypoint list from the numbered children of the spawner destination it is given, places
 * the enemy and enters Idle. Idle takes the next waypoint and queues Move, and Update sends it
 * back to Idle on arrival, so the two states alternate along the list. Normal enemies end the game
 * when the list runs out, while other types pause at each stop and loop. Died spawns an effect,
 * removes the UI items and fires the death callback once.
 */
using UnityEngine;
using System.Collections.Generic;
using DG.Tweening;

public class EnemyMission : Enemy {

	public GameObject EffectExplosion;
	/// <summary>
	/// Waypoint the navmesh agent is currently heading for; Idle replaces it each time it runs.
	/// </summary>
	private Destination target;
	private List<Destination> destinationsPatrol;
	private ItemPoint itemPointEnemy;

	// 初始化
	public override void Init( Vector3 position, List<Destination> destinations, int destinationIndex, OnDied od ) {
		onDied = od;
		// The spawner's slot destination becomes the parent whose children form the route, and its
		// index is then reused as the starting position in that child list.
		this.destination = destinations[ destinationIndex ];
		this.destinationIndex = destinationIndex;
		this.destinations = new List<Destination>();
		// Collects children named Destination0, Destination1 and so on, stopping at the first
		// missing number, so the numbering must be gapless.
		for( int i = 0; i < i + 1; i++ ) {
			Transform child = destination.transform.FindChild( "Destination" + i );
			if( child == null ) {
				break;
			}
			this.destinations.Add( child.GetComponent<Destination>() );
		}
		if( enemyMissionType != EnemyMissionType.Normal ) {
			// Non-Normal types skip child 0 on the first pass; when the list runs out, Idle resets
			// the index to 0, so later laps include it.
			this.destinationIndex = 1;
		}
		else {
			if( gun != null ) {
				gun.gameObject.SetActive( false );
			}
		}
		isMissionType = true;
		destination.currentEnemy = this;
		// Copies HP into Status after any multiplier the spawner applied before calling Init.
		GetComponent<Status>().hp = HP;
		if( itemHpBar != null ) {
			itemHpBar.Init( name, HP, enemyType, GameConst.HP_BAR_ENEMY, enemyMissionType == EnemyMissionType.Move );
		}
		if( isMissionType == false ) {
			itemPointEnemy = ( ItemPoint )UIManager.GetInstance().LoadItem( "Item_Point", GameUIManager.GetPanelGame().gameObject );
		}
		if( enemyMissionType == EnemyMissionType.Normal ) {
			transform.position = position;
		}
		else {
			transform.position = destination.point;
			transform.rotation = destination.direction;
		}
		// Entering Idle is what fetches the first waypoint and starts movement.
		ChangeStatus( EnemyStatus.Idle, 0 );
	}

	public override void Died( bool isHeadShot ) {
		this.isHeadShot = isHeadShot;
		ChangeStatus( EnemyStatus.Died, 0 );
	}

	public override void ChangeStatus( EnemyStatus statusIndex, float delayTime ) {
		nextStatus = statusIndex;
		// Change_Invoke reads nextStatus when it fires, not when it is queued, so every pending
		// invoke applies the status most recently requested.
		Invoke( "Change_Invoke", delayTime );
	}

	// 改变状态
	void Change_Invoke() {
		SetStatus( nextStatus );
	}

	void Update() {
		if( currentStatus == EnemyStatus.Move ) {
			// Compares only the horizontal x and z coordinates, so a height difference between the
			// agent and the point cannot block arrival; within 0.1 units counts as reached.
			if( Vector2.Distance( new Vector2( transform.position.x, transform.position.z ), new Vector2( target.point.x, target.point.z ) ) <= 0.1f ) {
				ChangeStatus( EnemyStatus.Idle, 0 );
			}
		}
		// 设置标记坐标
		if( itemPointEnemy != null ) {
			itemPointEnemy.SetPosition( transform.position + Vector3.up * 2f );
		}
		if( itemHpBar != null ) {
			itemHpBar.SetPosition( transform.position + Vector3.up * 2.1f );
		}
	}

	// 设置状态
	void SetStatus( EnemyStatus statusIndex ) {
		currentStatus = statusIndex;
		switch( statusIndex ) {
			case EnemyStatus.Move: {
					agent.enabled = true;
					agent.destination = target.point;
					// 寻路状态
					if( enemyMissionType == EnemyMissionType.Normal ) {
						myAnimator.SetStatus( AnimationStatus.Walk_General, 0 );
					}
					else {
						myAnimator.SetStatus( AnimationStatus.Walk_Weapon, 0 );
					}
				}
				break;
			case EnemyStatus.Idle: {
					// GetNextDestination also advances the index, so each Idle consumes one
					// waypoint.
					target = GetNextDestination();
					if( enemyMissionType == EnemyMissionType.Normal ) {
						// 如果达到终点，则成功
						if( target == null ) {
							agent.enabled = false;
							myAnimator.SetStatus( AnimationStatus.Show, 0 );
							// A Normal enemy that reaches its last waypoint finishes the game with
							// isWin false.
							MissionEnd( false );
						}
						// 否则继续寻路状态
						else {
							ChangeStatus( EnemyStatus.Move, 0 );
						}
					}
					else {
						agent.enabled = false;
						if( destinations.Count > 0 ) {
							myAnimator.SetStatus( AnimationStatus.Show, 0 );
							// Wraps to the start of the list so patrolling types loop instead of
							// stopping.
							if( target == null ) {
								destinationIndex = 0;
								target = GetNextDestination();
							}
							// Waits between 1.0 and 2.0 seconds at each stop before moving on.
							ChangeStatus( EnemyStatus.Move, RandomTime( 1.5f ) );
						}
						else {
							myAnimator.SetStatus( AnimationStatus.Show, 0 );
						}
					}
				}
				break;
			case EnemyStatus.Died: {
					// 死亡状态
					agent.enabled = false;
					if( EffectExplosion != null ) {
						Vector3 player = PlayerManager.GetInstance().GetPosition();
						Vector3 enemyPosition = transform.position;
						GameObject go = new GameObject();
						// Places the effect 3 units from the enemy toward the player; for a player
						// 10 units away along x, the offset is (10,0,0)*3/10 = (3,0,0).
						go.transform.position = enemyPosition + ( player - enemyPosition ) * 3 / Vector3.Distance( player, enemyPosition );
						GameTools.Create( EffectExplosion, 8, go );
					}
					myAnimator.SetStatus( AnimatorController.GetDiedAnimation( isHeadShot, false ), 0 );
					// Clearing onDied after the call makes this cleanup and the callback run at
					// most once, even if Died is reached again.
					if( onDied != null ) {
						destination.currentEnemy = null;
						if( itemPointEnemy != null ) {
							Destroy( itemPointEnemy.gameObject );
						}
						if( itemHpBar != null ) {
							Destroy( itemHpBar.gameObject );
						}
						onDied( this );
						onDied = null;
					}
				}
				break;
		}
	}

	float RandomTime( float center ) {
		// For center = 1.5 this returns a value between 1.0 and 2.0.
		return Random.Range( center - 0.5f, center + 0.5f );
	}

	Destination GetNextDestination() {
		if( destinationIndex < destinations.Count ) {
			// Post-increment returns the current waypoint and leaves the index on the next one.
			return destinations[ destinationIndex++ ];
		}
		else {
			return null;
		}
	}

	void MissionEnd( bool isWin ) {
		GameUIManager.GetInstance().GameFinish( isWin );
	}
}
