/*
 * Tiles four background transforms in a 2x2 grid around the target so the backdrop appears
 * endless. Element 0 is bottom-left, 1 is bottom-right, 2 is top-right and 3 is top-left. Each
 * frame, a row or column pair whose outer tile the target has passed leapfrogs its far tile one
 * size step ahead, and the array entries are swapped to keep that layout.
 */
using UnityEngine;

public class BackgroundGenerator : MonoBehaviour {

	public Transform target;
	public Transform[] backgrounds;
	public Vector2 size;
	public Vector2 backgroundDirection;

	Vector2 prevPostion;
	Vector2 direction;
	Vector2 startingPosition;
	float speed;
	// Use this for initialization
	void Start () {
		// These values are set here but are not read in Update.
		speed = UnityEngine.Random.Range(0.1f, 0.4f);
		direction = Random.insideUnitCircle;
		direction.Normalize();
		direction *= 0.1f;

		startingPosition = transform.localPosition;
	}
	
	// Update is called once per frame
	void Update () {
		// swap the X-backgrounds
		if(target.position.x < backgrounds[0].position.x){
			backgrounds[1].position = new Vector2(
				backgrounds[0].position.x - size.x,
				backgrounds[1].position.y
			);
			Transform temp = backgrounds[0];
			backgrounds[0] = backgrounds[1];
			backgrounds[1] = temp;
		}else if(target.position.x > backgrounds[1].position.x){
			// set the first one to the right
			backgrounds[0].position = new Vector2(
				backgrounds[1].position.x + size.x,
				backgrounds[0].position.y
			);
			Transform temp = backgrounds[0];
			backgrounds[0] = backgrounds[1];
			backgrounds[1] = temp;
		}

		// Each pair moves at most one tile per frame, so a target that jumps farther is caught up
		// over several frames.
		if(target.position.x < backgrounds[3].position.x){
			backgrounds[2].position = new Vector2(
				backgrounds[3].position.x - size.x,
				backgrounds[2].position.y
			);
			Transform temp = backgrounds[3];
			backgrounds[3] = backgrounds[2];
			backgrounds[2] = temp;
		}else if(target.position.x > backgrounds[2].position.x){
			// set the last one to the right
			backgrounds[3].position = new Vector2(
				backgrounds[2].position.x + size.x,
				backgrounds[3].position.y
			);
			Transform temp = backgrounds[3];
			backgrounds[3] = backgrounds[2];
			backgrounds[2] = temp;
		}

		// Tiles 0 and 3 form the left column with 0 below. Moving the top tile under 0 and
		// swapping keeps 0 as the lower one.
		if(target.position.y < backgrounds[0].position.y){
			backgrounds[3].position = new Vector2(
				backgrounds[3].position.x,
				backgrounds[0].position.y - size.y
			);
			Transform temp = backgrounds[0];
			backgrounds[0] = backgrounds[3];
			backgrounds[3] = temp;
		}else if(target.position.y > backgrounds[3].position.y){
			// set the first one above
			backgrounds[0].position = new Vector2(
				backgrounds[0].position.x,
				backgrounds[3].position.y + size.y
			);
			Transform temp = backgrounds[3];
			backgrounds[3] = backgrounds[0];
			backgrounds[0] = temp;
		}

		if(target.position.y < backgrounds[1].position.y){
			backgrounds[2].position = new Vector2(
				backgrounds[2].position.x,
				backgrounds[1].position.y - size.y
			);
			Transform temp = backgrounds[1];
			backgrounds[1] = backgrounds[2];
			backgrounds[2] = temp;
		}else if(target.position.y > backgrounds[2].position.y){
			// set the second one above
			backgrounds[1].position = new Vector2(
				backgrounds[1].position.x,
				backgrounds[2].position.y + size.y
			);
			Transform temp = backgrounds[1];
			backgrounds[1] = backgrounds[2];
			backgrounds[2] = temp;
		}
	}
}
