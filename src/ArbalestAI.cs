/*
 * Drives a ranged enemy that steers toward the player ship and fires pooled bullets while the
 * player is close enough. Each physics step, unless the game is paused, GetRange adjusts the chase
 * range for stealth, UpdateWorldPositions refreshes the distance to the Player object, and the
 * chase and shooting blocks then read that distance. Chasing pushes the rigidbody at its front
 * point so it turns toward the ship. Shoot counts down a timer and spawns one bullet each time it
 * runs out.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class ArbalestAI : MonoBehaviour {

	public float speed = 1f;
	public float maxSpeed = 4f;
	public float targetDistance;
	public float shipRange;
	public float shootRange;
	public float bulletForce;
	public float bulletRate;
	public float acceleration;

	/// <summary>
	/// Holds the unscaled shipRange while stealth shrinks it; -1 means nothing is saved, and
	/// GetRange only scales when it sees -1.
	/// </summary>
	private float savedShipRange;
	private Queue<Vector2> collision = new Queue<Vector2>();

	public GameObject frontOfShip;
	public GameObject bulletPrefab;
	private GameObject player;
	private GameObject gameController;

	public Transform middleStart;
	public Transform bulletDirection;

	private Vector2 direction;
	private Vector3 shipVelocity;

	private bool stealthMode;
	private SpawnPool spawnPool;
	private PowerUpController powerUpController;
	public SFXController sfxController;
	public AudioClip shootingSfx;

	/// <summary>
	/// Seconds until the next shot: Shoot counts it down, and it is reset to bulletRate after each
	/// shot and whenever the player is out of shooting range.
	/// </summary>
	private float time;

	void Awake()
	{
		gameController = GameObject.Find ("GameController");
		powerUpController = gameController.GetComponent<PowerUpController> ();
		player = GameObject.Find ("Player");
		stealthMode = false;
		UpdateWorldPositions ();
		// -1 is the value GetRange checks before it saves and scales the range.
		savedShipRange = -1;
		sfxController = gameObject.GetComponent<SFXController> ();
	}

	void FixedUpdate()
	{
		if (!PauseController.instance.IsPaused ()) {
			GetRange ();
			UpdateWorldPositions ();

			// targetDistance was just set to the distance to the Player object; the ship steers
			// only inside shipRange.
			if (targetDistance < shipRange) {
				direction = ShipController.instance.shipPosition - frontOfShip.transform.position;
				direction.Normalize ();
				// Beyond targetDistance, the ship accelerates toward the target with its speed
				// capped at maxSpeed. Closer in, both the force and the cap scale with the front
				// point's distance to the ship.
				if (Vector2.Distance (ShipController.instance.shipPosition, transform.position) > targetDistance) {
					Vector2 vectorToCenter = frontOfShip.transform.position - transform.position;
					vectorToCenter.Normalize ();
					// Applying the force at frontOfShip rather than at the centre of mass also
					// produces torque, which turns the nose toward its heading.
					GetComponent<Rigidbody2D> ().AddForceAtPosition (direction * acceleration * Time.deltaTime, frontOfShip.transform.position);
					// A unit push along the centre-to-nose direction, independent of acceleration
					// and frame time, keeps driving the ship forward along its nose.
					GetComponent<Rigidbody2D> ().AddForceAtPosition (vectorToCenter, frontOfShip.transform.position);

					GetComponent<Rigidbody2D> ().velocity = Vector2.ClampMagnitude (GetComponent<Rigidbody2D> ().velocity, maxSpeed);
				} else {
					// The force is proportional to the front point's distance, and so is the speed
					// cap below: with maxSpeed 4 at a distance of 0.5, speed is capped at 2.
					GetComponent<Rigidbody2D> ().AddForceAtPosition (direction * (Vector2.Distance (ShipController.instance.shipPosition, frontOfShip.transform.position)) * acceleration * Time.deltaTime, frontOfShip.transform.position);
					GetComponent<Rigidbody2D> ().velocity = Vector2.ClampMagnitude (GetComponent<Rigidbody2D> ().velocity, maxSpeed * Vector2.Distance (ShipController.instance.shipPosition, frontOfShip.transform.position));
				}
			}
			// Shooting checks its own range, regardless of whether the ship is chasing.
			if (targetDistance < shootRange) {
				transform.GetComponent<Animator> ().SetBool ("Shoot", true);
				Shoot ();
			} else {
				// Because the timer refills here, a fresh approach waits a full bulletRate before
				// the first shot.
				time = bulletRate;
				transform.GetComponent<Animator> ().SetBool ("Shoot", false);
			}
		}
	}

	/// <summary>
	/// Converts degrees, counter-clockwise from +x, to a unit vector; 90 gives about (0, 1).
	/// </summary>
	public Vector2 AngleToV2(float angle){
		angle = Mathf.Deg2Rad * angle;
		return new Vector2 (Mathf.Cos (angle), Mathf.Sin (angle));
	}

	private void UpdateWorldPositions()
	{
		// If no Player was found in Awake, targetDistance keeps its previous or inspector value.
		if (player != null) {
			Debug.DrawLine (transform.position, player.transform.position, Color.blue);
			targetDistance = Vector2.Distance (player.transform.position, transform.position);

			direction = (Vector2)player.transform.position - (Vector2)transform.position;
			direction.Normalize ();
		}
	}

	/// <summary>
	/// Scales shipRange down while stealth is active and restores it afterwards, by the stealth
	/// upgrade stage as Turret does.
	/// </summary>
	public void GetRange()
	{
		// The -1 check prevents a second scaling while a range is already saved.
		if(!stealthMode && powerUpController.StealthMode() && savedShipRange == -1)
		{
			stealthMode = powerUpController.StealthMode();
			savedShipRange = shipRange;
			float rangeScale = 0f;
			// Higher stealth stages shrink the range more; at stage 2 a shipRange of 10 becomes
			// 5.5. Unknown stages fall back to stage 0's factor.
			switch(GameSaveManager.instance.GetUpgradeStage(Upgrades.StealthMode))
			{
			case 0: rangeScale = 0.85f;
				break;
			case 1: rangeScale = 0.7f;
				break;
			case 2: rangeScale = 0.55f;
				break;
			case 3: rangeScale = 0.4f;
				break;
			default: rangeScale = 0.85f;
				break;
			}
			shipRange = shipRange * rangeScale;
		}
		else if(stealthMode && !powerUpController.StealthMode()) {
			stealthMode = powerUpController.StealthMode();
			shipRange = savedShipRange;
			savedShipRange = -1;
		}
	}

	private void Shoot(){
		// Shots travel along the line from the ship's pivot through the bulletDirection point, so
		// that point's placement sets the aim.
		Vector2 shotDirection = bulletDirection.position - transform.position;
		shotDirection.Normalize ();
		time -= Time.deltaTime;
		if (time <= 0) {
			sfxController.Play (shootingSfx);
			time = bulletRate;
			GameObject bullet = NewSpawnPool.instance.getGameObject(bulletPrefab);

			// The pooled bullet is placed and activated before the force is added, so its flight
			// starts at the muzzle.
			bullet.transform.position = bulletDirection.position;
			bullet.SetActive (true);

			bullet.GetComponent<Rigidbody2D> ().AddForce (shotDirection * bulletForce);

			// Atan2 gives the heading from +x; subtracting 90 degrees turns a sprite that points
			// along +y onto that heading, so a shot along +x gets -90.
			bullet.transform.rotation = Quaternion.AngleAxis(Mathf.Atan2 (shotDirection.y, shotDirection.x) * Mathf.Rad2Deg - 90, Vector3.forward);
		}
	}

	void OnDisable(){
	
	}
}
