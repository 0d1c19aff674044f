using System;
using UnityEngine;
using UnityEngine.UI;

public class HUDController : MonoBehaviour
{
	public Text score;
	public Text time;
	// Use this for initialization
	void Start ()
	{

	}
	
	// Update is called once per frame
	void Update ()
	{
		if (Stats.instance != null)
		{
			TimeSpan t = TimeSpan.FromSeconds(Stats.instance.GetTime());
			// Whole hours are dropped: 3725.5 s shows as 02:05:500.
			time.text = string.Format("{0:D2}:{1:D2}:{2:000}", t.Minutes, t.Seconds, t.Milliseconds);
			score.text = string.Empty + Stats.instance.GetScore();
		}
	}
}
