using UnityEngine;

public class DaBomb : MonoBehaviour
{
	public GameObject bombSpawn;
	public GameObject turrets;
	GameObject daBomb;
	public SpawnPool spawnPool;
	Vector3 direction;
	public float bombForce;

	public void Bomb(){
		// Taken from the pool by name and shown at the bomb spawn.
		daBomb = spawnPool.Get("Atomic Bomb");
		daBomb.transform.position = bombSpawn.transform.position;
		daBomb.SetActive (true);
	}
}
