/*
 * Holds references to two clickable buttons; Start and Update do nothing with them.
 */
using UnityEngine;

public class ArmorGamesButtons : MonoBehaviour {
    public MouseClicked moreGames;
    public MouseClicked like;

    void Start () {
    }

    void Update () {

    }
}
