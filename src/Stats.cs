/*
 * Keeps the player's stats for a run: score, money, health, survival time, distance, a multiplier,
 * per-enemy kill counts and whether each boss was beaten without damage. Other scripts reach it
 * through the static instance and call its add, increase and decrease methods. Update builds the
 * multiplier, distance, timer and a one-time death check from that state. Kill counts are also
 * passed to GameSaveManager, and exceptions from those calls are caught and discarded. Boss
 * tracking expects StartBossFight, then any DecreasePlayerHealth calls, then EndBossFight.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

//This script tracks the players stats
public class Stats : MonoBehaviour {

   


    //An instance scheme, 
    public static Stats instance;
    

    //this is for stats like time and score in game
    private int shots;
    private int score;
    private int sector;
    private int destructionForMultiplier;
    private int distance;
    private float time;
    public int largeAstroidScore;
    public int medAstroidScore;
    public int smallAstroidScore;
    public int commonEnemyShipScore;
    public int secondsNeededForMultiplierIncrease;
    public int destroyedObjectsNeededForMultiplierIncrease;
    /// <summary>
    /// One flag per enemy type killed, in the order of the switch in AddObjectDestroyed: 0 is
    /// kamakazi and 7 is breathingboss.
    /// </summary>
    public bool[] enemiesDestroyed;


    private bool destroyDragaonNoDamageTaken;
    private bool destroyBreathingNoDamageTaken;
    private bool dragonSpawned;
    private bool breathingSpawned;
    private bool dragonTakenDamage;
    private bool breathingTakenDamage;
    

    public bool godMode;

    public float maxShipHealth;




    private int money;
    private float shipHealth;
    private bool dead;
    private bool didTakeDamage;
    private bool didTakeUpgrade;
    private bool didTakeHealth;
    /// <summary>
    /// Nine counters indexed by casting an Enemy value to int.
    /// </summary>
    private int[] ObjectsDestroyed;
    public float multiplierIncrease;
    public GameObject player;


    /// <summary>
    /// Set to -1 to mark that no multiplier streak is running.
    /// </summary>
    private float previousTime;
    private float multiplier;


    public MenuController menuController;
    

    public int multiShotLevel;


	// Use this for initialization
	void Awake () {
        // Runs Start before publishing instance, so the fields are set before other scripts can
        // reach this object; Unity later calls Start again, which resets them once more.
        Start();
        instance = this;

    }

    public void Start()
    {
        sector = 0;
        money = 0;
        // Current health starts at whatever max is set in the inspector.
        shipHealth = maxShipHealth;
        destructionForMultiplier = 0;
        previousTime = -1;
        dead = false;
        didTakeDamage = false;
        didTakeUpgrade = false;
        didTakeHealth = false;
        ObjectsDestroyed = new int[9];
        enemiesDestroyed = new bool[8];
        destroyBreathingNoDamageTaken = false;
        destroyDragaonNoDamageTaken = false;
        dragonSpawned = false;
        breathingSpawned = false;
        dragonTakenDamage = false;
        breathingTakenDamage = false;

        multiShotLevel = 0;
    }

  

    void OnEnable()
    {
        dead = false;
        time = 0;
        
    }

    void OnDisable()
    {
        // Restores full health when the component is disabled.
        shipHealth = maxShipHealth;
        
    }

	// Update is called once per frame
	void Update () {
        // Example with a 3 second window and 5 objects needed: 6 destructions counted 2 s after
        // previousTime raise the multiplier and restart the count; once more than 3 s pass, the
        // multiplier drops to 0. While fewer objects have been counted inside the window, the
        // count keeps growing.
        if (destructionForMultiplier > 0) {
            float timeCheck = Time.time - previousTime;

            if ((timeCheck < secondsNeededForMultiplierIncrease) && (destructionForMultiplier > destroyedObjectsNeededForMultiplierIncrease))
            {
                multiplier += multiplierIncrease;
                previousTime = Time.time;
                destructionForMultiplier = 0;

            }
            else if (timeCheck > secondsNeededForMultiplierIncrease)
            {
                previousTime = -1;
                multiplier = 0;
                destructionForMultiplier = 0;

            }

        }

        if (player != null)
        {
            // Distance between this object and the player, truncated to an int.
            distance = (int)Vector2.Distance(transform.position, player.transform.position);
        }

        // The dead flag makes PlayIsDead fire once; OnEnable clears it again.
        if (!dead && GetPlayerHealth() <= 0)
        {
            dead = true;
            if (GameStateController.instance != null) GameStateController.instance.PlayIsDead();
        }

        // The run timer stops once the player is dead.
        if (!dead)
        {
            time += Time.deltaTime;
        }


    }

    /// <summary>
    /// Adds this run's distance to the saved total only while a game is playing.
    /// </summary>
    public int GetTotalDistance(int star)
    {
        int totalDistance = GameSaveManager.instance.GetTotalDistance(star);
        if (menuController.GamePlaying())
        {
            totalDistance += distance;
        }
        return totalDistance;

    }

    

    public float GetTime()
    {
        return time;
    }

    public int GetScore()
    {
        return score;
    }

    public void AddScore(int scoreValue)
    {
        score = score + scoreValue;
    }

    /// <summary>
    /// Clears only score and time; money, health and kill counts are left as they are.
    /// </summary>
    public void Reset()
    {
        score = 0;
        time = 0f;
    }

    public bool DidTakeDamage()
    {
        return didTakeDamage;
    }

    public bool DidTakeUpgrade()
    {
        return didTakeUpgrade;
    }

    public bool DidTakeHealth()
    {
        return didTakeHealth;
    }
    public void TakeUpgrade()
    {
        didTakeUpgrade = true;
    }
    public void TakeHealth()
    {
        didTakeHealth = true;
    }

   

    /// <summary>
    /// In god mode health and didTakeDamage are left alone, but the boss damage flags are still
    /// set, so a no-damage boss result cannot be earned in god mode.
    /// </summary>
    public void DecreasePlayerHealth(float healthDecrease)
    {
        if (!godMode)
        {
            shipHealth = shipHealth - healthDecrease;
            didTakeDamage = true;
        }

        if(breathingSpawned)
        {
            breathingTakenDamage = true;
        }

        if(dragonSpawned)
        {
            dragonTakenDamage = true;
        }
    }




    
    
    public float GetPlayerHealth(){
        return shipHealth;
    }

    /// <summary>
    /// Sets max and current health together, so the ship starts the new maximum at full health.
    /// </summary>
    public void SetPlayerHealth(int armorHealth)
    {
        maxShipHealth = armorHealth;
        shipHealth = maxShipHealth;
    }

    public float GetMaxHealth()
    {
        return maxShipHealth;

    }

    /// <summary>
    /// Example: 25 health of 100 gives 0.25.
    /// </summary>
    public float GetHealthPercentage()
    {
        return shipHealth / maxShipHealth;
    }

    /// <summary>
    /// Clamps to the maximum. Example: 90 of 100 plus 20 gives 100, not 110.
    /// </summary>
    public void IncresePlayerHealth(float healthIncrese)
    {
        if (shipHealth + healthIncrese > maxShipHealth)
        {
            shipHealth = maxShipHealth;
        }
        else
        {
            shipHealth = shipHealth + healthIncrese;
        }
        
    }

    public int GetDistance()
    {
        return distance;
    }


    /// <summary>
    /// Relies on every Enemy value being below 9, the size of ObjectsDestroyed.
    /// </summary>
    public int GetEnemiesDestroyed(Enemy enemy)
    {
        return ObjectsDestroyed[(int)enemy];
    }

    /// <summary>
    /// Sums all nine counters; asteroids never reach these counters, so they are not included.
    /// </summary>
    public int GetTotalEnemiesDestroyed()
    {
        int total = 0;

        for (int i = 0; i < ObjectsDestroyed.Length; i++)
        {
            total += ObjectsDestroyed[i];
        }

        return total;

    }

    /// <summary>
    /// Example: "Gyre(Clone)" becomes "gyre". Any name containing "astroid" goes only to the save
    /// manager, and a name that matches no case is ignored.
    /// </summary>
    public void AddObjectDestroyed(string name)
    {
        string lowerName = name.ToLower();

        lowerName = lowerName.Replace("(clone)", String.Empty);
        if (lowerName.Contains("astroid"))
        {
            try
            {
                GameSaveManager.instance.IncrementAstroids();
            }
            catch
            {

            }
        }
        else
        {


            switch (lowerName)
            {
                case ("kamakazi"):
                    ObjectsDestroyed[(int)Enemy.Kamakazi]++;
                    // The local counter has already gone up; if the save call throws, the
                    // enemiesDestroyed flag below is not set.
                    try
                    {
                        GameSaveManager.instance.IncrementEnemiesDestroy(Enemy.Kamakazi);
                        enemiesDestroyed[0] = true;
                    }
                    catch
                    {

                    }
					break;


                case ("arbalest"):
                    ObjectsDestroyed[(int)Enemy.Arbalest]++;
                    try
                    {
                        GameSaveManager.instance.IncrementEnemiesDestroy(Enemy.Arbalest);
                        enemiesDestroyed[1] = true;
                    }
                    catch
                    {

                    }
					break;


                case ("gyre"):
                    ObjectsDestroyed[(int)Enemy.Gyre]++;
                    try
                    {
                        GameSaveManager.instance.IncrementEnemiesDestroy(Enemy.Gyre);
                        enemiesDestroyed[2] = true;
                    }
                    catch
                    {

                    }
                    break;


                case ("turret"):
                    ObjectsDestroyed[(int)Enemy.Turret]++;
                    try
                    {
                        GameSaveManager.instance.IncrementEnemiesDestroy(Enemy.Turret);
                        enemiesDestroyed[3] = true;
                    }
                    catch
                    {

                    }
					break;


                case ("twinhead"):
                    ObjectsDestroyed[(int)Enemy.TwinHead]++;
                    try
                    {
                        GameSaveManager.instance.IncrementEnemiesDestroy(Enemy.TwinHead);
                        enemiesDestroyed[4] = true;
                    }
                    catch
                    {

                    }
					break;


                case ("flytrap"):
                    ObjectsDestroyed[(int)Enemy.FlyTrap]++;
                    try
                    {
                        GameSaveManager.instance.IncrementEnemiesDestroy(Enemy.FlyTrap);
                        enemiesDestroyed[5] = true;
                    }
                    catch
                    {

                    }
					break;


                case ("dragonsnake"):
                    ObjectsDestroyed[(int)Enemy.DragonSnake]++;
                    try
                    {
                        GameSaveManager.instance.IncrementEnemiesDestroy(Enemy.DragonSnake);
                        enemiesDestroyed[6] = true;
                    }
                    catch
                    {

                    }
					break;


                case("breathingboss"):
                    ObjectsDestroyed[(int)Enemy.BreathingGuy]++;
                    try
                    {
                        GameSaveManager.instance.IncrementEnemiesDestroy(Enemy.BreathingGuy);
                        enemiesDestroyed[7] = true;
                    }
                    catch
                    {

                    }
					break;
            }
        }




    }

    /// <summary>
    /// True only when all eight enemy flags are set.
    /// </summary>
    public bool GetEnemiesKilled()
    {
        for(int i = 0; i < enemiesDestroyed.Length; i++)
        {
            if(!enemiesDestroyed[i])
            {
                return false;
            }
        }
        return true;
        
    }

    public void ResetMoney()
    {
        money = 0;
    }

    public void AddMoney(int amount)
    {
        money += amount;
    }

    public int GetMoney()
    {
        return money;
    }

    public void SetSector(int newSector)
    {
        sector = newSector;
    }

    public int GetSector()
    {
        return sector;
    }

    /// <summary>
    /// Any enemy other than BreathingGuy reports the dragon's result.
    /// </summary>
    public bool BossFightNoDamage(Enemy enemy)
    {
        if (enemy == Enemy.BreathingGuy)
        {
            return destroyBreathingNoDamageTaken;

        }
        return destroyDragaonNoDamageTaken;
    }

    public void StartBossFight(Enemy enemy)
    {
        if (enemy == Enemy.BreathingGuy)
        {
            breathingSpawned = true;

        }
        if (enemy == Enemy.DragonSnake)
        {
            dragonSpawned = true;
        }
    }

    /// <summary>
    /// A no-damage result stays true once earned, and only Start clears it. The damage and spawned
    /// flags are reset so the next fight of that boss is judged afresh.
    /// </summary>
    public void EndBossFight(Enemy enemy)
    {
        if (enemy == Enemy.BreathingGuy)
        {
            if (!breathingTakenDamage)
            {
                destroyBreathingNoDamageTaken = true;
            }
            breathingTakenDamage = false;
            breathingSpawned = false;

        }
        if (enemy == Enemy.DragonSnake)
        {
            if(!dragonTakenDamage)
            {
                destroyDragaonNoDamageTaken = true;
            }
            dragonTakenDamage = false;
            dragonSpawned = false;
        }
    }

}
