/*
 * Keeps a model's head bone at a smoothed height above the model root. Begin records the bone, the
 * root, the bone's parent and the current height. TickMove, called each frame, eases the height
 * toward where the parent now is and places the bone straight above the root. Reset clears
 * everything, so the next TickMove starts over with Begin.
 */
using UnityEngine;

namespace BelraVex
{
    /// <summary>
    /// 头顶名字挂点的平滑移动: 挂点保持在模型原点上方固定高度, 不随动画上下抖动
    /// 高度向当前骨骼上的高度平滑靠近
    /// </summary>
    public class UETransformMove
    {
        // 每秒靠近目标高度的比例
        public const float FOLLOW_RATE = 4.0f;

        public UETransformMove(UEModel model)
        {
            mModel = model;
        }

        public void Begin()
        {
            mTrans = mModel != null ? mModel.GetSkeletonTransform(UEModelBoneDef.HH_NAME) : null;
            mRoot = mModel != null ? mModel.ModelTransform : null;
            if (mTrans == null || mRoot == null)
            {
                return;
            }
            mOriParent = mTrans.parent;
            mHeight = mTrans.position.y - mRoot.position.y;
        }

        public void TickMove()
        {
            if (mTrans == null || mRoot == null)
            {
                // The first tick after Reset, or after Begin found nothing, only captures state
                // and moves nothing.
                Begin();
                return;
            }
            float target = mTrans.position.y - mRoot.position.y;
            if (mOriParent != null)
            {
                target = mOriParent.position.y - mRoot.position.y;
            }
            // Each tick closes FOLLOW_RATE × dt of the gap: at dt 0.05 that is 20 percent, and at
            // dt 0.25 or more the height snaps to the target.
            mHeight = Mathf.Lerp(mHeight, target, Mathf.Clamp01(FOLLOW_RATE * BelraVexRoot.RealTime.DeltaTime));
            Vector3 pos = mRoot.position;
            pos.y += mHeight;
            // x and z follow the root exactly; only the height is smoothed.
            mTrans.position = pos;
        }

        public void Reset()
        {
            mTrans = null;
            mRoot = null;
            mOriParent = null;
            mHeight = 0;
        }

        private UEModel mModel;
        private Transform mTrans;
        private Transform mRoot;
        private Transform mOriParent;
        private float mHeight;
    }
}
