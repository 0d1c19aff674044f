/*
 * Shows the saved best time in every bestTime text and opens the Play Games leaderboard UI.
 */
using System;
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using UnityEngine;
using UnityEngine.UI;

public class HighScoreMenuController : MonoBehaviour
{
	public Text[] highScore;
	public Text[] bestTime;
	// Use this for initialization
	void Start()
	{
		if (NewGameSaveManager.instance != null)
		{

			// TimeSpan.Minutes wraps at 60, so hours are dropped. For example, 75.5 seconds shows
			// as 01:15:500.
			TimeSpan t = TimeSpan.FromSeconds(NewGameSaveManager.instance.bestTime);
			for (int i = 0; i < bestTime.Length; i++)
			{
				bestTime[i].text = string.Format("{0:D2}:{1:D2}:{2:D3}", t.Minutes, t.Seconds, t.Milliseconds);
			}
		}
	}

	/// <summary>
	/// This repeats Start so the text is refreshed each time the menu is shown again.
	/// </summary>
	void OnEnable()
	{
		if (NewGameSaveManager.instance != null)
		{

			TimeSpan t = TimeSpan.FromSeconds(NewGameSaveManager.instance.bestTime);
			for (int i = 0; i < bestTime.Length; i++)
			{
				bestTime[i].text = string.Format("{0:D2}:{1:D2}:{2:D3}", t.Minutes, t.Seconds, t.Milliseconds);
			}
		}
	}

	public void ShowLeaderboards()
	{
		// The string is passed through unchanged as the leaderboard ID.
		PlayGamesPlatform.Instance.ShowLeaderboardUI("YOUR_LEADERBOARD_ID");
	}
}
