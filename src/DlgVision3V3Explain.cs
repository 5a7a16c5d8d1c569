/*
 * A DlgPanel subclass whose only own member is an empty constructor.
 */
using UnityEngine;

public class DlgVision3V3Explain : DlgPanel
{
    public DlgVision3V3Explain()
    {
    }
}
