/// <summary>
/// What a furniture piece is created from: its id in the house (mid), FURNITURE_CONFIG tid, cell
/// and direction (UEHomeFurnitureNormal.TheDirType as int).
/// </summary>
public class FurnitureInitInfo
{
    public int mid;
    public uint tid;
    public int cellX;
    public int cellZ;
    public int dirType;
    public bool isLoadingInit;      // from the house's first sync, not a purchase
}
