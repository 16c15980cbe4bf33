/// <summary>
/// Tile type whose prefab name comes from the constructor; pawns entering it or starting toward it
/// trigger nothing.
/// </summary>
public class DecorationTile : TileType
{
    private string prefabName;

    public DecorationTile( string prefabName)
    {
        this.prefabName = prefabName;
    }

    public override string Prefab
    {
        get
        {
            return this.prefabName;
        }
    }

    public override void PawnEnters(PawnScript pawn)
    {
       
    }
    
    public override void PawnStartsTowards(PawnScript pawn)
    {

    }
}
