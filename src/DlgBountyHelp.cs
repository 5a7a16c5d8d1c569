/*
 * Empty panel opened by the bounty task dialog's help button.
 */
using UnityEngine;


public class DlgBountyHelp : DlgPanel
{
   
}
