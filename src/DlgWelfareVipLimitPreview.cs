/*
 * VIP reward preview that uses the multi-award dialog's behaviour unchanged.
 */
using UnityEngine;

public class DlgWelfareVipLimitPreview : DlgWelfareMultiAward
{
    
}
