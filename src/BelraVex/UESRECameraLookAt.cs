/*
 * Region event that points the camera at a dynamic building by name, an object by ID, or a
 * position, for LookAtSecond seconds. Load reads fields in the order Save writes them, and the
 * position is present only from version 7.
 */
using UnityEngine;

namespace BelraVex
{
	public class UESRECameraLookAt : UEScnRegionEvent
	{
        public UESRECameraLookAt()
            : base(REGION_EVENT_TYPE.EVENT_CAMERA_LOOKAT)
		{
            LookAtSecond = 1f;
            // PosToLook keeps this constructor value when Load reads data older than version 7,
            // because that data has no position.
            PosToLook = new Vector3(9000000f, 9000000f, 9000000f);
		}

        #region prop
        public string DynBuildToLook { get; set; }
        public uint ObjTidToLook { get; set; }
        public float LookAtSecond { get; set; }
        public Vector3 PosToLook { get; set; }
        #endregion

        /// <summary>
        /// Copies the look-at targets and duration from another camera look-at event.
        /// </summary>
        public override void CloneData(UEScnRegionEvent data)
        {
            base.CloneData(data);
            UESRECameraLookAt evt = data as UESRECameraLookAt;
            if (evt != null)
            {
                DynBuildToLook = evt.DynBuildToLook;
                ObjTidToLook = evt.ObjTidToLook;
                // Vector3 is a struct, so the clone holds its own copy of the position.
                PosToLook = evt.PosToLook;
                LookAtSecond = evt.LookAtSecond;
            }
        }

        public override bool Load(UEBinaryFile fs, uint version)
        {
            if (!base.Load(fs, version))
                return false;

            DynBuildToLook = EditSLBinary.LoadString(fs);
            ObjTidToLook = fs.Reader.ReadUInt32();
            LookAtSecond = fs.Reader.ReadSingle();

            if(version >= 7)
            {
                PosToLook = EditSLBinary.LoadVector3(fs);
            }

            return true;
        }

        public override bool Save(UEBinaryFile fs)
        {
            if (!base.Save(fs))
                return false;

            EditSLBinary.SaveString(fs, DynBuildToLook);
            fs.Writer.Write(ObjTidToLook);
            fs.Writer.Write(LookAtSecond);
            // Save always writes the position, so saved output has the version-7 layout.
            EditSLBinary.SaveVector3(fs, PosToLook);
            return true;
        }
	}
}
