/*
 * Abstract base for tile behaviour. Each tile kind is one shared static instance. Subclasses
 * provide a prefab name and hooks run when a pawn moves towards or into the tile. A per-type map
 * says whether each force type switches the tile on (true) or off (false). A force missing from
 * the map has no effect, so callers should check DoesForceAffect before GetForceEffect.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public abstract class TileType
{
    public static TileType FireTrap = new FireTrap();
    public static TileType WaterTrap = new WaterTrap();
    public static TileType ObjectiveTile = new ObjectiveTile();
    public static TileType EmptyTileType = new EmptyTileType();
    public static TileType WallTurnRight = new WallTurnRight(null, null, "WallTurnRight");
    public static TileType WallTurnLeft = new WallTurnLeft(null, null, "WallTurnLeft");
    /// <summary>
    /// Water maps to true and Fire to false; the plain wall variants pass null lists, so no force
    /// affects them.
    /// </summary>
    public static TileType WaterWallRight = new WallTurnRight(new ForceType[1] { ForceType.Water }, new ForceType[1] { ForceType.Fire }, "WaterWallRight");
    public static TileType WaterWallLeft = new WallTurnLeft(new ForceType[1] { ForceType.Water }, new ForceType[1] { ForceType.Fire }, "WaterWallLeft");
    public static TileType WaterTile = new DecorationTile("WaterPrefab");
    public static TileType WallTile = new DecorationTile("WallPrefab");
    public static TileType RoadTile = new DecorationTile("RoadPrefab");

    protected Dictionary<ForceType, bool> forceEffects = new Dictionary<ForceType, bool>();

    public bool DoesForceAffect(ForceType force)
    {
        return forceEffects.ContainsKey(force);
    }

    public bool GetForceEffect(ForceType force)
    {
        // Throws KeyNotFoundException for a force absent from the map.
        return forceEffects[force];
    }

    protected void SetForces(IEnumerable<ForceType> forceOn, IEnumerable<ForceType> forceOff)
    {
        // Replaces any earlier map; because off-forces are applied second, a force in both lists
        // ends up false.
        forceEffects = new Dictionary<ForceType, bool>();
        if (forceOn != null)
        {
            foreach (var force in forceOn)
            {
                forceEffects[force] = true;
            }
        }
        if (forceOff != null)
        {
            foreach (var force in forceOff)
            {
                forceEffects[force] = false;
            }
        }
    }

    public abstract string Prefab { get; }
    public abstract void PawnEnters(PawnScript pawn);

    public abstract void PawnStartsTowards(PawnScript pawn);
}
