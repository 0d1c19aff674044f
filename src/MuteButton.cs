/*
 * Keeps a Toggle in sync with the saved mute setting. The toggle shows "sound on", so its value is
 * the inverse of muted.
 */
using UnityEngine;
using UnityEngine.UI;

public class MuteButton : MonoBehaviour
{


	Toggle muteButton;

	void Awake()
	{
		muteButton = GetComponent<Toggle>();
	}

	// Use this for initialization
	void Start()
	{
		if (NewGameSaveManager.instance != null)
		{
			muteButton.isOn = !NewGameSaveManager.instance.muted;
		}
	}
	/// <summary>
	/// This refreshes the toggle whenever the button is shown, in case muted changed elsewhere.
	/// </summary>
	void OnEnable()
	{
		if (NewGameSaveManager.instance != null)
		{
			muteButton.isOn = !NewGameSaveManager.instance.muted;
		}
	}

	public void OnChange(bool soundOn)
	{
		NewGameSaveManager.instance.muted = !soundOn;
	}

}
