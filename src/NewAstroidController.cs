/*
 * Splits an asteroid into two smaller pooled ones that fly apart at right angles to the line from
 * its centre to the hit point.
 */
using UnityEngine;

public class NewAstroidController : MonoBehaviour {
	public GameObject[] smallerAstroids;

	public void OnDead(Vector2 hitPoint){
		// With an empty array the asteroid leaves no fragments.
		if(smallerAstroids.Length <= 0){
			return;
		}

		Vector2 direction = hitPoint - (Vector2)transform.position;
		direction.Normalize();
		// For direction (x, y), the cross product with forward is (y, -x). A hit from the right,
		// (1, 0), therefore gives (0, -1), and the pieces separate vertically.
		Vector2 perp = Vector3.Cross(direction, Vector3.forward);


		GameObject astroid1 = NewSpawnPool.instance.getGameObject(smallerAstroids[UnityEngine.Random.Range(0, smallerAstroids.Length)]);
		GameObject astroid2 = NewSpawnPool.instance.getGameObject(smallerAstroids[UnityEngine.Random.Range(0, smallerAstroids.Length)]);

		// The two pieces start 0.3 units apart on opposite sides and are pushed in opposite
		// directions.
		astroid1.transform.position = (Vector2)transform.position + perp * 0.3f;
		astroid2.transform.position = (Vector2)transform.position - perp * 0.3f;

		astroid1.GetComponent<Rigidbody2D>().AddForce(perp * 100);
		astroid2.GetComponent<Rigidbody2D>().AddForce(perp * -100);

		astroid1.GetComponent<Rigidbody2D>().AddTorque(UnityEngine.Random.Range(0f,10f));
		astroid2.GetComponent<Rigidbody2D>().AddTorque(UnityEngine.Random.Range(0f,10f));

	}




}
