/*
 * Keeps the saved state of one world object so it can leave and re-enter the scene through
 * SpawnPool. MakeSleep copies position, rotation and velocity from the live instance and
 * deactivates it. MakeAwake takes an idle instance, restores that state and activates it.
 */
using UnityEngine;

public class SpawnableGameObject {
	private GameObject gameObject;
	public Vector2 position;
	private Vector2 velocity;
	private Quaternion rotation;
	public string prefabName;
	public int key;
	/// <summary>
	/// Shared counter giving each record a unique, increasing key; both constructors advance it.
	/// </summary>
	private static int keyCount;
	public GridBox gridBox;
	OnEnableScript onEnableScript;
	Health health;
	public SpawnableGameObject(Vector2 position, Quaternion rotation, string prefabName){
		this.position = position;
		this.rotation = rotation;
		this.prefabName = prefabName;
		keyCount++;
		key = keyCount;
	}
	public SpawnableGameObject(GameObject gameObject){
		position = gameObject.transform.position;
		rotation = gameObject.transform.rotation;
		// Drops Unity's "(Clone)" suffix so the name matches the pool key SpawnPool.Get looks up.
		prefabName = gameObject.transform.name.Replace("(Clone)",string.Empty);
		this.gameObject = gameObject;
		keyCount++;
		key = keyCount;
		gameObject.GetComponent<ObjectTracker>().spawnableGameObject = this;
		if (gameObject.GetComponent<Rigidbody2D>()!=null){
			velocity = gameObject.GetComponent<Rigidbody2D>().velocity;
		}
		onEnableScript = this.gameObject.GetComponent<OnEnableScript>();
	}
	public void MakeAwake(){
		// Gets null when the pool has no idle instance; the object then stays asleep until the
		// next wake.
		if (gameObject == null){
			gameObject = SpawnPool.instance.Get(prefabName);
			if (gameObject == null){
				return;
			}
		}
		if (onEnableScript ==null){
			onEnableScript = gameObject.GetComponent<OnEnableScript>();
		}
		// Saved state is applied only when the instance is inactive, so waking an object that is
		// already awake leaves it where it is.
		if (!gameObject.activeSelf){
			gameObject.transform.position = position;
			gameObject.transform.rotation = rotation;
			gameObject.SetActive(true);
			if (gameObject.GetComponent<Rigidbody2D>()!=null && velocity!=Vector2.zero){
				gameObject.GetComponent<Rigidbody2D>().velocity = velocity;
			}
		}
		gameObject.GetComponent<ObjectTracker>().spawnableGameObject = this;
	}
	public void MakeSleep(){
		if (gameObject!=null){
			position = gameObject.transform.position;
			rotation = gameObject.transform.rotation;
			if (gameObject.GetComponent<Rigidbody2D>()!=null){
				velocity = gameObject.GetComponent<Rigidbody2D>().velocity; //set last known velocity
			}
			gameObject.SetActive(false);
			// Releasing the reference lets Get hand the deactivated instance to another record.
			gameObject = null;
		}
	}
	public GridPosition getGridPosition(){
		if (gameObject!=null){
			position = gameObject.transform.position;
		}
		return GridController.instance.realWorldPositionToGridPosition(position);
	}
}
