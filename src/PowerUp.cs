using UnityEngine;

public class PowerUp : MonoBehaviour {
	private GameObject player;
	private GameObject gameController;
	private float targetDistance;
	public float distanceNeeded;
	public float forwardSpeed;
	public float maxSpeed;
	public int powerUpInt;
	
	public ObjectTracker objectTracker;
	private PowerUpController pwrUpCon;
	public AudioClip pickUpSfx;
	private ParticleController particle;

	void Awake () {
		player = GameObject.Find("Player");
		gameController = GameObject.Find("GameController");
		particle = GetComponent<ParticleController>();
	}

	void Update () {
	}

	void OnCollisionEnter2D(Collision2D collision) {
		if (collision.transform.tag.Equals(player.tag)) {
			GetPowerUp();
		} 
	}

	public void GetPowerUp(){

		// Only powerUpInt 5 has an effect, adding a multi-shot level. Every other value only
		// consumes the pickup.
		if (powerUpInt == 5){
			Stats.instance.multiShotLevel++;
		}
		if (particle != null){
			particle.OnDead();
		}
		this.gameObject.SetActive(false);
	}
}
