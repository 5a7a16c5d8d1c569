using UnityEngine;
using BelraVex;

/// <summary>
/// A scene object that plays its animation (enables it) when a skill lands within its reach.
/// </summary>
public class UEScnSkillAffectedPlayAniObj : UEScnSkillAffectedObjBase
{
    private Animation mAnim;

    public override void Start()
    {
        mAnim = GetComponent<Animation>();
    }

    public override void OnEvent(UEScnSkillAffectedObjParam param)
    {
        Vector3 delta = transform.position - param.centerPos;
        delta.y = 0;
        if (mAnim != null && delta.sqrMagnitude <= param.effectRadius * param.effectRadius)
        {
            mAnim.enabled = true;
        }
    }
}
