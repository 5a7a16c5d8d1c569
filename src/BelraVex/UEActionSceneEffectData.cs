/*
 * Holds the settings for an effect placed in the scene: the effect name, the offset and rotation,
 * whether the offset and rotation follow the actor, grounding, and use of the start position. Load
 * reads the fields after the base data, and reads two later booleans only for newer file versions.
 * Save always writes the full layout. The three help-box string properties only feed editor text
 * and are never loaded, saved or cloned.
 */
using UnityEngine;

namespace BelraVex
{
    /// <summary>
    /// 场景特效
    /// </summary>
    [UEActionDataTypeName(UEActionDataType.SceneEffect)]
    [UEDisplayName("场景特效")]
    public class UEActionSceneEffectData : UEActionData
    {
        /// <summary>
        /// 构造函数
        /// </summary>
        public UEActionSceneEffectData()
            : base(UEActionType.SceneEffect)
        {
        }

        /// <summary>
        /// 特效名称
        /// </summary>
        [UEDisplayName("特效名称")]
        [UEEditorField(UEEditorFieldTypes.NameOfObject)]
        [UEPropertyShow(UEPropertyShowType.ReadOnly)]
        public string EffectName
        {
            get { return mEffectName; }
            set { mEffectName = value; }
        }


        /// <summary>
        /// Exists only to show description text in the editor; it takes no part in Load, Save or
        /// CloneData.
        /// </summary>
        [UEDisplayName("如果选择跟随角色位移则用当前角色的矩阵计算输入的偏移量+当前位置，否则用输入的位移加当前位置")]
        [UEPropertyShow(UEPropertyShowType.ShowHelpBoxDesc)]
        public string OffsetFollowDesc
        {
            get;
            set;
        }

        /// <summary>
        /// 场景特效偏移坐标
        /// </summary>
        [UEDisplayName("偏移")]
        public Vector3 Offset
        {
            // Stored in mOffSet, which starts as the zero vector.
            get { return mOffSet; }
            set { mOffSet = value; }
        }

        [UEDisplayName("跟随角色位移")]
        public bool OffsetFollow
        {
            // Offset following defaults to true, while rotation following defaults to false.
            get { return mbOffsetFollow; }
            set { mbOffsetFollow = value; }
        }


        [UEDisplayName("如果选择随角色旋转则用当前角色的旋转，否则用输入的旋转")]
        [UEPropertyShow(UEPropertyShowType.ShowHelpBoxDesc)]
        public string RotFollowDesc
        {
            get;
            set;
        }

        /// <summary>
        /// 场景特效旋转
        /// </summary>
        [UEDisplayName("旋转")]
        public Vector3 Rot
        {
            get { return mRot; }
            set { mRot = value; }
        }

        [UEDisplayName("跟随角色旋转")]
        public bool RotFollow
        {
            get { return mbRotFollow; }
            set { mbRotFollow = value; }
        }


        /// <summary>
        /// Has no backing field and starts as false; Load sets it only for version 5 and above.
        /// </summary>
        [UEDisplayName("贴地面，不跟随角色的位置")]
        public bool SetToGround
        {
            get;
            set;
        }

        [UEDisplayName("如果开启下面的使用初始位置时，则上面的跟随旋转和跟随移动都无效")]
        [UEPropertyShow(UEPropertyShowType.ShowHelpBoxDesc)]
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

            // The read order must match Save: name, offset, rotation, OffsetFollow, RotFollow,
            // then the two gated booleans.
            EffectName = (EditSLBinary.LoadString(fs));
            Offset = (EditSLBinary.LoadVector3(fs));
            Rot = (EditSLBinary.LoadVector3(fs));
            OffsetFollow = (fs.Reader.ReadBoolean());
            RotFollow = (fs.Reader.ReadBoolean());

            // SetToGround is read only when the version is above 4, and UsingBeginCastPos only
            // when it is above 8. A version 6 file therefore sets SetToGround and leaves
            // UsingBeginCastPos at its current value, which is false on a new instance.
            if (version > 4)
            {
                SetToGround = (fs.Reader.ReadBoolean());
            }
            if (version > 8)
            {
                UsingBeginCastPos = fs.Reader.ReadBoolean();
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

            // Both gated booleans are written every time, so the output matches the layout Load
            // expects for versions above 8.
            EditSLBinary.SaveString(fs, EffectName);
            EditSLBinary.SaveVector3(fs, Offset);
            EditSLBinary.SaveVector3(fs, Rot);
            fs.Writer.Write(OffsetFollow);
            fs.Writer.Write(RotFollow);
            fs.Writer.Write(SetToGround);
            fs.Writer.Write(UsingBeginCastPos);
            return true;
        }

        internal override bool CloneData(UEActionData clone)
        {
            if (!base.CloneData(clone))
            {
                return false;
            }
            // Copies all seven serialized fields, the gated ones included, but not the description
            // strings.
            EffectName = (clone as UEActionSceneEffectData).EffectName;
            Offset = (clone as UEActionSceneEffectData).Offset;
            Rot = (clone as UEActionSceneEffectData).Rot;
            OffsetFollow = (clone as UEActionSceneEffectData).OffsetFollow;
            RotFollow = (clone as UEActionSceneEffectData).RotFollow;
            SetToGround = (clone as UEActionSceneEffectData).SetToGround;
            UsingBeginCastPos = (clone as UEActionSceneEffectData).UsingBeginCastPos;
            return true;

        }

        private Vector3 mOffSet = new Vector3();

        private Vector3 mRot = new Vector3();

        private bool mbRotFollow = false;

        /// <summary>
        /// Not read or written by any method shown here.
        /// </summary>
        private EffectParam mEffectParam;

        private string mEffectName = string.Empty;

        private bool mbOffsetFollow = true;
    }
}
