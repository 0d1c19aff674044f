/*
 * Deals damage when this object meets the player or a bullet. A collision with the player starts
 * ApplyPlayerDamage once. A player entering the trigger starts a chain that, with repeatingDamage
 * set, hits again every damageApplierInterval seconds while the player stays inside. Bullet hits
 * lower this object's own Health.
 */
using UnityEngine;

using System.Collections;
using System.Collections.Generic;

public class DamgeController : MonoBehaviour
{

	public bool repeatingDamage;


	bool inTrigger;
	bool hadCollision;
	Collider2D currentTriggerEntered;
	Transform currentCollision;
	Health healthScript;
	public float damageApplying;
	public float damageApplierInterval = 1;

	void Awake()
	{
		if (healthScript == null) {
			healthScript = gameObject.GetComponent<Health>();
		}
	}

	void OnCollisionEnter2D(Collision2D collision)
	{
		if (collision != null) {
			currentCollision = collision.transform;
			if (currentCollision.tag == "Player") {
				// apply normal damage
				hadCollision = true;
				// Unity does not start coroutines on an inactive object, so the player hit is
				// skipped in that case.
				if (gameObject.activeInHierarchy) {
					StartCoroutine(ApplyPlayerDamage());
				}
			}

			if (currentCollision.tag == "Bullet" && healthScript && currentCollision) {
				healthScript.DecreaseDamage(currentCollision);
			}

			if (currentCollision.tag == "EnemyBullet" && healthScript && currentCollision) {
				healthScript.DecreaseDamage(currentCollision);
			}
		}
	}

	void OnTriggerEnter2D(Collider2D trigger)
	{
		// The player takes damage over time while inside;
		if (trigger.tag == "Player") {
			inTrigger = true;
			currentTriggerEntered = trigger;
			// A chain still waiting from an earlier stay ends, so one chain ticks at a time.
			StopAllCoroutines();
			StartCoroutine(ApplyPlayerDamage());

		}

	}

	void OnTriggerExit2D(Collider2D trigger)
	{
		// Only the collider that began the stay can end it.
		if (trigger.tag == "Player" && currentTriggerEntered == trigger) {
			inTrigger = false;
		}
	}




	IEnumerator ApplyPlayerDamage()
	{
		if (inTrigger) {
			Debug.Log("WE are applying damage over time");
			Stats.instance.DecreasePlayerHealth(damageApplying);
			// Each tick waits and then starts a new coroutine that checks inTrigger again, so the
			// chain stops at the first tick after the player leaves.
			if (repeatingDamage) {
				yield return new WaitForSeconds(damageApplierInterval);
				StartCoroutine(ApplyPlayerDamage());
			}
		}
		if (hadCollision) {
			Stats.instance.DecreasePlayerHealth(damageApplying);
			hadCollision = false;
			if (healthScript && currentCollision) {
				healthScript.DecreaseDamage(currentCollision);
			}
		}
	}


}
