/*
 * Runs the tutorial as a state machine that moves through hint steps as the player travels
 * further, spawning pooled objects around the ship and showing numbered notifications. Update acts
 * only while the save data says the tutorial should run and a game is playing. Each state waits
 * for its distance threshold, and most also wait for the previous notification to close. Spawned
 * objects are kept in spawndHints so that later steps can check which are gone and clear them. The
 * final state turns the tutorial off in the save data, resets the machine and returns to the main
 * menu.
 */
using UnityEngine;
using System.Collections.Generic;

public class TutorialController : MonoBehaviour {

    public static TutorialController instance;
    /// <summary>
    /// Objects spawned by recent steps; RemoveOldHints deactivates and clears them, while Reset
    /// only clears the list.
    /// </summary>
    List<GameObject> spawndHints;

    /// <summary>
    /// A shared countdown that showClick, waitForEnd and done each set or read.
    /// </summary>
    float time = 1;
    enum State { showClick, showDistance, showAstroids, showEnemy, showCollectables, waitForMoney, waitForEnd, done};

    /// <summary>
    /// Starts at showClick, the enum's first value.
    /// </summary>
    State state;

    public GameObject distanceArrow;
    public GameObject moneyArrow;
    public MenuEvent menuEvent;

    void Awake() {
        instance = this;
    }

    void Start() {
        spawndHints = new List<GameObject>();
    }

