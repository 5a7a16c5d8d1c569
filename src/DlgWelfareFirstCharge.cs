using UnityEngine;
using Regulus.Utility;


/// <summary>
/// 首充面板
/// </summary>
public class DlgWelfareFirstCharge : DlgWelfareSingleAward
{
    
}
