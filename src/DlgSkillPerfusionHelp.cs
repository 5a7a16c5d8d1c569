/*
 * A help panel with no behaviour beyond its DlgPanel base.
 */
using UnityEngine;

public class DlgSkillPerfusionHelp : DlgPanel
{
    public DlgSkillPerfusionHelp() { }
}
