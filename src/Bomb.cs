using UnityEngine;

public class Bomb : MonoBehaviour
{
	private int id;
	public int Damage;
	/// <summary>
	/// Shared by all bombs; ids start at 1 so 0 can mean unassigned.
	/// </summary>
	static int idCounter = 0;
	// A pooled shot fired again is a new blast: it takes a new id on its next hit.
	void OnEnable(){
		id = 0;
	}
	public int GetId(){
		// Assigned lazily on first request and kept until the bomb is enabled again.
		if (id == 0) {
			idCounter++;
			id = idCounter;
		}
		return id;
	}
}
