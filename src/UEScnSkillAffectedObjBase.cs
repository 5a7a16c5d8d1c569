/*
 * A Unity component base whose virtual hooks do nothing and whose GetMaterial returns null unless
 * overridden.
 */
using UnityEngine;
using BelraVex;

public class UEScnSkillAffectedObjBase : MonoBehaviour 
{
    public virtual void Start() { }

	public virtual void OnEvent(UEScnSkillAffectedObjParam param ) { }

    public virtual void OnDestroy() { }

    public virtual Material GetMaterial()
    {
        return null;
    }
}
