using System.IO;

/// <summary>
/// A monster template; callers show its name, which the data container supplies, and pick the
/// name frame by name_panel (5: the boss frame).
/// </summary>
public class MONSTER_CONFIG : DATA_CONFIG
{
    public uint name_panel;
    public override void load_data(BinaryReader br)
    {
        name_panel = br.ReadUInt32();
    }
}
