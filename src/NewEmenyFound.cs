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
        StartCoroutine("CheckEnemyFound");
    }
    void OnDisable()
    {
        StopCoroutine("CheckEnemyFound");
    }

    IEnumerator CheckEnemyFound()
    {

        yield return null;
        // found is never set inside this loop, so it keeps running until the object is disabled
        // and OnDisable stops it.
        while (found == false)
        {
            
            yield return null;
            screenPos = Camera.main.WorldToScreenPoint(transform.position);
            screenH = Screen.height;
            screenW = Screen.width;
             yield return null;
            // The position check uses pixel coordinates, counting the screen edges as inside.
            if (screenPos.x >= 0  && screenPos.x <= Screen.width && screenPos.y >= 0 && screenPos.y <= Screen.height)
            {
                yield return null;

            }
        }
    }
}
