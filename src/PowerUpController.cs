/*
 * Runs the player's timed junk power-ups and the one-at-a-time utility item. AddPieceOfJunk pushes
 * a piece code onto junkStack, turns on the matching flag or attachment and refills powerUpTime;
 * PowerUpTimer pops one layer each time that timer runs out, and RemoveJunk turns the popped
 * piece's effect off. Utilities held by GameSaveManager fire in CheckUtility on Space or the
 * utility button. UtilityTimer counts them down, and Update turns the current utility into flags
 * every frame. The stack, radar list and wrecking-ball poses are created in Start, so any call
 * that uses them needs Start to have run.
 */
using UnityEngine;
using System;
using System.Collections;

using System.Collections.Generic;

public class PowerUpController : MonoBehaviour
{
    /// <summary>
    /// DebugStateMachine maps these to junkStack codes: ps 0, sm 2, wb 3, r 4, ms 5.
    /// </summary>
    public enum JunkPiece {wb, ms, ps, r, sm, none};
    /// <summary>
    /// While this is none, DebugStateMachine does nothing.
    /// </summary>
    public JunkPiece currentDebugPiece = JunkPiece.none;

    //All Power UP gameObjects
    public GameObject player;
    public GameObject wreckingBall;
	public GameObject wreckingBall1;
	public GameObject wreckingBall2;
	public GameObject wreckingBall3;
	public GameObject wreckingBallConnector;
    public GameObject rammer;
    public GameObject topOfShip;
    public GameObject bottomOfShip;

    //Positions for wreckingBall
    Vector3 wreckingBallStartingPosition;
    /// <summary>
    /// Local child poses, indexed by child order, so ResetWreckingBall can put every piece back.
    /// </summary>
    Vector3[] wreckingPiecesStartingPosition;

    Vector3 wreckingBallStartingPosition1;
    Vector3[] wreckingPiecesStartingPosition1;

    Vector3 wreckingBallStartingPosition2;
    Vector3[] wreckingPiecesStartingPosition2;

    Vector3 wreckingBallStartingPosition3;
    Vector3[] wreckingPiecesStartingPosition3;

    Quaternion wreckingBallStartingRotation;
    Quaternion[] wreckingPiecesStartingRotation;

    Quaternion wreckingBallStartingRotation1;
    Quaternion[] wreckingPiecesStartingRotation1;

    Quaternion wreckingBallStartingRotation2;
    Quaternion[] wreckingPiecesStartingRotation2;

    Quaternion wreckingBallStartingRotation3;
    Quaternion[] wreckingPiecesStartingRotation3;

    //for junkRadar
    List<GameObject>junkRadarList;

    //connections
    public ShipController shipControllerScript;
    public DaBomb bombscript;
	public MenuController menuController;
    public Stats stats;
    public MouseClicked utilityButton;

    public AudioClip lighterStartSFX;
    public AudioClip lighterEndSFX;
    public AudioClip currentStartSFX;
    public AudioClip currentEndSFX;
    public AudioClip radarSFX;
    public AudioClip thrustStartSFX;
    public AudioClip thrustLoopSFX;
    public AudioClip magSFX;
    public AudioClip stealthModeSFX;
    /// <summary>
    /// Clip replayed back to back by UtilityAudioTimeCount while a utility runs; null means the
    /// utility loops no sound.
    /// </summary>
    private AudioClip currentUtilitySFX; //Current is an ITEM

    public int decreaseOfHealth;

	//Boolean if player experended a powerUp
	private int piceOfJunkInt;
	private bool stealthMode;
    private bool junkRadar;
	private bool wreckingBallBool;
	private bool rammerBool;
	private bool doubleShot;
	private bool everlastingBullet;
    private bool startUtilityTimer;

    private bool moneyMag;
    private bool healthMag;
    private bool lightWeight;

    /// <summary>
    /// Stops CheckUtility from firing again until the utility ends, is reset, or was a bomb.
    /// </summary>
    private bool utilityClicked;

    //Time
    private float powerUpTime;
    /// <summary>
    /// Seconds left on the running utility, started from maxUtilityTIme; it can dip slightly below
    /// zero before UtilityTimer ends the utility.
    /// </summary>
    private float utilityTime;
    /// <summary>
    /// Time.time after which the utility sound may start again.
    /// </summary>
    private float nextTimePlay;
    /// <summary>
    /// Seconds each junk layer lasts; powerUpTime counts down from this value.
    /// </summary>
    public float powerUpTimer = 20;
    public float maxUtilityTIme;

