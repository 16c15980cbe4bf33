/*
 * Trap tile type that maps Fire to on and Water to off, and calls Killed on any pawn entering it.
 */
using UnityEngine;

public class FireTrap : TileType 
{
	public FireTrap ()
	{	
		forceEffects[ForceType.Fire] = true;
		forceEffects[ForceType.Water] = false;
	}
	
	public override string Prefab
	{
		get
		{
			return "LogTrapPrefab";
		}
	}

	public override void PawnEnters (PawnScript pawn)
	{
		pawn.Killed ();
	}

	public override void PawnStartsTowards (PawnScript pawn)
	{

	}

}
