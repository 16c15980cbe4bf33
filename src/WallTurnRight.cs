/*
 * Tile that kills any pawn entering it and turns an approaching pawn's direction 90 degrees about
 * the z axis.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class WallTurnRight : TileType
{
    private string prefabName;

    public WallTurnRight(IEnumerable<ForceType> forceOn, IEnumerable<ForceType> forceOff, string prefabName)
    {
        SetForces(forceOn, forceOff);
        this.prefabName = prefabName;
    }

    public override string Prefab
    {
        get { return prefabName; }
    }

    public override void PawnEnters(PawnScript pawn)
    {
        pawn.Killed();
    }

    public override void PawnStartsTowards(PawnScript pawn)
    {
        // A -90 degree turn about z maps (x, y) to (y, -x), so up (0,1) becomes right (1,0).
        pawn.Direction = Quaternion.AngleAxis(-90, Vector3.forward) * pawn.Direction;
    }
}
