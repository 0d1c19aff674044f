/*
 * Plays one random dragon sound each time the sprite comes into view, and rearms once it leaves
 * view.
 */
using UnityEngine;

public class DragonSnakeSFX : MonoBehaviour
{

	public SFXController sfxController;
	public SpriteRenderer spriteRenderer;
	public AudioClip[] dragonSFX;
	public bool playSFX = true;

	void Awake()
	{
		sfxController = gameObject.GetComponent<SFXController> ();
	}

	void OnEnable(){

		playSFX = true;

	}

	void Update(){
		// playSFX stops the sound from repeating every frame while the sprite stays visible.
		if (spriteRenderer.isVisible && playSFX) {
			sfxController.Play (dragonSFX [Random.Range (0, dragonSFX.Length)]);
			playSFX = false;
		}

		if (!spriteRenderer.isVisible && !playSFX) {
			playSFX = true;
		}
	}
}