    //Junk buffer
    Stack<int> junkStack;

    //Power Up Found?
    public PowerUpFound powerUpFound;

    //Use this for initialization
    void Start()
    {
        //Junk piece buffer
        junkStack = new Stack<int>();
        junkRadarList = new List<GameObject>();

        //Set all power ups to false
        junkRadar = false;
        wreckingBallBool = false;
        rammerBool = false;
        everlastingBullet = false;
        startUtilityTimer = false;

        moneyMag = false;
        healthMag = false;
        lightWeight = false;

        currentUtilitySFX = null;

        // Starting at the current time lets the first utility sound play on the first frame after
        // it.
        nextTimePlay = Time.time;

        //Starting position for wreckingBall
        wreckingBallStartingPosition = wreckingBall.transform.position;
        wreckingBallStartingRotation = wreckingBall.transform.rotation;

		//Starting position for wreckingBall1
		wreckingBallStartingPosition1 = wreckingBall1.transform.position;
		wreckingBallStartingRotation1 = wreckingBall1.transform.rotation;

		//Starting position for wreckingBall2
		wreckingBallStartingPosition2 = wreckingBall2.transform.position;
		wreckingBallStartingRotation2 = wreckingBall2.transform.rotation;

		//Starting position for wreckingBall3
		wreckingBallStartingPosition3 = wreckingBall3.transform.position;
		wreckingBallStartingRotation3 = wreckingBall3.transform.rotation;

		//Starting position for wreckingPieces
		wreckingPiecesStartingPosition = new Vector3[wreckingBall.transform.childCount];
		wreckingPiecesStartingRotation = new Quaternion[wreckingBall.transform.childCount];

		//Starting position for wreckingPieces
		wreckingPiecesStartingPosition1 = new Vector3[wreckingBall1.transform.childCount];
		wreckingPiecesStartingRotation1 = new Quaternion[wreckingBall1.transform.childCount];

		//Starting position for wreckingPieces
		wreckingPiecesStartingPosition2 = new Vector3[wreckingBall2.transform.childCount];
		wreckingPiecesStartingRotation2 = new Quaternion[wreckingBall2.transform.childCount];

		//Starting position for wreckingPieces
		wreckingPiecesStartingPosition3 = new Vector3[wreckingBall3.transform.childCount];
		wreckingPiecesStartingRotation3 = new Quaternion[wreckingBall3.transform.childCount];

		// All four balls are indexed up to wreckingBall's child count, so each of the other three
		// needs at least that many children.
		for (int i = 0; i < wreckingBall.transform.childCount; i++)
        {
            wreckingPiecesStartingPosition[i] = wreckingBall.transform.GetChild(i).transform.localPosition;
            wreckingPiecesStartingRotation[i] = wreckingBall.transform.GetChild(i).transform.localRotation;

			wreckingPiecesStartingPosition1[i] = wreckingBall1.transform.GetChild(i).transform.localPosition;
			wreckingPiecesStartingRotation1[i] = wreckingBall1.transform.GetChild(i).transform.localRotation;

			wreckingPiecesStartingPosition2[i] = wreckingBall2.transform.GetChild(i).transform.localPosition;
			wreckingPiecesStartingRotation2[i] = wreckingBall2.transform.GetChild(i).transform.localRotation;

			wreckingPiecesStartingPosition3[i] = wreckingBall3.transform.GetChild(i).transform.localPosition;
			wreckingPiecesStartingRotation3[i] = wreckingBall3.transform.GetChild(i).transform.localRotation;
		}
    }

