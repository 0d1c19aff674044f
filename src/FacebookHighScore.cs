/*
 * Keeps a static instance and starts inactive. Each enable destroys the score entries created
 * before, resets the layout position to startingPosition and starts the ScoreCallBack coroutine by
 * name; disabling stops it.
 */
using UnityEngine;
using System.Collections.Generic;

public class FacebookHighScore : MonoBehaviour {

    public static FacebookHighScore instance;
    public static bool friends;
    public GameObject scoreItem;
	public MenuScroll scroll;
    public Transform startingPosition;
    private Vector2 lastBottom;
    private List<GameObject> scoreList;

	void Awake () {
        scoreList = new List<GameObject>();
        instance = this;
        this.gameObject.SetActive(false);
    }

    void OnEnable () {
        for (int i = 0; i < scoreList.Count; i++)
        {
            Destroy(scoreList[i]);
        }
        scoreList.Clear();
        lastBottom = startingPosition.position;
        StartCoroutine("ScoreCallBack");
    }
    void Start () {

    }

    void Update() {

    }

    void OnDisable()
    {
        lastBottom = startingPosition.position;
        // Stopping by name matches the string passed to StartCoroutine in OnEnable, as Unity only
        // stops string-started coroutines this way.
        StopCoroutine("ScoreCallBack");
    }

}
