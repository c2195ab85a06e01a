/*
 * Holds the enemy type numbers that Spawner reads for one wave.
 */
using UnityEngine;

public class SpawnerWave : MonoBehaviour {

	public int[] Enemies;

}
