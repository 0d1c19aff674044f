/*
 * One persistent instance counts elapsed time; IntervilShowAd calls ShowAd once that reaches
 * adDelayTime.
 */
using UnityEngine;

public class ChartBoost : MonoBehaviour {


	public static ChartBoost instance = null;

	public int adsToCache = 2;
	public float adDelayTime = 400;

	private int adCount = 0;
	private float adTimer = 0;

	// Use this for initialization
	void Awake ()
	{

		// A second copy created on a later scene load destroys itself, so the first stays the
		// instance.
		if (instance == null)
		{
			instance = this;
			DontDestroyOnLoad(transform.gameObject);
		}
		else
		{
			Destroy(transform.gameObject);

		}


	}

	public void Update() {

		adTimer += Time.deltaTime;
	}

	void OnEnable(){


	}


	public void IntervilShowAd(){

		if (adTimer >= adDelayTime) {
			ShowAd ();
		} 	

	}


	public void ShowAd()
	{
	}





}
