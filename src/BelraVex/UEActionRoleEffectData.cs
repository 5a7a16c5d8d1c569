/*
 * Holds the settings for an effect bound to a character: the effect name, the bind point, and
 * flags for being destroyed with the action bar and for following the actor. Load and Save handle
 * these four fields in one fixed order after the base class fields, and CloneData copies them from
 * another instance of the same class.
 */
using UnityEngine;

namespace BelraVex
{
    /// <summary>
    /// 角色特效动作数据
    /// </summary>
    [UEActionDataTypeName(UEActionDataType.ActorEffect)]
    [UEDisplayName("角色特效")]
    public class UEActionRoleEffectData : UEActionData
    {
        private EffectParam mEffectParam;
        private string mEffectName = string.Empty;
        /// <summary>
        /// The bind point starts as "default" and keeps that value until Load, CloneData or the
        /// editor replaces it.
        /// </summary>
        private string mBindPoint = "default";
        private bool mDestroyByAction = true;
        private bool mAttachToActor = true;

        /// <summary>
        /// 构造函数
        /// </summary>
        public UEActionRoleEffectData()
            : base(UEActionType.ActorEffect)
        {
        }

        /// <summary>
        /// 特效名称
        /// </summary>
        [UEEditorField(UEEditorFieldTypes.NameOfObject)]
        [UEDisplayName("特效名字")]
        [UEPropertyShow(UEPropertyShowType.ReadOnly)]
        public string EffectName
        {
            get { return mEffectName; }
            set { mEffectName = value; }
        }

        /// <summary>
        /// 角色绑点名
        /// </summary>
        [UEEditorField(UEEditorFieldTypes.BindPoint)]
        [UEPropertyShow(UEPropertyShowType.ReadOnly)]
        [UEDisplayName("角色绑点名")]
        public string BindPoint
        {
            get { return mBindPoint; }
            set { mBindPoint = value; }
        }

        /// <summary>
		/// 是否跟随动作条消失
		/// </summary>
        [UEDisplayName("是否跟随动作条消失")]
        public bool DestroyByAction
        {
            get { return mDestroyByAction; }
            set { mDestroyByAction = value; }
        }

        /// <summary>
		/// 是否跟随角色 
		/// </summary>
        [UEDisplayName("是否跟随角色")]
        public bool AttachToActor
        {
            get { return mAttachToActor; }
            set { mAttachToActor = value; }
        }

        public override bool Load(UEBinaryFile fs, uint version)
        {
            // A missing reader, or a failed base load, returns false before any field of this
            // class is read.
            if (fs == null || fs.Reader == null)
            {
                return false;
            }

            if (!base.Load(fs, version))
            {
                return false;
            }

            // The read order is name, bind point, DestroyByAction, AttachToActor. No field here
            // depends on the version, so every file version reads all four.
            EffectName = (EditSLBinary.LoadString(fs));
            BindPoint = (EditSLBinary.LoadString(fs));
            DestroyByAction = (fs.Reader.ReadBoolean());
            AttachToActor = fs.Reader.ReadBoolean();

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
            // Writes in the same order that Load reads; changing either side alone would misalign
            // every field after the change.
            EditSLBinary.SaveString(fs, EffectName);
            EditSLBinary.SaveString(fs, BindPoint);
            fs.Writer.Write(DestroyByAction);
            fs.Writer.Write(AttachToActor);
            return true;
        }

        internal override bool CloneData(UEActionData clone)
        {
            // The base fields are copied first. The argument is then cast to this class for each
            // field, so it must be a UEActionRoleEffectData.
            if (!base.CloneData(clone))
            {
                return false;
            }
            EffectName = (clone as UEActionRoleEffectData).EffectName;
            BindPoint = (clone as UEActionRoleEffectData).BindPoint;
            DestroyByAction = (clone as UEActionRoleEffectData).DestroyByAction;
            AttachToActor = (clone as UEActionRoleEffectData).AttachToActor;
            return true;
        }
    }
}
