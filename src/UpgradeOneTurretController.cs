/*
 * Fires two parallel bullets from two spawn points along the aim last stored by
 * GetTurret(direction), then starts the barrel animation if it is idle. It also nudges
 * audioSource's pitch within 1 to 2.5 and plays the turret clip through sfxController. Awake
 * captures the starting pitch and OnEnable restores it, so the drift starts over each time the
 * model is shown.
 */
using UnityEngine;

public class UpgradeOneTurretController : MonoBehaviour
{
	public GameObject bullet;
	public GameObject mainBarrel;
	public GameObject bulletSpawnOne;
	public GameObject bulletSpawnTwo;
	public GameObject turret;
	GameObject newBulletOne;
	GameObject newBulletTwo;
	public SpawnPool spawnPool;
	public SFXController sfxController;
	Vector3 direction;
	public float bulletForce;
	float turretPitch;
	public AudioClip sfxTurret;
	int randomSFX;
	public AudioSource audioSource;

	// Use this for initialization
	void Awake ()
	{
		turretPitch = audioSource.pitch;
	}
	void OnEnable(){
		audioSource.pitch = turretPitch;
	}

	public void Fire(){
		newBulletOne = NewSpawnPool.instance.getGameObject(bullet);
		newBulletOne.transform.position = bulletSpawnOne.transform.position;
		newBulletOne.SetActive (true);
		newBulletOne.GetComponent<Rigidbody2D> ().AddForce (direction * bulletForce);
		// Atan2 gives the aim angle from +x, and subtracting 90 degrees turns the bullet's up axis
		// onto it; for example, direction (1,0) gives -90.
		newBulletOne.transform.rotation = Quaternion.AngleAxis ( Mathf.Atan2(direction.y, direction.x)   * Mathf.Rad2Deg - 90f , Vector3.forward);

		newBulletTwo = NewSpawnPool.instance.getGameObject(bullet);
		newBulletTwo.transform.position = bulletSpawnTwo.transform.position;
		newBulletTwo.SetActive (true);
		newBulletTwo.GetComponent<Rigidbody2D> ().AddForce (direction * bulletForce);
		newBulletTwo.transform.rotation = Quaternion.AngleAxis ( Mathf.Atan2(direction.y, direction.x)   * Mathf.Rad2Deg - 90f , Vector3.forward);
		// Started only when idle, so rapid fire does not restart the animation.
		if (!mainBarrel.GetComponent<Animation> ().isPlaying) {
			mainBarrel.GetComponent<Animation> ().Play ();
		}
		PlaySFX ();
	}

	void PlaySFX(){
		randomSFX = Random.Range (0,4);
		// Half of the Random.Range(0,4) results raise the pitch by 0.11 and half lower it; at
		// exactly 1 or 2.5 the step turns inward.
		if (audioSource.pitch >= 1 && audioSource.pitch <= 2.5f) {
			if (randomSFX < 2) {
				if (audioSource.pitch == 2.5f) {
					audioSource.pitch -= 0.11f;
				} else {
					audioSource.pitch += 0.11f;
				}
			} else {
				if (audioSource.pitch == 1f) {
					audioSource.pitch += 0.11f;
				} else {
					audioSource.pitch -= 0.11f;
				}
			}
		}

		if (audioSource.pitch < 1) {
			audioSource.pitch = 1;
		}
		if (audioSource.pitch > 2.5f) {
			audioSource.pitch = 2.5f;
		}
		sfxController.Play (sfxTurret);
	}

	public GameObject GetTurret(Vector3 direction){
		this.direction = direction;
		return transform.gameObject;
	}

	public GameObject GetTurret(){
		return transform.gameObject;
	}
}