    /// <summary>
    /// Puts each ball back at the world pose recorded in Start and each child at its recorded local
    /// pose, undoing any movement since then.
    /// </summary>
    void ResetWreckingBall()
    {
        wreckingBall.transform.position = wreckingBallStartingPosition;
        wreckingBall.transform.rotation = wreckingBallStartingRotation;

		wreckingBall1.transform.position = wreckingBallStartingPosition1;
		wreckingBall1.transform.rotation = wreckingBallStartingRotation1;

		wreckingBall2.transform.position = wreckingBallStartingPosition2;
		wreckingBall2.transform.rotation = wreckingBallStartingRotation2;

		wreckingBall3.transform.position = wreckingBallStartingPosition3;
		wreckingBall3.transform.rotation = wreckingBallStartingRotation3;

		for (int i = 0; i < wreckingBall.transform.childCount; i++)
        {
            wreckingBall.transform.GetChild(i).transform.localPosition = wreckingPiecesStartingPosition[i];
            wreckingBall.transform.GetChild(i).transform.localRotation = wreckingPiecesStartingRotation[i];

			wreckingBall1.transform.GetChild(i).transform.localPosition = wreckingPiecesStartingPosition1[i];
			wreckingBall1.transform.GetChild(i).transform.localRotation = wreckingPiecesStartingRotation1[i];

			wreckingBall2.transform.GetChild(i).transform.localPosition = wreckingPiecesStartingPosition2[i];
			wreckingBall2.transform.GetChild(i).transform.localRotation = wreckingPiecesStartingRotation2[i];

			wreckingBall3.transform.GetChild(i).transform.localPosition = wreckingPiecesStartingPosition3[i];
			wreckingBall3.transform.GetChild(i).transform.localRotation = wreckingPiecesStartingRotation3[i];
		}
    }

    /// <summary>
    /// RemoveJunk pops just one layer. With powerUpTime at 0, the next unpaused PowerUpTimer pops
    /// another, and if layers still remain they get a fresh full timer.
    /// </summary>
    public void Restart()
    {
        RemoveJunk();
        powerUpTime = 0;
        utilityTime = 0;
    }

    //Junk power up managment state machine. Junk managers get/set powerUp and power timers
    void DebugStateMachine()
    {
        // Applies currentDebugPiece the way AddPieceOfJunk applies a piece and refills powerUpTime
        // on every call, but without the Stats calls or the notifier.
        if (currentDebugPiece != JunkPiece.none)
        {
            powerUpTime = powerUpTimer;

            int pieceOfJunk = 0;

            switch (currentDebugPiece)
            {
                case JunkPiece.ps:
                    pieceOfJunk = 0;
                    break;

                case JunkPiece.sm:
                    pieceOfJunk = 2;
                    break;

                case JunkPiece.ms:
                    pieceOfJunk = 5;
                    break;

                case JunkPiece.wb:
                    pieceOfJunk = 3;
                    break;

                case JunkPiece.r:
                    pieceOfJunk = 4;
                    break;
            }

            // If the same piece is already held, only the timer is refilled. A different piece
            // first drains every layer, so the old effect is switched off before the new one
            // starts.
            if (!junkStack.Contains(pieceOfJunk))
            {
                while (junkStack.Count > 0)
                {
                    RemoveJunk();
                }

                junkStack.Clear();
                junkStack.Push(pieceOfJunk);

                if (GameSaveManager.instance.NewPowerUpFound(pieceOfJunk) == false && GameSaveManager.instance.GetHints())
                {
                }

                switch (currentDebugPiece)
                {
                    case JunkPiece.ps:
                        everlastingBullet = true;
                        break;

                    case JunkPiece.sm:
                        stealthMode = true;
                        break;

                    case JunkPiece.wb:
                        wreckingBallBool = true;
                        AttachWreckingBall(true);
                        break;

                    case JunkPiece.r:
                        rammerBool = true;
                        AttachRammer(true);
                        break;

                    case JunkPiece.ms:
                        doubleShot = true;
                        break;
                }
            }

            piceOfJunkInt = pieceOfJunk;
        }
    }

	/// <summary>
	/// Input and utility flags are skipped while paused; the timers check pause themselves.
	/// </summary>
	void Update ()
    {
        if(PauseController.instance.IsPaused() == false)
        {
            CheckUtility();

            utilityButton.IsMouseDown();

            // While a utility runs, at most one of these four flags is true, matching
            // GetCurrentUtility; thrust and bomb set none of them.
            if (utilityTime > 0)
            {
                if (GameSaveManager.instance.GetCurrentUtility() == Utility.junkRadar)
                {
                    junkRadar = true;
                }
                else
                {
                    junkRadar = false;
                }

                if (GameSaveManager.instance.GetCurrentUtility() == Utility.healthMagnet)
                {
                    healthMag = true;
                }
                else
                {
                    healthMag = false;
                }

                if (GameSaveManager.instance.GetCurrentUtility() == Utility.moneyMagnet)
                {
                    moneyMag = true;
                }
                else
                {
                    moneyMag = false;
                }

                if (GameSaveManager.instance.GetCurrentUtility() == Utility.lightWeight)
                {
                    lightWeight = true;
                    // Lighter(true, true) is called on every frame light weight is active, not
                    // once; UtilityTimer calls Lighter(false, true) when any utility runs out.
                    shipControllerScript.Lighter(true, true);
                }
                else
                {
                    lightWeight = false;
                }

                if (GameSaveManager.instance.GetCurrentUtility() == Utility.thrust)
                {
                    // Thruster is likewise called on every unpaused frame while thrust is active.
                    shipControllerScript.Thruster();
                }
            }
            else
            {
                junkRadar = false;
                moneyMag = false;
                healthMag = false;
                lightWeight = false;
            }
        }

        //sound
        PowerUpTimer();
        // Both timers run after the input step, so a utility picked up this frame starts counting
        // down in the same frame.
        UtilityTimer();

        // The player's sound effects stop whenever no utility is held or gameplay isn't running.
        if (GameSaveManager.instance.GetCurrentUtility() == Utility.empty)
        {
            PlayerSFXController.instance.Stop();
        }

        if (!MenuController.instance.GamePlaying())
        {
            PlayerSFXController.instance.Stop();
        }
    }

