using UnityEngine;

/// <summary>
/// On the GameManager: brings in a wave of enemies from its prefabs at its spawn points, taking each in
/// turn.
/// </summary>
public class EnemySpawner : MonoBehaviour
{
	public GameObject[] enemyPrefabs;
	public Transform[] spawnPoints;

	public void reSpawnEnemies (int count)
	{
		for (int i = 0; i < count; i++) {
			Instantiate (enemyPrefabs [i % enemyPrefabs.Length], spawnPoints [i % spawnPoints.Length].position, Quaternion.identity);
		}
	}
}
