/// <summary>
/// Tile type with a fixed empty-tile prefab name and no reaction to pawns entering or approaching.
/// </summary>
public class EmptyTileType : TileType
{
    public EmptyTileType()
    {

    }

    public override string Prefab
    {
        get
        {
            return "EmptyTilePrefab";
        }
    }

    public override void PawnEnters(PawnScript pawn)
    {
    }

    public override void PawnStartsTowards(PawnScript pawn)
    {

    }
}
