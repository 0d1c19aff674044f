/*
 * Spawns a pooled mega bullet as a bomb at this object's position, a tenth of a second after each
 * enable except the first.
 */
using UnityEngine;
using System.Collections;

public class BreathingGuyBomb : MonoBehaviour {

    GameObject daBomb;
    int count;

    void OnEnable() {
        // The first OnEnable only increments count; every later enable sets off the bomb.
        if (count != 0)
            StartCoroutine(ExplodeBomb());
        else
            count++;
    }

    IEnumerator ExplodeBomb() {
        yield return new WaitForSeconds(0.1f);
        daBomb = SpawnPool.instance.Get("Mega Bullet");
        daBomb.transform.position = transform.position;
        daBomb.SetActive(true);
        daBomb.GetComponent<MegaBullet>().Bomb();
        daBomb.GetComponent<MegaBullet>().CountDown();
    }

}
