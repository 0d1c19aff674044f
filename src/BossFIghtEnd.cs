/*
 * When disabled after the pool has finished loading, ends the boss fight for enemy.
 */
using UnityEngine;

public class BossFIghtEnd : MonoBehaviour {

	public Enemy enemy;

	private void OnDisable(){
        if (SpawnPool.instance.doneLoading) {
            Stats.instance.EndBossFight(enemy);
        }

	}
}
