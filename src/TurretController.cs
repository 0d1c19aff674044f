/*
 * Chooses which of nine turret models is shown and routes aiming and firing to the matching
 * controller. Each frame Update reads the active power-up, looks up that power-up's saved stage
 * and stores it in upgradeNumber. For stages 0 to 3 it shows one model and hides the other eight.
 * GetTurret(direction) then gives the aim to the controller picked by the same power-up and stage,
 * and Fire shoots through that controller. The upgrade controllers store the aim in
 * GetTurret(direction) and fire along it, so each shot should be aimed before it is fired.
 */
using UnityEngine;

public class TurretController : MonoBehaviour
{
	public GameObject defaultTurret;
	public GameObject upgradeTurret;
	public GameObject upgradeOneTurret;
	public GameObject upgradeTwoTurret;
	public GameObject upgradeThreeTurret;
	public GameObject upgradeTurretP;
	public GameObject upgradeOneTurretP;
	public GameObject upgradeTwoTurretP;
	public GameObject upgradeThreeTurretP;
	public PowerUpController powerUpController;
	public DefaultTurretController defaultTurretController;
	public UpgradeOneTurretController upgradeOneController;
	public UpgradeTwoTurretController upgradeTwoController;
	public UpgradeThreeTurretController upgradeThreeController;
	public UpgradeFourTurretController upgradeFourController;
	public DefaultTurretController upgradeOneControllerP;
	public DefaultTurretController upgradeTwoControllerP;
	public DefaultTurretController upgradeThreeControllerP;
	public DefaultTurretController upgradeFourControllerP;
	bool paused;
	/// <summary>
	/// Saved stage of the active power-up, or -1 when neither power-up is active. Update, Fire and
	/// both GetTurret overloads all read it, so they pick the same controller.
	/// </summary>
	int upgradeNumber;

	// Use this for initialization
	void Start ()
	{
		// Stays -1 until the first Update reads a stage, so GetTurret uses the default controller
		// before then.
		upgradeNumber = -1;
	}
	
