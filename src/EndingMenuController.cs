/*
 * On enable, shows the final score and time from Stats, reports the time in milliseconds, and
 * flags a new saved best time.
 */
using UnityEngine;
using UnityEngine.UI;

public class EndingMenuController : MonoBehaviour
{
	private static System.Action<bool> onScoreReported = success =>
	{
	};
	public Text score;
	public Text time;
	public GameObject bestTime;
	public GameObject bestScore;

	void OnEnable ()
	{
		// The badge starts hidden and is shown only when a new best is set.
		bestTime.SetActive (false);
		if (Stats.instance) {
			score.text = string.Empty + Stats.instance.GetScore ();
			System.TimeSpan t = System.TimeSpan.FromSeconds (Stats.instance.GetTime ());
			// Hours are dropped from the display: 75.5 seconds shows as 01:15:500.
			time.text = string.Format ("{0:D2}:{1:D2}:{2:D3}", 
				t.Minutes, 
				t.Seconds, 
				t.Milliseconds);
			GoogleAnalyticsV4.instance.LogEvent ("HighScore", "Submited", "Longest Time", System.Convert.ToInt64 (Stats.instance.GetTime () * 1000));
			UnityEngine.Social.ReportScore (System.Convert.ToInt64 (Stats.instance.GetTime () * 1000), "LEADERBOARD_ID_PLACEHOLDER", onScoreReported);
			// A longer time counts as better, and it overwrites the save manager's stored best.
			if (NewGameSaveManager.instance.bestTime < Stats.instance.GetTime ()) {
				NewGameSaveManager.instance.bestTime = Stats.instance.GetTime ();
				bestTime.SetActive (true);
			}

		}
	}

	void OnDisable ()
	{
		bestTime.SetActive (false);
	}

	void Update ()
	{
	}
}
