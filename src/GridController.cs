/*
 * Keeps the grid cells around the ship awake, working from the ship's world position converted to
 * a cell index on each physics step. When the ship changes cell, the 3x3 block around the old cell
 * is queued to sleep, the block around the new cell is queued to wake, and the ring two cells out
 * is queued to sleep. A cell queued both to sleep and to wake in the same step has its sleep
 * cancelled through a hash set. Other scripts queue objects to add, remove or transfer, and each
 * step handles at most the head item of each queue. An item whose box is missing or busy (valid
 * false) waits for a later step, and nothing runs until DoneLoading sets the loading flag.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GridController : MonoBehaviour {


    public static GridController instance;
    private NormalSpawnScript normalSpawnScript;


    private GridPosition currentGirdPosition;
    private GridPosition gridPosition;
    /// <summary>
    /// Offset added to cell indices, so world positions near the origin map to cells near
    /// (1000,1000); both conversion methods use it.
    /// </summary>
    private Vector2 gridCenter = new Vector2(1000,1000);
    public GameObject spaceShip;
    public float tileSize;
    /// <summary>
    /// Makes the first processed step wake the block around the starting cell, because no cell
    /// change has happened yet to trigger it.
    /// </summary>
    private bool runOnce = true;

    /// <summary>
    /// Indexed first by x, then by y. Boxes are created on demand and are only dropped when Start
    /// clears the whole grid.
    /// </summary>
    private Dictionary<int,Dictionary<int, GridBox> > grid;

    /// <summary>
    /// The stack keeps the order of sleep requests, and the hash records which of them are still
    /// wanted; a wake request removes a position from the hash to cancel its sleep.
    /// </summary>
    private HashSet<GridPosition> GridPositonsToSleepHash;
    private Stack<GridPosition> GridPositionsToSleepStack;
    private Queue<GridOperation> GridOperationsToDo;
    /// <summary>
    /// Boxes created by a wake request, waiting to be woken once they report valid.
    /// </summary>
    private Queue<GridPosition> NewGridPositions;
    private List<SpawnableGameObject> ObjectsToAdd;
    private List<SpawnableGameObject> ObjectsToRemove;
    private List<SpawnableGameObject> ObjectsToTransfer;
    private bool doneLoading = false;
    public int objectToTransferCount;
    
	// Use this for initialization
	void Awake () {
        
        instance = this;
        GridOperationsToDo = new Queue<GridOperation>();
        NewGridPositions = new Queue<GridPosition>();
        ObjectsToAdd = new List<SpawnableGameObject>();
        ObjectsToRemove = new List<SpawnableGameObject>();
        ObjectsToTransfer = new List<SpawnableGameObject>();
        GridPositonsToSleepHash = new HashSet<GridPosition>();
        GridPositionsToSleepStack = new Stack<GridPosition>();

        normalSpawnScript = GetComponent<NormalSpawnScript>();
        grid = new Dictionary<int, Dictionary<int, GridBox>>();

        
    }

    public void Start()
    {
        // Stops any wake or sleep coroutines still running, because their boxes are thrown away by
        // grid.Clear below.
        StopAllCoroutines();
        currentGirdPosition = realWorldPositionToGridPosition(spaceShip.transform.position);
        GridOperationsToDo.Clear();
        NewGridPositions.Clear();
        ObjectsToAdd.Clear();
        ObjectsToRemove.Clear();
        ObjectsToTransfer.Clear();
        GridPositonsToSleepHash.Clear();
        grid.Clear();
        runOnce = true;
        objectToTransferCount = 0;
    }

	// Update is called once per frame
	void FixedUpdate () {
        if (spaceShip != null){
        if (doneLoading)
            {

                // Exposes the transfer backlog as a public field.
                objectToTransferCount = ObjectsToTransfer.Count;

                    if (runOnce)
                    {
                        wakeQuadrant(currentGirdPosition);
                        runOnce = false;
                    }

                    // The ship's Vector3 position is implicitly converted to Vector2, which drops
                    // z.
                    gridPosition = realWorldPositionToGridPosition(spaceShip.transform.position);
                    if (currentGirdPosition != gridPosition)
                    {

                        // Sleep must be queued before wake, so that wakeQuadrant can cancel the
                        // overlapping cells through the hash.
                        SleepQuadrant(currentGirdPosition);
                        currentGirdPosition = gridPosition;
                        wakeQuadrant(currentGirdPosition);

                        // Only queues sleep operations; boxes are never deleted here, and cells
                        // that were never created are dropped in doGridOperations.
                        gridGarbageCollection(currentGirdPosition);
                    }

                    // Example: moving from (5,5) to (6,5) queues sleep for x 4..6, y 4..6; the new
                    // block x 5..7 cancels six of them, so only (4,4), (4,5) and (4,6) become
                    // sleep operations.
                    while (GridPositionsToSleepStack.Count > 0)
                    {
                        if (GridPositonsToSleepHash.Contains(GridPositionsToSleepStack.Peek()))
                        {
                            GridOperationsToDo.Enqueue(new GridOperation(GridPositionsToSleepStack.Pop(), false));
                        }
                        else
                        {
                            GridPositionsToSleepStack.Pop();
                        }
                    }

                    GridPositonsToSleepHash.Clear();

               
                    // Each helper handles at most one queued item, so a large backlog drains over
                    // many steps.
                    wakeNewlyCreatedGridPostiions();
                    transferQeuedSpawnableGameObjects();
                    doGridOperations();
                    addQeuedSpawnableGameObjects();
                    removeQeuedSpawnableGameObjects();
                
            
            }
        }

    }
    /// <summary>
    /// Queues sleep for the 16 cells on the border of the 5x5 square centred on the ship's cell (25
    /// cells minus the inner 9).
    /// </summary>
    private void gridGarbageCollection(GridPosition middleGridPosition)
    {
        for(int i = -2; i <= 2; i++)
        {
            for(int j = -2; j <= 2; j++)
            {
                if(i == -2 || i == 2 || j == -2 || j == 2)
                {
                    GridOperationsToDo.Enqueue(new GridOperation(new GridPosition(middleGridPosition.x + i, middleGridPosition.y + j), false));
                }
            }
        }
        
    }

    /// <summary>
    /// Works only on the head of the list. A missing destination box is created and spawned, and
    /// the object stays queued so a later step can move it. If either box is busy, the step does
    /// nothing.
    /// </summary>
    private void transferQeuedSpawnableGameObjects()
    {
        
        if (ObjectsToTransfer.Count > 0)
        {
            
            GridPosition newGridPosition = ObjectsToTransfer[0].getGridPosition();
            GridPosition oldGridPosition = ObjectsToTransfer[0].gridBox.GetGridPosition();
            if (!gridContainsPosition(newGridPosition))
            {
                createGridBox(newGridPosition);
                StartCoroutine(normalSpawnScript.spawnGridBox(grid[newGridPosition.x][newGridPosition.y], gridPositionToRealWorldPosition(newGridPosition)));
            }
            else
            {
                if (isGridPositionValid(newGridPosition) && isGridPositionValid(oldGridPosition))
                {
            
                    
                    
                    // If Remove or Add throws, RemoveAt is skipped, so the same object stays at
                    // the head and is tried again next step.
                    try
                    {
                        grid[oldGridPosition.x][oldGridPosition.y].RemoveGameObject(ObjectsToTransfer[0]);
                        grid[newGridPosition.x][newGridPosition.y].AddGameObject(ObjectsToTransfer[0]);
                        ObjectsToTransfer.RemoveAt(0);
                    }
                    catch
                    {
                        print("Transfer Failed");
                    }
                }
               
            }
            
            
            
        }
    }

    private void removeQeuedSpawnableGameObjects()
    {

        // Removals wait until every pending add has been placed, so an object queued for both is
        // added before it is removed.
        if (ObjectsToRemove.Count > 0 && ObjectsToAdd.Count == 0)
        {
            

            // An object that never reached a box has nothing to be removed from.
            if(ObjectsToRemove[0].gridBox==null)
            {
                print("GridBox is null");
                ObjectsToRemove.RemoveAt(0);
                return;
            }
            // Uses the box the object is in now, not its current world cell, since it may have
            // moved since it was added.
            GridPosition gridPosition = ObjectsToRemove[0].gridBox.GetGridPosition();


            

            if (isGridPositionValid(gridPosition))
            {

                grid[gridPosition.x][gridPosition.y].RemoveGameObject(ObjectsToRemove[0]);
                ObjectsToRemove.RemoveAt(0);
            }
        }
    }

    /// <summary>
    /// Mirrors the transfer path: a missing box is created and spawned first, and the object is
    /// placed on a later step once that box is valid.
    /// </summary>
    private void addQeuedSpawnableGameObjects()
    {

        if (ObjectsToAdd.Count > 0)
        {

            GridPosition gridPosition = ObjectsToAdd[0].getGridPosition();

            if (!gridContainsPosition(gridPosition))
            {
                createGridBox(gridPosition);
                StartCoroutine(normalSpawnScript.spawnGridBox(grid[gridPosition.x][gridPosition.y], gridPositionToRealWorldPosition(gridPosition)));
            }
            else
            {

                if (isGridPositionValid(gridPosition))
                {

                    grid[gridPosition.x][gridPosition.y].AddGameObject(ObjectsToAdd[0]);
                    ObjectsToAdd.RemoveAt(0);
                }
            }
        }
    }

    /// <summary>
    /// Wakes at most one newly created box per step, and only after it reports valid.
    /// </summary>
    private void wakeNewlyCreatedGridPostiions()
    {
        if (NewGridPositions.Count > 0)
        {
            if (isGridPositionValid(NewGridPositions.Peek()))
            {
                
                makeGridPositionAwake(NewGridPositions.Dequeue());

            }
               
        }
    }

    /// <summary>
    /// Strict queue order: a busy box at the head blocks every operation behind it until it becomes
    /// valid.
    /// </summary>
    private void doGridOperations()
    {
        if (GridOperationsToDo.Count > 0)
        {

            if (GridOperationsToDo.Peek().wake == true)
            {
                if (isGridPositionValid(GridOperationsToDo.Peek().gridPosition))
                {
                    makeGridPositionAwake(GridOperationsToDo.Dequeue().gridPosition);
                }
                    
            }
            else
            {
                if (gridContainsPosition(GridOperationsToDo.Peek().gridPosition))
                {
                    if (isGridPositionValid(GridOperationsToDo.Peek().gridPosition))
                    {
                        makeGridPositionSleep(GridOperationsToDo.Dequeue().gridPosition);
                    }
                        
                }
                else
                {
                    // A sleep request for a cell that was never created is discarded, since there
                    // is nothing to put to sleep.
                    GridOperationsToDo.Dequeue();                    
                }
            }


        }

    }

    private void SleepQuadrant(GridPosition middleGridPosition)
    {
        for(int i = -1; i <= 1; i++)
        {
            for (int j = -1; j <= 1; j++)
            {
                queueGridPositionSleep(new GridPosition(middleGridPosition.x + i, middleGridPosition.y + j));

            }
        }
    }

    /// <summary>
    /// The centre cell plus its eight neighbours, the same 3x3 block that SleepQuadrant covers.
    /// </summary>
    private void wakeQuadrant(GridPosition middleGridPosition)
    {
        queueGridPositionAwake(middleGridPosition);
        queueGridPositionAwake(new GridPosition(middleGridPosition.x + 1, middleGridPosition.y));
        queueGridPositionAwake(new GridPosition(middleGridPosition.x - 1, middleGridPosition.y));
        queueGridPositionAwake(new GridPosition(middleGridPosition.x + 1, middleGridPosition.y + 1));
        queueGridPositionAwake(new GridPosition(middleGridPosition.x - 1, middleGridPosition.y - 1));
        queueGridPositionAwake(new GridPosition(middleGridPosition.x + 1, middleGridPosition.y - 1));
        queueGridPositionAwake(new GridPosition(middleGridPosition.x - 1, middleGridPosition.y + 1));
        queueGridPositionAwake(new GridPosition(middleGridPosition.x, middleGridPosition.y + 1));
        queueGridPositionAwake(new GridPosition(middleGridPosition.x, middleGridPosition.y - 1));
        
    }

    private void queueGridPositionSleep(GridPosition gridPosition)
    {
        GridPositonsToSleepHash.Add(gridPosition);
        GridPositionsToSleepStack.Push(gridPosition);
    }

    /// <summary>
    /// There are three cases. A pending sleep is cancelled and no wake is queued, because the box
    /// is already awake. A missing box is created, spawned and queued in NewGridPositions. An
    /// existing box gets a wake operation.
    /// </summary>
    private void queueGridPositionAwake(GridPosition gridPosition)
    {
        if (GridPositonsToSleepHash.Contains(gridPosition))
        {
            GridPositonsToSleepHash.Remove(gridPosition);
        }
        else if (!gridContainsPosition(gridPosition))
        {
            createGridBox(gridPosition);
            StartCoroutine(normalSpawnScript.spawnGridBox(grid[gridPosition.x][gridPosition.y], gridPositionToRealWorldPosition(gridPosition)));
            NewGridPositions.Enqueue(gridPosition);
        }
        else
        {
            GridOperationsToDo.Enqueue(new GridOperation(gridPosition, true));
        }
    }

    private void makeGridPositionAwake(GridPosition gridPosition)
    {
        // Marks the box busy right away; MakeAwake sets valid back to true when it finishes.
        grid[gridPosition.x][gridPosition.y].valid = false;
        StartCoroutine(grid[gridPosition.x][gridPosition.y].MakeAwake());
    }

    private void makeGridPositionSleep(GridPosition gridPosition)
    {
        grid[gridPosition.x][gridPosition.y].valid = false;
        StartCoroutine(grid[gridPosition.x][gridPosition.y].MakeSleep());
    }

    /// <summary>
    /// A cell that has no box counts as not valid, so queued work for it keeps waiting.
    /// </summary>
    private bool isGridPositionValid(GridPosition gridPosition)
    {
        if (gridContainsPosition(gridPosition))
        {
            return grid[gridPosition.x][gridPosition.y].valid;
        }
        else
        {
            print("had to return false for valid because null");
            return false;
        }

    }

    private bool gridContainsPosition(GridPosition gridPosition)
    {
        if(grid.ContainsKey(gridPosition.x) && grid[gridPosition.x].ContainsKey(gridPosition.y))
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Adds the inner x dictionary on demand; does nothing if the box already exists.
    /// </summary>
    private void createGridBox(GridPosition gridPosition)
    {
        if (!grid.ContainsKey(gridPosition.x))
        {
            grid.Add(gridPosition.x, new Dictionary<int, GridBox>());
            
        }
        if (!grid[gridPosition.x].ContainsKey(gridPosition.y))
        {
            grid[gridPosition.x].Add(gridPosition.y, new GridBox(gridPosition));
        }
        
    }

    public void RemoveFromGrid(SpawnableGameObject spawnableGameObject)
    {
        ObjectsToRemove.Add(spawnableGameObject);
    }

    public void addToGrid(SpawnableGameObject spawnableObject)
    {
        ObjectsToAdd.Add(spawnableObject);
    }
    
    /// <summary>
    /// Creates the box at once without starting spawnGridBox, so the queued add places the object
    /// directly instead of first spawning that cell.
    /// </summary>
    public void addToGrid(SpawnableGameObject spawnableObject, bool empty)
    {
        GridPosition gridPosition = spawnableObject.getGridPosition();
        if (!gridContainsPosition(gridPosition))
        {
            createGridBox(gridPosition);
            grid[gridPosition.x][gridPosition.y].valid = true;
        }
        ObjectsToAdd.Add(spawnableObject);
    }

    public void TransferToFromGrid(SpawnableGameObject spawnableObject)
    {
        ObjectsToTransfer.Add(spawnableObject);
    }

    /// <summary>
    /// Example with tileSize 10: x = -5 gives floor((10000 - 5) / 10) = floor(999.5) = 999.
    /// </summary>
    public GridPosition realWorldPositionToGridPosition(Vector2 position)
    {
        int x = Mathf.FloorToInt(((gridCenter.x * tileSize) + position.x) / tileSize);
        int y = Mathf.FloorToInt(((gridCenter.y * tileSize) + position.y) / tileSize);
        return new GridPosition(x, y);
    }

    /// <summary>
    /// Returns the centre of the cell. Example with tileSize 10: cell 999 gives floor(-10) + 5 =
    /// -5, which maps back to cell 999.
    /// </summary>
    public Vector2 gridPositionToRealWorldPosition(GridPosition gridPosition)
    {
        float x = Mathf.Floor((gridPosition.x - gridCenter.x) * tileSize) + tileSize * 0.5f;
        float y = Mathf.Floor((gridPosition.y - gridCenter.y) * tileSize) + tileSize * 0.5f;
        return new Vector2(x, y);
    }

    private void DoneLoading()
    {
        // FixedUpdate does nothing until this flag is set.
        doneLoading = true;
    }

}


    /// <summary>
    /// A cell index with value equality on x and y; it is used as the HashSet key and compared with
    /// != to detect a change of cell.
    /// </summary>
    public struct GridPosition
    {
        public int x;
        public int y;

        public GridPosition(int x,int y)
        {
            this.x = x;
            this.y = y;
        }
    public override bool Equals(System.Object obj)
    {
        if (!(obj is GridPosition))
            return false;

        GridPosition gp = (GridPosition)obj;
        return x == gp.x && y == gp.y;
    }

    public static bool operator ==(GridPosition a, GridPosition b)
    {
        // If both are null, or both are same instance, return true.
        if (System.Object.ReferenceEquals(a, b))
        {
            return true;
        }

        // If one is null, but not both, return false.
        if (((object)a == null) || ((object)b == null))
        {
            return false;
        }
        return a.x == b.x && a.y == b.y;
    }

    public static bool operator !=(GridPosition a, GridPosition b)
    {
        return !(a == b);
    }
}

/// <summary>
/// One queued request for one cell: wake true wakes it, false puts it to sleep.
/// </summary>
internal class GridOperation
{
    public GridPosition gridPosition;
    public bool wake;

    public GridOperation(GridPosition gridPosition, bool wake)
    {
        this.gridPosition = gridPosition;
        this.wake = wake;
    }
}
