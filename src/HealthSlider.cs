/*
 * Drives an energy-bar effect from the player's health fraction. The range below 0.75 is squeezed
 * into the bottom quarter of the bar.
 */
using UnityEngine;
using UnityEngine.UI;


public class HealthSlider : MonoBehaviour
{

	_2dxFX_EnergyBar slider;

	void Start ()
	{
		slider = GetComponent<_2dxFX_EnergyBar>();
	}

	void Update ()
	{
		float healthPercentage = Stats.instance.GetHealthPercentage();
		if (healthPercentage < 0.75f)
		{
			// For example, 0.6 health gives 0.25 × 0.8 = 0.2. At 0.75 the bar jumps straight to
			// 0.75.
			slider.BarProgress = 0.25f * (healthPercentage / 0.75f);
		}
		else
		{
			slider.BarProgress = healthPercentage;
		}
	}

}
