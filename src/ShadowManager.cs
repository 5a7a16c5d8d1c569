using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The world's object shadows. Objects near the host register as casters every tick; each tick
/// the nearest casters, as many as the shadow level allows, cast this frame's shadows and the
/// registrations start again. The light comes from the instance's shadow rotation.
/// </summary>
public class ShadowManager
{
    public enum ShadowLv
    {
        NONE = 0,
        LOW = 1,
        HIGH = 2,
    }

    // casters a shadow level allows
    private static readonly int[] MAX_CASTERS = { 0, 5, 20 };

    private List<UEObject> mCasters = new List<UEObject>();
    private List<UEObject> mCurCasters = new List<UEObject>();
    private ShadowLv mLevel = ShadowLv.HIGH;
    private bool mEnable;
    private Material mShadowMaterial;

    public ShadowManager()
    {
    }

    // The objects casting a shadow this frame
    public List<UEObject> GetCurCasters()
    {
        return mCurCasters;
    }

    public void LoadShadowMaterial()
    {
        if (mShadowMaterial == null)
        {
            Shader shader = Shader.Find("BelraVex/Shadow");
            if (shader != null)
            {
                mShadowMaterial = new Material(shader);
            }
        }
    }

    public void OnEnterScene(float rotationX, float rotationY, bool enable)
    {
        mEnable = enable;
        Vector3 dir = (Quaternion.Euler(rotationX, rotationY, 0f) * Vector3.forward).normalized;
        Shader.SetGlobalVector(ShaderDef.DIR_LIGHT, new Vector4(dir.x, dir.y, dir.z, 0f));
        mCasters.Clear();
        mCurCasters.Clear();
    }

    public void OnLeaveScene()
    {
        mEnable = false;
        mCasters.Clear();
        mCurCasters.Clear();
    }

    public void SetShadowLv(ShadowLv lv)
    {
        mLevel = lv;
    }

    public void AddShadowCaster(UEObject caster)
    {
        if (caster != null && !mCasters.Contains(caster))
        {
            mCasters.Add(caster);
        }
    }

    public void RemoveShadowCaster(UEObject caster)
    {
        mCasters.Remove(caster);
        mCurCasters.Remove(caster);
    }

    public void Tick()
    {
        mCurCasters.Clear();
        int max = (mEnable && (int)mLevel >= 0 && (int)mLevel < MAX_CASTERS.Length) ? MAX_CASTERS[(int)mLevel] : 0;
        if (max > 0)
        {
            mCasters.Sort(delegate(UEObject a, UEObject b) { return a.DistToHost.CompareTo(b.DistToHost); });
            for (int i = 0; i < mCasters.Count && mCurCasters.Count < max; i++)
            {
                if (mCasters[i].Visible)
                {
                    mCurCasters.Add(mCasters[i]);
                }
            }
        }
        mCasters.Clear();
    }
}
