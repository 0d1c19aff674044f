/*
 * Shows armor pieces for the saved armor upgrade stage and sets the player's health from a
 * per-stage table when StartGame is called.
 */
using UnityEngine;

public class ArmorUpgradeController : MonoBehaviour {

	public GameObject armorOne;
	public GameObject armorTwo;
	public GameObject armorThree;
	public GameObject armorFour;
	public int[] totalHealthIncrease;

	public void StartGame(){
		try {
			// Stage n (0 to 4) turns on pieces one through n; other stages leave the pieces
			// unchanged.
			switch (GameSaveManager.instance.GetUpgradeStage(Upgrades.Armor)){
				case 0:
				armorFour.SetActive(false);
				armorThree.SetActive(false);
				armorTwo.SetActive(false);
				armorOne.SetActive(false);
					break;
				case 1:
				armorFour.SetActive(false);
				armorThree.SetActive(false);
				armorTwo.SetActive(false);
				armorOne.SetActive(true);
					break;
				case 2:
				armorFour.SetActive(false);
				armorThree.SetActive(false);
				armorTwo.SetActive(true);
				armorOne.SetActive(true);
					break;
				case 3:
				armorFour.SetActive(false);
				armorThree.SetActive(true);
				armorTwo.SetActive(true);
				armorOne.SetActive(true);
					break;
				case 4:
				armorFour.SetActive(true);
				armorThree.SetActive(true);
				armorTwo.SetActive(true);
				armorOne.SetActive(true);
					break;
				default:break;
			}

			// totalHealthIncrease needs an entry for each stage, for example five entries for
			// stages 0 to 4. An out-of-range index falls to the catch, so the health is not set
			// and only a message is logged.
			Stats.instance.SetPlayerHealth(totalHealthIncrease[GameSaveManager.instance.GetUpgradeStage(Upgrades.Armor)]);

		} catch {print("Didnt get armor upgrade");}
		
	}
}
