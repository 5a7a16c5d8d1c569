/*
 * Region event that carries one controller ID. It extends the base clone, load and save steps, and
 * adds a single 32-bit ControllerID after the base fields in the stream.
 */
using UnityEngine;

namespace BelraVex
{
	public class UESREActiveController : UEScnRegionEvent
	{
        public UESREActiveController()
            : base(REGION_EVENT_TYPE.EVENT_ACTIVE_CONTROLLER)
		{
		}

        #region prop
        public uint ControllerID { get; set; }
        #endregion

        public override void CloneData(UEScnRegionEvent data)
        {
            base.CloneData(data);
            // The base copy runs first. ControllerID is copied only when data is the same event
            // type; any other type leaves it unchanged.
            UESREActiveController evt = data as UESREActiveController;
            if (evt != null)
                ControllerID = evt.ControllerID;
        }

        public override bool Load(UEBinaryFile fs, uint version)
        {
            if (!base.Load(fs, version))
                return false;

            ControllerID = fs.Reader.ReadUInt32();
            return true;
        }
        public override bool Save(UEBinaryFile fs)
        {
            if (!base.Save(fs))
                return false;

            fs.Writer.Write(ControllerID);
            return true;
        }
	}
}
