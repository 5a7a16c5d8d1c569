using UnityEngine;

/// <summary>
/// Help panel of the dungeon screens, with no behaviour beyond the base panel.
/// </summary>
public class DlgDungeonHelp : DlgPanel
{

}
