/*
 * Fires pooled bullets from a turret along a direction set through GetTurret(Vector3), plays the
 * barrel animation when it is idle, and plays a turret sound whose pitch drifts at random between
 * 1 and 2.2. Update zeroes the direction each frame, so Fire only pushes the bullet if
 * GetTurret(Vector3) set a direction since the last Update.
 */
using UnityEngine;

public class DefaultTurretController : MonoBehaviour {

	public GameObject bulletPrefab;
	public GameObject mainBarrel;
	public GameObject bulletSpawn;
	private GameObject newBullet;
	public PowerUpController powerUpController;
	public SFXController sfxController;
	private Vector3 direction;
	public float bulletForce;
	private float turretPitch;
	public AudioClip sfxTurret;
	private int randomSFX;
	public AudioSource audioSource;

	void Awake(){
		// The pitch the AudioSource has at load is kept so each enable restarts the drift from it.
		turretPitch = audioSource.pitch;
	}

	void OnEnable(){
		audioSource.pitch = turretPitch;
	}

	void Update () {
		direction = Vector3.zero;
	}

	public void Fire(int everlastingBullets) {
		if (everlastingBullets > 0) {
			newBullet = NewSpawnPool.instance.getGameObject(bulletPrefab);
		} else {
			newBullet = NewSpawnPool.instance.getGameObject(bulletPrefab);
		}
		
		newBullet.transform.position = bulletSpawn.transform.position;
		newBullet.SetActive(true);
		newBullet.gameObject.GetComponent<BulletController>().EverlastingBullets(everlastingBullets);
		// The push scales with the direction's length, and a zero direction leaves the bullet
		// still.
		newBullet.GetComponent<Rigidbody2D>().AddForce(direction * bulletForce);
		newBullet.transform.rotation =  Quaternion.AngleAxis(Mathf.Atan2(direction.y, direction.x) * Mathf.Rad2Deg - 90, Vector3.forward);
		if (!mainBarrel.GetComponent<Animation>().isPlaying){
			mainBarrel.GetComponent<Animation>().Play();
		}
		PlaySFX();
	}
	
	private void PlaySFX(){
		// Range(0,4) gives 0 to 3, so the pitch rises on half the draws and falls on the other
		// half, stepping by 0.11 and turning back at a bound. For example, pitch 1 with a draw of
		// 3 goes to 1.11.
		randomSFX = Random.Range(0,4);
		if (audioSource.pitch >= 1f && audioSource.pitch <= 2.2f)
		{
			if (randomSFX < 2){
				if (audioSource.pitch == 2.2f){
					audioSource.pitch -= 0.11f;
				} else {
					audioSource.pitch += 0.11f;
				}	
			} else {
				if (audioSource.pitch == 1f){
					audioSource.pitch += 0.11f;
				} else {
					audioSource.pitch -= 0.11f;
				}
			}
		}
		
		// This clamp keeps the pitch within 1 to 2.2, including a starting value outside that
		// range, which skips the step above.
		if (audioSource.pitch < 1f){
			audioSource.pitch = 1f;
		}
		
		if (audioSource.pitch > 2.2f){
			audioSource.pitch = 2.2f;
		}
		sfxController.Play(sfxTurret);
	}

	public GameObject GetTurret(Vector3 direction){
		this.direction = direction;
		return this.gameObject;
	}

	public GameObject GetTurret(){
		return this.gameObject;
	}
}
