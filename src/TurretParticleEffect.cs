/*
 * On enable, waits a frame, takes an asteroid from the spawn pool by its prefab name, and places
 * it at spawnPosition. It then registers it with the grid, waits another frame, and destroys it
 * through its Health component.
 */
using UnityEngine;
using System.Collections;

public class TurretParticleEffect : MonoBehaviour {
    public GameObject astroid;
    public Transform spawnPosition;

    void OnEnable()
    {
     
        StartCoroutine(DestroyAstroid());
    }
  IEnumerator DestroyAstroid()
    {
        yield return null; 
        GameObject spawnedAstroid = SpawnPool.instance.Get(astroid.name);
        spawnedAstroid.SetActive(true);
        spawnedAstroid.transform.position =spawnPosition.position;
        spawnedAstroid.transform.rotation = spawnPosition.rotation; 
        GridController.instance.addToGrid(new SpawnableGameObject(spawnedAstroid));
       yield return null; 
        // The second frame passes after placement and grid registration, before the asteroid is
        // destroyed.
        spawnedAstroid.GetComponent<Health>().DestroyObject();
    }
}
