/*
 * Activates the Android objects and hides the iOS and OS X ones, whatever platform is running.
 */
using UnityEngine;

public class PlatformEnabler : MonoBehaviour {
	public GameObject[] ios;
	public GameObject[] android;
	public GameObject[] osx;
	// Use this for initialization
	void Start () {
		
		for(int i=0;i<ios.Length;i++){
			ios[i].SetActive(false);
		}

		for(int i=0;i<osx.Length;i++){
			osx[i].SetActive(false);
		}

		// Android objects are enabled last, so one listed in several groups ends up active.
		for(int i=0;i<android.Length;i++){
			android[i].SetActive(true);
		}
	}
}
