using UnityEngine;

public class DistanceDespawner : MonoBehaviour {

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		// find the distance between us
		float dist = Vector2.Distance(transform.position,
									  ShipController.instance.transform.position);

		// Objects more than 200 units from the ship are deactivated, not destroyed.
		if(dist > 200){
			gameObject.SetActive(false);
		}
	}
}
