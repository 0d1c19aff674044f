/*
 * Pins how world points map to grid cells and back. A cell index is the floor of the coordinate
 * divided by tileSize, plus 1000. A cell's world point is its centre, so the round trip from a
 * cell to its centre and back returns the same cell.
 */
using UnityEngine;
using Xunit;

// The grid's world/cell conversions, which every cell the world wakes and sleeps rests on.
public class GridTests
{
    /// <summary>
    /// Resets the engine and builds one object that carries the grid; the field is assigned inside
    /// the build callback, so it is set once the build returns.
    /// </summary>
    static GridController Grid(float tileSize)
    {
        Engine.Reset();
        GridController grid = null;
        Engine.Build(() =>
        {
            grid = new GameObject("GameController").AddComponent<GridController>();
            grid.tileSize = tileSize;
        });
        return grid;
    }

    [Fact]
    public void WorldPositionsMapToCellsAroundTheCentreIncludingNegativeOnes()
    {
        GridController grid = Grid(10);
        Assert.Equal(new GridPosition(1000, 1000), grid.realWorldPositionToGridPosition(new Vector2(0, 0)));
        Assert.Equal(new GridPosition(1000, 1000), grid.realWorldPositionToGridPosition(new Vector2(9.9f, 0.1f)));
        Assert.Equal(new GridPosition(999, 1001), grid.realWorldPositionToGridPosition(new Vector2(-5, 15)));
        // -10.5 / 10 floors to -2, giving 998, and -0.01 / 10 floors to -1, giving 999: negative
        // coordinates round down, not toward zero.
        Assert.Equal(new GridPosition(998, 999), grid.realWorldPositionToGridPosition(new Vector2(-10.5f, -0.01f)));
    }

    [Fact]
    public void CellCentresLieInsideTheirCells()
    {
        GridController grid = Grid(20);
        Assert.Equal(new Vector2(10, 10), grid.gridPositionToRealWorldPosition(new GridPosition(1000, 1000)));
        // Centre of cell i is (i - 1000) * 20 + 10: 998 gives -30 and 1002 gives 50.
        Assert.Equal(new Vector2(-30, 50), grid.gridPositionToRealWorldPosition(new GridPosition(998, 1002)));
        GridPosition cell = new GridPosition(997, 1003);
        Assert.Equal(cell, grid.realWorldPositionToGridPosition(grid.gridPositionToRealWorldPosition(cell)));
    }
}
