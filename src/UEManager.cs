/*
 * Base class for managers attached to a world. It holds an optional scene object, the owning world
 * and an integer type id, and offers virtual hooks that subclasses override: ticking, entering and
 * leaving a world, load-centre changes, and ray or brush traces. The default hooks do nothing,
 * succeed, or report no hit. The nested constants number the manager types and give each one bit
 * of a mask.
 */
using UEngine;
using UnityEngine;

public class UEManager
{
    public GameObject ManObj
    {
        get;
        set;
    }

    public UEWorld masterWorld
    {
        get;
        private set;
    }

    public int idManger
    {
        get;
        set;
    }

    public UEManager()
    {
        // The parameterless constructor starts the type at -1 (invalid) until a subclass assigns
        // one. The world constructor leaves the type untouched.
        this.idManger = MAN_TYPE.MAN_INVALID;
    }

    public UEManager(UEWorld world)
    {
        this.masterWorld = world;
    }

    public virtual void Tick(uint deltime)
    {
    }

    public virtual bool OnEnterWorld(UEWorld uEWorld)
    {
        return true;
    }

    public virtual bool OnLeaveWorld()
    {
        // After the object is destroyed, ManObj is set to null, so calling OnLeaveWorld again
        // skips the destroy and still returns true.
        if (null != this.ManObj)
        {
            UEMonoTools.Destroy(this.ManObj,false);
            this.ManObj = null;
        }
        return true;
    }

    public virtual void OnLoadCenterChanged()
    {
    }

    public virtual bool RayTrace(BelraVex.UERayTrace pTraceInfo)
    {
        // By default the trace reports no hit. Overrides return true on a hit and presumably fill
        // the trace info.
        return false;
    }

    public virtual bool BrushTrace(BelraVex.BrushTraceInfo info)
    {
        return false;
    }

    public class MAN_TYPE
    {
        public const int MAN_INVALID = -1;

        public const int MAN_PLAYER = 0;

        public const int MAN_NPC = 1;

        public const int MAN_MATTER = 2;

        public const int MAN_SUBOBJ = 3;

        public const int MAN_WEDDING_CAR = 4;

        public const int MAN_HOME_LAND_OBJ = 5;

        public const int MAN_HOME_FUR = 6;

        public const int MAN_HOME_MAID = 7;

        /// <summary>
        /// One past the last real type, and the upper bound that GetTypeMask rejects.
        /// </summary>
        public const int MAN_COUNT = 8;

        /// <summary>
        /// Bit mask for one manager type; out-of-range types give 0, so they match nothing.
        /// Example: MAN_HOME_MAID 7 gives 0x80.
        /// </summary>
        public static uint GetTypeMask(int type)
        {
            if (type <= MAN_INVALID || type >= MAN_COUNT)
            {
                return 0u;
            }
            return (uint)(1 << type);
        }
    }
}
