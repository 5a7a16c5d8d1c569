/// <summary>
/// A maid to show: its index in the house (Mid), MAID_CONFIG tid and look.
/// </summary>
public class MaidInfo
{
    public int Mid;
    public uint Tid;
    public int outwardIndex;
}
