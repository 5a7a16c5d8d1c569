/*
 * An empty DlgPanel subclass with no members or behaviour of its own.
 */
using UnityEngine;

public class DlgMountHelp : DlgPanel
{

}
