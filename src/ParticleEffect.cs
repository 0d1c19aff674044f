/*
 * Runs pooled particle bursts that scatter and then home on the player. Awake caches each
 * emitter's pose and components and silences it. OnEnable restores the poses and starts emitting.
 * Update pushes the particles outward once, then after 0.2 seconds pulls them toward the player.
 * In that phase it shrinks them and switches each off as it arrives, and the whole effect
 * deactivates when none remain active.
 */
using UnityEngine;

public class ParticleEffect : MonoBehaviour
{
	public GameObject[] particles;
	private Rigidbody2D[] particleRigidbodys;
	private ParticleSystem[] particleParticleSystem;

	private Vector2[] position;
	private Vector3[] scale;
	private Quaternion[] rotations;
	private bool runOnce;
	private GameObject target;
	private float time;


	private int inactiveCount;

	private float fadeValue = 0.5f;
	// Use this for initialization
	void Awake ()
	{
		position = new Vector2[particles.Length];
		rotations = new Quaternion[particles.Length];
		scale = new Vector3[particles.Length];
		particleRigidbodys = new Rigidbody2D[particles.Length];
		particleParticleSystem = new ParticleSystem[particles.Length];
		inactiveCount = 0;

		target = GameObject.Find ("Player");

		for (int i = 0; i < particles.Length; i++) {
			position [i] = particles [i].transform.localPosition;
			rotations [i] = particles [i].transform.localRotation;
			scale [i] = particles [i].transform.localScale;
			particleRigidbodys [i] = particles [i].GetComponent<Rigidbody2D> ();
			particleParticleSystem [i] = particles [i].GetComponent<ParticleSystem> ();
			// Emitters stay off until OnEnable restarts them, so pooled copies show nothing while
			// idle.
			particleParticleSystem [i].playOnAwake = false;
			particleParticleSystem [i].Stop ();
			particleParticleSystem [i].Clear ();
			particleParticleSystem [i].emissionRate = 0;
		}
	}

	void OnEnable ()
	{
		inactiveCount = 0;
		time = 0;
		runOnce = false;
		fadeValue = 0.5f;

		for (int i = 0; i < particles.Length; i++) {
			particles [i].SetActive (true);
			particles [i].transform.localScale = scale [i];
			particles [i].transform.localPosition = position [i];
			particles [i].transform.localRotation = rotations [i];
			particleParticleSystem [i].Clear ();
			particleParticleSystem [i].Play ();
			particleParticleSystem [i].emissionRate = 100;
		}


	}

	void Update ()
	{
		time += Time.deltaTime;
		// The first frame applies the outward burst. From 0.2 seconds on, every frame moves toward
		// the player.
		if (time < 0.2f) {
			if (!runOnce) {
				runOnce = true;
				Explode ();
			}
		} else {
			MoveToPlayer ();
		}
	}

	void Explode ()
	{
		for (int i = 0; i < particles.Length; i++) {
			Vector2 direction = Random.insideUnitCircle;
			direction.Normalize ();
			// The normalized random direction gives each particle the same force of 400 in a
			// random direction.
			particleRigidbodys [i].AddForce (direction * 400.0f);
		}
	}

	void MoveToPlayer ()
	{
		// The blend factor is elapsed time, which is at least 0.2 here, so the object moves a
		// growing share of the way to the player each frame.
		transform.position = Vector3.Slerp (transform.position, target.transform.position, time);
		inactiveCount = 0;
		for (int i = 0; i < particles.Length; i++) {


			// Zeroing velocity each frame stops the burst's momentum, so only the scripted pull
			// moves the particles.
			particleRigidbodys [i].GetComponent<Rigidbody2D> ().velocity = Vector2.zero;

			// One shared fade value is lowered once per particle per frame, so more particles
			// shrink it faster. For example, 10 particles at 60 frames per second take it from 0.5
			// to 0 in about half a second.
			fadeValue -= Time.deltaTime * 0.1f;
			if (fadeValue < 0) {
				fadeValue = 0;
			}
			particles [i].transform.localScale = new Vector3 (fadeValue, fadeValue, 1.0f);
			// Each frame, the particle closes 10 percent of its remaining offset from the effect's
			// center.
			particles [i].transform.localPosition = Vector3.Slerp (particles [i].transform.localPosition, Vector2.zero, 0.1f);

			if (Vector2.Distance (particles [i].transform.position, target.transform.position) <= 0.2f) {
				particleParticleSystem [i].emissionRate = 0;
				particleParticleSystem [i].Stop ();
				particleParticleSystem [i].Clear ();
				particles [i].SetActive (false);
			} 

			// inactiveCount is rebuilt from zero each frame, so it counts particles that arrived
			// this frame and on earlier frames.
			if (!particles [i].activeInHierarchy) {
				inactiveCount++;
			}
		}

		if (inactiveCount >= particles.Length) {
			this.gameObject.SetActive (false);
		}
	}
}
