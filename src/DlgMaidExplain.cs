/*
 * Empty dialog shell, opened by the maid main dialog's help button.
 */
using UnityEngine;

public class DlgMaidExplain : DlgPanel
{
}
