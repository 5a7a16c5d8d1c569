/*
 * Help panel opened by the festival battle help button; it adds nothing to DlgPanel.
 */
using UnityEngine;

public class DlgActivityFestivalBattleHelp : DlgPanel
{

}
