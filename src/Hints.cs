using UnityEngine;

public class Hints : MonoBehaviour
{


    public MouseClicked mouseclick;
    public GameObject check;
    public GameObject on;
    public GameObject off;
    private bool isChecked;
    /// <summary>
    /// Selects between a single check mark and separate on/off objects.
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
            // Only the saved setting changes; the on/off visuals update on the next enable.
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
        }


    }


}
