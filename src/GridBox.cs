/*
 * Holds the spawned objects that belong to one grid cell and switches them between awake and
 * asleep as a group. Each box takes the next id from a static counter and starts asleep, and any
 * object added later is set at once to match the box's current state. MakeAwake and MakeSleep are
 * coroutines that clear valid while they run and spread the work over several frames, so
 * GridController checks valid before it touches a box. When a box goes to sleep, any object whose
 * own grid position no longer matches the box is handed to GridController for transfer and is not
 * put to sleep.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GridBox
{
    /// <summary>
    /// Static and never reset, so ids keep rising across every box ever created, including boxes
    /// made after the grid is cleared.
    /// </summary>
    private static int IdCount;
    public int GridID;
    public bool valid = true;
    /// <summary>
    /// Keyed by each object's key, so one key can be in a box only once.
    /// </summary>
    private Dictionary<int,SpawnableGameObject> objectsInGrid;
    public enum State{Awake, Sleep};
    private State state;
    private GridPosition gridPosition;

    public GridBox(GridPosition gridPosition)
    {
        GridID = IdCount++;
        this.gridPosition = gridPosition;
        state = State.Sleep;
        objectsInGrid = new Dictionary<int,SpawnableGameObject>();
    }

    public bool isAwake()
    {
        if(state == State.Awake)
        {
            return true;
        }
        return false;
    }

    public GridPosition GetGridPosition()
    {
        return gridPosition;
    }

    public IEnumerator MakeAwake()
    {
        valid = false;
        int coroutineReturnCount = 0;
        if (state != State.Awake)
        {
            state = State.Awake;
            foreach (SpawnableGameObject spawnedObject in objectsInGrid.Values)
            {
                spawnedObject.MakeAwake();
                spawnedObject.gridBox = this;
                coroutineReturnCount++;
                // Yields once the counter passes five, so about six objects are woken per frame.
                if(coroutineReturnCount > 5)
                {
                    coroutineReturnCount = 0;
                    yield return null;
                }
                
            }
        }
        valid = true;
    }
        
    public IEnumerator MakeSleep()
    {
        valid = false;
        if (state != State.Sleep)
        {
            state = State.Sleep;
            foreach (SpawnableGameObject spawnedObject in objectsInGrid.Values)
            {
                if (spawnedObject.getGridPosition() == gridPosition)
                {

                    spawnedObject.MakeSleep();
                }
                else
                {
                    GridController.instance.TransferToFromGrid(spawnedObject);
                }
               
                // Yields after every object, so putting a box to sleep takes one frame per object.
                yield return null;

            }
        }
        valid = true;
    }

    public void AddGameObject(SpawnableGameObject spawnedObject)
    {
        spawnedObject.gridBox = this;
        switch (state)
        {
            case State.Awake:
                spawnedObject.MakeAwake();
                break;
            case State.Sleep:
                spawnedObject.MakeSleep();
                break;
        }
        // Dictionary.Add throws on a duplicate key, and by then the object's gridBox and awake
        // state have already been set.
        objectsInGrid.Add(spawnedObject.key, spawnedObject);
    }

    public void RemoveGameObject(SpawnableGameObject spawnedObject)
    {
        objectsInGrid.Remove(spawnedObject.key);
    }

    public bool HasGameObjectKey(int key)
    {
        return objectsInGrid.ContainsKey(key);
    }

}
