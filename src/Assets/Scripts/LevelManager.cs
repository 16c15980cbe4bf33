/*
 * Builds one level from two CSV resources chosen by GameManager's level index. The tile layout
 * becomes a Tile matrix, a MapGrid and instantiated tile prefabs. The entry list becomes spawn
 * coroutines that instantiate pawns over time. Pawns report deaths and arrivals back here, and
 * CheckPilgrimsStatus compares the saved count with goalSafePilgrims to tell GameManager whether
 * the level succeeded or failed. Tiles and pawns are parented to this object, so destroying it
 * removes the whole level.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class LevelManager : MonoBehaviour
{
    const string EntryPointString = "Entry";
    const string LogTrap = "LogTrap";
    const string SpikeTrap = "SpikeTrap";
    const string WallTurnLeft = "WallTurnLeft";
    const string WallTurnRight = "WallTurnRight";
    const string EmptyTile = "Empty";
    const string ExitTile = "Exit";
    const string WallTile = "Wall";
	const string WaterWallRight = "WaterWallRight";
	const string WaterWallLeft = "WaterWallLeft";
    const string FireWallRight = "FireWallRight";
    const string FireWallLeft = "FireWallLeft";
    const string WaterTile = "Water";
	const string RoadTile = "Road";
    const string textAssetLevelBase = "LevelsConfig/Level{0}";
    const string textAssetEntryPointsBase = "LevelsConfig/Entries{0}";



    public static LevelManager instance;
    public MapGrid grid;
    public PawnScript pawnPrefab;
    [SerializeField]
    private TextAsset textAssetLevel;
    [SerializeField]
    private TextAsset textAssetEntryPoints;

    List<SpawnEntry> spawnEntryPoints;
    /// <summary>
    /// Totals are summed from the entry file at load; the killed, saved and spawned counts grow as
    /// pawns report in.
    /// </summary>
    int totalPilgrims = 0;
    int goodPilgrims = 0;
    int badPilgrims = 0;
    int savedPilgrims = 0;
    int killedGoodPilgrims = 0;
    int spawnedPilgrims = 0;
    public int goalSafePilgrims;


    public void InitializeLevel()
    {
        if (instance != null)
        {
            Destroy(instance.gameObject);
        }
        else
        {
            instance = this;
        }
		MusicManager.instance.StopMusic ();


        var level = GameManager.Instance.level;
        spawnEntryPoints = new List<SpawnEntry>();

        var levelPath = string.Format(textAssetLevelBase, level);
        var entryPath = string.Format(textAssetEntryPointsBase, level);
        // Both grids come back indexed [column, row], with row 0 being the first line of the file
        // that CsvParser keeps.
        string[,] levelGrid = CsvParser.Parse(Resources.Load<TextAsset>(levelPath).text);

        string[,] entryGrid = CsvParser.Parse(Resources.Load<TextAsset>(entryPath).text);


        int numColumns = levelGrid.GetLength(0);
        int numRows = levelGrid.GetLength(1);
        int otherExitGoal = 0;
        Tile[,] tileMatrix = new Tile[numColumns, numRows];
        
        // Each entry row holds, by cell: column, row, direction code, start time, amount, interval
        // between pawns, and "1" for good pilgrims; the column/row pair becomes the spawn position
        // as given.
        for (int i = 0; i < entryGrid.GetLength(1); i++)
        {
            int column = int.Parse(entryGrid[0, i]);
            int row = int.Parse(entryGrid[1, i]);
            int amount = int.Parse(entryGrid[4, i]);
            bool good = entryGrid[6, i] == "1";
            spawnEntryPoints.Add(new SpawnEntry(int.Parse(entryGrid[2, i]), new Vector2(column, row), float.Parse(entryGrid[3, i]), amount, float.Parse(entryGrid[5, i]), good));
            totalPilgrims += amount;
            goodPilgrims += (good ? amount : 0);
            badPilgrims += (!good ? amount : 0);
        }

        for (int column = 0; column < numColumns; column++)
        {
            for (int row = 0; row < numRows; row++)
            {
                TileType type = TileType.EmptyTileType;
                if (levelGrid[column, row].StartsWith(ExitTile))
                {
                    // Only the first exit sets the goal. A numeric suffix such as "Exit5" gives 5,
                    // and the cell is rewritten to "Exit" so the switch matches it. A bare "Exit"
                    // fails to parse, and the goal becomes the total of all pilgrims, good and
                    // bad.
                    if (goalSafePilgrims == 0)
                    {
                        if (int.TryParse(levelGrid[column, row].Substring(ExitTile.Length), out goalSafePilgrims))
                        {
                            Debug.Log("Goal: " + goalSafePilgrims);
                            levelGrid[column, row] = ExitTile;
                        }
                        else
                        {
                            goalSafePilgrims = totalPilgrims;
                        }
                    }
                    else if(int.TryParse(levelGrid[column, row].Substring(ExitTile.Length), out otherExitGoal)) {
                        levelGrid[column, row] = ExitTile;
                    }
                    
                }

				switch (levelGrid[column, row])
                {
                    case EmptyTile:
                    case "":
                        type = TileType.EmptyTileType;

                        break;
                    case EntryPointString:
                    case RoadTile:
                        type = TileType.RoadTile;
                        break;
                    case WallTile:
                        type = TileType.WallTile;
                        break;
                    case ExitTile:
                        type = TileType.ObjectiveTile;
                        break;
					case SpikeTrap:
						type = TileType.WaterTrap;
						break;
					case LogTrap:
                        type = TileType.FireTrap;                        
                        break;
                    case WallTurnLeft:
                        type = TileType.WallTurnLeft;
                        break;
                    case WallTurnRight:
                        type = TileType.WallTurnRight;
                        break;
					case WaterWallRight:
						type = TileType.WaterWallRight;
						break;
					case WaterWallLeft:
						type = TileType.WaterWallLeft;
						break;
					case WaterTile:
						type = TileType.WaterTile;
						break;
                    default:
                        Debug.LogError("Unknown tile: " + levelGrid[column, row]);
                        type = TileType.EmptyTileType;
                        break;
                }
                // Flips rows so the file's first line gets the highest index: with 5 rows, row 0
                // becomes 4. Position.y is later used as world z, so that line ends up at the
                // largest z.
                int inRow = numRows -row - 1;
                // A cell whose text starts with "-" passes false as the tile's third argument.
                tileMatrix[column, inRow] = new Tile(type, new Vector2(column, inRow),!levelGrid[column, row].StartsWith("-"));
            }
        }

        MapGrid map = new MapGrid(tileMatrix);

        //INSTANTIATE Tiles
        for (int column = 0; column < numColumns; column++)
        {
            for (int row = 0; row < numRows; row++)
            {
                Vector3 tilePosition = new Vector3(tileMatrix[column, row].Position.x, 0, tileMatrix[column, row].Position.y);
                // The prefab is loaded from Prefabs inside a Resources folder, under the name the
                // tile type supplies, placed at (x, 0, y), and linked back to its Tile.
                TileScript tileScript = Instantiate(Resources.Load<TileScript>("Prefabs/"+tileMatrix[column, row].Type.Prefab), tilePosition, Quaternion.identity) as TileScript;
                tileScript.transform.parent = transform;

                tileMatrix[column, row].script = tileScript;
            }
        }
        GameManager.Instance.map = map;




        foreach (SpawnEntry se in spawnEntryPoints)
        {


            // One coroutine runs per entry; all of them stop when this object is destroyed.
            StartCoroutine("StartSpawnPawns", se);

        }

        // Before any pawn spawns, the counter already shows every good pilgrim as alive, matching
        // the formula in CheckPilgrimsStatus.
        GameManager.Instance.UpdateAliveCounter(goodPilgrims);
    }


    public void PawnKilled(PawnScript pawn)
    {
        if(pawn.isGood)
            killedGoodPilgrims++;

        CheckPilgrimsStatus();
    }

    public void PawnArrivedObjective()
    {
        savedPilgrims++;
        GameManager.Instance.UpdateSafeCounter(savedPilgrims);

        CheckPilgrimsStatus();
    }

    /// <summary>
    /// A bad pawn reaching any exit fails the level at once, without changing the counters.
    /// </summary>
    public void BadPawnEnteredObjective()
    {
        GameManager.Instance.LevelFailed();
    }

    IEnumerator StartSpawnPawns(SpawnEntry se)
    {
        // The first pawn arrives after time plus one interval: with time 2, interval 1 and amount
        // 3, pawns appear at 3, 4 and 5 seconds of scaled time.
        yield return new WaitForSeconds(se.time);

        StartCoroutine("SpawnPawns", se);
    }

    IEnumerator SpawnPawns(SpawnEntry se)
    {
        for (int i = 0; i < se.amount; i++)
        {
            yield return new WaitForSeconds(se.interval);

            PawnScript pawn = Instantiate(pawnPrefab, new Vector3(se.Position.x, 0, se.Position.y), Quaternion.identity) as PawnScript;
            pawn.transform.parent = transform;
            pawn.Direction = se.Direction;
            pawn.isGood = se.goodPawn;
            pawn.DarkenShader(!se.goodPawn);

            spawnedPilgrims++;

            CheckPilgrimsStatus();
        }

    }

    void CheckPilgrimsStatus()
    {
        // Unspawned pilgrims count as alive. With 10 good, goal 6, 5 killed and 0 saved, alive is
        // 5, and 5 + 0 < 6 fails the level. A goal of 0 succeeds on the first check.
        int aliveGoodPilgrims = goodPilgrims - killedGoodPilgrims - savedPilgrims;

        GameManager.Instance.UpdateAliveCounter(aliveGoodPilgrims);

        if (savedPilgrims >= goalSafePilgrims)
        {
            Debug.Log("Level Finished. YAY");
            GameManager.Instance.LevelSucceeded();

        }
        else if(aliveGoodPilgrims + savedPilgrims < goalSafePilgrims)
        {
            Debug.Log("You god damn useless shmop");
            GameManager.Instance.LevelFailed();
        }
    }

    bool ArrayContainsValues(string[,] targetSearchArray, int value1, int value2)
    {
        for (int i = 0; i < targetSearchArray.GetLength(0); i++)
        {
            for (int j = 0; j < targetSearchArray.GetLength(1); j++)
            {
                if (i == value1 && j == value2)
                {
                    return true;
                }
            }
        }
        return false;
    }

    

    
}
