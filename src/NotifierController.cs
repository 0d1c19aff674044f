/*
 * Shows queued messages by sliding a banner down from just above the top of the camera view,
 * holding it, then sliding it back. Update starts a loading coroutine only while the state machine
 * is Idle, taking plain text from stringBuffer before icon-and-text entries from
 * notificationBuffer. The coroutine fills the matching layout and hands over to Down, after which
 * RunState moves through Down, Display, Up and back to Idle. The queues are created in Start, so
 * they are null until it runs.
 */
using UnityEngine;
using System.Collections;

using System.Collections.Generic;

public class NotifierController : MonoBehaviour
{
    //Singleton
    public static NotifierController instance;

    //UI
    public TextMesh titleText;
	public TextMesh achivementText;
	public SpriteRenderer achivementSprite;

    //Queue
    public Queue<string> stringBuffer;
    public Queue<Notification> notificationBuffer;

    //Notificaiton Objects
    public GameObject justText;
    public GameObject iconAndText;

    //State Machine
    enum State { Idle, Loading, Down, Up, Display };
    /// <summary>
    /// Idle is the first member, so state begins as Idle.
    /// </summary>
    State state;

    //Time
    float time;

    void Awake()
    {
        instance = this;
    }

	void Start ()
    {
        stringBuffer = new Queue<string>();
        notificationBuffer = new Queue<Notification>();

        // A viewport y of 1.05 is just above the top edge, which is the banner's hidden position.
        transform.position = Camera.main.ViewportToWorldPoint(new Vector3(0.5f, (1.05f)));
	}

    void OnEnable()
    {
        
    }

    IEnumerator LoadText()
    {
        // Each step waits one frame; state stays Loading the whole time, so Update starts no
        // second load.
        yield return null;
        justText.SetActive(true);
        yield return null;
        iconAndText.SetActive(false);
        yield return null;
        titleText.text = stringBuffer.Dequeue();
        yield return null;
        state = State.Down;
        time = 0;
    }

    IEnumerator LoadAchivement()
    {
        yield return null;
        justText.SetActive(false);
        yield return null;
        iconAndText.SetActive(true);
        yield return null;
        Notification notification = notificationBuffer.Dequeue();
        yield return null;
        achivementText.text = notification.text;
        yield return null;
        achivementSprite.sprite = notification.icon;
        yield return null;
        state = State.Down;
        time = 0;
    }

    void Update ()
    {
	    if (stringBuffer.Count > 0)
        {
            if (state == State.Idle)
            {
                // Set before the coroutine starts, so later frames don't launch another load while
                // this one is still dequeuing.
                state = State.Loading;
                StartCoroutine(LoadText());
            }
        }
        else if(notificationBuffer.Count > 0)
        {
            if (state == State.Idle)
            {
                state = State.Loading;
                StartCoroutine(LoadAchivement());
            }
        }

        RunState();
	}

    void RunState()
    {
        switch (state)
        {
            case State.Idle:
                time = 0;
                break;

            case State.Down:
                time += Time.deltaTime;
                // time is the Lerp fraction, so the slide from y 1.05 to 0.85 takes one second;
                // assigning the Vector2 result sets z to 0.
                transform.position = Vector2.Lerp(Camera.main.ViewportToWorldPoint(new Vector3(0.5f, (1.05f))), Camera.main.ViewportToWorldPoint(new Vector3(0.5f, (0.85f))), time);
                if (time >= 1)
                {
                    time = 0;
                    state = State.Display;
                }
                break;

            case State.Up:
                time += Time.deltaTime;
                transform.position = Vector2.Lerp(Camera.main.ViewportToWorldPoint(new Vector3(0.5f, (0.85f))), Camera.main.ViewportToWorldPoint(new Vector3(0.5f, (1.05f))), time);
                if (time >= 1)
                {
                    // time is not cleared here; the Idle case zeroes it on the next frame.
                    state = State.Idle;
                }
                break;


            case State.Display:
                time += Time.deltaTime;
                transform.position = new Vector3(Camera.main.ViewportToWorldPoint(new Vector3(0.5f, (0.85f))).x, Camera.main.ViewportToWorldPoint(new Vector3(0.5f, (0.85f))).y, transform.position.z);
                // The banner holds at y 0.85 for just over two seconds and keeps its current z.
                if (time > 2)
                {
                    time = 0;
                    state = State.Up;
                }
                break;
        }
    }
}
