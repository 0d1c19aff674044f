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
		// Taken from the pool by name and shown where it already is; position and force are not
		// set here.
		daBomb = spawnPool.Get("Atomic Bomb");
		daBomb.SetActive (true);
	}
}
