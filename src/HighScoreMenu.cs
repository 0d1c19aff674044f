/*
 * Shows the saved high score whenever enabled. In Start, it leaves only the Google and Facebook
 * panels visible and hides the Amazon, Apple, Facebook web and PSM ones.
 */
using UnityEngine;

public class HighScoreMenu : MonoBehaviour
{
    public TextMesh highScore;
	public Transform facebookTitle;
    public GameObject google;
    public GameObject apple;
    public GameObject facebook;
    public GameObject facebookWebStuff;
    public GameObject amazon;
    public GameObject psm;
	public MouseClicked amazonHighScore;
	public MouseClicked amazonAchivement;
    public MouseClicked googlePlayHighScore;
    public MouseClicked gameCenterHighScore;
    public MouseClicked googlePlayAchivement;
    public MouseClicked gameCenterAchivement;


    void Start()
    {
        amazon.SetActive(false);
        google.gameObject.SetActive(true);
        apple.gameObject.SetActive(false);
        facebook.gameObject.SetActive(true);
        facebookWebStuff.SetActive(false);
        psm.SetActive(false);

    }


    void OnEnable()
    {
		
		highScore.text = GameSaveManager.instance.GetHighScore() + "M";

		
    }



    /// <summary>
    /// Only the two Google Play buttons are polled here. The high-score button passes true and the
    /// achievement button false to the save manager's coroutine, which this component runs.
    /// </summary>
    void Update() {

        if (googlePlayHighScore.IsMouseDown())
        {
            StartCoroutine(GameSaveManager.instance.LaunchGooglePlayGames(true));
        }

        if (googlePlayAchivement.IsMouseDown())
        {
            StartCoroutine(GameSaveManager.instance.LaunchGooglePlayGames(false));
        }

    }


}
