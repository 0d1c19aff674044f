/*
 * Fires four doubleBullet shots per volley and counts volleys toward a mega shot. The outer pair
 * flies outward through its spawn points, and the middle pair follows the aim stored by
 * GetTurret(direction). Once the count reaches bigBerthaBullet, the next volley plays a wind-up
 * clip and sets bigBertha. Update then waits until nextTimePlay, when the wind-up has run its
 * length, plays the firing clip and launches a MegaBullet. OnEnable reloads mute and volume from
 * NewGameSaveManager and restores the pitch captured in Awake.
 */
using UnityEngine;

public class UpgradeFourTurretController : MonoBehaviour
{
	public GameObject bullet;
	public GameObject megaBulletPrefab;
	public GameObject doubleBullet;
	public GameObject mainBarrel;
	public GameObject bulletSpawnOne;
	public GameObject bulletSpawnTwo;
	public GameObject bulletSpawnThree;
	public GameObject bulletSpawnFour;
	public GameObject turret;
	public GameObject megaBulletSpawn;
	GameObject newBulletOne;
	GameObject newBulletTwo;
	GameObject newBulletThree;
	GameObject newBulletFour;
	GameObject megaBullet;
	public SpawnPool spawnPool;
	public SFXController sfxController;
	Vector3 direction;
	public float bulletForce;
	public float currentVolumeWPercent;
	public float currentVolumeWOPercent;
	public float bigBerthaPercent;
	public float bigBerthaLength;
	public float bigBerthaBullet;
	float nextTimePlay;
	float turretPitch;
	float bulletCount;
	public AudioClip sfxTurret;
	public AudioClip sfxBigBertha;
	public AudioClip sfxBigBerthaWindUp;
	public bool mute;
	public bool bigBertha;
	int randomSFX;
	public AudioSource audioSource;
	public float volumePercent = 1.0f;
	public bool playSFX = true;

	// Use this for initialization
	void Awake ()
	{
		turretPitch = audioSource.pitch;
	}
	
	// Update is called once per frame
	void Update ()
	{
		// The mega shot waits for the delay that AudioTimeCount set from the wind-up clip's
		// length.
		if (bigBertha) {
			if (nextTimePlay < Time.time) {
				if (playSFX) {
					GetComponent<AudioSource> ().clip = sfxBigBertha;
					GetComponent<AudioSource> ().Play ();
				}
				bigBertha = false;
				bigBerthaPercent = bulletCount / bigBerthaBullet;
				FireBigBertha ();
			}
		} else if (bulletCount > 0) {
			// Keeps the charge fraction current; for example, bulletCount 3 of 12 gives 0.25.
			bigBerthaPercent = bulletCount / bigBerthaBullet;
		}
	}
	void OnEnable(){
		audioSource.pitch = turretPitch;
		// Pending sounds and a pending mega shot are no longer held back by a wait set before the
		// model was hidden.
		nextTimePlay = Time.time;
		MuteEverything (NewGameSaveManager.instance.muted);
		currentVolumeWOPercent = NewGameSaveManager.instance.sfxVolume;
		// The saved volume is scaled by this turret's share; for example, 0.8 × 0.5 gives 0.4.
		currentVolumeWPercent = currentVolumeWOPercent * volumePercent;
		GetComponent<AudioSource> ().volume = currentVolumeWPercent;
		bigBerthaPercent = bulletCount / bigBerthaBullet;
		// The wind-up clip's length is scaled by the charge fraction; for example, 6 of 12 volleys
		// with a 2 s clip gives 1 s.
		bigBerthaLength = bigBerthaPercent * sfxBigBerthaWindUp.length;
	}

