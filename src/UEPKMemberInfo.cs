/// <summary>
/// One fighter of a watched PK match: who, level, profession, HP and whom it has selected.
/// </summary>
public class UEPKMemberInfo
{
    public long PlayerID { get; set; }
    public int Level { get; set; }
    public int Profession { get; set; }
    public int CurHp { get; set; }
    public int MaxHp { get; set; }
    public long SelTarget { get; set; }
}
