/*
 * A globally reachable loading indicator that stays visible for a given number of seconds, 60 by
 * default, and then dismisses itself.
 */
using UnityEngine;

public class LoadingNotification : MonoBehaviour {

    public static LoadingNotification instance;

    public GameObject loadingNotification;
    private float time;

    void Awake()
    {
        instance = this;
    }

    public bool isDisplayed()
    {
        return loadingNotification.activeInHierarchy;
    }

    public void Display()
    {
        Display(60);
    }

    public void Display(float time)
    {
        this.time = time;
        loadingNotification.SetActive(true);

    }

    public void Dismiss()
    {
        loadingNotification.SetActive(false);
    }
	
    void Update()
    {

        // The countdown keeps running while hidden, so Dismiss is called every frame once time
        // runs out; Display sets it again.
        time -= Time.deltaTime;

        if (time <= 0)
        {
            Dismiss();
        }
    }

}
