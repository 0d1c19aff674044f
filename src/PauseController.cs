/*
 * Holds one paused flag, set by Pause and cleared by UnPause, that other controllers read through
 * the static instance's IsPaused.
 */
using UnityEngine;


public class PauseController : MonoBehaviour
{
    //Singleton
    public static PauseController instance;

    //Switch
    bool isPaused = false;

    void Awake()
    {
        instance = this;
    }

    public bool IsPaused()
    {
        return isPaused;
    }

    public void Pause()
    {
        isPaused = true;
    }

    public void UnPause()
    {
        isPaused = false;
    }
}
