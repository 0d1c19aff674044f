/*
 * Spawns two boss prefabs from SpawnPool when the sector from Stats matches configured values, at
 * most once per sector number. Update polls every frame, and Reset clears the records so bosses
 * can appear again.
 */
using UnityEngine;
using System.Collections.Generic;

public class BossSpawner : MonoBehaviour {
	public int spawnSectorBoss1;
	public int spawnSectorBoss2;
	/// <summary>
	/// Because the test uses the sector modulo 8, a boss recurs every eight sectors: with
	/// spawnSectorBoss1 = 2 it fires in sectors 2, 10 and 18, each recorded here once.
	/// </summary>
	public List<int> sectorsSpawnedBoss1;
	public List<int> sectorsSpawnedBoss2;
	public GameObject player;
	public string boss1;
	public string boss2;
	public Stats stats;
	public SpawnPool spawnPool;
	// Use this for initialization
	void Awake () {
		sectorsSpawnedBoss1 = new List<int>();
		sectorsSpawnedBoss2 = new List<int>();
	}
	public void Reset(){
		sectorsSpawnedBoss1.Clear();
		sectorsSpawnedBoss2.Clear();
	}
	// Update is called once per frame
	void Update () {
		if (stats.GetSector()%8==spawnSectorBoss1 && !sectorsSpawnedBoss1.Contains(stats.GetSector())){
			sectorsSpawnedBoss1.Add(stats.GetSector());
			// The boss is placed 50 units beyond the player, on the side away from this spawner.
			// If both share a position, Normalize leaves a zero vector and the boss lands on the
			// player.
			Vector2 direction = new Vector2(player.transform.position.x - this.transform.position.x, player.transform.position.y - this.transform.position.y);
			direction.Normalize();
			GameObject boss = spawnPool.Get(boss1);
			boss.transform.position = (Vector2)player.transform.position + direction*50f;
			boss.SetActive(true);
		}
		if (stats.GetSector()%8==spawnSectorBoss2 && !sectorsSpawnedBoss2.Contains(stats.GetSector())){
			sectorsSpawnedBoss2.Add(stats.GetSector());
			Vector2 direction = new Vector2(player.transform.position.x - this.transform.position.x, player.transform.position.y - this.transform.position.y);
			direction.Normalize();
			GameObject boss = spawnPool.Get(boss2);
			boss.transform.position = (Vector2)player.transform.position + direction*50f;
			boss.SetActive(true);
		}
	}
}
