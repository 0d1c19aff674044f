using UnityEngine;

/// <summary>
/// This object is kept alive across scene loads.
/// </summary>
public class Test : MonoBehaviour {

	// Use this for initialization
	void Start () {
		DontDestroyOnLoad(this.gameObject);
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