	// Update is called once per frame
	void Update ()
	{
		// Any exception in this block, such as a null save manager or an unassigned model, goes to
		// the catch below.
		try {
			if (powerUpController != null && powerUpController.DoubleShot ()) {
				// Double shot is tested first, so when both power-ups report active the
				// double-shot models win. A stage outside 0 to 3 matches no case: upgradeNumber
				// takes it, but the models shown stay as they were.
				upgradeNumber = GameSaveManager.instance.GetUpgradeStage (Upgrades.Doubleshot);
				switch (upgradeNumber) {
				case 0:
					defaultTurret.SetActive (false);
					upgradeTurret.SetActive (true);
					upgradeOneTurret.SetActive (false);
					upgradeTwoTurret.SetActive (false);
					upgradeThreeTurret.SetActive (false);
					upgradeTurretP.SetActive (false);
					upgradeOneTurretP.SetActive (false);
					upgradeTwoTurretP.SetActive (false);
					upgradeThreeTurretP.SetActive (false);
					break;
				case 1:
					defaultTurret.SetActive (false);
					upgradeTurret.SetActive (false);
					upgradeOneTurret.SetActive (true);
					upgradeTwoTurret.SetActive (false);
					upgradeThreeTurret.SetActive (false);
					upgradeTurretP.SetActive (false);
					upgradeOneTurretP.SetActive (false);
					upgradeTwoTurretP.SetActive (false);
					upgradeThreeTurretP.SetActive (false);
					break;
				case 2:
					defaultTurret.SetActive (false);
					upgradeTurret.SetActive (false);
					upgradeOneTurret.SetActive (false);
					upgradeTwoTurret.SetActive (true);
					upgradeThreeTurret.SetActive (false);
					upgradeTurretP.SetActive (false);
					upgradeOneTurretP.SetActive (false);
					upgradeTwoTurretP.SetActive (false);
					upgradeThreeTurretP.SetActive (false);
					break;
				case 3:
					defaultTurret.SetActive (false);
					upgradeTurret.SetActive (false);
					upgradeOneTurret.SetActive (false);
					upgradeTwoTurret.SetActive (false);
					upgradeThreeTurret.SetActive (true);
					upgradeTurretP.SetActive (false);
					upgradeOneTurretP.SetActive (false);
					upgradeTwoTurretP.SetActive (false);
					upgradeThreeTurretP.SetActive (false);
					break;
				}
			} else if (powerUpController != null && powerUpController.EverlastingBullet ()) {
				// Same layout as the double-shot switch but over the P models; for example, stage
				// 3 shows upgradeThreeTurretP.
				upgradeNumber = GameSaveManager.instance.GetUpgradeStage (Upgrades.EverlastingBullet);
				switch (upgradeNumber) {
				case 0:
					defaultTurret.SetActive (false);
					upgradeTurretP.SetActive (true);
					upgradeOneTurretP.SetActive (false);
					upgradeTwoTurretP.SetActive (false);
					upgradeThreeTurretP.SetActive (false);
					upgradeTurret.SetActive (false);
					upgradeOneTurret.SetActive (false);
					upgradeTwoTurret.SetActive (false);
					upgradeThreeTurret.SetActive (false);
					break;
				case 1:
					defaultTurret.SetActive (false);
					upgradeTurretP.SetActive (false);
					upgradeOneTurretP.SetActive (true);
					upgradeTwoTurretP.SetActive (false);
					upgradeThreeTurretP.SetActive (false);
					upgradeTurret.SetActive (false);
					upgradeOneTurret.SetActive (false);
					upgradeTwoTurret.SetActive (false);
					upgradeThreeTurret.SetActive (false);
					break;
				case 2:
					defaultTurret.SetActive (false);
					upgradeTurretP.SetActive (false);
					upgradeOneTurretP.SetActive (false);
					upgradeTwoTurretP.SetActive (true);
					upgradeThreeTurretP.SetActive (false);
					upgradeTurret.SetActive (false);
					upgradeOneTurret.SetActive (false);
					upgradeTwoTurret.SetActive (false);
					upgradeThreeTurret.SetActive (false);
					break;
				case 3:
					defaultTurret.SetActive (false);
					upgradeTurretP.SetActive (false);
					upgradeOneTurretP.SetActive (false);
					upgradeTwoTurretP.SetActive (false);
					upgradeThreeTurretP.SetActive (true);
					upgradeTurret.SetActive (false);
					upgradeOneTurret.SetActive (false);
					upgradeTwoTurret.SetActive (false);
					upgradeThreeTurret.SetActive (false);
					break;
				}
			} else if (!defaultTurret.activeInHierarchy) {
				// Reached only while the default model is hidden, so with no power-up these calls
				// run once rather than every frame.
				defaultTurret.SetActive (true);
				upgradeTurretP.SetActive (false);
				upgradeOneTurretP.SetActive (false);
				upgradeTwoTurretP.SetActive (false);
				upgradeThreeTurretP.SetActive (false);
				upgradeTurret.SetActive (false);
				upgradeOneTurret.SetActive (false);
				upgradeTwoTurret.SetActive (false);
				upgradeThreeTurret.SetActive (false);
				upgradeNumber = -1;
			}
		} catch {
			// After any exception the default model is shown, every upgrade model is hidden and
			// the stage is cleared.
			defaultTurret.SetActive (true);
			upgradeTurret.SetActive (false);
			upgradeOneTurret.SetActive (false);
			upgradeTwoTurret.SetActive (false);
			upgradeThreeTurret.SetActive (false);
			upgradeTurretP.SetActive (false);
			upgradeOneTurretP.SetActive (false);
			upgradeTwoTurretP.SetActive (false);
			upgradeThreeTurretP.SetActive (false);
			upgradeNumber = -1;
		}
	}

