/*
 * Keeps all of the player's progress in one serializable record in memory and fills it from local
 * preferences or from cloud and platform callbacks. It writes the record back after each change
 * that needs to last. Start activates the Google Play Games platform and signs in. Every load path
 * then normalizes the record through CheckSavedGame and loads the loading scene, with alreadyRan
 * making sure that happens only once. Setters that call Save store the record at once and schedule
 * a write to disk; the other setters change memory only until the next Save. A flag for a failed
 * high-score report survives restarts, so the report is retried after the next sign-in.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.Serialization.Formatters.Binary;

public class GameSaveManager : MonoBehaviour
{
    public const bool IS_GAMEJOLT = false;
    public const bool IS_KINDLE = false;
    public const bool IS_ARMORGAMES = false;
    public const bool IS_FACEBOOK = true;

    private const bool ACTIVATE_GAME_SERVICE = true;
    private const string HIGH_SCORE_ID_GOOGLE = "YOUR_LEADERBOARD_ID";
    private const string HIGH_SCORE_ID_APPLE = "GalacticJunk.FarthestDistance";
    /// <summary>
    /// Records whose version is below this value are dropped by CheckSavedGame and replaced with
    /// defaults. New records are stamped with CURRENT_VERSION_SAVEDGAME.
    /// </summary>
    private const int MIN_VERSION_SAVEDGAME = 15;
    private const int CURRENT_VERSION_SAVEDGAME = 15;
    private const string APP_42_APP_KEY = "YOUR_APP42_APP_KEY";
    private const string APP_42_SECRET_KEY = "YOUR_APP42_SECRET_KEY";
    /// <summary>
    /// Set once the loading scene has been requested, so that several load paths finishing (local,
    /// cloud, callbacks) never load it twice.
    /// </summary>
    private bool alreadyRan = false;
    /// <summary>
    /// The stored record, serialized as a whole by PlayerPrefsSerializer. Its field initializers
    /// are the defaults a new player gets and the values CheckSavedGame falls back to. The arrays
    /// of length 3, and the first dimension of enemyCount, hold one counter per star or mission
    /// slot. Every event increments all three slots together, and ResetOverallData clears one slot
    /// when that slot's mission changes, so each slot counts progress since its mission began.
    /// </summary>
    [Serializable]
    class SavedGame
    {
        public int version = CURRENT_VERSION_SAVEDGAME;
        /// <summary>
        /// Starts true, so a new record has no pending report. False means the last ReportScore
        /// failed, and doneAuthenticateing will send highScore again.
        /// </summary>
        public bool submitedScoreSucess = true;
        public int highScore;
        public int currency;
        public int star;
        public int utility;
        public int playCount;
        public int utilitiesCount;
        /// <summary>
        /// Stays false until GetUtilitiesUsed is first called; UseUtility adds to utilitiesCount
        /// only after that.
        /// </summary>
        public bool countUtilities;
        public int[] upgrades = new int[7];
        public int[] missionIndex = new int[3];
        /// <summary>
        /// Rows are the three slots; columns are indexed by (int)Enemy.
        /// </summary>
        public int[,] enemyCount = new int[3, 9];
        public int[] overallDistance = new int[3];
        public int[] asteroidsDestroyed = new int[3];
        public int[] moneySpent = new int[3];
        public int[] powerUpFound = new int[6];
        public int[] enemyFound = new int[8];
        public int[] achievements = new int[12];
        public int[] utilitiesUsed = new int[6];
        public int overallMoneyEarned;
        public bool googlePlay = false;
        public int lastAdTime = 0;
        public float volume = 1f;
        public float sfxVolume = 1f;
        public int skinIndex = 0;
        public bool mute = false;
        public bool gamePlayHint = false;
        public bool hints = true;
        public int lastAdTime2 = 0;
        public bool runtutorial = true;
        public bool boughtShipSkin = false;
		public string userName = string.Empty;
        public float pov = 1f;
    }

    public static GameSaveManager instance;
    private SavedGame savedGame = new SavedGame();
    public GameObject facebookAsk;
    public MouseClicked skip;
    public TextMesh waiting;

    void Awake()
    {
        instance = this;
    }

    void Start()
    {
        GooglePlayGames.PlayGamesPlatform.Activate();
        // The callback ignores the success flag, so the local save is loaded and the game
        // continues whether or not sign-in worked.
        Social.localUser.Authenticate((bool success) => doneAuthenticateing());
    }

    public void GameJoltLoad(string data)
    {
        // With no remote data, the local save is loaded through doneAuthenticateing.
        if (data == null || data.Equals(string.Empty))
        {
            doneAuthenticateing();
        }
        else
        {
            try
            {
                // The data arrives as Base64 text. A failure in decoding, in deserializing, or in
                // any step after them lands in the catch and also falls back to the local save.
                savedGame = PlayerPrefsSerializer.ToObject<SavedGame>(Convert.FromBase64String(data));
                Debug.Log("Works2");
                CheckSavedGame();
                if (!alreadyRan)
                {
                    Debug.Log("Ran Load Level 6");
                    Application.LoadLevel("LoadingScene");
                    alreadyRan = true;
                }
            }
            catch { 
                doneAuthenticateing(); 
            }
        }
    }

    private void serviceNotReadyHandler(string error)
    {
        Debug.Log("Service is not ready, error: " + error);
        doneAuthenticateing();
    }

    private void serviceReadyHandler()
    {
        Debug.Log("Done authenticating game circle");
        doneAuthenticateing();
    }

    void AuthCallbackPublic() { }

    /// <summary>
    /// Animates a waiting label until skip reports a press. Every 0.1 s a dot is added and any run
    /// of five dots is removed, so an empty label cycles through ., .., ..., .... and back to
    /// empty. After the press it hides skip's parent object and continues as a finished sign-in
    /// would.
    /// </summary>
    private IEnumerator askUser()
    {
        while (!skip.IsMouseDown())
        {
            yield return new WaitForSeconds(.1f);
            waiting.text += ".";
            waiting.text = waiting.text.Replace(".....", string.Empty);
        }
        waiting.text = "Loading!";
        skip.transform.parent.gameObject.SetActive(false);
        doneAuthenticateing();
    }

    /// <summary>
    /// The common end of every sign-in outcome. It loads the local save, which also triggers the
    /// scene load, and reports highScore again when the last report failed.
    /// </summary>
    private void doneAuthenticateing()
    {
        Load();
        if (!savedGame.submitedScoreSucess)
        {
            SubmitScore();
        }
    }

    /// <summary>
    /// A null result or a failed deserialization keeps the record already in memory. In every case
    /// the record is then normalized and the scene is loaded once.
    /// </summary>
    public void App42LoadCallBack(byte[] data)
    {
        try
        {
            SavedGame loadedGame = PlayerPrefsSerializer.ToObject<SavedGame>(data);
            if (loadedGame != null)
            {
                savedGame = loadedGame;
            }
        }
        catch
        {
            print("cloud game save was not loaded");
        }
        CheckSavedGame();
        if (!alreadyRan)
        {
            Debug.Log("Ran Load Level 10");
            Application.LoadLevel("LoadingScene");
            alreadyRan = true;
        }
    }

    #region Save Data Functions
    #region Upgrades
    public int GetMissionIndex(int mission)
    {
        return savedGame.missionIndex[mission];
    }
    public void SetMissionIndex(int mission, int index)
    {
        savedGame.missionIndex[mission] = index;
        // Starting a new mission in this slot clears that slot's counters, so its progress is
        // measured from now on.
        ResetOverallData(mission);
        Save();
    }
    /// <summary>
    /// Zeroes one slot's distance, all of its enemy counts, its asteroids and its money spent. The
    /// parameter selects one of the three slots, the same index SetMissionIndex passes.
    /// </summary>
    private void ResetOverallData(int star)
    {
        savedGame.overallDistance[star] = 0;
        for (int i = 0; i < savedGame.enemyCount.GetLength(1); i++)
        {
            savedGame.enemyCount[star, i] = 0;
        }
        savedGame.asteroidsDestroyed[star] = 0;
        savedGame.moneySpent[star] = 0;
    }
    public int GetTotalDistance(int star)
    {
        return savedGame.overallDistance[star];
    }
    public int GetStar()
    {
        return savedGame.star;
    }
    public void AddStar(int amount)
    {
        savedGame.star += amount;
        Save();
    }
    #endregion

    #region Score
    public int GetHighScore()
    {
        return savedGame.highScore;
    }
    /// <summary>
    /// Every finished run adds its distance to all three slot totals, but only a new best saves and
    /// reports to the leaderboard; otherwise the totals stay in memory until some later Save.
    /// Example: with highScore 500, a distance of 420 adds 420 to each total and saves nothing. A
    /// distance of 600 also sets highScore to 600, saves and submits.
    /// </summary>
    public void SetHighScore(int distance)
    {
        for (int i = 0; i < 3; i++)
        {
            savedGame.overallDistance[i] += distance;
        }
        if (savedGame.highScore < distance)
        {
            savedGame.highScore = distance;
            Save();
            SubmitScore();
        }
    }
    #endregion

    #region Upgrades
    public int GetUpgradeStage(Upgrades upgrade)
    {
        return savedGame.upgrades[(int)upgrade];
    }
    public void SetUpgradeStage(Upgrades upgrade, int stage)
    {
        savedGame.upgrades[(int)upgrade] = stage;
        Save();
    }
    #endregion

    #region Currency
    public int GetCurrency()
    {
        return savedGame.currency;
    }
    /// <summary>
    /// The amount is not checked against the balance here, so callers check it first. Spending is
    /// also counted into all three moneySpent slots.
    /// </summary>
    public void ReduceCurrency(int amount)
    {
        savedGame.currency -= amount;
        SpendMoney(amount);
        Save();
    }
    public void AddCurrency(int amount)
    {
        // Increments the money achievement once for each thousand boundary that overallMoneyEarned
        // crosses. Example: earned 2750 and amount 600 gives 750 + 600 = 1350, so one increment.
        // Amount 2400 gives 3150, so three increments. Amount 200 gives 950, so none.
        int moneyOverThousands = savedGame.overallMoneyEarned % 1000;
        if (moneyOverThousands + amount >= 1000)
        {
            int numberOfAchievementsNeedToBeEarned = (moneyOverThousands + amount) / 1000;
            // The cast expects Social.Active to be the PlayGamesPlatform activated in Start; the
            // result callback does nothing.
            for (int i = 0; i < numberOfAchievementsNeedToBeEarned; i++)
            {
                ((GooglePlayGames.PlayGamesPlatform)Social.Active).IncrementAchievement("YOUR_ACHIEVEMENT_ID", 1, delegate(bool success)
                {
                    
                });
            }
        }

        savedGame.overallMoneyEarned += amount;
        savedGame.currency += amount;
        Save();
    }
    #endregion
    #endregion

    #region Game Service Functions
    /// <summary>
    /// Marks the current high score as unsent and stores that, so doneAuthenticateing retries it on
    /// a later launch.
    /// </summary>
    public void ReportHighScoreFailure()
    {
        savedGame.submitedScoreSucess = false;
        Save();
    }

    private void SubmitScore()
    {
        print("SUBMIT SCORE ENTER");
        // ReportScore finishes asynchronously, so the EXIT print can run before the callback. The
        // callback then records success or failure and saves.
        Social.ReportScore(savedGame.highScore, HIGH_SCORE_ID_GOOGLE, delegate(bool success)
        {
            if (success)
            {
                savedGame.submitedScoreSucess = true;
                Save();
            }
            else
            {
                ReportHighScoreFailure();
            }
        });
        print("SUBMIT SCORE EXIT");
    }
    #endregion

    #region Cloud Save Functions
    /// <summary>
    /// Stores the serialized record in PlayerPrefs at once, then restarts a two-second timer before
    /// PlayerPrefs.Save writes the prefs to disk. Several saves within two seconds therefore lead
    /// to a single disk write after the last one. Stopping by name works because the coroutine is
    /// also started by name.
    /// </summary>
    private void Save()
    {
        PlayerPrefsSerializer.Save("savedGame1", savedGame);
        StopCoroutine("SaveDelay");
        StartCoroutine("SaveDelay");
    }

    private IEnumerator SaveDelay()
    {
        yield return new WaitForSeconds(2);
        PlayerPrefs.Save();
    }

    /// <summary>
    /// PlayerPrefsSerializer.Load gives back a new record when the key is missing or unreadable, so
    /// a first launch ends up with defaults.
    /// </summary>
    private void Load()
    {
        savedGame = PlayerPrefsSerializer.Load<SavedGame>("savedGame1");
        CheckSavedGame();
        if (!alreadyRan)
        {
            Application.LoadLevel("LoadingScene");
            alreadyRan = true;
        }
    }

    /// <summary>
    /// Rebuilds the record from defaults. A version at or above MIN_VERSION_SAVEDGAME copies every
    /// field; an older version leaves the whole record at defaults. A null string or array in the
    /// data keeps its default. Non-null arrays are taken by reference, with their stored lengths
    /// unchanged.
    /// </summary>
    public void CheckSavedGame()
    {
        SavedGame temp = new SavedGame();
        if (savedGame.version >= MIN_VERSION_SAVEDGAME)
        {
            temp.submitedScoreSucess = savedGame.submitedScoreSucess;
            temp.highScore = savedGame.highScore;
            temp.currency = savedGame.currency;
            temp.star = savedGame.star;
            temp.version = savedGame.version;
            temp.playCount = savedGame.playCount;
            temp.utility = savedGame.utility;
            temp.utilitiesCount = savedGame.utilitiesCount;
            temp.countUtilities = savedGame.countUtilities;
            temp.overallMoneyEarned = savedGame.overallMoneyEarned;
            temp.googlePlay = savedGame.googlePlay;
            temp.lastAdTime = savedGame.lastAdTime;
            temp.lastAdTime2 = savedGame.lastAdTime2;
            temp.skinIndex = savedGame.skinIndex;
            temp.mute = savedGame.mute;
            temp.volume = savedGame.volume;
            temp.gamePlayHint = savedGame.gamePlayHint;
            temp.sfxVolume = savedGame.sfxVolume;
            temp.hints = savedGame.hints;
            temp.runtutorial = savedGame.runtutorial;
            temp.pov = savedGame.pov;
            temp.boughtShipSkin = savedGame.boughtShipSkin;
			if(savedGame.userName != null)
			{
				temp.userName = savedGame.userName;
			}
            if (savedGame.upgrades != null)
            {
                temp.upgrades = savedGame.upgrades;
            }
            if (savedGame.missionIndex != null)
            {
                temp.missionIndex = savedGame.missionIndex;
            }
            if (savedGame.enemyCount != null)
            {
                temp.enemyCount = savedGame.enemyCount;
            }
            if (savedGame.overallDistance != null)
            {
                temp.overallDistance = savedGame.overallDistance;
            }
            if (savedGame.asteroidsDestroyed != null)
            {
                temp.asteroidsDestroyed = savedGame.asteroidsDestroyed;
            }
            if (savedGame.moneySpent != null)
            {
                temp.moneySpent = savedGame.moneySpent;
            }
            if (savedGame.powerUpFound != null)
            {
                temp.powerUpFound = savedGame.powerUpFound;
            }
            if (savedGame.enemyFound != null)
            {
                temp.enemyFound = savedGame.enemyFound;
            }
            if (savedGame.achievements != null)
            {
                temp.achievements = savedGame.achievements;
            }
            if (savedGame.utilitiesUsed != null)
            {
                temp.utilitiesUsed = savedGame.utilitiesUsed;
            }
        }
        savedGame = temp;
    }

    /// <summary>
    /// Callback for a cloud state load. Only a successful load with readable data replaces the
    /// record; otherwise the record in memory is kept. In every case the record is normalized and
    /// the scene is loaded once.
    /// </summary>
    public void OnStateLoaded(bool success, int slot, byte[] data)
    {
        if (success)
        {
            try
            {
                SavedGame loadedGame = PlayerPrefsSerializer.ToObject<SavedGame>(data);
                if (loadedGame != null)
                {
                    savedGame = loadedGame;
                }
            }
            catch
            {
                print("cloud game save was not loaded");
            }
        }

        CheckSavedGame();
        if (!alreadyRan)
        {
            Debug.Log("Ran Load Level 2");
            Application.LoadLevel("LoadingScene");
            alreadyRan = true;
        }
    }

    /// <summary>
    /// Keeps whichever copy has more currency; equal currency picks the server copy. Example: local
    /// 300 and server 300 returns serverData.
    /// </summary>
    public byte[] OnStateConflict(int slot, byte[] localData, byte[] serverData)
    {
        SavedGame localGame = PlayerPrefsSerializer.ToObject<SavedGame>(localData);
        SavedGame serverGame = PlayerPrefsSerializer.ToObject<SavedGame>(serverData);
        if (localGame.currency > serverGame.currency)
        {
            return localData;
        }
        else
        {
            return serverData;
        }
    }
    #endregion

    public void SetBoughtSkin()
    {
        savedGame.boughtShipSkin = true;
        Save();
    }

    public bool IsBoughtSkin()
    {
        return savedGame.boughtShipSkin;
    }

    /// <summary>
    /// SetPov, SetSkinIndex, SetMute, SetVolume and SetSFXVolume change memory only; their values
    /// are stored with the next Save made by another setter.
    /// </summary>
    public void SetPov(float pov)
    {
        savedGame.pov = pov;
    }
    public float GetPov()
    {
        return savedGame.pov;
    }

    public void SetHints(bool hints)
    {
        savedGame.hints = hints;
        Save();
    }
    public bool GetHints()
    {
        return savedGame.hints;
    }

    public int GetSkinIndex()
    {
        return savedGame.skinIndex;
    }
    public void SetSkinIndex(int index)
    {
        savedGame.skinIndex = index;
    }
    public void SetMute(bool mute)
    {
        savedGame.mute = mute;
    }
    public bool GetMute()
    {
        return savedGame.mute;
    }

    public void SetFirstGameHint(bool gamePlayHint)
    {
        savedGame.gamePlayHint = gamePlayHint;
        Save();
    }
    public bool GetFirstGameHint()
    {
        return savedGame.gamePlayHint;
    }

    public void SetVolume(float volume)
    {
        savedGame.volume = volume;
    }
    public float GetVolume()
    {
        return savedGame.volume;
    }
    public void SetSFXVolume(float sfxVolume)
    {
        savedGame.sfxVolume = sfxVolume;
    }
    public float GetSFXVolume()
    {
        return savedGame.sfxVolume;
    }
    public int GetOverallMoneyEarned()
    {
        return savedGame.overallMoneyEarned;
    }
    /// <summary>
    /// Marks the achievement when accomplished is true and returns its stored state either way, so
    /// passing false only queries it.
    /// </summary>
    public bool Achievement(int achievement, bool accomplished)
    {
        if (accomplished)
        {
            savedGame.achievements[achievement] = 1;
            Save();
        }
        if (savedGame.achievements[achievement] == 1)
        {
            return true;
        }
        return false;
    }

    public void GiveApp42Achivement(string achivementName, string achivementDescription)
    {
    }

    /// <summary>
    /// Index 0 selects lastAdTime; any other index selects lastAdTime2.
    /// </summary>
    public int GetLastAdTime(int index)
    {
        if (index == 0)
        {
            return savedGame.lastAdTime;
        }
        return savedGame.lastAdTime2;
    }
    public void SetLastAdTime(int time, int index)
    {
        if (index == 0)
        {
            savedGame.lastAdTime = time;
            Save();
        }
        else
        {
            savedGame.lastAdTime2 = time;
            Save();
        }
    }

	public void SetUserName (string name)
	{
		savedGame.userName = name;
		Save();
	}
	
	public string GetUserName ()
	{
		return savedGame.userName;
	}


    /// <summary>
    /// Returns true only the first time a power-up is found. The flag is not saved here; it is
    /// stored with the next Save.
    /// </summary>
    public bool NewPowerUpFound(int powerUp)
    {
        if (savedGame.powerUpFound[powerUp] < 1)
        {
            savedGame.powerUpFound[powerUp] = 1;
            return true;
        }
        return false;
    }

    /// <summary>
    /// Follows the same first-time rule as NewPowerUpFound, for enemies. IsEnemyFound and
    /// AllEnemiesFound read the same flags.
    /// </summary>
    public bool EnemyFound(int enemy)
    {
        if (savedGame.enemyFound[enemy] < 1)
        {
            savedGame.enemyFound[enemy] = 1;

            return true;
        }
        return false;
    }

    public bool IsEnemyFound(int enemy)
    {
        if (savedGame.enemyFound[enemy] == 1)
        {
            return true;
        }
        return false;
    }

    public bool AllEnemiesFound()
    {
        for (int i = 0; i < savedGame.enemyFound.Length; i++)
        {
            if (savedGame.enemyFound[i] < 1)
            {
                return false;
            }
        }
        return true;
    }

    public void OnStateSaved(bool success, int slot)
    {
    }
    public int GetEnemiesDestroy(int star, Enemy enemy)
    {
        return savedGame.enemyCount[star, (int)enemy];
    }
    /// <summary>
    /// One destroyed enemy counts in all three slots; GetTotalEnemiesDestroyed sums one slot's row
    /// over every enemy column.
    /// </summary>
    public void IncrementEnemiesDestroy(Enemy enemy)
    {
        for (int i = 0; i < 3; i++)
        {
            savedGame.enemyCount[i, (int)enemy]++;
        }
    }
    public void IncrementPlayCount()
    {
        savedGame.playCount++;
    }
    public int GetTotalEnemiesDestroyed(int star)
    {
        int totalEnemiesDestroyed = 0;
        for (int i = 0; i < savedGame.enemyCount.GetLength(1); i++)
        {
            totalEnemiesDestroyed += savedGame.enemyCount[star, i];
        }
        return totalEnemiesDestroyed;
    }
    public int GetPlayCount()
    {
        return savedGame.playCount;
    }

    public Utility GetCurrentUtility()
    {
        return (Utility)savedGame.utility;
    }

    public void SetUtility(Utility utility)
    {
        savedGame.utility = (int)utility;
        Save();
    }

    /// <summary>
    /// Flags the utility as used at least once. It adds to utilitiesCount only after
    /// GetUtilitiesUsed has switched counting on.
    /// </summary>
    public void UseUtility(int utility)
    {
        if (savedGame.utilitiesUsed[utility] < 1)
        {
            savedGame.utilitiesUsed[utility] = 1;
        }
        if (savedGame.countUtilities)
        {
            savedGame.utilitiesCount++;
        }
    }

    public bool GetAllUtilitiesUsed()
    {
        for (int i = 0; i < savedGame.utilitiesUsed.Length; i++)
        {
            if (savedGame.utilitiesUsed[i] < 1)
            {
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// The first call turns counting on and saves, so the value returned is the number of uses
    /// since that first query, starting at zero.
    /// </summary>
    public int GetUtilitiesUsed()
    {
        if (!savedGame.countUtilities)
        {
            savedGame.countUtilities = true;
            Save();
        }
        return savedGame.utilitiesCount;
    }

    /// <summary>
    /// Adds the amount to all three slots; ResetOverallData clears only one slot.
    /// </summary>
    public void SpendMoney(int money)
    {
        savedGame.moneySpent[0] += money;
        savedGame.moneySpent[1] += money;
        savedGame.moneySpent[2] += money;
    }

    public int GetMoneySpent(int star)
    {
        return savedGame.moneySpent[star];
    }
    public bool ShouldRunTutoial()
    {
        return savedGame.runtutorial;
    }

    public void SetRunTurotial(bool shouldStart)
    {
        savedGame.runtutorial = shouldStart;
        Save();
    }
    public void IncrementAstroids()
    {
        for (int i = 0; i < 3; i++)
        {
            savedGame.asteroidsDestroyed[i]++;
        }
    }

    public int GetTotalAstroidsDestroyed(int star)
    {
        return savedGame.asteroidsDestroyed[star];
    }

    /// <summary>
    /// Shows the loading notification and waits one frame so it can appear. When signed in, it then
    /// opens the leaderboard or achievements UI. Otherwise it queues "Not Authenticated" and
    /// dismisses the notification. On the signed-in path the notification stays up, and
    /// OnApplicationPause dismisses it when the app resumes.
    /// </summary>
    public IEnumerator LaunchGooglePlayGames(bool leaderboards)
    {
        LoadingNotification.instance.Display();
        yield return null;
        if (leaderboards)
        {
            if (((GooglePlayGames.PlayGamesPlatform)Social.Active).IsAuthenticated()) 
            {
                ((GooglePlayGames.PlayGamesPlatform)Social.Active).ShowLeaderboardUI(HIGH_SCORE_ID_GOOGLE);
            }
            else
            {
                NotifierController.instance.stringBuffer.Enqueue("Not Authenticated");
                LoadingNotification.instance.Dismiss();
            }
        }
        else
        {
            if (((GooglePlayGames.PlayGamesPlatform)Social.Active).IsAuthenticated()) 
            {
                ((GooglePlayGames.PlayGamesPlatform)Social.Active).ShowAchievementsUI();
            }
            else
            {
                NotifierController.instance.stringBuffer.Enqueue("Not Authenticated");
                LoadingNotification.instance.Dismiss();
            }
        }
        yield return null;
    }

    /// <summary>
    /// Runs when the app resumes (pauseStatus false) and removes any loading notification still
    /// showing.
    /// </summary>
    void OnApplicationPause(bool pauseStatus)
    {
        if (!pauseStatus && LoadingNotification.instance != null)
        {
            LoadingNotification.instance.Dismiss();
        }
    }
}