	public void Fire(){
		//Bullet One
		Vector3 directionOne = bulletSpawnOne.transform.position - turret.transform.position;
		// Spawn minus turret centre, with z dropped and the result normalized, so the outer shots
		// fan out at the barrels' own angle.
		directionOne = new Vector3 (directionOne.x, directionOne.y, 0);
		directionOne.Normalize ();
		newBulletOne = NewSpawnPool.instance.getGameObject(doubleBullet);
		newBulletOne.transform.position = bulletSpawnOne.transform.position;
		newBulletOne.SetActive (true);
		newBulletOne.GetComponent<Rigidbody2D> ().AddForce (directionOne * bulletForce);
		newBulletOne.transform.rotation = Quaternion.AngleAxis ( Mathf.Atan2(directionOne.y, directionOne.x)   * Mathf.Rad2Deg - 90f , Vector3.forward);

		//Bullet Two
		newBulletTwo = NewSpawnPool.instance.getGameObject(doubleBullet);
		newBulletTwo.transform.position = bulletSpawnTwo.transform.position;
		newBulletTwo.SetActive (true);
		// The middle pair follows the stored aim.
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
		newBulletFour = NewSpawnPool.instance.getGameObject(doubleBullet);
		newBulletFour.transform.position = bulletSpawnFour.transform.position;
		newBulletFour.SetActive (true);
		newBulletFour.GetComponent<Rigidbody2D> ().AddForce (directionFour * bulletForce);
		newBulletFour.transform.rotation = Quaternion.AngleAxis ( Mathf.Atan2(directionFour.y, directionFour.x)   * Mathf.Rad2Deg - 90f , Vector3.forward); 

		GetComponent<Animation>().Play("multi4");
		PlaySFX ();


		//MEGABULLETS GOING
		if (bulletCount < bigBerthaBullet) {
			bigBerthaPercent = bulletCount / bigBerthaBullet;
			bulletCount++;
		} else {
			PlayBigBerthaSFX ();
			bulletCount = 0;
		}
	}

	void FireBigBertha(){
		//BigBertha
		megaBullet = NewSpawnPool.instance.getGameObject(megaBulletPrefab);
		megaBullet.transform.position = megaBulletSpawn.transform.position;
		megaBullet.SetActive (true);
		// The mega bullet gets a tenth of bulletForce along the stored aim; for example, 500
		// becomes 50.
		megaBullet.GetComponent<Rigidbody2D> ().AddForce (direction * (bulletForce/10));
		megaBullet.transform.rotation = Quaternion.AngleAxis ( Mathf.Atan2(direction.y, direction.x)   * Mathf.Rad2Deg - 90f , Vector3.forward);
		megaBullet.GetComponent<MegaBullet> ().CountDown ();
	}

	void AudioTimeCount(AudioClip clip, float length){
		// If the last wait has passed, stops the source and plays the clip only while SFX are on
		// and MenuController reports the game playing. The wait of length seconds is set even when
		// nothing plays, so Update still holds the mega shot for the wind-up time.
		if (nextTimePlay < Time.time) {
			GetComponent<AudioSource> ().Stop ();
			if (playSFX && MenuController.instance.GamePlaying()) {
				GetComponent<AudioSource> ().clip = clip;
				GetComponent<AudioSource> ().Play ();
			}
			nextTimePlay = Time.time + length;
		}
	}

	void PlayBigBerthaSFX(){
		AudioTimeCount (sfxBigBerthaWindUp, sfxBigBerthaWindUp.length);
		bigBertha = true;
		GetComponent<Animation>().Play("megaBullet");
	}


	void PlaySFX(){
		randomSFX = Random.Range (0,4);
		// Random.Range(0,4) returns 0 to 3: 0 and 1 step the pitch up by 0.11, and 2 and 3 step it
		// down, turning back at exactly 2.5 or 1. The clamps below pin overshoots; for example,
		// 2.45 + 0.11 = 2.56 becomes 2.5, and that exact value lets the equality test reverse the
		// next step.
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
	/// Stores the aim for the middle pair and the mega shot; the outer pair ignores it.
	/// </summary>
	public GameObject GetTurret(Vector3 direction){
		this.direction = direction;
		return turret;
	}

	public GameObject GetTurret(){
		return turret;
	}

	/// <summary>
	/// playSFX is kept as the opposite of mute and gates both the firing clip in Update and the
	/// clips played in AudioTimeCount.
	/// </summary>
	public void MuteEverything(bool muted){
		mute = muted;
		playSFX = !muted;
	}
}
