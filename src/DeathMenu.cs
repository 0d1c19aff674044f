/*
 * On enable, shows the run's distance and passes it to SetHighScore; if it beat the previous
 * record, Update blinks the new-high-score banner.
 */
using UnityEngine;

public class DeathMenu : MonoBehaviour
{
    public TextMesh distanceText;
    public GameObject NewHighScore;

    private bool display;
    private bool show;
    private float time;

    void OnEnable()
    {
        MainMenuController.instance.ShowHighscores();

        int dist = Stats.instance.GetDistance();
        distanceText.text = dist + "M";

        // Checked before SetHighScore so that the old record decides the banner; a tie doesn't
        // count.
        if (GameSaveManager.instance.GetHighScore() < dist)
        {
            show = true;
        }
        else
        {
            NewHighScore.SetActive(false);
            show = false;
        }

        GameSaveManager.instance.SetHighScore(dist);

        display = false;
        time = 0;
    }
    void Start ()
    {
    
    }
	
	// Update is called once per frame
	void Update ()
    {
        if (show)
        {
            time += Time.deltaTime;
            // After a 0.5 second wait, display latches on and time cycles: the banner is shown
            // from 0.1 to 0.4 seconds and hidden otherwise, restarting from 0 after 0.4.
            if(time > 0.5f || display)
            {
                display = true;

                if (time > 0.1f && time < 0.4f)
                {
                    NewHighScore.SetActive(true);
                }
                else if(time > 0.4f)
                {
                    NewHighScore.SetActive(false);
                    time = 0;
                }
            }


        } 
		
	}
}
