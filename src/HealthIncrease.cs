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

	void Update () {

	}

	void OnCollisionEnter2D(Collision2D collision) {
		if (collision.transform.tag == ShipController.instance.transform.tag) {
			GetHealth();
		} 
	}
	
	void OnTriggerEnter2D(Collider2D collision) {
		// player is never assigned in this class, so this trigger path depends on it being set by
		// other means.
		if (collision.transform.tag == player.tag) {
			GetHealth();
		} 
	}

	/// <summary>
	/// The health increase is skipped when no Stats instance exists, but the pickup is still
	/// consumed.
	/// </summary>
	public void GetHealth(){
		if (Stats.instance != null) {
			Stats.instance.IncresePlayerHealth(healthIncrease);
		}
		ParticleController p = GetComponent<ParticleController>();
		if (p != null){
			p.OnDead();
		}
		this.gameObject.SetActive(false);
	}

}
