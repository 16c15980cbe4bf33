/// <summary>
/// Tile type that uses the temple prefab; a pawn entering it calls ArrivedAtObjective with this
/// tile.
/// </summary>
public class ObjectiveTile : TileType
{
    public ObjectiveTile()
    {
        
    }
    public override string Prefab
    {
        get
        {
            return "TemplePrefab";
        }
    }

    public override void PawnEnters(PawnScript pawn)
    {
        pawn.ArrivedAtObjective(this);
    }

    public override void PawnStartsTowards(PawnScript pawn)
    {

    }
}
