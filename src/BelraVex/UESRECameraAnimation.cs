/*
 * Region event that plays a list of camera animations tied to an object ID, with an option to hide
 * other players. After the base fields, Load and Save share one layout: a 32-bit count, that many
 * strings, the object ID, then the hide flag.
 */
using UnityEngine;
using System.Collections.Generic;

namespace BelraVex
{
	public class UESRECameraAnimation : UEScnRegionEvent
	{
        public UESRECameraAnimation()
            : base(REGION_EVENT_TYPE.EVENT_CAMERA_ANIMATION)
		{
            // The list is created here so that CloneData and Load can Clear and fill it without a
            // null check.
            LstAnimation = new List<string>();
		}

        #region prop
        public List<string> LstAnimation { get; set; }
        public int RelateObjID { get; set; }
        public bool HideElsePlayer { get; set; }
        #endregion

        public override void CloneData(UEScnRegionEvent data)
        {
            base.CloneData(data);
            UESRECameraAnimation evt = data as UESRECameraAnimation;
            if (evt != null)
            {
                LstAnimation.Clear();
                for (int i = 0;i<evt.LstAnimation.Count;i++)
                {
                    // String.Copy gives the clone its own string instances instead of sharing the
                    // source's references.
                    LstAnimation.Add(System.String.Copy(evt.LstAnimation[i]));
                }

                RelateObjID = evt.RelateObjID;
                HideElsePlayer = evt.HideElsePlayer;
            }
        }

        public override bool Load(UEBinaryFile fs, uint version)
        {
            if (!base.Load(fs, version))
                return false;

            int aniCount = fs.Reader.ReadInt32();
            LstAnimation.Clear();
            for (int i = 0; i < aniCount; i++)
            {
                LstAnimation.Add(EditSLBinary.LoadString(fs));
            }
            RelateObjID = fs.Reader.ReadInt32();
            // The hide flag is present only from version 6. For older data, HideElsePlayer keeps
            // its current value, which is false on a new instance.
            if (version >= 6)
            {
                HideElsePlayer = EditSLBinary.LoadBool(fs);
            }
            return true;
        }

        public override bool Save(UEBinaryFile fs)
        {
            if (!base.Save(fs))
                return false;

            int aniCount = LstAnimation.Count;
            fs.Writer.Write(aniCount);
            for (int i = 0; i < aniCount; i++)
            {
                EditSLBinary.SaveString(fs, LstAnimation[i]);
            }
            fs.Writer.Write(RelateObjID);
            // Save writes this flag with no version check, so saved output always has the
            // version-6 layout.
            EditSLBinary.SaveBool(fs, HideElsePlayer);
            return true;
        }
	}
}
