/*
 * One enemy page in the index. On enable it hides everything, then over about 0.35 seconds
 * flickers on, off and on again. A found enemy shows its title, full-colour icon and description,
 * while an unfound one shows a black icon and the unknown objects.
 */
using UnityEngine;
using System.Collections;

public class IndexEntry : MonoBehaviour {


    public int EnemyType;

    public GameObject title;
    public GameObject[] unknown;
    public GameObject[] description;
    public SpriteRenderer icon;

    float time;


    void OnEnable () {

        time = 0;
        hideStuff();
        StartCoroutine(Transition());

    }

    private IEnumerator Transition()
    {
        bool done = false;



        while (!done)
        {
            time += Time.deltaTime;


            // Timeline in seconds: shown at 0.2 to 0.25, hidden at 0.3 to 0.35, shown for good
            // after 0.35; a frame longer than a window can skip that step.
            if (time > 0.2f && time < 0.25f)
            {
                displayStuff();
            }
            if (time > 0.3f && time < 0.35f)
            {
                hideStuff();
            }
            if (time > 0.35f)
            {
                displayStuff();
                done = true;
            }
            yield return null;
        }


    }

    private void displayStuff()
    {
        if (GameSaveManager.instance.IsEnemyFound(EnemyType))
        {
            title.SetActive(true);
            icon.gameObject.SetActive(true);
            // Color takes components from 0 to 1, so 255 is far above full white; the
            // three-argument form sets alpha to 1, as does the black used below.
            icon.color = new Color(255, 255, 255);
            for(int i = 0; i < description.Length; i++)
            {
                description[i].SetActive(true);
            }
        
        }
        else
        {
            icon.gameObject.SetActive(true);
            icon.color = new Color(0, 0, 0);
            for (int i = 0; i < unknown.Length; i++)
            {
                unknown[i].SetActive(true);
            }
        }

    }
    /// <summary>
    /// Clears both the known and the unknown objects, so a redraw shows only one set.
    /// </summary>
    private void hideStuff()
    {
        title.SetActive(false);
        icon.gameObject.SetActive(false);

        for (int i = 0; i < unknown.Length; i++)
        {
            unknown[i].SetActive(false);
        }
        for (int i = 0; i < description.Length; i++)
        {
            description[i].SetActive(false);
        }

    }





}
