/*
 * Checks the game's rules one class at a time without loading a scene: CSV parsing, spawn
 * directions, map lookup and camera framing, how forces switch each tile type, and how turning
 * walls rotate a pilgrim. The assembly attribute runs all test classes one after another, since
 * both classes reset the shared host in their constructors.
 */
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class RuleTests
{
    /// <summary>
    /// Each test starts from an empty host.
    /// </summary>
    public RuleTests() => Host.Clear();

    /// <summary>
    /// Each tile gets its own TileScript on a new GameObject. This is the same script field that a
    /// loaded level's tiles use for colour and animation.
    /// </summary>
    static Tile NewTile(TileType type, bool startOn) =>
        new Tile(type, Vector2.zero, startOn) { script = new GameObject("tile").AddComponent<TileScript>() };

    [Fact]
    public void CsvParserSkipsCommentsAndBlankLinesPadsShortRowsAndTrimsCells()
    {
        // The grid is indexed [column, row]. Comment, blank and whitespace-only lines are dropped,
        // leaving 3 rows. The short " Entry" row is padded with empty cells. The trailing comma in
        // the last row does not widen the grid beyond 3 columns.
        var grid = CsvParser.Parse("# a comment\n\nRoad, Wall ,Exit3\r\n Entry\n  \n,,Water,\n");

        Assert.Equal(3, grid.GetLength(0));
        Assert.Equal(3, grid.GetLength(1));
        Assert.Equal("Wall", grid[1, 0]);
        Assert.Equal("Exit3", grid[2, 0]);
        Assert.Equal("Entry", grid[0, 1]);
        Assert.Equal("", grid[2, 1]);
        Assert.Equal("", grid[0, 2]);
        Assert.Equal("Water", grid[2, 2]);
    }

    [Fact]
    public void SpawnEntryTurnsDirectionCodesIntoDirectionsAndDefaultsToUp()
    {
        // Codes 1 to 4 give up, right, down and left, with +y as up. Any other code, such as 9,
        // gives up.
        var expected = new[] { (1, 0f, 1f), (2, 1f, 0f), (3, 0f, -1f), (4, -1f, 0f), (9, 0f, 1f) };
        foreach (var (code, x, y) in expected)
        {
            var entry = new SpawnEntry(code, new Vector2(2, 3), 1, 4, 2, true);
            Assert.Equal(new Vector2(x, y), entry.Direction);
            Assert.Equal(new Vector2(2, 3), entry.Position);
        }
    }

    [Fact]
    public void MapGridRoundsPositionsRefusesOutsideAndFramesTheCamera()
    {
        var tiles = new Tile[3, 2];
        for (int x = 0; x < 3; x++)
            for (int y = 0; y < 2; y++)
                tiles[x, y] = new Tile(TileType.RoadTile, new Vector2(x, y), true);
        var map = new MapGrid(tiles);

        // (1.4, 0.6) rounds to tile (1, 1). Points one step past any edge return null.
        Assert.Same(tiles[1, 1], map.GetTile(new Vector2(1.4f, 0.6f)));
        Assert.Null(map.GetTile(new Vector2(3, 0)));
        Assert.Null(map.GetTile(new Vector2(-1, 0)));
        Assert.Null(map.GetTile(new Vector2(0, 2)));
        // For a 3 by 2 map, the camera centres at half the width (1.5) and half the height (1).
        Assert.Equal(new Vector3(1.5f, 0, 1), map.CameraPosition);
        Assert.Equal(4.5f, map.CameraDistance);
    }

    [Fact]
    public void ForcesSwitchTrapsAndWaterWallsByTheirRules()
    {
        var fireTrap = NewTile(TileType.FireTrap, true);
        var waterTrap = NewTile(TileType.WaterTrap, true);
        var waterWallLeft = NewTile(TileType.WaterWallLeft, true);
        var waterWallRight = NewTile(TileType.WaterWallRight, true);
        var turnWall = NewTile(TileType.WallTurnLeft, false);
        var road = NewTile(TileType.RoadTile, true);
        var tiles = new[] { fireTrap, waterTrap, waterWallLeft, waterWallRight, turnWall, road };

        foreach (var tile in tiles) tile.ForceActivated(ForceType.Fire);
        // Fire turns the fire trap on and the water trap and both water walls off. The turning
        // wall and the road keep their states.
        Assert.Equal(new[] { true, false, false, false, false, true }, System.Array.ConvertAll(tiles, t => t.IsOn));

        foreach (var tile in tiles) tile.ForceActivated(ForceType.Water);
        // Water turns the fire trap off and the water trap and both water walls on. The turning
        // wall and the road are again unchanged.
        Assert.Equal(new[] { false, true, true, true, false, true }, System.Array.ConvertAll(tiles, t => t.IsOn));
    }

    [Fact]
    public void TurningWallsTurnAPilgrimLeftAndRight()
    {
        var pawn = new GameObject("pawn").AddComponent<PawnScript>();
        // The pawn has no separate model, so its own transform is used.
        pawn.modelTransform = pawn.transform;
        pawn.Direction = new Vector2(1, 0);

        // A left turn from +x gives +y, a quarter turn counter-clockwise.
        TileType.WallTurnLeft.PawnStartsTowards(pawn);
        Assert.Equal(0, pawn.Direction.x, 4);
        Assert.Equal(1, pawn.Direction.y, 4);

        TileType.WallTurnRight.PawnStartsTowards(pawn);
        // The right turn brings the pawn back to +x. WaterWallRight then turns it right again, to
        // -y.
        TileType.WaterWallRight.PawnStartsTowards(pawn);
        Assert.Equal(0, pawn.Direction.x, 4);
        Assert.Equal(-1, pawn.Direction.y, 4);
    }
}
