/*
 * UEActionAttackActionData is an action record that points to a named attack file and says whether
 * the target position captured when the action starts is used. It serialises the base trigger
 * time, then the name, then the flag, and CloneData copies the same two fields.
 */
using System;
using UnityEngine;


namespace BelraVex
{
    /// <summary>
    /// 技能段落，指定了触发时间，播放哪个段落内容
    /// </summary>
    [UEDisplayName("Att文件")]
    [UEActionDataTypeName(UEActionDataType.AttackAction)]
    public class UEActionAttackActionData : UEActionData
    {
        /// <summary>
        /// Defaults to false, which is also its value after loading a file that predates the flag.
        /// </summary>
        private bool mUsingBeginTargetPos = false;
        private string mAttackActionName = String.Empty;

        public UEActionAttackActionData()
            : base(UEActionType.AttackAction)
        {

        }

        [UEEditorField(UEEditorFieldTypes.NameOfObject)]
        [UEDisplayName("att文件名")]
        public string AttackActionName
        {
            get { return mAttackActionName; }
            set { mAttackActionName = value; }
        }

        [UEDisplayName("是否使用开始时目标位置")]
        public bool UsingBeginTargetPos
        {
            get { return mUsingBeginTargetPos; }
            set { mUsingBeginTargetPos = value; }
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

            AttackActionName = EditSLBinary.LoadString(fs);
            // The flag exists only in files newer than EE_VERSION_8; for older files it keeps its
            // default of false. Save always writes it, so a record loaded from an old file and
            // saved again gains the flag.
            if (version > (uint)UEMagicNumber.EE_VERSION_8)
            {
                UsingBeginTargetPos = fs.Reader.ReadBoolean();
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

            EditSLBinary.SaveString(fs, AttackActionName);
            fs.Writer.Write(UsingBeginTargetPos);
            return true;
        }

        internal override bool CloneData(UEActionData clone)
        {
            if (!base.CloneData(clone))
            {
                return false;
            }
            // The argument must be of this type, and both the name and the flag are copied from
            // it.
            AttackActionName = (clone as UEActionAttackActionData).AttackActionName;
            UsingBeginTargetPos = (clone as UEActionAttackActionData).UsingBeginTargetPos;
            return true;
        }
    }
}
