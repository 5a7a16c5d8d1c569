using UnityEngine;

namespace BelraVex
{
    /// <summary>
    /// A grass object of the scene. Its GameObject carries the skill-affected behaviour that tells
    /// its kind (combined grass or animated object) and reacts to skill events near it.
    /// </summary>
    public class UEScnGrass : UEScnObject
    {
        public UEScnGrass()
            : base(ScnObjType.SOT_NONE)
        {
        }

        public bool IsGrassType<T>() where T : UEScnSkillAffectedObjBase
        {
            return null != _ScnObj && null != _ScnObj.GetComponent<T>();
        }

        public bool IsActive()
        {
            return null != _ScnObj && _ScnObj.activeSelf;
        }

        public void SetActive(bool active)
        {
            if (null != _ScnObj)
            {
                _ScnObj.SetActive(active);
            }
        }

        public bool IsInRange(Vector3 center, float radius)
        {
            if (null == _ScnObj)
            {
                return false;
            }
            Vector3 delta = _ScnObj.transform.position - center;
            delta.y = 0;
            return delta.sqrMagnitude <= radius * radius;
        }

        public Material GetGrassMaterial()
        {
            UEScnSkillAffectedObjBase obj = null != _ScnObj ? _ScnObj.GetComponent<UEScnSkillAffectedObjBase>() : null;
            return null != obj ? obj.GetMaterial() : null;
        }

        // The grass mesh placed in the world, for the combined mesh
        public void CombineGrassMesh(ref CombineInstance instance)
        {
            if (null == _ScnObj)
            {
                return;
            }
            MeshFilter filter = _ScnObj.GetComponent<MeshFilter>();
            instance.mesh = null != filter ? filter.mesh : null;
            instance.transform = _ScnObj.transform.localToWorldMatrix;
        }

        public void OnEvent(UEScnSkillAffectedObjParam param)
        {
            UEScnSkillAffectedObjBase obj = null != _ScnObj ? _ScnObj.GetComponent<UEScnSkillAffectedObjBase>() : null;
            if (null != obj)
            {
                obj.OnEvent(param);
            }
        }
    }
}
