/*
 * While enabled, polls the object's screen position every two frames until it falls inside the
 * screen rectangle. Then it reports enemyNumber to GameSaveManager once and ends. found is never
 * cleared, so later enables report nothing more.
 */
using UnityEngine;
using System.Collections;

public class NewEmenyFound : MonoBehaviour
{
    Camera mainCamera;
    public Vector3 screenPos;
    public float screenW;
    public float screenH;
    public int enemyNumber;
    public bool found;
    void Awake()
    {
       mainCamera = Camera.main;
       found = false;
    }
    void OnEnable()
    {
        // Started by name so OnDisable can stop it with the same string.
        StartCoroutine("CheckEnemyFound");
    }
    void OnDisable()
    {
        StopCoroutine("CheckEnemyFound");
    }

    IEnumerator CheckEnemyFound()
    {

        yield return null;
        // Runs until the enemy is first seen on screen, which marks it found in the save.
        while (found == false)
        {
            
            yield return null;
            screenPos = Camera.main.WorldToScreenPoint(transform.position);
            screenH = Screen.height;
            screenW = Screen.width;
             yield return null;
            // Only x and y are compared with the screen bounds; the depth value is not checked.
            if (screenPos.x >= 0  && screenPos.x <= Screen.width && screenPos.y >= 0 && screenPos.y <= Screen.height)
            {
                GameSaveManager.instance.EnemyFound(enemyNumber);
                found = true;
            }
        }
    }
}
