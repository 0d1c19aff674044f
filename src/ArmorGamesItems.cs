using UnityEngine;

public class ArmorGamesItems : MonoBehaviour {

    /// <summary>
    /// Items are only held here; nothing in this class reads them.
    /// </summary>
    public GameObject[] items;

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {

	}
}