    public bool LightWeight()
    {
        return lightWeight;
    }
    
    //Utility bools;
    public bool MoneyMag()
    {
        return moneyMag;
    }

    public bool HealthMag()
    {
        return healthMag;
    }

    /// <summary>
    /// Acts only while a utility is running; an idle or unused utility stays in GameSaveManager.
    /// </summary>
    public void ResetUtility()
    {
        if (utilityTime > 0)
        {
            utilityTime = 0;
            startUtilityTimer = false;
            utilityClicked = false;
            GameSaveManager.instance.SetUtility(Utility.empty);
        }
    }

    //Junk Utilitys
    public void CheckUtility()
    {
        // Fires only when a utility is held, none is already running, and gameplay is on.
        if (GameSaveManager.instance.GetCurrentUtility() != Utility.empty && !utilityClicked && menuController.GamePlaying())
        {
            if (Input.GetKeyDown(KeyCode.Space) || utilityButton.IsMouseDown())
            {
                utilityClicked = true;
                if (GameSaveManager.instance.GetCurrentUtility() == Utility.junkRadar)
                {
                    // UseUtility gets a fixed index per utility: radar 0, health magnet 1, money
                    // magnet 2, light weight 3, thrust 4, bomb 5.
                    GameSaveManager.instance.UseUtility(0);

                    currentUtilitySFX = radarSFX;
                }

                if (GameSaveManager.instance.GetCurrentUtility() == Utility.healthMagnet)
                {
                    GameSaveManager.instance.UseUtility(1);
                    currentUtilitySFX = magSFX;
                }

                if (GameSaveManager.instance.GetCurrentUtility() == Utility.moneyMagnet)
                {
                    GameSaveManager.instance.UseUtility(2);
                    currentUtilitySFX = magSFX;
                }

                if (GameSaveManager.instance.GetCurrentUtility() == Utility.lightWeight)
                {
                    GameSaveManager.instance.UseUtility(3);
                    currentUtilitySFX = null;
                }

                if (GameSaveManager.instance.GetCurrentUtility() == Utility.thrust)
                {
                    GameSaveManager.instance.UseUtility(4);
                    currentUtilitySFX = thrustLoopSFX;
                }

                if (GameSaveManager.instance.GetCurrentUtility() == Utility.bomb)
                {
                    GameSaveManager.instance.UseUtility(5);
                    currentUtilitySFX = null;
                }

                // Utilities other than the bomb run for maxUtilityTIme seconds through
                // UtilityTimer.
                if(GameSaveManager.instance.GetCurrentUtility() != Utility.bomb)
                {
                    StartUtilityTimer();
                    utilityTime = maxUtilityTIme;
                }
                else //bomb
                {
                    // The bomb takes effect at once and clears the utility, so clicks are enabled
                    // again right away.
                    bombscript.Bomb();
                    GameSaveManager.instance.SetUtility(Utility.empty);
                    utilityClicked = false;
                }
            }
        }
    }

    //Junk tiemrs
    void PowerUpTimer()
    {
        if(PauseController.instance.IsPaused() == false)
        {
            // powerUpTime counts down only on unpaused frames, so a 20 s layer lasts 20 s of
            // unpaused play.
            if (powerUpTime > 0)
            {
                powerUpTime -= Time.deltaTime;
            }
            else
            {
                // Runs every unpaused frame once time is up; RemoveJunk is a no-op when the stack
                // is empty. A layer popped here gives the piece under it a new timer.
                RemoveJunk();
                if (junkStack.Count > 0)
                {
                    powerUpTime = powerUpTimer;
                }
            }
        }
    }

