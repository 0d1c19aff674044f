/*
 * Drives the in-game HUD. Awake publishes the singleton, and Start caches components from
 * gameController and rescales the warning colour channels. AdjustForResolution anchors the HUD
 * root and its counters to screen edges. Each Update handles pause input, redraws the health bar
 * and its low-health blink and alarm, the power-up and utility bars, and the money, sector and
 * time text. Pause and UnPauseSkipAnimation share the "Pause" animator bool that Update reads to
 * decide whether the next press pauses or resumes.
 */
using UnityEngine;
using System.Text;

public class HUD : MonoBehaviour
{
    public static HUD instance;
    public SpawnPool spawnPool;
    public Camera mainCamera;
    public Transform pauseTopCorner;
    public GameObject currencyCounter;
    public GameObject currencyAmountText;
    public GameObject sectorCounter;
    public GameObject sectorCounterText;
    public GameObject distanceCounter;
    public GameObject utility;
    public GameObject Notifier;
    public Transform healthBar;
    public Transform hudButton;
    public Transform powerUpBar;
    public Transform utilityBar;
    public Transform powerUpIcon;
    public Transform powerUpNotifier;

    public Transform SectorPosition;
    public Transform MoneyIcon;
    public Animator pauseAnimator;
    public Sprite[] powerUpIconSprite;
    public Sprite[] powerUpBarSprite;
    public int currentPowerup;
    public MouseClicked pauseButton;
    public GameObject gameController;
    public Transform player;
    TextMesh currencyAmount;
    TextMesh sector;
    TextMesh distance;
    PowerUpController powerUpController;
    SpriteRenderer powerUpIconRenderer;
    SpriteRenderer powerUpBarRenderer;
    public SpriteRenderer utilityRenderer;
    public SpriteRenderer healthBarSprite;
    Stats stats;
    int currency;
    float timer;
    public float blinkTime;
    /// <summary>
    /// Not read by the code below.
    /// </summary>
    string scoreSuffix = "M";
    string sectorPrefix = "Sector: X";
    int oldDistance;
    int oldSector;
    public HealthBarTint currentTint;
    /// <summary>
    /// Entered on a 0–255 scale; Start divides each channel by 255 once, so Start must run before
    /// CheckHealth uses them.
    /// </summary>
    public float healthWarningR =216;
    public float healthWarningG;
    public float healthWarningB;
    public float healthWarningA = 255;

    public AudioClip warning;
    public AudioClip pauseOpen;
    public AudioClip pauseClose;
    /// <summary>
    /// Earliest Time.time at which the warning clip may start again.
    /// </summary>
    private float nextTimePlay;

    public float currentTime;

    public enum HealthBarTint
    {
        normal,
        warning
    }
    void AudioTimeCount()
    {

        if (nextTimePlay < Time.time)
        {
            SFXHUDController.instance.Play(warning);

            // A 2 s clip played at t = 10 blocks replays until t = 12.5, leaving half a second
            // between alarms.
            nextTimePlay = Time.time + warning.length + 0.5f;
        }

    }
  
    void Awake()
    {
        instance = this;
        nextTimePlay = Time.time;
    }

   
  private float newHeight;

