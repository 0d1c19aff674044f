using UnityEngine;

public class UpgradeController : MonoBehaviour
{
	/// <summary>
	/// Upgrade kinds, in enum order.
	/// </summary>
	enum UpgradeType{WreackingBall, Rammer, JunkRadar, StealthMode, EverlastingBullet, Doubleshot};
	int type;
	GameObject button;
	// Use this for initialization
	void Start ()
	{
		
	}
	
	// Update is called once per frame
	void Update ()
	{
		
	}
}
