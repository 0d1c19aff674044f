/*
 * A health pickup that flies toward the player when close while the health magnet power-up is on.
 * On touching the player it adds health, plays its effects and hands itself back to its
 * ObjectTracker.
 */
using UnityEngine;

public class HealthIncrease : MonoBehaviour {
	private GameObject player;
	private GameObject gameController;
	private float targetDistance;
	public float distanceNeeded;
	public float forwardSpeed;
	public float maxSpeed;

	public int healthIncrease;

	public ObjectTracker objectTracker;
	public AudioClip pickUpSfx;
	private SpawnPool spawnPool;

	private PowerUpController powerUpController;

	void Awake () {
		player = GameObject.Find("Player");
		gameController = GameObject.Find("GameController");
		powerUpController = gameController.GetComponent<PowerUpController>();
	}

	void Update () {
		// While the health magnet is on, a pickup within reach flies to the ship, faster as it nears.
		targetDistance = Vector2.Distance(transform.position, player.transform.position);
		if (powerUpController.HealthMag() && targetDistance < distanceNeeded) {
			// Speed grows as the gap shrinks and is capped at maxSpeed. For example, forwardSpeed
			// 2, distanceNeeded 5 and a gap of 2.5 give 4 units per second.
			float speed = Mathf.Min(forwardSpeed * distanceNeeded / targetDistance, maxSpeed);
			transform.position = Vector2.MoveTowards(transform.position, player.transform.position, speed * Time.deltaTime);
		}
	}

	/// <summary>
	/// Both a solid collision and a trigger contact collect the pickup. This one compares against
	/// the ShipController's tag; the trigger compares against the Player object's tag.
	/// </summary>
	void OnCollisionEnter2D(Collision2D collision) {
		if (collision.transform.tag == ShipController.instance.transform.tag) {
			GetHealth();
		} 
	}
	
	void OnTriggerEnter2D(Collider2D collision) {
		if (collision.transform.tag == player.tag) {
			GetHealth();
		} 
	}

	/// <summary>
	/// Health is added only when Stats exists, and the particle effect is used only if the object
	/// has one.
	/// </summary>
	public void GetHealth(){
		if (Stats.instance != null) {
			Stats.instance.IncresePlayerHealth(healthIncrease);
		}
		ParticleController particles = GetComponent<ParticleController>();
		if (particles != null){
			particles.OnDead();
		}
		SFXHUDController.instance.Play(pickUpSfx);
		objectTracker.DestroyObject();
	}

}
