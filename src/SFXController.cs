/*
 * Each frame, copies the saved SFX volume (times volumePercent) and the mute flag onto the
 * AudioSource; Play fires one-shot clips while playSFX is true.
 */
using UnityEngine;

public class SFXController : MonoBehaviour
{
    AudioSource audioSource;
   public bool playSFX = true;
  public float volumePercent=1f;
    void Start()
    {
        audioSource = GetComponent<AudioSource>();
      
    }
    void Update()
    {
        // A saved volume of 0.8 with volumePercent 0.5 gives 0.4; the volume is written only when
        // it differs.
        if (audioSource.volume != NewGameSaveManager.instance.sfxVolume * volumePercent)
        {
            audioSource.volume = NewGameSaveManager.instance.sfxVolume * volumePercent;
        }
        if(audioSource.mute!=NewGameSaveManager.instance.muted)
        {
          
            audioSource.mute = NewGameSaveManager.instance.muted;
        }
    }
    public void Play(AudioClip clip)
    {
        if (playSFX)
        {
            GetComponent<AudioSource>().PlayOneShot(clip);
        }
    }
}
