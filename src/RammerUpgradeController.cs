/*
 * On every enable, shows exactly one of four rammer models matching the saved rammer upgrade
 * stage, with stage 0 showing rammerOne and stage 3 showing rammerFour.
 */
using UnityEngine;

public class RammerUpgradeController : MonoBehaviour {

	private int rammerPowerUp;
	public GameObject rammerOne;
	public GameObject rammerTwo;
	public GameObject rammerThree;
	public GameObject rammerFour;
	
	void OnEnable(){
		try {
		rammerPowerUp = GameSaveManager.instance.GetUpgradeStage(Upgrades.Rammer);

			// Stages outside 0 to 3 leave the models as they were, and any exception, such as a
			// missing save manager, is caught and only logged.
			switch (rammerPowerUp){
				case 0:
					rammerOne.SetActive(true);
					rammerTwo.SetActive(false);
					rammerThree.SetActive(false);
					rammerFour.SetActive(false);
					break;
				case 1:
					rammerOne.SetActive(false);
					rammerTwo.SetActive(true);
					rammerThree.SetActive(false);
					rammerFour.SetActive(false);
					break;
				case 2:
					rammerOne.SetActive(false);
					rammerTwo.SetActive(false);
					rammerThree.SetActive(true);
					rammerFour.SetActive(false);
					break;
				case 3:
					rammerOne.SetActive(false);
					rammerTwo.SetActive(false);
					rammerThree.SetActive(false);
					rammerFour.SetActive(true);
					break;
				default:break;
			}

		} catch {print("Didnt get rammer upgrade");}
		
	}
}
