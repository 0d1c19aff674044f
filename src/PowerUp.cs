/*
 * A junk pickup that, on a collision with an object carrying the player's tag, passes its
 * powerUpInt to the PowerUpController. It then plays particle and sound effects and returns itself
 * through its ObjectTracker.
 */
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
	private PowerUpController powerUpController;
	public AudioClip pickUpSfx;
	private ParticleController particle;

	void Awake () {
		player = GameObject.Find("Player");
		gameController = GameObject.Find("GameController");
		// The player and the controller are found by name once, so both must exist when this
		// object wakes.
		powerUpController = gameController.GetComponent<PowerUpController>();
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

		// The piece goes to the power-up controller; the multi-shot piece (5) also adds a
		// multi-shot level.
		if (powerUpInt == 5){
			Stats.instance.multiShotLevel++;
		}
		powerUpController.AddPieceOfJunk(powerUpInt);
		// The particle effect is optional.
		if (particle != null){
			particle.OnDead();
		}
		SFXHUDController.instance.Play(pickUpSfx);
		objectTracker.DestroyObject();
	}
}
