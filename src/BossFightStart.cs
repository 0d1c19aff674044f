/*
 * When enabled after the pool has finished loading, starts the boss fight for enemy.
 */
using UnityEngine;

public class BossFightStart : MonoBehaviour {

	public Enemy enemy;


	private void OnEnable()
	{
        if (SpawnPool.instance.doneLoading) {
            Stats.instance.StartBossFight(enemy);
        }

	}
}
