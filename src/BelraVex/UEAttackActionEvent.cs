/*
 * Looks up a scene entity's world position for attack actions, preferring a named hang point and
 * falling back to the entity's bounding-box center, or to a caller-given default when the entity
 * can't be found.
 */
using UnityEngine;

namespace BelraVex
{
    /// <summary>
    /// 攻击动作用到的位置查询
    /// </summary>
    public class UEAttackActionEvent
    {
        public const string DEFAULT_HANG_POINT = "default";

        /// <summary>
        /// 取场景中id对应的Entity上挂点的位置; "default"或找不到挂点时取包围盒中心
        /// 找不到Entity时得到defaultpos, 返回false
        /// </summary>
        public static bool GetPositionByID(long id, ref Vector3 pos, Vector3 defaultpos, string hangpoint)
        {
            // Set first so that every false return leaves the caller holding defaultpos.
            pos = defaultpos;
            if (id == 0 || BelraVexRoot.Scene == null)
            {
                return false;
            }
            UEEntity entity = BelraVexRoot.Scene.GetEntityByID(id);
            if (entity == null)
            {
                return false;
            }
            if (!string.IsNullOrEmpty(hangpoint) && hangpoint != DEFAULT_HANG_POINT)
            {
                Transform tf = entity.GetTransform(hangpoint);
                if (tf != null)
                {
                    pos = tf.position;
                    return true;
                }
            }
            // Reached for the default hang point, an empty name, or a hang point the entity lacks;
            // all of these still count as found.
            pos = entity.GetAABBInWorld().Center;
            return true;
        }
    }
}
