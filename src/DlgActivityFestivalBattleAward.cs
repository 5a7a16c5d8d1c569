/*
 * Award dialog opened from the festival battle panel; all behaviour comes from DlgBattleAward.
 */
using UnityEngine;

public class DlgActivityFestivalBattleAward : DlgBattleAward
{

}
