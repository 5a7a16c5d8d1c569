/*
 * UEActionCameraShakeData is an action record for a screen shake. It holds a maximum cycle time, a
 * vector for direction and strength, a decay vector, and an internal version number that is stored
 * but not shown in the editor. After the base trigger time the layout is the version integer,
 * Period, OneSide and WeakValue, in that order in both Load and Save.
 */
using UnityEngine;

namespace BelraVex
{
    /// <summary>
    /// 数据表示震屏
    /// </summary>
    [UEDisplayName("震屏")]
    [UEActionDataTypeName(UEActionDataType.CameraShake)]
    public class UEActionCameraShakeData : UEActionData
    {
        /// <summary>
        /// Read and written as the first field after the base data and copied in CloneData, but not
        /// otherwise used in this class.
        /// </summary>
        int mVersion = 0;
        int mPeriod = 100;
        /// <summary>
        /// By default the shake is 0.6 along Y with no decay.
        /// </summary>
        Vector3 mOneSide = new Vector3(0.0f, 0.6f, 0.0f);
        Vector3 mWeakValue = Vector3.zero;

        public UEActionCameraShakeData()
            : base(UEActionType.CameraShake)
        { }

        [UEDisplayName("震屏最大循环时间")]
        public int Period { get { return mPeriod; } set { mPeriod = value; } }

        [UEDisplayName("震屏方向和大小")]
        public Vector3 OneSide { get { return mOneSide; } set { mOneSide = value; } }

        [UEDisplayName("震屏衰减幅度")]
        public Vector3 WeakValue { get { return mWeakValue; } set { mWeakValue = value; } }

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

            mVersion = fs.Reader.ReadInt32();
            Period = fs.Reader.ReadInt32();
            OneSide = EditSLBinary.LoadVector3(fs);
            WeakValue = EditSLBinary.LoadVector3(fs);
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


            fs.Writer.Write(mVersion);
            fs.Writer.Write(Period);
            EditSLBinary.SaveVector3(fs, OneSide);
            EditSLBinary.SaveVector3(fs, WeakValue);
            return true;
        }

        internal override bool CloneData(UEActionData clone)
        {
            if (!base.CloneData(clone))
            {
                return false;
            }
            // The argument must be a UEActionCameraShakeData, and the hidden version number is
            // copied along with the visible fields.
            mVersion = (clone as UEActionCameraShakeData).mVersion;
            Period = (clone as UEActionCameraShakeData).Period;
            OneSide = (clone as UEActionCameraShakeData).OneSide;
            WeakValue = (clone as UEActionCameraShakeData).WeakValue;
            return true;
        }
    }
}
