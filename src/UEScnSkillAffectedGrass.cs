using UnityEngine;
using BelraVex;

/// <summary>
/// Grass that a skill bends: its grass is combined into one mesh around the skill (by
/// UEScnGrassCombineMan) with this renderer's material.
/// </summary>
public class UEScnSkillAffectedGrass : UEScnSkillAffectedObjBase
{
    public override Material GetMaterial()
    {
        Renderer render = GetComponent<Renderer>();
        return render != null ? render.sharedMaterial : null;
    }
}
