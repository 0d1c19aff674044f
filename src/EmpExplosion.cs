/*
 * Grows an effect centred on the ship from its start scale to m_ScaleFactor times that scale, then
 * hides it; each enable restarts the growth, so a reused object begins at its first size.
 */
using UnityEngine;

public class EmpExplosion : MonoBehaviour
{
	private Vector3 m_StartScale;

	public float m_ScaleFactor;

	public float acceleration;
	float currentTime;

	void OnEnable()
	{
		// The first enable records the scale and later enables reset to it.
		if( m_StartScale == Vector3.zero )
			m_StartScale = transform.localScale;
		else
			transform.localScale = m_StartScale;

		currentTime = 0;
	}

	void Update()
	{
		if (ShipController.instance != null) {
			transform.position = ShipController.instance.shipPosition;
			// With acceleration 2 the growth takes half a second.
			currentTime += Time.deltaTime * acceleration;
			transform.localScale = Vector3.Lerp(m_StartScale, m_StartScale * m_ScaleFactor, currentTime);

			if (currentTime > 1) {
				gameObject.SetActive (false);
			}
		}
	}
}
