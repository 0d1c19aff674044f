/*
 * Holds the current GameState and switches the player and gameplay roots. Deactivating and then
 * reactivating an object fires its OnDisable and OnEnable, which is how the player and gameplay
 * are reset. Pausing freezes the game through Time.timeScale.
 */
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using UnityEngine;

public class GameStateController : MonoBehaviour
{

	public static GameStateController instance;
	public GameState currentState;
	public GameObject player;
	public GameObject gamePlay;
	public Animator menuAnimator;
	bool paused;

	// Use this for initialization
	void Awake()
	{
		instance = this;
		// Briefly activating gamePlay lets its components initialise before it is hidden.
		gamePlay.SetActive(true);
		gamePlay.SetActive(false);
		ChangeState(currentState);
	}

	// Update is called once per frame
	void Update()
	{
	}


	public void ChangeState(GameState newState)
	{

		switch (newState)
		{
		case GameState.Menu:
			// reset the player;
			player.SetActive(false);
			player.SetActive(true);
			break;
		case GameState.Paused:
			break;
		case GameState.GamePlay:
			break;
		default:
			break;
		}

		currentState = newState;
	}
	public void ChangeStateToGamePlay()
	{
		ChangeState(GameState.GamePlay);
	}

	public void ChangeStateToMainMenu()
	{
		ChangeState(GameState.Menu);
	}


	/*
	 * Called when the player dies;
	 */
	public void PlayIsDead()
	{
		player.SetActive(false);
		menuAnimator.SetTrigger("dead");

	}

	public void StartGamePlay()
	{
		player.SetActive(true);
		gamePlay.SetActive(false);
		// Turning it off first ensures OnEnable runs even if it was already active.
		gamePlay.SetActive(true);

		ShipIdleController.instance.ExplodeEngines();

	}

	public void QuitGamePlay()
	{
		// Pooled objects are cleared before the gameplay root is disabled.
		NewSpawnPool.instance.DisableAllGameObjects();

		gamePlay.SetActive(false);
		player.SetActive(false);
		player.SetActive(true);

	}
	public void TogglePause()
	{
		paused = !paused;
		if (paused)
		{
			// With a time scale of 0, physics and the WaitForSeconds waits used elsewhere stop
			// advancing.
			Time.timeScale = 0;

		}
		else
		{
			Time.timeScale = 1;
		}
	}
}
