/*
 * Help panel that adds nothing beyond its base panel's behaviour.
 */
using UnityEngine;

public class DlgHorcruxHelp : DlgPanel
{
    public DlgHorcruxHelp()
    {

    }
}