    void UtilityTimer()
    {
        // Does nothing until StartUtilityTimer has run, which CheckUtility does for every utility
        // except the bomb.
        if (PauseController.instance.IsPaused() == false && startUtilityTimer == true)
        {
            if (utilityTime > 0)
            {
                utilityTime -= Time.deltaTime;

                if (currentUtilitySFX != null)
                {
                    UtilityAudioTimeCount();
                }
            }
            else
            {
                // On expiry, the utility is emptied and clicks are enabled again, whichever
                // utility was active.
                shipControllerScript.Lighter(false, true);

                startUtilityTimer = false;
                GameSaveManager.instance.SetUtility(Utility.empty);
                utilityClicked = false;
            }
        }
    }

    /// <summary>
    /// Starts the clip again only after its full length, so the sound loops without overlap: a 1.5
    /// s clip played at Time.time 10 next plays after 11.5.
    /// </summary>
    void UtilityAudioTimeCount()
    {
        if (nextTimePlay < Time.time)
        {
            PlayerSFXController.instance.Play(currentUtilitySFX);
            nextTimePlay = Time.time + currentUtilitySFX.length;  
        }
    }

    //This is for the option if the player goes to Main Menu and utility was active
    public void BackToMainMenu()
    {
        // Same clearing as ResetUtility, for leaving to the main menu while a utility runs.
        if (utilityTime > 0)
        {
            utilityTime = 0;
            startUtilityTimer = false;
            utilityClicked = false;
            GameSaveManager.instance.SetUtility(Utility.empty);
        }
    }

    public void StartUtilityTimer()
    {
        startUtilityTimer = true;
    }

    //Health
    public void IncreaseHealth(float healthIncrease)
    {
        stats.IncresePlayerHealth(healthIncrease);
    }

    /// <summary>
    /// Pushes -1, which RemoveJunk pops without effect, so each call adds one full powerUpTimer
    /// before the piece under it expires. A piece with two extra layers lasts three timers, 60 s at
    /// the default 20.
    /// </summary>
    public void IncreaseLayer()
    {
        junkStack.Push(-1);
    }

    public void RemoveJunk()
    {
        // Set even when the stack is empty.
        piceOfJunkInt = 10;

        if (junkStack.Count > 0)
        {
            // The top layer is removed first; -1 layers and code 1 switch nothing off.
            int junk = junkStack.Pop();
            switch (junk)
            {
                case 0:
                    everlastingBullet = false;
                    break;

                case 1:
                    break;

                case 2:
                    stealthMode = false;
                    break;

                case 3:
                    ResetWreckingBall();
                    wreckingBallBool = false;
                    AttachWreckingBall(false);
                    break;

                case 4:
                    rammerBool = false;
                    AttachRammer(false);
                    break;

                case 5:
                    doubleShot = false;
                    break;
            }
        }
    }

    /// <summary>
    /// Values above 10 are health pickups; 10 and below are piece codes.
    /// </summary>
    public void AddPieceOfJunk(int pieceOfJunk)
    {
        if (pieceOfJunk > 10)
        {
            // The value itself is passed as the health amount, e.g. 25 passes 25.
            IncreaseHealth(pieceOfJunk);
            Stats.instance.TakeHealth();
        }
        else
        {
            Stats.instance.TakeUpgrade();

            // Any piece, held or not, restarts the timer for the top layer.
            powerUpTime = powerUpTimer;

            if (!junkStack.Contains(pieceOfJunk))
            {
                while (junkStack.Count > 0)
                {
                    RemoveJunk();
                }

                junkStack.Clear();
                junkStack.Push(pieceOfJunk);

                // The notifier shows when the piece is newly found or hints are on.
                if (GameSaveManager.instance.NewPowerUpFound(pieceOfJunk) == true || GameSaveManager.instance.GetHints())
                {
                    PowerUpNotifierContoller.instance.PowerUp(pieceOfJunk);
                }

                switch (pieceOfJunk)
                {
                    case 0:
                        everlastingBullet = true;
                        break;

                    case 1:
                        break;

                    case 2:
                        stealthMode = true;
                        break;

                    case 3:
                        wreckingBallBool = true;
                        AttachWreckingBall(true);
                        break;

                    case 4:
                        rammerBool = true;
                        AttachRammer(true);
                        break;

                    case 5:
                        doubleShot = true;
                        break;
                }
            }

            piceOfJunkInt = pieceOfJunk;
        }
    }

