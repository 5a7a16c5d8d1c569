using UnityEngine;

/// <summary>
/// Help panel of the equipment screens, with no behaviour beyond the base panel.
/// </summary>
public class DlgEquipHelp : DlgPanel
{

}
