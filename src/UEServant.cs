using System;
using UnityEngine;
using BelraVex;

/// <summary>
/// The shape of a player's summoned servant shown beside the player: its model (from the shape's
/// SERVANT_SHAPE_CONFIG) follows the owner around, trails behind or floats above, and plays the
/// servant part of the owner's skills.
/// </summary>
public class UEServant
{
    // Distance kept from the owner, and how fast the model catches up (units a second)
    private const float FOLLOW_DIST = 1.5f;
    private const float FLOAT_HEIGHT = 2.0f;
    private const float FOLLOW_SPEED = 6.0f;
    // Degrees a second the surrounding servant turns around its owner
    private const float SURROUND_SPEED = 60.0f;

    private SERVANT_SHAPE_CONFIG mShapeConf = null;
    private UEPlayer mOwner = null;
    private UEActorEntity mEntity = null;
    private float mSurroundAngle = 0;

    public SERVANT_SHAPE_CONFIG ShapeConf
    {
        get { return mShapeConf; }
    }

    /// <summary>
    /// Shows shape shapeId beside owner; an unknown shape shows nothing.
    /// </summary>
    public void SetServant(uint shapeId, UEPlayer owner)
    {
        mOwner = owner;
        if (mShapeConf != null && mShapeConf.id == shapeId && mEntity != null)
        {
            return;
        }
        ReleaseEntity();
        DATA_TYPE dt;
        mShapeConf = UEGlobal.GetDataMan().GetData(shapeId, ID_SPACE.ID_SPACE_CONFIG, out dt) as SERVANT_SHAPE_CONFIG;
        if (mShapeConf == null || owner == null)
        {
            return;
        }
        string path = UEGlobal.GetDataMan().GetPathByID(mShapeConf.model_path);
        if (string.IsNullOrEmpty(path))
        {
            path = "Model&Error&Error.mod";
        }
        mEntity = BelraVexRoot.Scene.AddActor(path);
        mEntity.Priority = LOADPRIORITY.NORMAL;
        mEntity.Position = GetDestPos();
        mEntity.Load();
    }

    // Where the model should be now, by the shape's follow type
    private Vector3 GetDestPos()
    {
        Vector3 pos = mOwner.GetPos();
        Vector3 dir = mOwner.GetDir();
        dir.y = 0;
        if (dir.sqrMagnitude < 0.0001f)
        {
            dir = Vector3.forward;
        }
        dir.Normalize();
        switch (mShapeConf.follow_type)
        {
            case SERVANT_SHAPE_CONFIG.FOLLOW_TYPE.SURROUND:
                return pos + Quaternion.AngleAxis(mSurroundAngle, Vector3.up) * (dir * FOLLOW_DIST) + Vector3.up;
            case SERVANT_SHAPE_CONFIG.FOLLOW_TYPE.FLOAT:
                return pos - dir * (FOLLOW_DIST * 0.5f) + Vector3.up * FLOAT_HEIGHT;
            default:
                return pos - dir * FOLLOW_DIST;
        }
    }

    public void Tick(uint deltime)
    {
        if (mEntity == null || mOwner == null || mShapeConf == null)
        {
            return;
        }
        float sec = deltime * 0.001f;
        mSurroundAngle = (mSurroundAngle + SURROUND_SPEED * sec) % 360.0f;
        Vector3 cur = mEntity.Position;
        Vector3 dest = GetDestPos();
        Vector3 delta = dest - cur;
        float step = FOLLOW_SPEED * sec;
        if (delta.magnitude <= step)
        {
            mEntity.Position = dest;
        }
        else
        {
            mEntity.Position = cur + delta.normalized * step;
        }
        Vector3 face = mOwner.GetDir();
        face.y = 0;
        if (face.sqrMagnitude > 0.0001f)
        {
            mEntity.Rotation = Quaternion.LookRotation(face);
        }
        mEntity.Visible = mOwner.Visible;
    }

    public void PlaySkillAction(string actname, bool restart, int time, SkillATTParam att)
    {
        if (mEntity == null || !mEntity.IsLoaded() || string.IsNullOrEmpty(actname))
        {
            return;
        }
        UEActionParam param = new UEActionParam(actname);
        param.playTime = time;
        param.restart = restart;
        param.targetentityid = att != null ? att.GetTargetID() : 0;
        param.targetPos = att != null ? att.targetPos : Vector3.zero;
        UEObjectUtil.EntityPlayQueueAction(mEntity, param, false);
    }

    private void ReleaseEntity()
    {
        if (mEntity != null)
        {
            BelraVexRoot.Scene.DelEntity(mEntity);
            mEntity = null;
        }
    }

    public void Release()
    {
        ReleaseEntity();
        mShapeConf = null;
        mOwner = null;
    }
}
