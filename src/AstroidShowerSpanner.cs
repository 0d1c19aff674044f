/*
 * Spawns timed waves of asteroids from one randomly chosen side of the player ship and pushes them
 * across the ship's position. StartAstroidShower runs a single coroutine that, once a second,
 * takes pooled asteroids from NewSpawnPool and lines them up 10 to 20 units away from the ship.
 * Disabling the component stops the coroutine and deactivates every asteroid it has spawned.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AstroidShowerSpanner : MonoBehaviour {

	public static AstroidShowerSpanner instance;
	public GameObject[] asteroids;
	List<GameObject> spawned;
	IEnumerator coroutine;
	/// <summary>
	/// Set by OnDisable and cleared by OnEnable; the wave loop checks it after each one-second
	/// wait.
	/// </summary>
	bool stoped;

	// Use this for initialization
	void Start () {
		instance = this;
		spawned = new List<GameObject>();
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	void OnEnable(){
		stoped = false;
	}

	void OnDisable(){
		if(coroutine != null){
			StopCoroutine(coroutine);
		}
		stoped = true;
		// remove old ones;
		if(spawned != null){
			for(int i = 0; i<spawned.Count; i++){
				spawned[i].SetActive(false);
			}
			spawned.Clear();
		}

	}


	public void StartAstroidShower(float length){
		if(coroutine != null){
			StopCoroutine(coroutine);
		}

		coroutine = RunAstroidShower(length);
		StartCoroutine(coroutine);
	}

	/// <summary>
	/// The loop counts whole seconds and runs one wave per pass, so a length of 3.5 runs four
	/// waves, at time 0, 1, 2 and 3.
	/// </summary>
	IEnumerator RunAstroidShower(float length){
		// The integer Range excludes its maximum, so the side is 0 to 3, and every wave in the
		// shower comes from that same side.
		int side = UnityEngine.Random.Range(0, 4);
		float time = 0;
		while(time < length){
			time ++;
			yield return new WaitForSeconds(1);

			if(stoped){
				yield break;
			}

			Vector2 postion = ShipController.instance.transform.position;
			Vector2 direction = Vector2.up;

			// just randomly pick something
			switch(side){
				case 0:
				// below the player
				postion = new Vector2(postion.x, postion.y - UnityEngine.Random.Range(10f, 20f));
				direction = Vector2.up;
				
				break;
				case 1:
				postion = new Vector2(postion.x, postion.y + UnityEngine.Random.Range(10f, 20f));
				direction = Vector2.down;

				// above the player
				break;

				case 2:
				// left the player
				postion = new Vector2(postion.x - UnityEngine.Random.Range(10f, 20f), postion.y);
				direction = Vector2.right;

				break;
				case 3:
				// right the player
				postion = new Vector2(postion.x + UnityEngine.Random.Range(10f, 20f), postion.y);
				direction = Vector2.left;

				break;
			}

			// Steps of 3 to 4 units from -20 up to below 20 place 10 to 14 asteroids per wave.
			for(float i = -20; i < 20; ){
				// spawn a bunch of astroids
				Vector2 newPostion ;

				// Sides 0 and 1 spread the line horizontally and sides 2 and 3 spread it
				// vertically, so the line stays square to its travel direction.
				if(side == 0 || side == 1){
					newPostion = new Vector2(postion.x + i, postion.y);
				}else{
					newPostion = new Vector2(postion.x, postion.y + i);
				}

				GameObject astroid = NewSpawnPool.instance.getGameObject(asteroids[UnityEngine.Random.Range(0, asteroids.Length)]);
				astroid.transform.position = newPostion;
				astroid.GetComponent<Rigidbody2D>().AddForce(direction * UnityEngine.Random.Range(1000f, 3000f));
				astroid.GetComponent<Rigidbody2D>().AddTorque(UnityEngine.Random.Range(-100f, 100f));

				// The list keeps growing across waves and showers and is emptied only in
				// OnDisable.
				spawned.Add(astroid);
				i+= UnityEngine.Random.Range(3f, 4f);
			}
		}

	}
}
