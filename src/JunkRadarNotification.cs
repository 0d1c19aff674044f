/*
 * Points an on-screen marker toward this junk object while the junk radar power-up is on and the
 * object is not visible to any camera. Each frame it casts a ray from the junk toward the player
 * against the camera's collider layer. It puts the marker where the ray meets that collider,
 * scaled by how near the hit is.
 */
using UnityEngine;

public class JunkRadarNotification : MonoBehaviour {

	public GameObject target;
	private GameObject player, targetInstantiated, gameController;
	public float distance, targetDistance, percent;
	private Rect screenBoarder;
	
	void Awake () {
		player = GameObject.Find("Player");
		targetInstantiated = Instantiate(target);
		targetInstantiated.SetActive(false);
		gameController = GameObject.Find("GameController");
	}

	void Update () {
		if (player != null) {
			if (gameController.GetComponent<PowerUpController>().GetJunkRadar()) {
				// The controller's answer shows or hides the marker first, and the raycast below
				// can still hide it in the same frame.
				Disable(gameController.GetComponent<PowerUpController>().JunkRadar(this.gameObject));
				Vector2 direction = player.transform.position - transform.position;
				direction.Normalize();
				
				// The ray only reaches distance units, so junk farther than that from the camera
				// collider along this line gets no marker.
				RaycastHit2D hit = Physics2D.Raycast(transform.position, direction, distance, 1 << LayerMask.NameToLayer("MainCamera"));
				if (hit.collider != null) {
					if (hit.collider.tag.Equals("MainCamera") && GetComponent<Renderer>().isVisible == false) {
						targetInstantiated.transform.position = hit.point;
						// Negating the direction turns the marker to point from the player toward
						// the junk.
						targetInstantiated.transform.rotation = Quaternion.AngleAxis(Mathf.Atan2(-direction.y, -direction.x) * Mathf.Rad2Deg - 90, Vector3.forward);
						Size(hit.point);
					} else {
						targetInstantiated.SetActive(false);
					}
				} else {
					targetInstantiated.SetActive(false);
				}
			} else {
				Disable(false);
			}
		}
	}

	private void Size(Vector3 cameraHit){
		targetDistance = Vector3.Distance(transform.position, cameraHit);

		// Nearer junk gives a larger marker. For example, distance 20 with a hit 5 away gives a
		// scale of 0.75.
		percent = Mathf.Abs(distance - targetDistance) / distance;
		targetInstantiated.transform.localScale = new Vector3(percent, percent, 1);
	}

	void OnDisable(){
		gameController.GetComponent<PowerUpController>().RemoveFromJunkRadarList(gameObject);
		if (targetInstantiated != null) {
			targetInstantiated.SetActive(false);
		}
	}

	public void Disable(bool show){
		if (targetInstantiated != null) {
			// Changes the marker's active state only when it differs from show.
			if (!targetInstantiated.activeInHierarchy && show){
				targetInstantiated.gameObject.SetActive(show);
			}
			
			if (targetInstantiated.activeInHierarchy && !show){
				targetInstantiated.gameObject.SetActive(show);
			}
		}
	}
	
}
