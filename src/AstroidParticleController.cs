/*
 * Plays the particle and sound side of an asteroid hit, then returns itself to an inactive state.
 * Awake caches the base volume and the particle systems, and OnEnable restarts both systems with a
 * five-second timer. Update stops and clears the particles when that timer runs out, but
 * deactivates the object only after its AudioSource has gone quiet. SoundEffectToPlay scales the
 * volume by the saved SFX setting and picks one clip set by a numeric code.
 */
using UnityEngine;

public class AstroidParticleController : MonoBehaviour
{

	#region Variables

	private ParticleSystem ownParticles;
	private ParticleSystem childParticles;

	public AudioClip wbAstroid1;
	public AudioClip wbAstroid2;
	public AudioClip wbAstroid3;
	public AudioClip wbAstroid4;
	public AudioClip wbAstroid5;
	public AudioClip shipAstroid1;
	public AudioClip shipAstroid2;
	public AudioClip explosionAstroid1;
	public AudioClip explosionAstroid2;
	public AudioClip explosionAstroid3;
	public AudioClip explosionAstroid4;

	/// <summary>
	/// Seconds left before the particles are stopped; OnEnable sets it back to 5 each time the
	/// object is reused.
	/// </summary>
	private float despawnTime = 5.0f;
	public float volumePercent;
	public float realVolumePercent;
	public float volume;
	public bool mute;

	#endregion

	#region Main Methods

	void Awake ()
	{
		// Base volume from the AudioSource, kept so each scaling in SoundEffectToPlay starts from
		// this value and does not compound earlier scalings.
		volume = GetComponent<AudioSource> ().volume;
		ownParticles = GetComponent<ParticleSystem> ();
		// Each pass overwrites the field, so only the last child's ParticleSystem is kept.
		foreach (Transform child in this.transform) {
			childParticles = child.GetComponent<ParticleSystem> ();
		}
	}

	void OnEnable ()
	{
		despawnTime = 5.0f;
		GetComponent<ParticleSystem> ().Play ();
		childParticles.Play ();
	}

	void Update ()
	{
		despawnTime -= Time.deltaTime;
		// Once past zero this branch runs every frame until the sound ends, so a long clip keeps
		// the object alive with its particles already cleared.
		if (despawnTime <= 0.0f) {
			ownParticles.Stop ();
			childParticles.Stop ();
			ownParticles.Clear ();
			childParticles.Clear ();

			if (!GetComponent<AudioSource> ().isPlaying) {
				this.gameObject.SetActive (false);
			}
		}
	}

	#endregion

	#region Class Methods

	public void SoundEffectToPlay (int soundEffect)
	{
		volumePercent = SFXHUDController.instance.volumePercent;
		realVolumePercent = NewGameSaveManager.instance.sfxVolume;
		mute = NewGameSaveManager.instance.muted;

		// For example, a base volume of 0.8 and an sfxVolume of 0.5 give 0.4.
		GetComponent<AudioSource> ().volume = volume * realVolumePercent;

		// Nothing plays when no game is running or sound is muted. Codes other than 0, 1 and 2
		// also play nothing.
		if (MenuController.instance.GamePlaying () && !mute) {
			switch (soundEffect) {
			case 0:

				HitShipAstroidSound ();

				break;
			case 1:

				WreckingDestructionAstroidSound ();

				break;
			case 2:

				AstroidExplosion ();	

				break;
			}
		}
	}
		
	public void WreckingDestructionAstroidSound ()
	{
		// The integer Random.Range excludes its upper bound, so this yields 0 to 4 and picks one
		// of the five clips.
		int random = Random.Range (0, 5);
		switch (random) {
		case 0:
			GetComponent<AudioSource> ().PlayOneShot (wbAstroid1);
			break;
		case 1:
			GetComponent<AudioSource> ().PlayOneShot (wbAstroid2);
			break;
		case 2:
			GetComponent<AudioSource> ().PlayOneShot (wbAstroid3);
			break;
		case 3:
			GetComponent<AudioSource> ().PlayOneShot (wbAstroid4);
			break;
		case 4:
			GetComponent<AudioSource> ().PlayOneShot (wbAstroid5);
			break;
		}
	}

	public void HitShipAstroidSound ()
	{
		// Yields 0 or 1, one of the two ship clips.
		int randomRange = Random.Range (0, 2);
		switch (randomRange) {
		case 0:
			GetComponent<AudioSource> ().PlayOneShot (shipAstroid1);
			break;
		case 1:
			GetComponent<AudioSource> ().PlayOneShot (shipAstroid2);
			break;
		}
	}

	public void AstroidExplosion ()
	{
		// Yields 0 to 3, one of the four explosion clips.
		int randomRange = Random.Range (0, 4);

		switch (randomRange) {
		case 0:
			GetComponent<AudioSource> ().PlayOneShot (explosionAstroid1);
			break;
		case 1:
			GetComponent<AudioSource> ().PlayOneShot (explosionAstroid2);
			break;
		case 2:
			GetComponent<AudioSource> ().PlayOneShot (explosionAstroid3);
			break;
		case 3:
			GetComponent<AudioSource> ().PlayOneShot (explosionAstroid4);
			break;
		}
	}

	#endregion
}