	public void Fire(){
		// Fires the model shown, aimed where GetTurret last aimed it: the double-shot model of the
		// store stage (level 1 to 4), else level 0. At level 0 the everlasting power-up fires the
		// piercing model shown, its bullets passing through as many targets as the upgrade stage
		// plus one.
		bool doubleShot = powerUpController != null && powerUpController.DoubleShot () && upgradeNumber >= 0 && upgradeNumber <= 3;
		// Double shot at stage 0 to 3 maps to cases 1 to 4; for example, stage 2 gives case 3 and
		// fires upgradeThreeController. With no double shot, or a stage outside 0 to 3, case 0
		// fires a single-barrel controller.
		switch(doubleShot ? upgradeNumber + 1 : 0){
		case 0:
			bool everlasting = powerUpController != null && powerUpController.EverlastingBullet ();
			// With everlasting active, the controller is read from whichever object GetTurret()
			// picks; for example, at stage 1 it is upgradeTwoControllerP's turret, and at stage -1
			// it comes from defaultTurretController.GetTurret().
			DefaultTurretController single = everlasting ? GetTurret().GetComponent<DefaultTurretController>() : defaultTurretController;
			single.Fire(everlasting ? upgradeNumber + 1 : 0);
			break;
		case 1:
			upgradeOneController.Fire();
			break;
		case 2:
			upgradeTwoController.Fire();
			break;
		case 3:
			upgradeThreeController.Fire();
			break;
		case 4:
			upgradeFourController.Fire();
			break;
		}
	}

	/// <summary>
	/// Stage n picks the (n+1)th controller of the active power-up's set, so stage 0 gives
	/// upgradeOneController. Fire uses the same controller for that stage.
	/// </summary>
	public GameObject GetTurret(Vector3 direction){
		if (powerUpController != null && powerUpController.DoubleShot ()) {
			switch (upgradeNumber) {
			// -1 and any stage outside 0 to 3 both fall back to the default controller.
			case -1:
				return defaultTurretController.GetTurret(direction);
			case 0:
				return upgradeOneController.GetTurret (direction);
			case 1:
				return upgradeTwoController.GetTurret (direction);
			case 2:
				return upgradeThreeController.GetTurret (direction);
			case 3:
				return upgradeFourController.GetTurret (direction);
			default:
				return defaultTurretController.GetTurret(direction);
			}
		} else if (powerUpController != null && powerUpController.EverlastingBullet ()) {
			switch (upgradeNumber) {
			case -1:
				return defaultTurretController.GetTurret(direction);
			case 0:
				return upgradeOneControllerP.GetTurret (direction);
			case 1:
				return upgradeTwoControllerP.GetTurret (direction);
			case 2:
				return upgradeThreeControllerP.GetTurret (direction);
			case 3:
				return upgradeFourControllerP.GetTurret (direction);
			default:
				return defaultTurretController.GetTurret(direction);
			}
		}
		// Reached when neither power-up is active or no PowerUpController is assigned.
		return defaultTurretController.GetTurret(direction);
	}

	/// <summary>
	/// Makes the same choice as the overload above but stores no aim. Fire calls it to find the
	/// everlasting model to shoot.
	/// </summary>
	public GameObject GetTurret(){
		if (powerUpController != null && powerUpController.DoubleShot ()) {
			switch (upgradeNumber) {
			case -1:
				return defaultTurretController.GetTurret();
			case 0:
				return upgradeOneController.GetTurret ();
			case 1:
				return upgradeTwoController.GetTurret ();
			case 2:
				return upgradeThreeController.GetTurret ();
			case 3:
				return upgradeFourController.GetTurret ();
			default:
				return defaultTurretController.GetTurret();
			}
		} else if (powerUpController != null && powerUpController.EverlastingBullet ()) {
			switch (upgradeNumber) {
			case -1:
				return defaultTurretController.GetTurret();
			case 0:
				return upgradeOneControllerP.GetTurret ();
			case 1:
				return upgradeTwoControllerP.GetTurret ();
			case 2:
				return upgradeThreeControllerP.GetTurret ();
			case 3:
				return upgradeFourControllerP.GetTurret ();
			default:
				return defaultTurretController.GetTurret();
			}
		}
		return defaultTurretController.GetTurret();
	}
}
