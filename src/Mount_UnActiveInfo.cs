/// <summary>
/// An attribute row of a mount that opens at a later stage (UEHostMount.GetUnActiveList).
/// </summary>
public class Mount_UnActiveInfo
{
    public int index;
    public int activeStage;
}
