/*
 * Drives a companion model that trails a player. SetFollowing looks up the FOLLOWING_CONFIG,
 * places the model at the follow point and starts loading it. Tick, called with elapsed
 * milliseconds, moves the stored position toward the follow point at a fixed speed and plays run
 * or stand only when the moving state changes. It then copies position, facing and visibility onto
 * the model. Release removes the model and clears the owner and config, after which Tick does
 * nothing.
 */
using UnityEngine;
using BelraVex;

/// <summary>
/// A companion that follows its player: its model (from FOLLOWING_CONFIG) keeps behind the
/// player at the config's radius, runs when it falls behind and stands when it has caught up.
/// </summary>
public class UEFollowing
{
    // m/s when catching up
    private const float FOLLOW_SPEED = 6f;

    private UEPlayer mOwner;
    private UEActorEntity mEntity;
    /// <summary>
    /// The companion's own position, advanced by Tick; the model's position is set from this rather
    /// than read back.
    /// </summary>
    private Vector3 mPos;
    /// <summary>
    /// Remembers whether run was last requested, so run and stand are requested once per change
    /// instead of every tick.
    /// </summary>
    private bool mRunning;

    public UEFollowing()
    {
    }

    public FOLLOWING_CONFIG DataConf { get; private set; }

    public void SetFollowing(uint confid, UEPlayer owner)
    {
        mOwner = owner;
        // Calling again with the same config while the model exists only updates the owner.
        if (DataConf != null && DataConf.id == confid && mEntity != null)
        {
            return;
        }
        DATA_TYPE dt;
        DataConf = UEGlobal.GetDataMan() != null ? UEGlobal.GetDataMan().GetData(confid, ID_SPACE.ID_SPACE_CONFIG, out dt) as FOLLOWING_CONFIG : null;
        if (DataConf == null)
        {
            return;
        }
        // Starting at the follow point means the first Tick finds no distance to cover and does
        // not start running.
        mPos = GetFollowPos();
        string path = UEGlobal.GetDataMan().GetPathByID(DataConf.model_path);
        if (!string.IsNullOrEmpty(path))
        {
            mEntity = BelraVexRoot.Scene.AddActor(path);
            mEntity.Priority = LOADPRIORITY.NORMAL;
            mEntity.Position = mPos;
            mEntity.Load();
        }
    }

    // Behind the owner at the config's radius
    private Vector3 GetFollowPos()
    {
        // A missing or non-positive radius falls back to 1.
        float radius = DataConf != null && DataConf.radius > 0 ? DataConf.radius : 1f;
        // For example, owner at (10,0,10), direction (0,0,1) and radius 2 give (10,0,8).
        return mOwner.GetPos() - mOwner.GetDir() * radius;
    }

    private void PlayAction(UENPCDef.NPC_ACTION act)
    {
        // An action requested before the model has loaded is dropped, although mRunning has
        // already changed.
        if (mEntity == null || !mEntity.IsLoaded())
        {
            return;
        }
        string name = UEGlobal.GetActionNames().GetNPCActionName(act);
        // An action already playing is not started again, so repeated requests do not restart the
        // animation.
        if (!string.IsNullOrEmpty(name) && !mEntity.IsActionPlaying(name))
        {
            mEntity.PlayAction(new UEActionParam(name));
        }
    }

    public void PlaySkillAction(string actname, bool restart, int time, SkillATTParam att)
    {
        if (mEntity == null || string.IsNullOrEmpty(actname))
        {
            return;
        }
        UEActionParam param = new UEActionParam(actname);
        param.restart = restart;
        mEntity.PlayAction(param);
    }

    public void Tick(uint deltime)
    {
        if (mOwner == null || DataConf == null)
        {
            return;
        }
        Vector3 dest = GetFollowPos();
        Vector3 delta = dest - mPos;
        // deltime is in milliseconds; a 50 ms tick gives 6 * 50 * 0.001 = 0.3 m.
        float step = FOLLOW_SPEED * deltime * 0.001f;
        // While farther than one step away, the companion moves one step along the straight line;
        // otherwise it snaps onto the follow point.
        if (delta.magnitude > step)
        {
            mPos += delta.normalized * step;
            if (!mRunning)
            {
                mRunning = true;
                PlayAction(UENPCDef.NPC_ACTION.ACT_RUN);
            }
        }
        else
        {
            mPos = dest;
            if (mRunning)
            {
                mRunning = false;
                PlayAction(UENPCDef.NPC_ACTION.ACT_STAND);
            }
        }
        if (mEntity != null)
        {
            mEntity.Position = mPos;
            Vector3 face = mOwner.GetPos() - mPos;
            // Facing is flattened to the ground plane, so height differences do not tilt the
            // model.
            face.y = 0;
            // When the companion is almost on top of the owner the facing vector is near zero, so
            // the previous rotation is kept.
            if (face.sqrMagnitude > 1e-4f)
            {
                mEntity.Rotation = Quaternion.LookRotation(face);
            }
            // The companion is hidden whenever the owner is.
            mEntity.Visible = mOwner.Visible;
        }
    }

    public void Release()
    {
        if (mEntity != null)
        {
            BelraVexRoot.Scene.DelEntity(mEntity);
            mEntity = null;
        }
        DataConf = null;
        mOwner = null;
    }
}
