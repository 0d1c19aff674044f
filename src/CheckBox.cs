/*
 * A toggle bound to the saved hints setting: it reads the setting when enabled, flips it on each
 * click and shows or hides the check mark to match.
 */
using UnityEngine;

public class CheckBox : MonoBehaviour {

    public MouseClicked mouseclick;
    public GameObject check;
    private bool isChecked;

    void OnEnable() {
        isChecked = GameSaveManager.instance.GetHints();

        if (isChecked) {
            check.SetActive(true);
        } else {
            check.SetActive(false);
        }
    }

    void Update() {
        if (mouseclick.IsMouseDown())
        {
            // Each click saves the new value and updates the mark together, so the stored setting
            // and the display stay the same.
            isChecked = !isChecked;

            if (isChecked)
            {
                check.SetActive(true);
                GameSaveManager.instance.SetHints(true);
                print("CHECK: ON");
            } else {
                check.SetActive(false);
                GameSaveManager.instance.SetHints(false);
                print("CHECK: OFF");
            }
        }
    }

    public bool GetState() {
        return isChecked;
    }

    /// <summary>
    /// Changes only the displayed state, not the saved hints setting.
    /// </summary>
    public void SetState(bool state) {
        isChecked = state;

        if(isChecked)
        {
            check.SetActive(true);
        }
        else
        {
            check.SetActive(false);
        }
    }
}
