/*
 * Two frames after the object is enabled, casts a very short ray against the Astroid layer, and if
 * any other collider is hit, removes this object from the grid and deactivates it.
 */
using UnityEngine;
using System.Collections;

public class SpawnOverlapFixer : MonoBehaviour {

	// Use this for initialization
	void OnEnable () {
        enabled = true;
        StartCoroutine("Fade");
    }


    IEnumerator Fade()
    {
        yield return null;
        yield return null;

        RaycastHit2D[] hits = Physics2D.RaycastAll(transform.position,new Vector2(0.1f,0.1f),0.01f,1 << LayerMask.NameToLayer("Astroid"));
        for (int i = 0; i < hits.Length; i++)
        {
            if(hits[i].transform != this.transform)
            {
                
                GetComponent<ObjectTracker>().DestroyObject();

            }

        }
      
        
    }
}
