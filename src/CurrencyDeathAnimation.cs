/*
 * Plays the end-of-run coin count. Each unit of money earned this run becomes a coin sprite flying
 * from starting to ending, and each arrival adds one to the displayed total. Three parallel lists
 * (Pices, Speed, time) hold each coin's transform, speed and elapsed time. They must stay the same
 * length, so every removal happens at one index in all three. When all coins have landed and two
 * more seconds pass, the counted coins go into saved currency, the animator gets CurrencyDone and
 * the run's money is reset.
 */
using UnityEngine;
using System.Collections.Generic;

public class CurrencyDeathAnimation : MonoBehaviour {

    public Transform starting;
    public Transform ending;
    public GameObject[] moneyPices;
    public GameObject currency;
    public GameObject hudCurrency;
    public Animator animator;
    public AudioClip moneyCount;

    
    private List<Transform> Pices = new List<Transform>();
    private List<float> Speed = new List<float>();
    private List<float> time = new List<float>();

    private TextMesh currencyText;
    private TextMesh hudCrrencyText;
    private float elapsedTime;
    private float endTime;
    private float spawnDelay;
    private int countedCurrency;
    private int money;
    private int storedMoney;
    private float soundTime;
    private bool runOnce;

    /// <summary>
    /// Starts at 1 so the ending target begins at its resting scale; each coin arrival resets it to
    /// 0 to replay the pulse.
    /// </summary>
    private float currancyAnimation = 1f;

    void Start()
    {

        currencyText = currency.GetComponent<TextMesh>();
        hudCrrencyText = hudCurrency.GetComponent<TextMesh>();

    }


    void OnEnable()
    {
        runOnce = true;
        // Coins still in flight from an earlier showing go, with their speeds and times.
        foreach (Transform piece in Pices)
        {
            Destroy(piece.gameObject);
        }
        Pices = new List<Transform>();
        Speed = new List<float>();
        time = new List<float>();
        currencyText = currency.GetComponent<TextMesh>();
        hudCrrencyText = hudCurrency.GetComponent<TextMesh>();

        storedMoney = GameSaveManager.instance.GetCurrency();
        money = Stats.instance.GetMoney();
        currencyText.text = storedMoney.ToString();

        elapsedTime = 0;
        endTime = 0;
        countedCurrency = 0;
        spawnDelay = 0;
    }


    void Update()
    {

        currancyAnimation += Time.deltaTime;
        soundTime += Time.deltaTime;
        // With t = currancyAnimation * 2, the target jumps to scale 2.6 on an arrival and settles
        // back to 2 within half a second.
        ending.localScale = Vector3.Slerp(new Vector3(2.6f,2.6f,1f),new Vector3(2f,2f,1f), currancyAnimation * 2f);
        elapsedTime += Time.deltaTime;

        for(int i = 0; i < time.Count; i++)
        {
            time[i] += Time.deltaTime;
        }

        // While 50 or more coins remain, spawnDelay is never pushed forward, so all of those coins
        // spawn in one frame; below 50, each coin waits a random 0 to 0.1 seconds.
        while (money > 0 && elapsedTime > spawnDelay)
        {
            money--;
            hudCrrencyText.text = money.ToString();
            Pices.Add(Instantiate(moneyPices[UnityEngine.Random.Range(0, moneyPices.Length)]).transform);
            // Speed is a lerp fraction per second, so a coin takes 1/Speed seconds; with 100 left
            // the range is 1.2 to 12, so later coins tend to be slower.
            Speed.Add(UnityEngine.Random.Range(1.2f, money/10f + 2f));
            time.Add(0);
            Pices[Pices.Count - 1].transform.position = starting.position;

            if(money < 50)
            {
                spawnDelay = UnityEngine.Random.Range(0f, 0.1f) + elapsedTime;
            }


        }

        // Walking backwards lets RemoveAt drop a landed coin without skipping the next one.
        for (int i = Pices.Count - 1; i >= 0; i--)
        {

            Pices[i].position = Vector3.Lerp(starting.position, ending.position, time[i] * Speed[i]);

            if(time[i] * Speed[i] >= 1)
            {

                // The count sound plays at most once per 0.1 seconds, however many coins land
                // together.
                if(soundTime > 0.1f)
                {
                    SFXHUDController.instance.Play(moneyCount);
                    soundTime = 0;
                }

                currancyAnimation = 0;
                Destroy(Pices[i].gameObject);
                Pices.RemoveAt(i);
                Speed.RemoveAt(i);
                time.RemoveAt(i);
                countedCurrency++;
                currencyText.text = (countedCurrency + storedMoney).ToString();
            }

        }


        if (Pices.Count <= 0 && money <= 0)
        {
            endTime += Time.deltaTime;

            // runOnce keeps the payout from repeating while the object stays enabled after the
            // count finishes.
            if(endTime > 2f && runOnce)
            {
                GameSaveManager.instance.AddCurrency(countedCurrency);
                animator.SetTrigger("CurrencyDone");
                Stats.instance.ResetMoney();
                runOnce = false;
            }
        }

    }

}
