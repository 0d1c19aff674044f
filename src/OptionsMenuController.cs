/*
 * Mirrors the saved sound-effect and music volumes in two sliders and writes slider changes back.
 * Each write goes through a NewGameSaveManager setter, which schedules a save that is written to
 * PlayerPrefs after ten seconds.
 */
using UnityEngine;
using UnityEngine.UI;

public class OptionsMenuController : MonoBehaviour {

	public Slider sfxSlider;
	public Slider musicSlider;

	void OnEnable(){
		// Without a save manager, the sliders keep their current values and changes are ignored.
		if(NewGameSaveManager.instance != null){
			sfxSlider.value = NewGameSaveManager.instance.sfxVolume;
			musicSlider.value = NewGameSaveManager.instance.musicVolume;
		}
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	public void ChangeSfxVolume(float volume){
		if(NewGameSaveManager.instance != null){
			NewGameSaveManager.instance.sfxVolume = volume;
		}
	}

	public void ChangeMusicVolume(float volume){
		if(NewGameSaveManager.instance != null){
			NewGameSaveManager.instance.musicVolume = volume;
		}
	}
}
