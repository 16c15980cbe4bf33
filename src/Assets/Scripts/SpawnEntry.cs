/*
 * Holds one spawn wave from the entries file: where pawns appear, which way they face, when the
 * wave starts, how many pawns it has, the gap between them, and whether they are good pilgrims.
 */
using UnityEngine;

public class SpawnEntry
{

    public Vector2 Direction;
    public Vector2 Position;
    public float time;// The time when the Pawn should enter.
    public float interval;
    public int amount;
    public bool goodPawn;

    public SpawnEntry(Vector2 dir, Vector2 pos, float spawnTime, int amountOfSpawns, float spawnInterval, bool areGood)
    {
        Direction = dir;
        Position = pos;
        time = spawnTime;
        amount = amountOfSpawns;
        interval = spawnInterval;
        goodPawn = areGood;
    }

    public SpawnEntry(int dir, Vector2 pos, float spawnTime, int amountOfSpawns, float spawnInterval, bool areGood)
    {
        // Direction codes go clockwise from +y: 1 gives (0,1), 2 gives (1,0), 3 gives (0,-1) and 4
        // gives (-1,0); any other code falls back to (0,1).
        switch (dir)
        {
            case 1:
                Direction = new Vector2(0.0f, 1.0f);
                break;
            case 2:
                Direction = new Vector2(1.0f, 0.0f);
                break;
            case 3:
                Direction = new Vector2(0.0f, -1.0f);
                break;
            case 4:
                Direction = new Vector2(-1.0f, 0.0f);
                break;
            default:
                Direction = new Vector2(0.0f, 1.0f);
                break;
        }

        Position = pos;
        time = spawnTime;
        amount = amountOfSpawns;
        interval = spawnInterval;
        goodPawn = areGood;
    }

}
