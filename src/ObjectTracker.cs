using UnityEngine;

public class ObjectTracker : MonoBehaviour {

    public SpawnableGameObject spawnableGameObject;

    public int currentGridID;

    public Vector2 currentGridLocation;

	// Update is called once per frame
	void Update () {
        // Does nothing until a spawnable object is assigned.
        if(spawnableGameObject == null)
        {
            return;
        }

        // The check for a sleeping, idle box has no action yet.
        if (spawnableGameObject.gridBox != null && !spawnableGameObject.gridBox.isAwake() && spawnableGameObject.gridBox.valid)
        {

        }
        
	}

    public void DestroyObject()
    {
        // Leaves the grid once, so the object does not come back when its cell wakes.
        if (spawnableGameObject != null)
        {
            GridController.instance.RemoveFromGrid(spawnableGameObject);
            spawnableGameObject = null;
        }
        gameObject.SetActive(false);
    }

    void OnEnable()
    {
    }
}
