/*
 * An empty panel type with no behavior of its own.
 */
using UnityEngine;

public class DlgCampBattleInfo : DlgPanel
{
}
