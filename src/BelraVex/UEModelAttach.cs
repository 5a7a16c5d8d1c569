/*
 * Attaches a loaded object, or another entity, to a model by placing its child hang point on a
 * parent hang point found in the model. LoadModelPart starts the base loader, whose result arrives
 * in OnLoadModelAsset; that method parents the object and reports to the entity. In the default
 * mode the child stays parented and moves with the bone. ChangeAttacherHangPoint can switch to
 * FLOAT or SURROUND, which unparent the child and let LateUpdate move it each frame. GetChildRoot
 * decides which transform is moved, and only the three name fields are saved.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace BelraVex
{
    /// <summary>
    /// 挂件跟随方式: 默认挂在骨骼上, FLOAT飘在挂点后面跟随, SURROUND绕挂点旋转
    /// </summary>
    public enum ATTACH_FOLLOW_TYPE
    {
        TYPE_DEFAULT = 0,
        NONE = 1,
        FLOAT = 2,
        SURROUND = 3,
    }

    /// <summary>
    /// 模型的挂件: 一个物体(或另一个Entity)的子挂点对到骨骼的父挂点上
    /// </summary>
    [UEModelTypeName(UEMODEL_TYPE.ATTACH)]
    [UEDisplayName("模型挂件")]
    public class UEModelAttach : UEModelComponent
    {
        // FLOAT方式每秒靠近挂点的比例
        public const float FLOAT_FOLLOW_RATE = 5.0f;
        // SURROUND方式的半径和角速度(度/秒)
        public const float SURROUND_RADIUS = 1.0f;
        public const float SURROUND_SPEED = 90.0f;

        public UEModelAttach()
            : base(UEMODEL_TYPE.ATTACH)
        {
            mMultiple = true;
            HangerName = string.Empty;
            ParentHangPoint = string.Empty;
            ChildHangPoint = string.Empty;
            FollowType = ATTACH_FOLLOW_TYPE.TYPE_DEFAULT;
        }

        [UEEditorField(UEEditorFieldTypes.AttachHanger)]
        [UEDisplayName("挂件名")]
        public string HangerName { get; set; }

        [UEDisplayName("父挂点")]
        public string ParentHangPoint { get; set; }

        [UEDisplayName("子挂点")]
        public string ChildHangPoint { get; set; }

        // 挂上的Entity, 为null时挂的是自己加载的物体
        public UEEntity ChildEntity { get; set; }

        /// <summary>
        /// Only AttachToSkeleton, which resets it to the default, and ChangeAttacherHangPoint
        /// change this value; it is neither saved nor copied by CloneData.
        /// </summary>
        public ATTACH_FOLLOW_TYPE FollowType { get; private set; }

        /// <summary>
        /// Besides the four identity fields and the follow type, the resource must already be
        /// loaded, so an attach of the same hanger that is still pending never counts as a match.
        /// </summary>
        public bool IsTheSameHanger(string hanger, string hh, string cc, string file, ATTACH_FOLLOW_TYPE type)
        {
            return HangerName == hanger && ParentHangPoint == hh && ChildHangPoint == cc
                && Name == file && FollowType == type && IsLoaded();
        }

        /// <summary>
        /// Entity attachments compare the entity by reference plus the two hang points; hanger name
        /// and follow type are ignored.
        /// </summary>
        public bool IsTheSameEntityAttach(string hh, string cc, UEEntity entity)
        {
            return ChildEntity == entity && ParentHangPoint == hh && ChildHangPoint == cc;
        }

        internal override bool LoadModelPart(Action<UEEntityMessageParam> OnLoaded, string name = "")
        {
            base.LoadModelPart(OnLoaded, name);
            // A non-empty name replaces the stored resource name before loading; an empty one
            // keeps the saved name.
            if (!string.IsNullOrEmpty(name))
            {
                Name = name;
            }
            return Load();
        }

        protected override bool OnLoadModelAsset(string name, UnityEngine.Object obj)
        {
            bool ret = base.OnLoadModelAsset(name, obj);
            // Success without mNeedCombine returns early, skipping both the attach step and the
            // entity notification below.
            if (ret && !mNeedCombine)
            {
                return true;
            }
            if (ret)
            {
                // Parents the new object at the hang point, then shows it only if both this part
                // and the whole entity are visible.
                AttachToSkeleton(false);
                mCompObj.SetActive(mVisible && UEModel.GetEntityVisible());
            }
            else
            {
                // A failed load still sets mResOK, so IsLoaded turns true and the model does not
                // keep waiting on this part.
                mResOK = true;
            }
            if (UEModel != null && UEModel.Entity != null)
            {
                // Unlike the skin and animation parts, the notification carries HangerName.
                UEModel.Entity.SendModelLoaded(ModelType, Name, OnResLoaded, HangerName);
            }
            return ret;
        }

        public override bool IsLoaded()
        {
            return mResOK;
        }

        /// <summary>
        /// 挂件物体的子挂点对到父挂点; isentity时挂的是ChildEntity
        /// </summary>
        public void AttachToSkeleton(bool isentity)
        {
            // Resetting first stops any FLOAT or SURROUND following, so LateUpdate goes idle until
            // a new mode is set.
            FollowType = ATTACH_FOLLOW_TYPE.TYPE_DEFAULT;
            Transform child = GetChildRoot();
            Transform parent = GetModelTransformByName(ParentHangPoint);
            if (child == null)
            {
                return;
            }
            // With no matching parent hang point the child goes under the model root instead, so
            // an unknown ParentHangPoint still attaches it.
            if (parent == null && UEModel != null)
            {
                parent = UEModel.ModelTransform;
            }
            child.parent = parent;
            child.localRotation = Quaternion.identity;
            child.localPosition = Vector3.zero;
            Transform hang = FindChild(child, ChildHangPoint);
            // Example with unit scale: if the child hang point sits at local (0, 1, 0) in the
            // child, the child root moves to (0, -1, 0) under the parent, putting the hang point
            // exactly on the parent origin. A hang point that is the root itself needs no offset.
            if (hang != null && hang != child)
            {
                // 子挂点在子物体中的偏移反过来, 使子挂点落在父挂点上
                child.localPosition = -child.InverseTransformPoint(hang.position);
            }
        }

        /// <summary>
        /// Setting Transform.parent keeps the world position by default, so the detached object
        /// stays where it was.
        /// </summary>
        public override void RemoveFromSkeleton()
        {
            Transform child = GetChildRoot();
            if (child != null)
            {
                child.parent = null;
            }
        }

        /// <summary>
        /// 换挂点; FLOAT和SURROUND时脱离骨骼, 由LateUpdate跟随
        /// </summary>
        public void ChangeAttacherHangPoint(ATTACH_FOLLOW_TYPE type)
        {
            // Re-attaching first puts the child on the current hang point, so both follow modes
            // start from there.
            AttachToSkeleton(ChildEntity != null);
            // Set after AttachToSkeleton, which would otherwise reset it to the default.
            FollowType = type;
            if (type == ATTACH_FOLLOW_TYPE.FLOAT || type == ATTACH_FOLLOW_TYPE.SURROUND)
            {
                Transform child = GetChildRoot();
                if (child != null)
                {
                    // The world position is saved and reapplied so the child stays in place once
                    // it no longer moves with the bone.
                    Vector3 pos = child.position;
                    child.parent = null;
                    child.position = pos;
                }
                // SURROUND restarts at angle 0, which is straight along world forward from the
                // hang point.
                mAngle = 0;
            }
        }

        public override void LateUpdate()
        {
            if (FollowType != ATTACH_FOLLOW_TYPE.FLOAT && FollowType != ATTACH_FOLLOW_TYPE.SURROUND)
            {
                return;
            }
            Transform child = GetChildRoot();
            Transform parent = GetModelTransformByName(ParentHangPoint);
            if (child == null || parent == null)
            {
                return;
            }
            float dt = BelraVexRoot.RealTime.DeltaTime;
            if (FollowType == ATTACH_FOLLOW_TYPE.FLOAT)
            {
                // Each frame closes a share of the gap: at 60 fps dt is about 0.0167, giving a
                // factor of about 0.083. The clamp caps the factor at 1 once dt reaches 0.2, so a
                // long frame snaps the child onto the point.
                child.position = Vector3.Lerp(child.position, parent.position, Mathf.Clamp01(FLOAT_FOLLOW_RATE * dt));
            }
            else
            {
                // At 90 degrees per second one orbit takes 4 seconds; the modulo keeps the angle
                // below 360.
                mAngle = (mAngle + SURROUND_SPEED * dt) % 360.0f;
                // The forward unit vector, scaled by the radius and turned around world Y, circles
                // the child at the hang point's height, ignoring the hang point's own rotation.
                child.position = parent.position + Quaternion.Euler(0, mAngle, 0) * (Vector3.forward * SURROUND_RADIUS);
            }
        }

        /// <summary>
        /// Only the component's own object is toggled; an attached ChildEntity keeps its
        /// visibility.
        /// </summary>
        public override void SetVisible(bool bv)
        {
            mVisible = bv;
            if (mCompObj != null)
            {
                mCompObj.SetActive(bv);
            }
        }

        internal override void SetRenderLayer(int layer, string excepthang = "")
        {
            // The attachment whose HangerName equals excepthang keeps its layer; with the default
            // empty excepthang, one with an empty HangerName is skipped as well.
            if (mCompObj == null || HangerName == excepthang)
            {
                return;
            }
            // Inactive children are included so hidden parts also change layer.
            Transform[] tfs = mCompObj.GetComponentsInChildren<Transform>(true);
            for (int i = 0; i < tfs.Length; ++i)
            {
                tfs[i].gameObject.layer = layer;
            }
        }

        internal override List<Renderer> GetActiveRenderer()
        {
            List<Renderer> list = new List<Renderer>();
            // An inactive or missing object gives an empty list.
            if (mCompObj != null && mCompObj.activeSelf)
            {
                list.AddRange(mCompObj.GetComponentsInChildren<Renderer>(false));
            }
            return list;
        }

        internal override bool CloneData(UEModelComponent comp)
        {
            if (!base.CloneData(comp))
            {
                return false;
            }
            UEModelAttach attach = comp as UEModelAttach;
            if (attach == null)
            {
                return false;
            }
            // Only the three saved names are copied; ChildEntity and FollowType stay as they were.
            HangerName = attach.HangerName;
            ParentHangPoint = attach.ParentHangPoint;
            ChildHangPoint = attach.ChildHangPoint;
            return true;
        }

        public override bool Load(UEBinaryFile fs, uint version)
        {
            if (!base.Load(fs, version))
            {
                return false;
            }
            // Read order must match Save: hanger, parent hang point, child hang point.
            HangerName = EditSLBinary.LoadString(fs);
            ParentHangPoint = EditSLBinary.LoadString(fs);
            ChildHangPoint = EditSLBinary.LoadString(fs);
            return true;
        }

        public override bool Save(UEBinaryFile fs)
        {
            if (!base.Save(fs))
            {
                return false;
            }
            EditSLBinary.SaveString(fs, HangerName);
            EditSLBinary.SaveString(fs, ParentHangPoint);
            EditSLBinary.SaveString(fs, ChildHangPoint);
            return true;
        }

        /// <summary>
        /// Whenever ChildEntity is set, it is moved instead of the component's own object.
        /// </summary>
        private Transform GetChildRoot()
        {
            if (ChildEntity != null)
            {
                return ChildEntity.transform;
            }
            return mCompObj != null ? mCompObj.transform : null;
        }

        /// <summary>
        /// Searches the whole hierarchy, inactive objects and the root included, and returns the
        /// first name match; null or empty names find nothing.
        /// </summary>
        private static Transform FindChild(Transform parent, string name)
        {
            if (string.IsNullOrEmpty(name))
            {
                return null;
            }
            Transform[] tfs = parent.GetComponentsInChildren<Transform>(true);
            for (int i = 0; i < tfs.Length; ++i)
            {
                if (tfs[i].name == name)
                {
                    return tfs[i];
                }
            }
            return null;
        }

        /// <summary>
        /// Orbit angle in degrees, used only by SURROUND.
        /// </summary>
        private float mAngle;
    }
}
