/*
 * Fires three bullets per call: a DoubleBullet down the middle along the aim stored by
 * GetTurret(direction), flanked by two Bullet shots that fly outward from the turret centre
 * through their spawn points. All three come from spawnPool by name. The animation starts only
 * when idle, and a turret sound plays with a pitch that wanders within 1 to 2.5 and returns to its
 * Awake value on each enable.
 */
using UnityEngine;

public class UpgradeTwoTurretController : MonoBehaviour
{
	public GameObject mainBarrel;
	public GameObject bulletSpawnOne;
	public GameObject bulletSpawnTwo;
	public GameObject bulletSpawnThree;
	public GameObject turret;
	GameObject newBulletOne;
	GameObject newBulletTwo;
	GameObject newBulletThree;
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
		//Bullet One
		Vector3 directionOne = bulletSpawnOne.transform.position - turret.transform.position;
		directionOne = new Vector3 (directionOne.x, directionOne.y, 0);
		directionOne.Normalize ();
		newBulletOne = spawnPool.Get("Bullet");
		newBulletOne.transform.position = bulletSpawnOne.transform.position;
		newBulletOne.SetActive (true);
		newBulletOne.GetComponent<Rigidbody2D> ().AddForce (directionOne * bulletForce);
		newBulletOne.transform.rotation = Quaternion.AngleAxis ( Mathf.Atan2(directionOne.y, directionOne.x)   * Mathf.Rad2Deg - 90f , Vector3.forward);

		//Bullet Two
		newBulletTwo = spawnPool.Get("DoubleBullet");
		newBulletTwo.transform.position = bulletSpawnTwo.transform.position;
		newBulletTwo.SetActive (true);
		// The middle shot follows the stored aim; before any GetTurret(direction) call this is the
		// zero vector and adds no force.
		newBulletTwo.GetComponent<Rigidbody2D> ().AddForce (direction * bulletForce);
		newBulletTwo.transform.rotation = Quaternion.AngleAxis ( Mathf.Atan2(direction.y, direction.x)   * Mathf.Rad2Deg - 90f , Vector3.forward);

		//Bullet Three
		Vector3 directionThree = bulletSpawnThree.transform.position - turret.transform.position;
		directionThree = new Vector3 (directionThree.x, directionThree.y, 0);
		directionThree.Normalize ();
		newBulletThree = spawnPool.Get("Bullet");
		newBulletThree.transform.position = bulletSpawnThree.transform.position;
		newBulletThree.SetActive (true);
		newBulletThree.GetComponent<Rigidbody2D> ().AddForce (directionThree * bulletForce);
		newBulletThree.transform.rotation = Quaternion.AngleAxis ( Mathf.Atan2(directionThree.y, directionThree.x)   * Mathf.Rad2Deg - 90f , Vector3.forward);

		if (!GetComponent<Animation> ().isPlaying) {
			GetComponent<Animation> ().Play ();
		}
		PlaySFX ();
	}

	void PlaySFX(){
		randomSFX = Random.Range (0,4);
		// Two of the four Random.Range(0,4) results step the pitch up 0.11 and two step it down;
		// at exactly 1 or 2.5 the step turns inward, and the clamps below pin any overshoot.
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
		return turret;
	}

	public GameObject GetTurret(){
		return turret;
	}
}
