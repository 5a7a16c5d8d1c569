/*
 * A panel that adds no fields or behavior beyond its DlgPanel base.
 */
using UnityEngine;
using USpeedUI;

public class DlgHomeMainTenanceHelp : DlgPanel
{
	public DlgHomeMainTenanceHelp()
    {
    }
}
