/*
 * Animates a pooled explosion made of flying fragments and growing center lights, then hides
 * itself. Awake caches every component and starting local pose. OnEnable restores those poses,
 * full opacity and the timer. FixedUpdate runs a two-phase timeline on the object's own clock. For
 * the first 0.2 seconds, Explode fires once and the lights grow fast. After that, the lights grow
 * slowly while FadeAway lowers the alpha until the object deactivates. SetVelocity feeds the
 * initial push into Explode.
 */
using UnityEngine;

public class ExplosionParticleEffect : MonoBehaviour
{
	#region Variables
	public GameObject[] particles;
	public GameObject[] centerLight;

	private Renderer[] paricleRenderers;
	private Rigidbody2D[] paricleRigidbodys;
	private Renderer[] centerLightRenderers;
	private Rigidbody2D[] centerLightRigidbodys;

	private Vector3[] particlePositions;
	private Quaternion[] particleRotation;
	private Vector3[] oldCenterLightPositions;
	private Quaternion[] oldCenterLightRotations;
	private Vector3[] oldCenterLightScales;


	private bool runOnce;
	private float time;
	/// <summary>
	/// Fade speed in alpha per second. At 1.0, the fade takes about one second after the 0.2-second
	/// burst.
	/// </summary>
	public float fadeScalar = 1.0f;
	#endregion

	/// <summary>
	/// OnEnable zeroes this value. A SetVelocity call therefore takes effect only if it comes after
	/// enabling and before the first FixedUpdate, which is when Explode reads it.
	/// </summary>
	Vector2 velocity = Vector2.zero;
	#region Main Methods
	void Awake ()
	{
		paricleRenderers = new Renderer[particles.Length];
		paricleRigidbodys = new Rigidbody2D[particles.Length];
		centerLightRenderers = new Renderer[centerLight.Length];
		centerLightRigidbodys = new Rigidbody2D[centerLight.Length];
		particlePositions = new Vector3[particles.Length];
		particleRotation = new Quaternion[particles.Length];
		oldCenterLightPositions = new Vector3[centerLight.Length];
		oldCenterLightRotations = new Quaternion[centerLight.Length];
		oldCenterLightScales = new Vector3[centerLight.Length];


		for (int i =0; i < particles.Length; i++) {
			paricleRenderers [i] = particles [i].GetComponent<Renderer> ();
			paricleRigidbodys [i] = particles [i].GetComponent<Rigidbody2D> ();
			particlePositions [i] = particles [i].transform.localPosition;
			particleRotation [i] = particles [i].transform.localRotation;
		}

		for (int i =0; i < centerLight.Length; i++) {
			centerLightRenderers [i] = centerLight [i].GetComponent<Renderer> ();
			centerLightRigidbodys [i] = centerLight [i].GetComponent<Rigidbody2D> ();
			oldCenterLightPositions [i] = centerLight [i].transform.localPosition;
			oldCenterLightRotations [i] = centerLight [i].transform.localRotation;
			oldCenterLightScales [i] = centerLight [i].transform.localScale;
		}
	}

	void OnEnable ()
	{
		// Clearing runOnce lets Explode fire again on each reuse from the pool.
		runOnce = false;
		fadeValue = 1.0f;
		time = 0;
		velocity = Vector2.zero;
		for (int i =0; i < centerLight.Length; i++) {
			centerLight [i].transform.localPosition = oldCenterLightPositions [i];
			centerLight [i].transform.localRotation = oldCenterLightRotations [i];
			centerLight [i].transform.localScale = oldCenterLightScales [i];
			// Center lights may lack a Renderer, here and in FadeAway.
			if (centerLightRenderers [i] != null) {
				centerLightRenderers [i].material.color = new Color (centerLightRenderers [i].material.color.r, centerLightRenderers [i].material.color.g, centerLightRenderers [i].material.color.b, fadeValue);
			}
		}
		
		for (int i =0; i < particles.Length; i++) {
			paricleRenderers [i].material.color = new Color (paricleRenderers [i].material.color.r, paricleRenderers [i].material.color.g, paricleRenderers [i].material.color.b, fadeValue);
			particles [i].transform.localRotation = particleRotation [i];
			particles [i].transform.localPosition = particlePositions [i];
		}
	}

	public void SetVelocity (Vector2 velocity)
	{
		this.velocity = velocity;
	}

	void FixedUpdate ()
	{
		// Inside FixedUpdate, Time.deltaTime returns the fixed step, so time advances once per
		// physics step.
		time += Time.deltaTime;
		if (time < 0.2f) {
			// Guards Explode so it runs once on the first step, while the rest of the branch
			// repeats every step.
			if (!runOnce) {
				runOnce = true;
				Explode ();
			}
			for (int i=0; i < centerLight.Length; i++) {
				// Growth per step is proportional to elapsed time, so it speeds up. With
				// 0.02-second steps, the step at time 0.1 adds 0.06 to each axis.
				centerLight [i].transform.localScale = new Vector2 (centerLight [i].transform.localScale.x + time * 0.6f, centerLight [i].transform.localScale.y + time * 0.6f);
			}
		} else {
			FadeAway ();
			
			for (int i=0; i < centerLight.Length; i++) {
				// Slow growth continues during the fade, still rising with time, for example 0.005
				// per step at time 0.5.
				centerLight [i].transform.localScale = new Vector2 (centerLight [i].transform.localScale.x + time * 0.01f, centerLight [i].transform.localScale.y + time * 0.01f);
			}
		}

	}

	void Explode ()
	{
		for (int i=0; i < centerLight.Length; i++) {
			// The center lights get the raw velocity. The fragments below get 100 times that, plus
			// a random kick of up to 150 and a spin of up to 500 either way.
			centerLightRigidbodys [i].AddForce (velocity);
		}

		for (int i=0; i < particles.Length; i++) {
			paricleRigidbodys [i].AddForce (velocity * 100);
			paricleRigidbodys [i].AddForce (Random.insideUnitCircle * 150);
			paricleRigidbodys [i].AddTorque (Random.Range (-500f, 500f));
		}
	}

	float fadeValue = 1f;

	void FadeAway ()
	{
		// Lowered per fixed step by the step size times fadeScalar. Alpha values below zero are
		// passed to the colors on the final step.
		fadeValue -= Time.deltaTime * fadeScalar;

		for (int i=0; i < particles.Length; i++) {
			paricleRenderers [i].material.color = new Color (paricleRenderers [i].material.color.r, paricleRenderers [i].material.color.g, paricleRenderers [i].material.color.b, fadeValue);
		}
		for (int i=0; i < centerLight.Length; i++) {
			if (centerLightRenderers [i] != null) {
				centerLightRenderers [i].material.color = new Color (centerLightRenderers [i].material.color.r, centerLightRenderers [i].material.color.g, centerLightRenderers [i].material.color.b, fadeValue);
			}
		}

		if (fadeValue <= 0) {
			this.gameObject.SetActive (false);
		}
	}
	#endregion

}
