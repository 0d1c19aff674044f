/*
 * Gives a broken ship piece one push away from the ship with random spread and spin, then fades it
 * out and deactivates it.
 */
using UnityEngine;

public class ShipPiece : MonoBehaviour {

	private float time = 0;
	private bool runOnce = false;
	private Vector2 direction;
	public float fadeScalar = 1;
	private float fadeValue = 1f;

	void OnEnable(){
		runOnce = false;
		fadeValue = 1f;
		time = 0;
		GetComponent<Renderer>().material.color = new Color(GetComponent<Renderer>().material.color.r , GetComponent<Renderer>().material.color.g, GetComponent<Renderer>().material.color.b, fadeValue);
	}

	void FixedUpdate () {
		time += Time.deltaTime;
		// The push happens on the first physics step after enable, and fading begins once 0.2
		// seconds have passed.
		if (time < 0.2f){
			if (!runOnce){
				runOnce = true;
				Explode();
			}
		} else {
			FadeAway();
		}
	}

	void Explode(){
		// A Rigidbody2D is required. The outward force of 100 is added to a random force of up to
		// 150 and a random torque of up to 500 either way.
		direction = (transform.position - ShipController.instance.shipPosition);
		direction.Normalize();

		this.GetComponent<Rigidbody2D>().AddForce(direction * 100);
		this.GetComponent<Rigidbody2D>().AddForce(Random.insideUnitCircle * 150);
		this.GetComponent<Rigidbody2D>().AddTorque(Random.Range(-500f, 500f));
	}

	void FadeAway(){
		// For example, fadeScalar 1 takes the alpha from 1 to below 0 in about one second of
		// physics time.
		fadeValue -= Time.deltaTime * fadeScalar;
		GetComponent<Renderer>().material.color = new Color(GetComponent<Renderer>().material.color.r , GetComponent<Renderer>().material.color.g, GetComponent<Renderer>().material.color.b, fadeValue);
		if (fadeValue < 0){
		this.gameObject.SetActive(false);
		}
	}

}
