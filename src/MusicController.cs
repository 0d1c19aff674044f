/*
 * Plays the game's music through one AudioSource that survives scene loads, taking its volume and
 * mute state from NewGameSaveManager and rechecking both every frame. Track changes run through
 * the GameMusic coroutine, which waits, swaps in a clip and then reschedules itself. A chain
 * continues only while the clip it started under is still assigned, so the public GameMusic
 * replaces the menu chain with the gameWhole chain. MuffleMusic lowers the volume until the next
 * unmuffle or saved-volume change.
 */
using UnityEngine;
using System.Collections;

using System.Collections.Generic;

public class MusicController : MonoBehaviour
{
    /// <summary>
    /// Makes only the first GameMusic call switch to gameWhole; every later call just unmuffles.
    /// </summary>
    bool gameMusicCalled = false;
    //Singleton
    public static MusicController instance;

    //Sources
    AudioSource audioSource;

    //Clips
    public AudioClip menuLoop;
    public AudioClip gameWhole;

    float previousVolume;
    /// <summary>
    /// Share of the saved volume used for normal playback: a saved 1.0 plays at 0.7 by default,
    /// while a muffle uses a fixed 0.4.
    /// </summary>
    public float percentVolume = 0.7f;
    float audioTime;
    float audioLength;
    float chosenVolume;

	// Use this for initialization
	void Start ()
    {
        instance = this;

        //Starter sources
        audioSource = GetComponent<AudioSource>();
        audioSource.Play();

        //Setting Volumes
        previousVolume = NewGameSaveManager.instance.musicVolume;
        chosenVolume = NewGameSaveManager.instance.musicVolume;
        audioSource.volume = chosenVolume * percentVolume;

        //Mute
        audioSource.mute = NewGameSaveManager.instance.muted;

        //Dont destroy
        DontDestroyOnLoad(transform.gameObject);
        // Starts the menu chain, which replaces the component's starting clip with menuLoop once
        // menuLoop.length seconds have passed.
        StartCoroutine(CallSplash());
	}

    /// <summary>
    /// Records the volume and passes it to GameSaveManager; the AudioSource volume itself is not
    /// changed here.
    /// </summary>
    public void SetVolume(float volume)
    {
        previousVolume = volume;
        chosenVolume = volume;
        GameSaveManager.instance.SetVolume(chosenVolume);
    }
	
	// Update is called once per frame
	void Update ()
    {
        if (audioSource.mute != NewGameSaveManager.instance.muted)
        {
            audioSource.mute = NewGameSaveManager.instance.muted;
        }

        // A new saved volume is applied at once (and ends a muffle); otherwise MuffleMusic's volume stays.
        if (chosenVolume != NewGameSaveManager.instance.musicVolume)
        {
            chosenVolume = NewGameSaveManager.instance.musicVolume;
            audioSource.volume = chosenVolume * percentVolume;
        }
    }

    IEnumerator CallSplash()
    {
        StartCoroutine(GameMusic(menuLoop, menuLoop.length));
        yield return null;
    }

    IEnumerator GameMusic(AudioClip gameMusic, float secondsToWait)
    {
        // ID of the clip assigned now. If another clip is assigned during the wait, the check
        // below ends this chain, so two chains never both swap tracks.
        int id = audioSource.clip.GetInstanceID();

        audioLength = audioSource.clip.length;
        yield return new WaitForSeconds(secondsToWait);
        if (id == audioSource.clip.GetInstanceID())
        {
            audioSource.Stop();
            audioSource.clip = gameMusic;
            if (audioSource.clip != menuLoop)
            {
                // Every clip other than menuLoop resumes 30 seconds in, on each repeat.
                audioSource.time = 30;
            }
            // The next swap is due three seconds before the clip's full length, e.g. after 117 s
            // for a 120 s clip.
            float nextWait = audioSource.clip.length - 3;
            audioSource.Play();
            StartCoroutine(GameMusic(gameMusic, nextWait));
        }
    }

    public void GameMusic()
    {
        if (gameMusicCalled == false)
        {
            audioSource.Stop();
            audioSource.clip = gameWhole;
            audioSource.Play();
            StartCoroutine(GameMusic(gameWhole, audioSource.clip.length));
            gameMusicCalled = true;
        }
        else
        {
            MuffleMusic(false);
        }
    }

    public void MuffleMusic(bool muffle)
    {
        if (muffle)
        {
            // Muffled volume ignores percentVolume: a saved 1.0 gives 0.4 instead of 0.7.
            audioSource.volume = chosenVolume * 0.4f;
        }
        else
        {
            audioSource.volume = chosenVolume * percentVolume;
        }
    }

    public void GamePlay()
    {
        GameMusic();
    }

    public void MainMenu()
    {
        MuffleMusic(true);
    }
}
