using UnityEngine;

/// <summary>
/// 节日活动界面
/// </summary>

public class DlgActivityFestaval : DlgActivity
{
    
}
