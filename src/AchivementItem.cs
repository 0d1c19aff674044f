/*
 * Whenever the object is enabled, asks the save manager whether achievement number index is
 * unlocked, then sets the label and greys out a locked icon.
 */
using UnityEngine;

public class AchivementItem : MonoBehaviour {

	public TextMesh lockText;
	public SpriteRenderer icon;
	public int index;

	void OnEnable ()
	{
		if(GameSaveManager.instance.Achievement(index,false))
		{
			lockText.text = "unlocked";
			icon.color = new Color(1, 1, 1, 1);
		}
		else
		{
			lockText.text = "locked";
			icon.color = new Color(0.3f, 0.3f, 0.3f, 0.5f);
		}


	}

	// Update is called once per frame
	void Update ()
	{
		
	}





}
