/*
 * Spawns one scene effect when its action begins, placed either relative to the entity or at the
 * position recorded when the action started, and then disables itself. The spawned effect's
 * parameters are kept so OnDestroy can destroy that effect. Load and Save stream the settings in a
 * fixed order, and the newer fields are read only for later file versions.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace BelraVex
{
    [UEActionTypeName(UEActionType.SceneEffect)]
    [UEDisplayName("场景特效")]
    public class UEActionSceneEffect : UEActionComponent
    {
        private Vector3 mOffSet;

        private Vector3 mRot;

        private bool mbRotFollow;

        private string mEffectName = string.Empty;

        private bool mbOffsetFollow = true;

        /// <summary>
        /// Parameters of the effect spawned in BeginAction; null before it runs and after
        /// OnDestroy.
        /// </summary>
        private EffectParam mEffectParam;

        public const string Format_EffectName = "EffectName: ";

        public const string Format_Offset = "Offset: ";

        public const string Format_Rot = "Rot: ";

        public const string Format_OffsetFollow = "OffsetFollow: ";

        public const string Format_RotFollow = "RotFollow: ";

        [UEDisplayName("特效名称")]
        [UEEditorField(UEEditorFieldTypes.NameOfObject)]
        [UEPropertyShow(UEPropertyShowType.ReadOnly)]
        public string EffectName
        {
            get { return this.mEffectName; }
            set { this.mEffectName = value; }
        }

        [UEDisplayName("如果选择跟随角色位移则用当前角色的矩阵计算输入的偏移量+当前位置，否则用输入的位移加当前位置")]
        [UEPropertyShow(UEPropertyShowType.ShowHelpBoxDesc)]
        public string OffsetFollowDesc
        {
            get;
            set;
        }

        [UEDisplayName("偏移")]
        public Vector3 Offset
        {
            get { return this.mOffSet; }
            set { this.mOffSet = value; }
        }

        [UEDisplayName("跟随角色位移")]
        public bool OffsetFollow
        {
            get { return this.mbOffsetFollow; }
            set { this.mbOffsetFollow = value; }
        }

        [UEPropertyShow(UEPropertyShowType.ShowHelpBoxDesc)]
        [UEDisplayName("如果选择随角色旋转则用当前角色的旋转，否则用输入的旋转")]
        public string RotFollowDesc
        {
            get;
            set;
        }

        [UEDisplayName("旋转")]
        public Vector3 Rot
        {
            get { return this.mRot; }
            set { this.mRot = value; }
        }

        [UEDisplayName("跟随角色旋转")]
        public bool RotFollow
        {
            get { return this.mbRotFollow; }
            set { this.mbRotFollow = value; }
        }

        [UEDisplayName("贴地面，不跟随角色的位置")]
        public bool SetToGround
        {
            get;
            set;
        }

        [UEPropertyShow(UEPropertyShowType.ShowHelpBoxDesc)]
        [UEDisplayName("如果开启下面的使用初始位置时，则上面的跟随旋转和跟随移动都无效")]
        public string UsingCastPosDesc
        {
            get;
            set;
        }

        [UEDisplayName("是否用开始时位置")]
        public bool UsingBeginCastPos
        {
            get;
            set;
        }

        public UEActionSceneEffect()
            : base(UEActionType.SceneEffect)
        {
        }

        /// <summary>
        /// Returns false only when the base refuses to begin; every other path returns true.
        /// </summary>
        internal override bool BeginAction()
        {
            if (!base.BeginAction())
            {
                return false;
            }

            // When effects are hidden by the play parameters, the component is disabled without
            // spawning anything and still counts as started.
            if (!EntityAct.Param.showeffect)
            {
                this.Enable = false;
                return true;
            }

            Vector3 offset = Vector3.zero;
            Quaternion rot = Quaternion.identity;
            // The recorded cast position is used as an absolute position, so Offset, OffsetFollow
            // and RotFollow have no effect in this branch.
            if (this.UsingBeginCastPos)
            {
                offset = EntityAct.BeginCastPos;
                rot = Quaternion.Euler(this.Rot);
            }
            else
            {
                UEEntity entity = this.Entity;
                Vector3 offSet = this.Offset;
                if (this.OffsetFollow)
                {
                    // A rotation-only matrix with unit scale turns the offset into the entity's
                    // frame. For an entity yawed 90 degrees, an Offset of (0, 0, 1) becomes (1, 0,
                    // 0) before it is added to the position.
                    Matrix4x4 m = Matrix4x4.TRS(Vector3.zero, entity.Rotation, new Vector3(1f, 1f, 1f));
                    offSet = m * offSet;
                }

                // Without OffsetFollow the offset is treated as a world-space vector and simply
                // added to the position.
                offset = entity.Position + offSet;
                if (this.RotFollow)
                {
                    // Rot is composed on top of the entity's rotation, so it acts as a rotation
                    // relative to the entity.
                    rot = entity.Rotation * Quaternion.Euler(this.Rot);
                }
                else
                {
                    rot = Quaternion.Euler(this.Rot);
                }
            }

            // Only the height is replaced, using the ground height at the computed point; this
            // applies in either branch.
            if (this.SetToGround == true)
            {
                offset.y = Entity.Scene.GetGroundHeight(offset);
            }

            this.mEffectParam = new EffectParam();
            this.mEffectParam.Name = this.EffectName;
            this.mEffectParam.EffectLv = EntityAct.Param.effectlv;
            this.mEffectParam.Rotation = rot;
            this.mEffectParam.Position = offset;
            this.mEffectParam.StayType = this.Entity.StayType;
            // The parameter object is kept so OnDestroy can destroy the effect along with this
            // component.
            this.mEffectParam.CanRelease = false;
            UEScene.AddSceneEffect(this.mEffectParam);
            this.Enable = false;
            return true;
        }

        internal override void OnDestroy()
        {
            base.OnDestroy();
            if (this.mEffectParam != null)
            {
                this.mEffectParam.Destroy();
                this.mEffectParam = null;
            }
        }

        /// <summary>
        /// Duplicates across components collapse because the set keeps each name only once.
        /// </summary>
        internal override void GetResAsset(HashSet<string> setRes)
        {
            if (this.mEffectName != string.Empty)
            {
                setRes.Add(this.mEffectName);
            }
        }

        internal override void PreLoad(LOADPRIORITY priority = LOADPRIORITY.NORMAL, ASSET_STAY_TYPE staytype = ASSET_STAY_TYPE.USE_LIFE)
        {
            BelraVexRoot.EffectMan.PreCacheEffect(this.mEffectName, priority, staytype);
        }

        internal override bool HasMissing()
        {
            if (string.IsNullOrEmpty(this.mEffectName))
            {
                return true;
            }

            UnityEngine.Object res = BelraVexRoot.ResMgr.GetObjectInResources(this.mEffectName);
            return res == null;
        }

        /// <summary>
        /// Copies the settings from the given component into this one, which must be a
        /// UEActionSceneEffect. The help-text properties are not copied.
        /// </summary>
        internal override bool CloneData(UEActionComponent clone)
        {
            if (!base.CloneData(clone))
            {
                return false;
            }

            this.EffectName = (clone as UEActionSceneEffect).EffectName;
            this.Offset = (clone as UEActionSceneEffect).Offset;
            this.Rot = (clone as UEActionSceneEffect).Rot;
            this.OffsetFollow = (clone as UEActionSceneEffect).OffsetFollow;
            this.RotFollow = (clone as UEActionSceneEffect).RotFollow;
            this.SetToGround = (clone as UEActionSceneEffect).SetToGround;
            this.UsingBeginCastPos = (clone as UEActionSceneEffect).UsingBeginCastPos;
            return true;
        }

        public override bool Load(UEBinaryFile fs, uint version)
        {
            if (fs == null || fs.Reader == null)
            {
                return false;
            }

            if (!base.Load(fs, version))
            {
                return false;
            }

            // The read order must match Save exactly: name, offset, rotation, the two follow
            // flags, and then the version-gated flags.
            this.EffectName = EditSLBinary.LoadString(fs);
            this.Offset = EditSLBinary.LoadVector3(fs);
            this.Rot = EditSLBinary.LoadVector3(fs);
            this.OffsetFollow = fs.Reader.ReadBoolean();
            this.RotFollow = fs.Reader.ReadBoolean();
            // Files of version 4 or lower have no SetToGround flag, and those of version 8 or
            // lower have no UsingBeginCastPos. Those properties keep their current values, which
            // are false on a fresh instance.
            if (version > 4)
            {
                this.SetToGround = fs.Reader.ReadBoolean();
            }

            if (version > 8)
            {
                this.UsingBeginCastPos = fs.Reader.ReadBoolean();
            }

            return true;
        }

        public override bool Save(UEBinaryFile fs)
        {
            if (fs == null || fs.Writer == null)
            {
                return false;
            }

            if (!base.Save(fs))
            {
                return false;
            }

            // Always writes every field, including both version-gated flags, so saved data follows
            // the newest layout.
            EditSLBinary.SaveString(fs, this.EffectName);
            EditSLBinary.SaveVector3(fs, this.Offset);
            EditSLBinary.SaveVector3(fs, this.Rot);
            fs.Writer.Write(this.OffsetFollow);
            fs.Writer.Write(this.RotFollow);
            fs.Writer.Write(this.SetToGround);
            fs.Writer.Write(this.UsingBeginCastPos);

            return true;
        }
    }
}
