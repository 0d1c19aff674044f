/*
 * A hints toggle drawn either as a check mark or as a pair of on/off objects, chosen by checkBox.
 * OnEnable draws the saved setting, and each click flips and saves it.
 */
using UnityEngine;

public class Hints : MonoBehaviour
{


    public MouseClicked mouseclick;
    public GameObject check;
    public GameObject on;
    public GameObject off;
    private bool isChecked;
    /// <summary>
    /// True uses check; false uses on and off, so only the chosen objects need assigning.
    /// </summary>
    public bool checkBox;



    void OnEnable ()
    {

        isChecked = GameSaveManager.instance.GetHints();
        if (isChecked)
        {
            if(checkBox)
                check.SetActive(true);
            else
            {
                off.SetActive(false);
                on.SetActive(true);
            }
        }
        else
        {
            if (checkBox)
                check.SetActive(false);
            else
            {
                off.SetActive(true);
                on.SetActive(false);
            }
        }
    }
	
	
	void Update () {

        if (mouseclick.IsMouseDown())
        {
            // The saved setting changes, then the check mark or on/off objects show it.
            isChecked = !isChecked;

            if (isChecked)
            {
                GameSaveManager.instance.SetHints(true);
                print("Hints: ON");
            }       
            else
            {       
                GameSaveManager.instance.SetHints(false);
                print("Hints: OFF");
            }
            // Calling OnEnable again rereads the setting just saved and redraws it, so the display
            // always comes from the save manager.
            OnEnable();
        }


    }


}
