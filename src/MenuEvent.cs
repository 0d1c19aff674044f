/*
 * Exposes four menu transitions as serializable UnityEvents so their listeners can be wired in the
 * Inspector. The gameplay and death triggers also log an analytics screen when an analytics
 * instance exists, and two of the triggers switch the music.
 */
using UnityEngine;
using UnityEngine.Events;

public class MenuEvent : MonoBehaviour
{

	/// <summary>
	/// An empty subclass is needed because the generic-free UnityEvent must be a concrete
	/// serializable type to appear in the Inspector.
	/// </summary>
	[System.Serializable]
	public class OnResetToMainMenu : UnityEvent
	{

	}
	public OnResetToMainMenu m_OnResetToMainMenu = new OnResetToMainMenu();

	[System.Serializable]
	public class OnRetry : UnityEvent
	{

	}

	public OnRetry m_OnRetry = new OnRetry();

	[System.Serializable]
	public class OnStartGamePlay : UnityEvent
	{

	}

	public OnStartGamePlay m_OnStartGamePlay = new OnStartGamePlay();

	[System.Serializable]
	public class OnDead : UnityEvent
	{

	}

	public OnDead m_OnDead = new OnDead();

	public void OnTriggerResetToMainMenu()
	{
		// The listeners run before the music switches to the menu track.
		m_OnResetToMainMenu.Invoke();
		MusicController.instance.MainMenu();

	}

	public void OnTriggerRetry()
	{
		m_OnRetry.Invoke();

	}

	public void OnTriggerGamePlay()
	{

		// Analytics is optional, so the screen is logged only when an instance exists.
		if (GoogleAnalyticsV4.instance != null)
		{
			GoogleAnalyticsV4.instance.LogScreen("Game Play");
		}


		m_OnStartGamePlay.Invoke();
		MusicController.instance.GamePlay();


	}


	public void OnTriggerDead()
	{
		if (GoogleAnalyticsV4.instance != null)
		{
			GoogleAnalyticsV4.instance.LogScreen("Game Over");
		}
		m_OnDead.Invoke();

	}
}
