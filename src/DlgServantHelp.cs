using UnityEngine;

/// <summary>
/// Help panel of the servant screens, with no behaviour beyond the base panel.
/// </summary>
public class DlgServantHelp : DlgPanel
{

}