    void Update() {
        // Nothing advances, timers included, while the tutorial is off or no game is playing.
        if(GameSaveManager.instance.ShouldRunTutoial() && MenuController.instance.GamePlaying()) {
            switch (state) {
            case State.showClick:
                time -= Time.deltaTime;
                // After a one-second delay, and once no notification is showing, one hint appears
                // 3 units from the ship in a random direction.
                if(time <= 0 && !PowerUpNotifierContoller.instance.isNotifying()) {
                    Vector2 random = (new Vector2(Random.Range(-1f, 1f), Random.Range(-1f, 1f)));
                    random.Normalize();
                    spawndHints.Add(SpawnPool.instance.Get("Hint"));
                    spawndHints[spawndHints.Count - 1].SetActive(true);
                    spawndHints[spawndHints.Count - 1].transform.position = (Vector2)ShipController.instance.shipPosition + random*3;
                    state = State.showDistance;
                }
                    break;
            case State.showDistance:
                time -= Time.deltaTime;
                // The distances reported by Stats gate the steps in turn: 10, 20, 40, 60, then 75
                // or a pickup, and 85.
                if (Stats.instance.GetDistance() > 10) {
                    PowerUpNotifierContoller.instance.ShowCustomNotification(1); 
                    distanceArrow.SetActive(true);
                    state = State.showAstroids;
                }
                break;
            case State.showAstroids:
                if (!PowerUpNotifierContoller.instance.isNotifying() && Stats.instance.GetDistance() > 20) {
                    // i and j each take -1, 0 and 1, and skipping (0,0) leaves eight directions.
                    // This rings the ship with eight asteroids 4 units out, with the diagonals
                    // normalized to the same distance.
                    for (float i = -1; i <= 1; i++) {
                        for (float j = -1; j <= 1; j++) {
                            if (i != 0 || j != 0) {
                                Vector2 direction = new Vector2(i, j);
                                direction.Normalize();
                                spawndHints.Add(SpawnPool.instance.Get("Astroid_0"));
                                spawndHints[spawndHints.Count - 1].SetActive(true);
                                spawndHints[spawndHints.Count - 1].transform.position = (Vector2)ShipController.instance.shipPosition + direction * 4;
                                // Each spawned object is also added to GridController's grid.
                                GridController.instance.addToGrid(new SpawnableGameObject(spawndHints[spawndHints.Count - 1]));
                            }
                        } 
                    }
                    distanceArrow.SetActive(false);
                    PowerUpNotifierContoller.instance.ShowCustomNotification(2);
                    state = State.showEnemy;
                }
                break;
            case State.showEnemy:
                if (!PowerUpNotifierContoller.instance.isNotifying() && Stats.instance.GetDistance() > 40) {
                    RemoveOldHints();
                    // Stepping by 2 gives only -1 and 1, so the four enemies sit on the diagonals
                    // 4 units away; the non-zero test always passes here.
                    for (float i = -1; i <= 1; i+=2) {
                        for (float j = -1; j <= 1; j+=2) {
                            if (i != 0 || j != 0) {
                                Vector2 direction = new Vector2(i, j);
                                direction.Normalize();
                                spawndHints.Add(SpawnPool.instance.Get("Kamakazi"));
                                spawndHints[spawndHints.Count - 1].SetActive(true);
                                spawndHints[spawndHints.Count - 1].transform.position = (Vector2)ShipController.instance.shipPosition + direction * 4;
                                GridController.instance.addToGrid(new SpawnableGameObject(spawndHints[spawndHints.Count - 1]));
                            }
                        }
                    }
                    distanceArrow.SetActive(false);
                    PowerUpNotifierContoller.instance.ShowCustomNotification(3);
                    state = State.showCollectables;
                }
                break;
            case State.showCollectables:
                int inactiveHints = 0;
                for (int i = 0; i < spawndHints.Count; i++) {
                    if (!spawndHints[i].activeInHierarchy)
                        inactiveHints++;
                }
                // Waits until at most one of the four enemies is still active, for example 3 of 4
                // gone.
                if (!PowerUpNotifierContoller.instance.isNotifying() && Stats.instance.GetDistance() > 60 && inactiveHints >= spawndHints.Count - 1) {
                    RemoveOldHints();
                    for (float i = -1; i <= 1; i += 2) {
                        for (float j = -1; j <= 1; j += 2) {
                            if (i != 0 || j != 0) {
                                Vector2 direction = new Vector2(i, j);
                                direction.Normalize();
                                spawndHints.Add(SpawnPool.instance.Get("IncreaseHealth"));
                                spawndHints[spawndHints.Count - 1].SetActive(true);
                                spawndHints[spawndHints.Count - 1].transform.position = (Vector2)ShipController.instance.shipPosition + direction * 4;
                                GridController.instance.addToGrid(new SpawnableGameObject(spawndHints[spawndHints.Count - 1]));
                            }
                        }
                    }
                    // Eight money pickups ring the ship at 5 units, outside the four health
                    // pickups at 4 units.
                    for (float i = -1; i <= 1; i ++) {
                        for (float j = -1; j <= 1; j ++) {
                            if (i != 0 || j != 0) {
                                Vector2 direction = new Vector2(i, j);
                                direction.Normalize();
                                spawndHints.Add(SpawnPool.instance.Get("JunkMoney"));
                                spawndHints[spawndHints.Count - 1].SetActive(true);
                                spawndHints[spawndHints.Count - 1].transform.position = (Vector2)ShipController.instance.shipPosition + direction * 5;
                                GridController.instance.addToGrid(new SpawnableGameObject(spawndHints[spawndHints.Count - 1]));
                            }
                        }
                    }
                    distanceArrow.SetActive(false);
                    PowerUpNotifierContoller.instance.ShowCustomNotification(4);
                    state = State.waitForMoney;
                }
                break;
            case State.waitForMoney:
                int collectedMoney = 0;
                for (int i = 0; i < spawndHints.Count; i++) {
                    // Name matching is what separates the money pickups from the health pickups in
                    // the same list.
                    if (!spawndHints[i].activeInHierarchy && spawndHints[i].name.Contains("Money"))
                        collectedMoney++;
                }
                // Either one money pickup gone or travel past 75 moves on, so this step does not
                // stall if the player ignores the money.
                if (collectedMoney > 0 || Stats.instance.GetDistance() > 75) {
                    moneyArrow.SetActive(true);
                    PowerUpNotifierContoller.instance.ShowCustomNotification(5);
                    state = State.waitForEnd;
                    // Three seconds pass before waitForEnd hides the money arrow again.
                    time = 3;
                }
                break;
            case State.waitForEnd:
                time -= Time.deltaTime;
                // The arrow hides after three seconds even while the step still waits for distance
                // 85.
                if(time <= 0)
                    moneyArrow.SetActive(false);
                if (Stats.instance.GetDistance() > 85) {
                    PowerUpNotifierContoller.instance.ShowCustomNotification(6);
                    state = State.done;
                    // Two seconds, plus any notification still showing, pass before the tutorial
                    // closes.
                    time = 2;
                }
                break;
            case State.done:
                time -= Time.deltaTime;
                if (time <= 0 && !PowerUpNotifierContoller.instance.isNotifying()) {
                    GameSaveManager.instance.SetRunTurotial(false);
                    // Reset returns the state to showClick, refills time, forgets the spawned
                    // hints and hides both arrows; the run then ends as the pause menu's Main Menu
                    // button ends it.
                    Reset();
                    menuEvent.OnTriggerResetToMainMenu();
                }
                break;
            default:
                break;
            }
        }
    }

    /// <summary>
    /// Reset uses the list created in Start, so it must not run before Start. Spawned objects are
    /// forgotten but not deactivated, unlike in RemoveOldHints.
    /// </summary>
    public void Reset() {
        state = State.showClick;
        time = 1;
        spawndHints.Clear();
        distanceArrow.SetActive(false);
        moneyArrow.SetActive(false);
    }

    /// <summary>
    /// Deactivates every spawned object before forgetting it, so leftovers from the previous step
    /// disappear.
    /// </summary>
    void RemoveOldHints() {
        for (int i = 0; i < spawndHints.Count; i++) {
            spawndHints[i].SetActive(false);
        }
        spawndHints.Clear();
    }
}
