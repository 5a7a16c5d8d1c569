/*
 * Holds an authored box as center and half-extents around the model origin and turns it into a
 * scaled AABB on request. GetAABB multiplies both by the model's Scale and, when the model has an
 * entity, also by the entity's per-axis Scale. Load and Save read and write center then extents,
 * and Destroy zeroes both, which GetAABB treats as no box.
 */
using UnityEngine;

namespace BelraVex
{
    /// <summary>
    /// 模型数据中的包围盒(以模型原点为准), 按模型缩放
    /// </summary>
    public class UEModelAABBInfo
    {
        public UEModelAABBInfo(UEModel model)
        {
            mModel = model;
        }

        [UEDisplayName("中心")]
        public Vector3 Center { get; set; }

        [UEDisplayName("半长")]
        public Vector3 Extents { get; set; }

        /// <summary>
        /// 没有设置包围盒(半长为0)时返回false
        /// </summary>
        public bool GetAABB(ref AABB aabb)
        {
            // Unity compares Vector3 with a small tolerance, so extents very close to zero also
            // count as unset.
            if (Extents == Vector3.zero)
            {
                return false;
            }
            float scale = mModel != null ? mModel.Scale : 1.0f;
            if (mModel != null && mModel.Entity != null)
            {
                // Per-axis scale: model Scale 2 with entity Scale (1, 3, 1) turns extents (1, 1,
                // 1) into (2, 6, 2), and the center moves the same way.
                Vector3 s = mModel.Entity.Scale * scale;
                aabb.Center = new Vector3(Center.x * s.x, Center.y * s.y, Center.z * s.z);
                aabb.Extents = new Vector3(Extents.x * s.x, Extents.y * s.y, Extents.z * s.z);
            }
            else
            {
                aabb.Center = Center * scale;
                aabb.Extents = Extents * scale;
            }
            // Called only after both Center and Extents hold the scaled values.
            aabb.CompleteMinsMaxs();
            return true;
        }

        public void CloneData(UEModelAABBInfo info)
        {
            // Copies values only; a null info throws, unlike Load and Save, which return false for
            // a null file.
            Center = info.Center;
            Extents = info.Extents;
        }

        public bool Load(UEBinaryFile fs)
        {
            if (fs == null || fs.Reader == null)
            {
                return false;
            }
            Center = EditSLBinary.LoadVector3(fs);
            Extents = EditSLBinary.LoadVector3(fs);
            return true;
        }

        public bool Save(UEBinaryFile fs)
        {
            if (fs == null || fs.Writer == null)
            {
                return false;
            }
            EditSLBinary.SaveVector3(fs, Center);
            EditSLBinary.SaveVector3(fs, Extents);
            return true;
        }

        /// <summary>
        /// 模型重置时清掉包围盒数据
        /// </summary>
        public void Destroy()
        {
            Center = Vector3.zero;
            Extents = Vector3.zero;
        }

        private UEModel mModel;
    }
}
