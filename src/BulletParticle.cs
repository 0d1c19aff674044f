/*
 * Runs a short burst of fragments that fly apart and fade out, then deactivates itself for reuse.
 * Awake records each fragment's starting local pose. Each OnEnable restores that pose and full
 * opacity, then starts a coroutine that pushes the fragments. Update fades every fragment together
 * and turns the object off once it is fully transparent.
 */
using UnityEngine;
using System.Collections;

public class BulletParticle : MonoBehaviour
{
	#region Variables

	public GameObject[] particles;

	private float alpha = 1;

	private Vector2[] oldPosition;
	private Quaternion[] oldRotation;

	#endregion

	#region Main Methods
			
	void Awake ()
	{
		// Start poses are taken only once, before any movement, so each reuse can restore the
		// original layout.
		oldPosition = new Vector2[particles.Length];
		oldRotation = new Quaternion[particles.Length];
		for (int i = 0; i < particles.Length; i++) {
			oldPosition [i] = particles [i].transform.localPosition;
			oldRotation [i] = particles [i].transform.localRotation;
		}
	}

	void OnEnable ()
	{
		alpha = 1;
		for (int i=0; i < particles.Length; i++) {
			particles [i].transform.localPosition = oldPosition [i];
			particles [i].transform.localRotation = oldRotation [i];
			// Keeps each material's RGB and resets only the alpha to 1.
			particles [i].GetComponent<Renderer> ().material.color = new Color (particles [i].GetComponent<Renderer> ().material.color.r, particles [i].GetComponent<Renderer> ().material.color.g, particles [i].GetComponent<Renderer> ().material.color.b, alpha);
		}

		StartCoroutine (addForce ());
	}

	IEnumerator addForce ()
	{
		// Waits one frame, so the forces are applied on the frame after enabling.
		yield return null;
		for (int i =0; i < particles.Length; i++) {
			// The first push is a random vector of length up to 110. The second push is 50 to 90
			// along this object's up direction, so fragments spread while drifting forward.
			particles [i].GetComponent<Rigidbody2D> ().AddForce (Random.insideUnitCircle * 110);
			particles [i].GetComponent<Rigidbody2D> ().AddForce (transform.up * Random.Range (50f, 90f));
		}
	}

	void Update ()
	{
		// Alpha falls by 5 per second, so it goes from 1 to 0 in about 0.2 seconds.
		alpha -= Time.deltaTime * 5;

		for (int i = 0; i < particles.Length; i++) {
			particles [i].GetComponent<Renderer> ().material.color = new Color (particles [i].GetComponent<Renderer> ().material.color.r, particles [i].GetComponent<Renderer> ().material.color.g, particles [i].GetComponent<Renderer> ().material.color.b, alpha);
		}

		if (alpha <= 0.0f) {
			this.gameObject.SetActive (false);
		}
	}

	#endregion
}
