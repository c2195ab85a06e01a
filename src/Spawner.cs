/*
 * Spawns the enemies of one wave at this object's position and tracks their deaths. Awake gathers
 * the numbered Destinations and Waves children into lists, so they are ready before any Start code
 * asks for them. CreateEnemies loads each enemy type listed in the wave, scales its HP and damage,
 * gives it the next destination slot in round-robin order and registers OnEnemyDied, which reports
 * the death to EnemyManager.
 */
using UnityEngine;
using System.Collections.Generic;
using DG.Tweening;

public class Spawner : MonoBehaviour {

	private int destinationIndex;
	private List<Destination> destinations = new List<Destination>();
	private List<SpawnerWave> waves = new List<SpawnerWave>();

	void Awake() {
		destinations = InitDestinations();
		waves = InitWaves();
	}

	void Start() {
		// Hides the Temp child at startup.
		transform.FindChild( "Temp" ).gameObject.SetActive( false );
	}

	// 初始化波
	List<SpawnerWave> InitWaves() {
		List<SpawnerWave> waves = new List<SpawnerWave>();
		Transform wave;
		for( int i = 0; i < i + 1; i++ ) {
			wave = transform.FindChild( "Waves/Wave" + i );
			if( wave == null ) {
				break;
			}
			waves.Add( wave.GetComponent<SpawnerWave>() );
		}
		return waves;
	}

	// 初始化目标点
	List<Destination> InitDestinations() {
		List<Destination> destinations = new List<Destination>();
		Transform destination;
		for( int i = 0; i < i + 1; i++ ) {
			destination = transform.FindChild( "Destinations/Destination" + i );
			if( destination == null ) {
				break;
			}
			destinations.Add( destination.GetComponent<Destination>() );
		}
		return destinations;
	}
	
	// 创建 敌人
	public void CreateEnemies( int waveIndex, int hpMultiple, int damageMultiple ) {
		int[] enemies = waves[ waveIndex ].Enemies;
		int enemyType;
		for( int i = 0; i < enemies.Length; i++ ) {
			// In endless mode, type 10 is replaced by type 0 during the first three endless waves.
			if( EnemyManager.GetInstance().isEndless && EnemyManager.GetInstance().endlessWaveCount < 3 && enemies[ i ] == 10 ) {
				enemyType = 0;
			}
			else {
				enemyType = enemies[ i ];
			}
			InitEnemy( enemyType, hpMultiple, damageMultiple );
			EnemyManager.GetInstance().AddEnemyCount();
		}
	}

	void InitEnemy( int enemyType, int hpMultiple, int damageMultiple ) {
		GameObject enemyObject = EnemyManager.GetInstance().LoadEnemy( enemyType, null );
		Enemy enemy = enemyObject.GetComponent<Enemy>();
		enemy.enemyType = enemyType;
		// Scales the values on the loaded component before Init, which copies HP into Status.
		enemy.HP *= hpMultiple;
		enemy.Damage *= damageMultiple;
		enemy.Init( transform.position, destinations, GetNextDestinationIndex(), OnEnemyDied );
	}

	int GetNextDestinationIndex() {
		// Round robin: with 3 destinations, successive enemies get slots 0, 1, 2, 0, 1 and so on.
		if( destinationIndex >= destinations.Count ) {
			destinationIndex = 0;
		}
		return destinationIndex++;
	}

	void OnEnemyDied( Enemy enemy ) {
		Debug.LogWarning( "---------- OnEnemyDied Start ----------" );
		EnemyManager.SetLastDiedEnemy( enemy );
		Debug.Log( "     OnEnemyDied 000" );
		EnemyManager.GetInstance().MinusEnemyCount();
		Debug.LogWarning( "---------- OnEnemyDied End ----------" );
	}

	public List<Destination> GetDestinations() {
		return destinations;
	}
}
