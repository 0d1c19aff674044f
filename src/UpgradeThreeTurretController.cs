/*
 * Fires a four-bullet volley. The two middle shots travel parallel along the aim stored by
 * GetTurret(direction), and the two outer shots fly outward along the line from the turret centre
 * through their own spawn points. It then plays the model's animation if it is idle and a turret
 * sound with a wandering pitch; the pitch is captured in Awake and restored on each enable.
 */
using UnityEngine;

public class UpgradeThreeTurretController : MonoBehaviour
{
	public GameObject bullet;
	public GameObject doubleBullet;
	public GameObject mainBarrel;
	public GameObject bulletSpawnOne;
	public GameObject bulletSpawnTwo;
	public GameObject bulletSpawnThree;
	public GameObject bulletSpawnFour;
	public GameObject turret;
	GameObject newBulletOne;
	GameObject newBulletTwo;
	GameObject newBulletThree;
	GameObject newBulletFour;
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
		newBulletOne = NewSpawnPool.instance.getGameObject(bullet);
		newBulletOne.transform.position = bulletSpawnOne.transform.position;
		newBulletOne.SetActive (true);
		newBulletOne.GetComponent<Rigidbody2D> ().AddForce (directionOne * bulletForce);
		newBulletOne.transform.rotation = Quaternion.AngleAxis ( Mathf.Atan2(directionOne.y, directionOne.x)   * Mathf.Rad2Deg - 90f , Vector3.forward);

		//Bullet Two
		newBulletTwo = NewSpawnPool.instance.getGameObject(doubleBullet);
		newBulletTwo.transform.position = bulletSpawnTwo.transform.position;
		newBulletTwo.SetActive (true);
		newBulletTwo.GetComponent<Rigidbody2D> ().AddForce (direction * bulletForce);
		newBulletTwo.transform.rotation = Quaternion.AngleAxis ( Mathf.Atan2(direction.y, direction.x)   * Mathf.Rad2Deg - 90f , Vector3.forward);

		//Bullet Three
		newBulletThree = NewSpawnPool.instance.getGameObject(doubleBullet);
		newBulletThree.transform.position = bulletSpawnThree.transform.position;
		newBulletThree.SetActive (true);
		newBulletThree.GetComponent<Rigidbody2D> ().AddForce (direction * bulletForce);
		newBulletThree.transform.rotation = Quaternion.AngleAxis ( Mathf.Atan2(direction.y, direction.x)   * Mathf.Rad2Deg - 90f , Vector3.forward);

		//Bullet Four
		Vector3 directionFour = bulletSpawnFour.transform.position - turret.transform.position;
		directionFour = new Vector3 (directionFour.x, directionFour.y, 0);
		directionFour.Normalize ();
		// This shot is taken from spawnPool by the name "Bullet" rather than from NewSpawnPool by
		// prefab.
		newBulletFour = spawnPool.Get("Bullet");
		newBulletFour.transform.position = bulletSpawnFour.transform.position;
		newBulletFour.SetActive (true);
		newBulletFour.GetComponent<Rigidbody2D> ().AddForce (directionFour * bulletForce);
		newBulletFour.transform.rotation = Quaternion.AngleAxis ( Mathf.Atan2(directionFour.y, directionFour.x)   * Mathf.Rad2Deg - 90f , Vector3.forward); 

		// Started only when idle, so rapid volleys do not cut the animation short.
		if (!GetComponent<Animation> ().isPlaying) {
			GetComponent<Animation> ().Play ();
		}
		PlaySFX ();
	}

	void PlaySFX(){
		randomSFX = Random.Range (0,4);
		// Random.Range(0,4) yields 0 to 3, so the pitch steps up 0.11 on half the calls and down
		// on the rest, turning back at exactly 2.5 or 1. The clamps below keep it within 1 to 2.5,
		// for example pinning 2.56 to 2.5.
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

	/// <summary>
	/// Stores the aim used by the two middle shots; the outer shots ignore it.
	/// </summary>
	public GameObject GetTurret(Vector3 direction){
		this.direction = direction;
		return turret;
	}

	public GameObject GetTurret(){
		return turret;
	}
}
