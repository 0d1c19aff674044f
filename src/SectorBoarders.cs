using UnityEngine;

public class SectorBoarders : MonoBehaviour {
    public GameObject player;
    public GameObject[] boarder;

    private int currentSector;
    private GridController gridController;
    private Stats stats;
    private bool[,] spawnd;

    public float sectorSize = 100f;

    public void Reset() {
        //remembers each astroid
        spawnd = new bool[1000, 360];  // sectors, angles
    }

    void Start() {
        gridController = GetComponent<GridController>();
        stats = GetComponent<Stats>();
        Reset();
    }
    //build wall at boarder of each sector
    void CreateWall(int sector) {
        // Angle is measured from this object's position to the player, in radians, with 0 pointing
        // along +y (see V2ToAngle).
        float angle = V2ToAngle(player.transform.position - transform.position);

        int index = Mathf.RoundToInt(angle * Mathf.Rad2Deg);
        if (index < 0)
            index += 360;

        // spawn on wall unless actually spawned already
        // walls are created within 0.3 radians divided by the sector number of the player
        for (float angleOffset = -0.3f / sector; angleOffset < 0.3f / sector; angleOffset += Mathf.Deg2Rad) {
            // Rounding to whole degrees keeps each wall slot unique per sector, so revisits never
            // respawn it.
            index = Mathf.RoundToInt((angle + angleOffset) * Mathf.Rad2Deg);
            // Atan2 gives -180..180 degrees; adding 360 folds it into 0..359 for the array index.
            if (index < 0)
                index += 360;

            // Sector index must stay below 1000, the first dimension allocated in Reset.
            if (!spawnd [sector, index]) {
                spawnd [sector, index] = true;
                generateAstroid(sector * sectorSize, angle + angleOffset);
            }
        }
    }

    void Update() {
        // if we're actually playing
        if (player != null && MenuController.instance.currentState == MenuController.MenuState.GamePlay) {
            // figure out which sector we're in
            float distance = Vector2.Distance(player.transform.position, transform.position);
            // Sectors start at 1: distance 0..99 is sector 1, 100..199 is sector 2 with the
            // default size.
            currentSector = Mathf.FloorToInt(distance / sectorSize) + 1;
            // Crossing outward into the next sector brings an asteroid shower.
            if (stats.GetSector() > 0 && currentSector > stats.GetSector()) {
                AstroidShowerSpanner.instance.StartAstroidShower(5f);
            }
            stats.SetSector(currentSector);

            // are we coming up on the end of our sector?
            if (distance > (sectorSize * currentSector) - 35f) {
                CreateWall(currentSector);
            }
            // are we coming up on the bottom of our sector?
            if (distance < (sectorSize * (currentSector - 1)) + 35f && currentSector != 1) {
                CreateWall(currentSector - 1);
            }
        }
    }

    //spawn and set spawned array
    void generateCircle(float radius, int from, int to) {

        float circumference = radius * 2f * Mathf.PI;
        // Degree step giving about 0.75 asteroids per unit of arc; for radius 100 the
        // circumference is about 628, so degreeStep is about 0.76.
        float degreeStep = 360f / (circumference * 0.75f);

        // The cast truncates the step, so a degreeStep below 1 becomes 0 and the loop never advances.
        for (int i = from; i < to; i += (int)degreeStep) {
            Vector2 position = new Vector2(transform.position.x + radius * Mathf.Sin(i * Mathf.Deg2Rad),
                transform.position.y + radius * Mathf.Cos(i * Mathf.Deg2Rad));
            gridController.addToGrid(new SpawnableGameObject(position, Quaternion.identity, boarder[Random.Range(0, boarder.Length)].name), true);
        }
    }

    void generateAstroid(float radius, float radians) {

        Vector2 position = new Vector2(transform.position.x + radius * Mathf.Sin(radians),
            transform.position.y + radius * Mathf.Cos(radians));

        Vector2 position2 = new Vector2(transform.position.x + radius * Mathf.Sin(radians + Mathf.Deg2Rad),
            transform.position.y + radius * Mathf.Cos(radians + Mathf.Deg2Rad));

        // Chord length of one degree at this radius; asteroids are placed one unit apart along it.
        float distance = Vector2.Distance(position, position2);
        Vector2 direction = position2 - position;
        direction.Normalize();

        for (float i = 0; i < distance; i++) {
            gridController.addToGrid(new SpawnableGameObject(position + direction * i, Quaternion.identity, boarder[Random.Range(0, boarder.Length)].name), true);
        }
    }

    public float V2ToAngle(Vector2 direction) {
        // Arguments are (x, y), not (y, x), so 0 radians points along +y, matching the Sin/Cos
        // placement above.
        return Mathf.Atan2(direction.x, direction.y);
    }
}
