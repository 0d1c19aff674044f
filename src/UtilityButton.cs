/*
 * Each frame, compares the save's current utility with the cached one and, on a change, shows the
 * sprite at that enum value's index.
 */
using UnityEngine;

public class UtilityButton : MonoBehaviour
{
    public Sprite[] Utilities;
    public SpriteRenderer spriteRenderer;
    /// <summary>
    /// Starts at the enum's default value, so that utility's sprite is not set until the value
    /// changes.
    /// </summary>
    Utility current;
    void Start()
    {

    }
    // Update is called once per frame
    void Update()
    {
        if (current != GameSaveManager.instance.GetCurrentUtility())
        {
            current = GameSaveManager.instance.GetCurrentUtility();
            spriteRenderer.sprite = Utilities[(int)current];
        }
    }
}
