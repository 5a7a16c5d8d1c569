namespace BelraVex
{
    /// <summary>
    /// 技能打到场景物体(草等)的事件
    /// </summary>
    public delegate void ScnSkillAffectedEvent(UEScnSkillAffectedObjParam param);
}
