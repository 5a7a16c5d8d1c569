using UnityEngine;

/// <summary>
/// Help panel of the skill screens, with no behaviour beyond the base panel.
/// </summary>
public class DlgSkillHelp : DlgPanel
{

}