    void AttachRammer(bool attach)
    {
        rammer.SetActive(attach);
    }

    /// <summary>
    /// Shows one wrecking ball, chosen by upgrade stage, at the top of the ship; detaching hides
    /// all four. The connector follows attach either way.
    /// </summary>
    public void AttachWreckingBall(bool attach)
    {
		if (attach)
		{
			// Turns the ball to face opposite the ship: a ship at 90 degrees gives 270.
			float angle = player.transform.eulerAngles.z + 180;

			switch (GameSaveManager.instance.GetUpgradeStage(Upgrades.WreakingBall))
			{
				case 0:
				UnityMissingFunctions.Rotation2D(wreckingBall.transform, angle);
				wreckingBall.transform.position = topOfShip.transform.position;
				wreckingBall.SetActive(attach);
				break;

				case 1:
				UnityMissingFunctions.Rotation2D(wreckingBall1.transform, angle);
				wreckingBall1.transform.position = topOfShip.transform.position;
				wreckingBall1.SetActive(attach);
				break;

				case 2:
				UnityMissingFunctions.Rotation2D(wreckingBall2.transform, angle);
				wreckingBall2.transform.position = topOfShip.transform.position;
				wreckingBall2.SetActive(attach);
				break;

				case 3:
				UnityMissingFunctions.Rotation2D(wreckingBall3.transform, angle);
				wreckingBall3.transform.position = topOfShip.transform.position;
				wreckingBall3.SetActive(attach);
				break;

				// Stages beyond 3 fall back to the base ball.
				default:
				UnityMissingFunctions.Rotation2D(wreckingBall.transform, angle);
				wreckingBall.transform.position = topOfShip.transform.position;
				wreckingBall.SetActive(attach);
				break;

			}
		}
		else
		{
			wreckingBall.SetActive(attach);
			wreckingBall1.SetActive(attach);
			wreckingBall2.SetActive(attach);
			wreckingBall3.SetActive(attach);
		}

		wreckingBallConnector.SetActive(attach);
    }

    //All Junk OUTPUTS
    public bool WreckingBall()
    {
        return this.wreckingBallBool;
    }

    public bool Rammer()
    {
        return this.rammerBool;
    }

    public bool StealthMode()
    {
        return this.stealthMode;
    }

    public bool GetJunkRadar()
    {
        return junkRadar;
    }

    public bool DoubleShot()
    {
        return this.doubleShot;
    }

    public bool EverlastingBullet()
    {
        return this.everlastingBullet;
    }

    /// <summary>
    /// Adds junkPiece to the tracked list if it is new, then returns true only if it is the tracked
    /// piece closest to the player. With pieces at distances 5 and 3, the one at 5 gets false.
    /// </summary>
    public bool JunkRadar(GameObject junkPiece)
    {
        if (!junkRadarList.Contains(junkPiece))
        {
            junkRadarList.Add(junkPiece);
        }

        if (junkRadarList.Count > 0)
        {
            GameObject closestJunk = junkRadarList[0];

            for (int i = 0; i < junkRadarList.Count; i++)
            {
                // The strict comparison keeps the earlier list entry when distances tie.
                if (DistanceFromPlayer(closestJunk) > DistanceFromPlayer(junkRadarList[i].gameObject))
                {
                    closestJunk = junkRadarList[i].gameObject;
                }
            }

            if (junkPiece.gameObject == closestJunk.gameObject)
            {
                return true;
            }

            return false;
        }

        return true;
    }

    float DistanceFromPlayer(GameObject junkPiece)
    {
        return Vector3.Distance(player.transform.position, junkPiece.transform.position);
    }

    /// <summary>
    /// Pieces stay in the radar comparison until removed here.
    /// </summary>
    public void RemoveFromJunkRadarList(GameObject junkPiece)
    {
        junkRadarList.Remove(junkPiece);
    }

    //Other getters/setters
	public int GetPowerUpInt()
	{
		// Returns 10 after any RemoveJunk call, otherwise the last piece code applied.
		return piceOfJunkInt;
	}

    public float GetPowerUpTime()
    {
        return powerUpTime;
    }

    public float GetUtilityTime()
    {
        return utilityTime;
    }
}
