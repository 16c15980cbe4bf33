/*
 * Trap tile that kills entering pawns; Water maps to true and Fire to false.
 */
using UnityEngine;

public class WaterTrap : TileType
{
    public WaterTrap()
    {
        forceEffects[ForceType.Fire] = false;
        forceEffects[ForceType.Water] = true;
    }

    public override string Prefab
    {
        get { return "SpikeTrapPrefab"; }
    }

    public override void PawnEnters(PawnScript pawn)
    {
        pawn.Killed();
    }

    /// <summary>
    /// Approaching pawns keep their direction.
    /// </summary>
    public override void PawnStartsTowards(PawnScript pawn)
    {
        
    }
}
