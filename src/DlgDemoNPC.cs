/*
 * Builds a hidden actor from the model path found for a path id, hands it to the base demo object,
 * and applies the stored scale. Release runs first, so a new load drops the previous entity. Scale
 * and default action are kept in fields, so values set before a load still apply after it.
 */
using UnityEngine;
using BelraVex;

// The 3D demo of an NPC model (by its model path id), at a scale, playing a default action
public class DlgDemoNPC : DlgDemoObject
{
    private float mScale = 1f;
    private UENPCDef.NPC_ACTION mDefaultAction = UENPCDef.NPC_ACTION.ACT_STAND;

    public void LoadDemoNpc(uint modelPathId)
    {
        Release();
        string path = UEGlobal.GetDataMan() != null ? UEGlobal.GetDataMan().GetPathByID(modelPathId) : null;
        // With no path or no scene, the demo stays empty after Release.
        if (string.IsNullOrEmpty(path) || BelraVexRoot.Scene == null)
        {
            return;
        }
        UEActorEntity entity = BelraVexRoot.Scene.AddActor(path);
        entity.Visible = false;
        entity.Load();
        Init(entity, false);
        // The stored scale is applied again, so a SetScale made before the load takes effect on
        // the new entity.
        SetScale(mScale);
    }

    public void SetScale(float scale)
    {
        // The value is kept even when no entity exists yet; LoadDemoNpc applies it later.
        mScale = scale;
        if (mEntity != null)
        {
            mEntity.Scale = new Vector3(scale, scale, scale);
        }
    }

    public void SetDefaultAction(UENPCDef.NPC_ACTION action)
    {
        mDefaultAction = action;
    }

    protected override void PlayDefaultAction()
    {
        base.PlayDefaultAction();
        string actName = UEGlobal.GetActionNames().GetNPCActionName(mDefaultAction);
        // Nothing plays when there is no entity or the action has no name.
        if (mEntity != null && !string.IsNullOrEmpty(actName))
        {
            UEActionParam param = new UEActionParam(actName);
            param.playTime = 0;
            param.restart = false;
            param.clipTime = 0;
            param.playSpeed = 1.0f;
            UEObjectUtil.EntityPlayQueueAction(mEntity, param);
        }
    }
}
