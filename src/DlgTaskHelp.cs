/*
 * Empty panel that the task dialog's help button opens.
 */
using UnityEngine;

public class DlgTaskHelp : DlgPanel
{
}
