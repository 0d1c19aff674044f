/*
 * Tracks the object's velocity every frame and, on OnDead, spawns pooled death effects at its
 * position. An explosion effect receives the last tracked velocity.
 */
using UnityEngine;

public class ParticleController : MonoBehaviour
{

	#region Variables

	public GameObject particles;
	public GameObject score;
	Vector2 velocity = Vector2.zero;
	private Vector2 oldPosition;
	private Vector2 newVelocity;

	#endregion

	#region Main Methods

	void OnEnable ()
	{
		oldPosition = transform.position;
	}

	void Update ()
	{
		// Velocity is distance over frame time; for example, moving 0.1 units in 0.02 seconds
		// gives 5 units per second.
		newVelocity = ((Vector2)transform.position - oldPosition) / Time.deltaTime;

		// A zero reading does not replace the last movement, so a stop just before death still
		// passes on the last motion.
		if (newVelocity != Vector2.zero) {
			velocity = newVelocity;
		}

		oldPosition = transform.position;
	}

	#endregion
	public void OnDead ()
	{
		if (particles != null) {

			GameObject go = NewSpawnPool.instance.getGameObject (particles);
			go.transform.position = transform.position;
			go.transform.rotation = transform.rotation;
			// Only explosions with an ExplosionParticleEffect receive the velocity.
			ExplosionParticleEffect explosion = go.GetComponent<ExplosionParticleEffect> ();
			if (explosion != null) {
				explosion.SetVelocity (velocity);
			}
		}

		if (score != null) {
			GameObject go = NewSpawnPool.instance.getGameObject (score);
			go.transform.position = transform.position;
		}

	}
}
