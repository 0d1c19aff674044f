using UnityEngine;

public class CounterRotation : MonoBehaviour {

	// Update is called once per frame
	void Update () {
		// Resets world rotation every frame so this stays upright while its parent turns.
		transform.rotation = Quaternion.identity;
	}
}