    public void AdjustForResolution(float scaleModifier)
    {
        // Screen pixel (0,0) is the bottom-left corner; the HUD root is moved there.
        Vector2 bottomLeftCorner = mainCamera.ScreenToWorldPoint(Vector3.zero);
        transform.position = new Vector3(bottomLeftCorner.x, bottomLeftCorner.y, transform.position.z);

        // At 16:9 aspectScale equals scaleModifier. At 2560x1080 with modifier 1 it is about
        // 2.37/1.78 ≈ 1.33, giving a root scale near 2.2.
        float aspectScale = ((float)(Screen.width) / (float)(Screen.height)) / (16f/9f) *scaleModifier ;
        transform.localScale = new Vector3(1.65f*aspectScale,1.65f*aspectScale,1);

        //currency counter location
        Vector2 edgePosition = mainCamera.ScreenToWorldPoint(new Vector3(0, Screen.height));
        currencyCounter.transform.position = new Vector3(edgePosition.x, edgePosition.y, 
                                                         currencyCounter.transform.position.z);

        //sector counter location
        edgePosition = mainCamera.ScreenToWorldPoint(new Vector3(Screen.width, Screen.height));
        sectorCounter.transform.position = new Vector3(edgePosition.x, edgePosition.y,
                                                    sectorCounter.transform.position.z);



        //distance and notifier location
        edgePosition = mainCamera.ScreenToWorldPoint(new Vector3(Screen.width/2f, Screen.height));
        distanceCounter.transform.position = new Vector3(edgePosition.x, edgePosition.y,
                                                   distanceCounter.transform.position.z);
        Notifier.transform.position = new Vector3(edgePosition.x, edgePosition.y,
                                                          Notifier.transform.position.z);


        //notifier for powerup
        edgePosition = mainCamera.ScreenToWorldPoint(new Vector3(Screen.width / 2f, Screen.height*1.5f));
        powerUpNotifier.position = new Vector3(edgePosition.x, edgePosition.y, powerUpNotifier.position.z);

        //utility
        edgePosition = mainCamera.ScreenToWorldPoint(new Vector3(Screen.width, 0));
        utility.transform.position = new Vector3(edgePosition.x, edgePosition.y,
                                                                  utility.transform.position.z);
                                                      
    }

    
    // Use this for initialization
    void Start()
    {
       
        noPause = false;
        pauseAnimator = hudButton.GetComponent<Animator>();


        stats = gameController.GetComponent<Stats>();
        currencyAmount = currencyAmountText.GetComponent<TextMesh>();
        sector = sectorCounterText.GetComponent<TextMesh>();
        distance = distanceCounter.GetComponent<TextMesh>();
        powerUpController = gameController.GetComponent<PowerUpController>();
        powerUpIconRenderer = powerUpIcon.GetComponent<SpriteRenderer>();
        powerUpBarRenderer = powerUpBar.GetComponent<SpriteRenderer>();
        timer = Time.time;
        currentTint = HealthBarTint.normal;

        // In-place division, so a second run of Start would darken the warning colour again.
        healthWarningR /= 255f;
        healthWarningG /= 255f;
        healthWarningB /= 255f;
        healthWarningA /= 255f;


    }
    public bool noPause;
    // Update is called once per frame
    void Update()
    {
        if (noPause == false)
        {
            if (pauseButton.IsMouseDown() || Input.GetKeyDown("p") || Input.GetKeyDown(KeyCode.Escape))
            {
                // The animator's "Pause" bool is the only pause state here, so each press flips
                // it.
                if (pauseAnimator.GetBool("Pause") == false)
                {
                    Pause(true);
                }
                else if (pauseAnimator.GetBool("Pause"))
                {
                    Pause(false);
                }
            }
        }
        //Health bar
        if (stats.GetPlayerHealth() <= 0)
        {
            // Zero or negative health pins the bar at zero width.
            healthBar.localScale = new Vector3(0, 1, 1);
        }
        else
        {
            // The x scale is the health fraction: 30 of 120 gives a quarter-width bar.
            healthBar.localScale = new Vector3(stats.GetPlayerHealth() / (Stats.instance.GetMaxHealth()), 1, 1);
        }
        CheckHealth();

        // The alarm can only start on frames when the bar is in its warning tint and the game is
        // playing; nextTimePlay then spaces the repeats.
        if(currentTint==HealthBarTint.warning && MenuController.instance.GamePlaying())
        {
            AudioTimeCount();
        }

        PowerUpIcon();
        PowerUpBar();
        UtilityBar();

        // The text is rewritten only when the value changes. Since currency starts at 0, a balance
        // of 0 is never written here.
        if (currency != stats.GetMoney())
        {
            currency = stats.GetMoney();
            currencyAmount.text = stats.GetMoney().ToString();
        }
 
        // Same change test as for money; oldSector starts at 0, so sector 0 is never written.
        if (stats.GetSector() != oldSector)
        {
            oldSector = stats.GetSector();
            StringBuilder sectorCount = new StringBuilder(string.Empty);
            sectorCount.Append(sectorPrefix);
            sectorCount.Append(stats.GetSector());
            sector.text = sectorCount.ToString();
        }    

        // this if for formatting the time that is displayed in HUD   
       System.TimeSpan time = System.TimeSpan.FromSeconds(stats.GetTime());

       // TimeSpan.Minutes wraps at 60, so 3725 s (1 h 2 min 5 s) shows as "02:05".
       distance.text = string.Format("{0:D2}:{1:D2}",
                time.Minutes,
                time.Seconds);
    }
    /// <summary>
    /// At or below 25% health, the bar alternates between the warning colour and white every
    /// blinkTime seconds. timer holds the next switch time and starts at Time.time from Start.
    /// Above 25%, white is restored at once.
    /// </summary>
    void CheckHealth()
    {
        currentTime =  Time.time;
        if (Stats.instance.GetHealthPercentage()<=.25)
        {
            if (Time.time > timer)
            {
                if (currentTint == HealthBarTint.normal)
                {
                    healthBarSprite.color = new Color(healthWarningR, healthWarningG, healthWarningB,1);
                    currentTint = HealthBarTint.warning;
                    timer = Time.time + blinkTime;
                    // Returning stops the next block from switching the tint back in the same
                    // call.
                    return;
                }

                if (currentTint == HealthBarTint.warning)
                {
                    healthBarSprite.color = new Color(1, 1, 1,1);
                    currentTint = HealthBarTint.normal;

                    timer = Time.time + blinkTime;
                    return;
                }
            }
        }
        else if (currentTint != HealthBarTint.normal)
        {
            healthBarSprite.color = new Color(1, 1, 1,1);
            currentTint = HealthBarTint.normal;
        }
    }
    public void Pause(bool pause)
    {
        
        // Clearing CloseNow makes this path use the animated open/close.
        pauseAnimator.SetBool("CloseNow", false);
        pauseAnimator.SetBool("Pause", pause);
        pauseAnimator.SetBool("UnPause", !pause);
        if (pause)
            SFXHUDController.instance.Play(pauseOpen);
        else
        {
            print("pauseClose");
            SFXHUDController.instance.Play(pauseClose);
        }
        // Music is muffled or restored only while the game is playing.
        if(MenuController.instance.GamePlaying())
        MusicController.instance.MuffleMusic(pause);

        if (pause)
        {
            PauseController.instance.Pause();

        }
        else
        {
            PauseController.instance.UnPause();

        }


    }
    /// <summary>
    /// Resumes without the close sound and without setting "UnPause". CloseNow tells the animator
    /// to skip the animation, and music is unmuffled even outside gameplay.
    /// </summary>
    public void UnPauseSkipAnimation()
    {

        pauseAnimator.SetBool("CloseNow", true);
        pauseAnimator.SetBool("Pause", false);
        MusicController.instance.MuffleMusic(false);
        PauseController.instance.UnPause();
     
    }
    public void PowerUpIcon()
    {
        if (currentPowerup != powerUpController.GetPowerUpInt())
        {
            currentPowerup = powerUpController.GetPowerUpInt();
            // Both sprite arrays need an entry for every value GetPowerUpInt returns. Sprites
            // change only when the number differs from currentPowerup, so index 0's sprites are
            // never set by this method.
            powerUpIconRenderer.sprite = powerUpIconSprite[currentPowerup];
            powerUpBarRenderer.sprite = powerUpBarSprite[currentPowerup];
        }
    }
    public void PowerUpBar()
    {
        if (powerUpController.GetPowerUpTime() > 0)
        {
            // Rotation runs from 360 degrees at full time, through 270 at half, down toward 180;
            // with no time left it is set to -180, the same orientation as 180.
            UnityMissingFunctions.Rotation2D(powerUpBar.transform, 180f + 180f * (powerUpController.GetPowerUpTime() / powerUpController.powerUpTimer));
        }
        else
        {
            UnityMissingFunctions.Rotation2D(powerUpBar.transform, -180f);
        }
    }
    public void UtilityBar()
    {
        if (powerUpController.GetUtilityTime() > 0)
        {
            utilityRenderer.enabled = true;
            newHeight = powerUpController.GetUtilityTime()/ powerUpController.maxUtilityTIme;
            // The y scale is 1.5 times the remaining utility fraction; with no utility time it
            // stays at the full 1.5. Both branches leave the renderer on.
            utilityBar.transform.localScale = new Vector3(utilityBar.transform.localScale.x, 1.5f*newHeight, utilityBar.transform.localScale.z);
        }
        else
        { 
            utilityRenderer.enabled = true;
            utilityBar.transform.localScale = new Vector3(utilityBar.transform.localScale.x, 1.5f , utilityBar.transform.localScale.z);
        }
    }
    /// <summary>
    /// While true, Update ignores the pause button and keys, though Pause can still be called
    /// directly.
    /// </summary>
    public void NoPause(bool noPause)
    {
        this.noPause = noPause;
    }

}
