/*
 * Collider whose vertices follow a moving object. The loaded vertices are kept as an untouched
 * copy, and every move rebuilds the current vertices from that copy with a new matrix, so
 * successive transforms never compound.
 */
using System.Collections.Generic;
using UnityEngine;

namespace BelraVex
{
    /// <summary>
    /// 动态碰撞体(随物体移动): 保留文件中的原始顶点, 每次按矩阵从原始数据变换
    /// </summary>
    public class UEDynCollideData : UECollide
    {
        public UEDynCollideData()
        {
            Info.IsDynamic = true;
        }

        /// <summary>
        /// 记下当前顶点作为原始数据
        /// </summary>
        public void SaveOrigin()
        {
            mOrigin = new List<Vector3>(mVertices);
        }

        public void TransformFromOrigin(Matrix4x4 mat)
        {
            // Without an explicit SaveOrigin, the vertices present at the first transform become
            // the origin.
            if (mOrigin == null)
            {
                SaveOrigin();
            }
            for (int i = 0; i < mOrigin.Count && i < mVertices.Count; ++i)
            {
                mVertices[i] = mat.MultiplyPoint3x4(mOrigin[i]);
            }
            BuildPlanes();
        }

        public void DebugRender()
        {
            DebugRender(true);
        }

        public void UnLoad()
        {
            // Debug drawing is switched off while the data still exists, before the lists are
            // cleared.
            DebugRender(false);
            mVertices.Clear();
            mFaces.Clear();
            mNormals.Clear();
            mDists.Clear();
            mOrigin = null;
        }

        private List<Vector3> mOrigin;
    }
}
