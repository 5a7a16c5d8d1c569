/*
 * Empty panel with no behaviour beyond what DlgPanel provides.
 */
using UnityEngine;

public class DlgPVPNumHelp : DlgPanel
{
    public DlgPVPNumHelp()
    {
    }
}
