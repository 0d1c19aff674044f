/*
 * On enable, sets the text mesh to mobileString.
 */
using UnityEngine;

public class Hint : MonoBehaviour {

	public TextMesh text;

    public string mobileString;
    public string webString;

    void OnEnable()
    {
        text.text = mobileString;
    }
	
	void Update () {

		
	}

}
