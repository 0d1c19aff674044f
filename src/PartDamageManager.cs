/*
 * Treats a list of Health parts as one shared health pool and enlarges an explosion effect as the
 * pool drains. On enable it records each part's health and starts a coroutine that subtracts any
 * drop in part health from the pool every frame. When the pool empties, it refills to maxHealth
 * and disables up to two parts from the front of the list. Once no parts remain, it hides the
 * explosion, shows the dead part and reports dead.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PartDamageManager : MonoBehaviour {

    public GameObject deadPart;

    public int maxHealth;
    public Transform explosion;

    public List<Health> healthPart;

    List<Health> healthPartList;
	/// <summary>
	/// The last seen health of each remaining part, index-aligned with healthPartList;
	/// DestroyHealthPart shifts it down to keep that alignment.
	/// </summary>
	int[] lastHealth;

    int health;
    bool dead;

    Stack<Health> healthPartStack;

    ParticleController enemyShipParticleController;

	void OnEnable () {
        explosion.gameObject.SetActive(true);
        deadPart.SetActive(false);
        health = maxHealth;
        dead = false;
		lastHealth = new int[healthPart.Count];
		healthPartList = new List<Health> ();
		for (int i = 0; i < lastHealth.Length; i++) {
			lastHealth [i] = healthPart [i].GetCurrentHealth ();
			healthPartList.Add (healthPart [i]);
		
		}
		// The coroutine is started by name so that OnDisable can stop it by the same name.
		StartCoroutine ("CheckHealthParts");

	}


	void OnDisable(){
		StopCoroutine ("CheckHealthParts");

	}

	IEnumerator CheckHealthParts(){
		while (healthPartList.Count != 0) {
			for (int i = 0; i < healthPartList.Count; i++) {
                // A part whose health rose is not recorded again, so damage counts only once its
                // health falls below the last recorded value.
                if (lastHealth[i] > healthPartList[i].GetCurrentHealth()) {
                    health -= Mathf.Abs(lastHealth[i] - healthPartList[i].GetCurrentHealth());
                    addExplosion(0.5f);
					lastHealth [i] = healthPartList [i].GetCurrentHealth ();
				}
                
			}


            yield return null;

            if(health <= 0) {
                resetExplosion();
                 health = maxHealth;
                if (healthPartList.Count != 0)
                    DestroyHealthPart();

                if (healthPartList.Count != 0)
                    DestroyHealthPart();

            }
            yield return null;
        }
        explosion.gameObject.SetActive(false);
        deadPart.SetActive(true);
        dead = true;
	}

    void addExplosion(float amount) {
        if (explosion.localScale.x < 2) {
        }

            // The scale grows from 0 at full health to 3 at none; half health gives 1.5 on each
            // axis.
            explosion.localScale = new Vector3(3.0f * (1.0f - (float)health / (float)maxHealth), 3.0f * (1.0f - (float)health / (float)maxHealth), 3.0f * (1.0f - (float)health / (float)maxHealth));
    }

	void resetExplosion(){
        explosion.localScale = new Vector3(0.5f,0.5f,0.5f);
    }

    void DestroyHealthPart() {
        enemyShipParticleController = healthPartList[0].gameObject.GetComponent<ParticleController>();
        if (enemyShipParticleController != null)
        {
            enemyShipParticleController.OnDead();
        }
        healthPartList[0].gameObject.SetActive(false);
        healthPartList.RemoveAt(0);
        // Copies each later entry down one slot. The array keeps its length, and slots past the
        // list's count are never read.
        for (int i = 0; i < healthPartList.Count; i++)
            lastHealth[i] = lastHealth[i + 1];
    }


    public bool IsDead() {
        return dead;
    }

}
