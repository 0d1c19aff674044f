using GooglePlayGames;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SocialPlatforms;

/// <summary>
/// A single instance that persists across scenes and holds settings and best results. A duplicate
/// from a later scene load destroys itself.
/// </summary>
public class NewGameSaveManager : MonoBehaviour
{
	public static NewGameSaveManager instance;
	SavedGame save;

	bool isSaving;

	// Use this for initialization

	
	void Awake()
	{

		if (instance == null)
		{
			// Play Games sign-in runs only for the first instance.
			Screen.fullScreen = false;
			// set up the social component
			PlayGamesPlatform.Activate();
			// Activate the Play Games platform. This will make it the default
			// implementation of Social.Active
			// Authenticate and log the result.
			// This call needs to be made before we can proceed to other calls in the
			// Social API.
			Social.localUser.Authenticate((bool success) =>
			{
				print("google play games login success: " + success);
			});

			instance = this;
			DontDestroyOnLoad(gameObject);

			Load();
		}
		else
		{
			DestroyObject(gameObject);
		}
	}
	/// <summary>
	/// Batches writes: the first change starts a 10-second wait, and one write then saves every
	/// change made meanwhile.
	/// </summary>
	void SaveDelayed()
	{
		if (isSaving)
		{
			return;
		}

		StartCoroutine(saveRoutine());
	}

	IEnumerator saveRoutine()
	{
		isSaving = true;

		yield return new WaitForSeconds(10);

		Save();

		isSaving = false;
	}

	void Load()
	{
		string json = PlayerPrefs.GetString("save");
		save = JsonUtility.FromJson<SavedGame>(json);

		// If parsing gives null, a new SavedGame with its default values is used.
		if (save == null)
		{
			save = new SavedGame();
		}

	}

	void Save()
	{
		string json = JsonUtility.ToJson(save);

		PlayerPrefs.SetString("save", json);
	}



	/// <summary>
	/// JsonUtility stores these public fields by name, so renaming one loses its saved value.
	/// </summary>
	[Serializable]
	public class SavedGame
	{
		public float musicVolume = 1;
		public float sfxVolume = 1;
		public bool muted = false;
		public string currentSkin = "normal";
		public float bestScore;
		public float bestTime;

	}


	/// <summary>
	/// Every setter schedules a delayed save.
	/// </summary>
	public float musicVolume
	{

		get
		{
			return save.musicVolume;
		}
		set
		{
			save.musicVolume = value;
			SaveDelayed();
		}
	}
	public float sfxVolume
	{
		get
		{
			return save.sfxVolume;
		}
		set
		{
			save.sfxVolume = value;
			SaveDelayed();
		}
	}

	public bool muted
	{
		get
		{
			return save.muted;
		}
		set
		{
			save.muted = value;
			SaveDelayed();
		}
	}

	public float bestTime
	{
		get
		{
			return save.bestTime;
		}
		set
		{
			save.bestTime = value;
			SaveDelayed();
		}
	}



	public float bestScore
	{
		get
		{
			return save.bestScore;
		}
		set
		{
			save.bestScore = value;
			SaveDelayed();
		}
	}


	public string currentSkin
	{
		get
		{
			return save.currentSkin;
		}
		set
		{
			save.currentSkin = value;
			SaveDelayed();
		}
	}

}
