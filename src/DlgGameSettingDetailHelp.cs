/*
 * An empty panel type that the settings detail opens as its help dialog.
 */
using UnityEngine;

public class DlgGameSettingDetailHelp : DlgPanel
{
 

}
