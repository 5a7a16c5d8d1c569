using System.IO;

/// <summary>
/// A monster template; callers show its name, which the data container supplies.
/// </summary>
public class MONSTER_CONFIG : DATA_CONFIG
{
}
