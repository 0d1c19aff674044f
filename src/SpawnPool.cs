/*
 * Pre-instantiates inactive copies of configured prefabs and particle effects, keyed by lowercased
 * prefab name, and hands out idle ones on request. Start builds the pools over several frames in a
 * coroutine, then messages a LoadingScreen object and sends DoneLoading to this object. Get and
 * GetParticle return an instance that is not active, and the caller activates it. Update and Reset
 * deactivate instances in the flat poolList, which holds spawnable objects but not particles.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;

public class SpawnPool : MonoBehaviour {
	/// <summary>
	/// Set in Awake so other scripts, such as SpawnableGameObject, reach the pool without a
	/// reference.
	/// </summary>
	public static SpawnPool instance;
	public ObjectToPool[] spawnableGameObject;
	public ObjectToPool[] particleEffects;
	private Dictionary<string, List<GameObject>> pool;
	private Dictionary<string, List<GameObject>> particlePool;
	private List<GameObject> poolList;
	private List<GameObject> particlePoolList;
	private int spawnCounter;
	private int particleCounter;
	public GameObject player;
	public bool doneLoading;
	private int loadingSpeedCounter;
	private float spawnTime;
	private int poolListIndex;
	
	void Awake(){
		instance = this;
	}
	void Start () {
		poolList = new List<GameObject>();
		particlePoolList = new List<GameObject>();
		pool = new Dictionary<string, List<GameObject>>();
		particlePool = new Dictionary<string, List<GameObject>>();
		StartCoroutine(LoadSpawnPool());
	}
	IEnumerator LoadSpawnPool(){
		Stopwatch stopwatch = new Stopwatch();
		stopwatch.Start();
		yield return null;
		// Each pass adds at most one instance per entry, so prefabs fill in turn. With amounts 3
		// and 5, the loop ends on the sixth pass, when both entries count as full. Entries sharing
		// a name share one list and fill to the larger amount. An amount of zero still creates an
		// empty key.
		while(spawnCounter!=spawnableGameObject.Length){
			spawnCounter = 0;
			for (int i =0;i<spawnableGameObject.Length;i++){
				if (!pool.ContainsKey(spawnableGameObject[i].gameObject.name.ToLower())){
					pool.Add(spawnableGameObject[i].gameObject.name.ToLower(), new List<GameObject>());
				}
				if (pool[spawnableGameObject[i].gameObject.name.ToLower()].Count<spawnableGameObject[i].amount){
					GameObject newGameObject = Instantiate(spawnableGameObject[i].gameObject);
					newGameObject.SetActive(false);
					pool[spawnableGameObject[i].gameObject.name.ToLower()].Add(newGameObject);
					poolList.Add(newGameObject);
				}else{
					spawnCounter++;
				}
			}
			// Yields a frame once a pass has run 10 ms or more since the last yield. The check
			// runs only between passes, so one long pass can exceed that.
			if (stopwatch.ElapsedMilliseconds >= 10){
				stopwatch.Stop();
				stopwatch.Reset();
				yield return null;
				stopwatch.Start();
			}
		}
		yield return null;
		while(particleCounter!=particleEffects.Length){
			particleCounter = 0;
			for (int i =0;i<particleEffects.Length;i++){
				if (!particlePool.ContainsKey(particleEffects[i].gameObject.name.ToLower())){
					particlePool.Add(particleEffects[i].gameObject.name.ToLower(), new List<GameObject>());
				}
				if (particlePool[particleEffects[i].gameObject.name.ToLower()].Count<particleEffects[i].amount){
					GameObject newGameObject = Instantiate(particleEffects[i].gameObject);
					newGameObject.SetActive(false);
					particlePool[particleEffects[i].gameObject.name.ToLower()].Add(newGameObject);
					particlePoolList.Add(newGameObject);
				}else{
					particleCounter++;
				}
			}
			if (stopwatch.ElapsedMilliseconds >= 10){
				stopwatch.Stop();
				stopwatch.Reset();
				yield return null;
				stopwatch.Start();
			}
		}
		yield return null;
		System.GC.Collect();
		yield return null;
		GameObject loadingScreen = GameObject.Find("LoadingScreen");
		if (loadingScreen != null){
			loadingScreen.SendMessage("DoneSpawning",SendMessageOptions.DontRequireReceiver);
		}
		// Set only after both pools are full.
		doneLoading = true;
		SendMessage("DoneLoading", SendMessageOptions.DontRequireReceiver);
		yield return null;
	}
	/// <summary>
	/// Returns the first instance not active in the hierarchy, at rest, or null if the name is
	/// unknown or all are in use; callers must check for null.
	/// </summary>
	public GameObject Get(string prefabName){
		// pool is created in Start, so Get needs Start to have run first. Lookups lowercase the
		// name, so case does not matter.
		if (pool.ContainsKey(prefabName.ToLower())){
			try{
				for (int i=0;i<pool[prefabName.ToLower()].Count;i++){
					// Get does not mark the instance, so two calls made without activating the
					// first result return the same object.
					if (!pool[prefabName.ToLower()][i].activeInHierarchy){
						NewSpawnPool.AtRest(pool[prefabName.ToLower()][i]);
						return pool[prefabName.ToLower()][i];
					}
				}
				print(prefabName + " has run out in the pool!");
				return null;
			}catch(System.Exception ex){
				print(ex);
				return null;
			}
		}
		print("is null " + prefabName);
		return null;
	}
	/// <summary>
	/// Works like Get for particle effects but without the AtRest call. The same rule applies:
	/// activate the result before the next call.
	/// </summary>
	public GameObject GetParticle(string particle){
		if (particlePool.ContainsKey(particle.ToLower())){
			try{
				for (int i=0;i<particlePool[particle.ToLower()].Count;i++){
					if (!particlePool[particle.ToLower()][i].activeInHierarchy){
						return particlePool[particle.ToLower()][i];
					}
				}
				print(particle + " has run out in the pool!");
				return null;
			}catch(System.Exception ex){
				print(ex);
				return null;
			}
		}
		print("is null " + particle);
		return null;
	}
	public void Reset(){
		// Sends PauseGame with false to each spawnable instance before deactivating it, as the
		// sweep in Update does. Particles are left alone.
		for (int i=0;i<poolList.Count;i++){
			poolList[i].SendMessage("PauseGame",false, SendMessageOptions.DontRequireReceiver);
			poolList[i].SetActive(false);
		}
		System.GC.Collect();
	}
	void Update(){
		// Checks 50 poolList entries per frame, resuming where the last frame stopped, and the
		// wrap to zero uses up one step. With 120 entries, the frames check 0–49, then 50–99, then
		// 100–119 and 0–28.
		for (int i=0; i<50; i++){
			if (poolListIndex<poolList.Count){
				// Deactivates an active instance more than 60 units from the player unless it is
				// tagged RareEnemy. Once inactive, Get can hand it out again.
				if (poolList[poolListIndex].activeSelf && poolList[poolListIndex].tag!="RareEnemy" && (Vector2.Distance(player.transform.position, poolList[poolListIndex].transform.position)>60)){
					poolList[poolListIndex].SendMessage("PauseGame",false, SendMessageOptions.DontRequireReceiver);
					poolList[poolListIndex].SetActive(false);
				}
				poolListIndex++;
			}else{
				poolListIndex = 0;
			}
		}
	}
}
/// <summary>
/// Inspector entry: a prefab and how many copies to preload.
/// </summary>
[System.Serializable]
public class ObjectToPool{
	public GameObject gameObject;
	public int amount;
}
