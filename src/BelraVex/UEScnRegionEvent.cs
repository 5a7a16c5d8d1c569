/*
 * Abstract base for region events. It holds the event type fixed at construction, an event ID and
 * a trigger type, and defines the clone, load and save methods; every subclass's Load and Save
 * calls the base version first. CreateEvent maps a type value to a new instance of the matching
 * subclass.
 */
using UnityEngine;

namespace BelraVex
{
	public abstract class UEScnRegionEvent
	{
        public UEScnRegionEvent(REGION_EVENT_TYPE type)
		{
            EventType = type;
		}

        #region prop
        /// <summary>
        /// The type is set only by the constructor and is not written by Save, so it must be known
        /// before an event is created and loaded.
        /// </summary>
        public REGION_EVENT_TYPE EventType { get; private set; }
        public uint EventID { get; set; }
        public REGION_EVENT_TRIGGER_TYPE EventTriggerType { get; set; }
        #endregion

        

        public virtual void CloneData(UEScnRegionEvent data)
        {
        }

        public virtual bool Load(UEBinaryFile fs, uint version)
        {
            if (fs == null || fs.Reader == null)
                return false;

            // The ID and trigger type are present from version 4, and older data leaves them at
            // their current values. Save always writes both, so saved output has the version-4
            // header.
            if (version >= 4)
            {
                EventID = fs.Reader.ReadUInt32();
                EventTriggerType = (REGION_EVENT_TRIGGER_TYPE)fs.Reader.ReadInt32();
            }

            return true;
        }
        public virtual bool Save(UEBinaryFile fs)
        {
            if (fs == null || fs.Writer == null)
                return false;
            fs.Writer.Write(EventID);
            fs.Writer.Write((int)EventTriggerType);
            return true;
        }

        public static UEScnRegionEvent CreateEvent(REGION_EVENT_TYPE type)
        {
            UEScnRegionEvent evt = null;
            switch (type)
            {
                case REGION_EVENT_TYPE.EVENT_CHANGE_ENVIRONMENT:
                    evt = new UESREChangeEnvironment();
                    break;
                case REGION_EVENT_TYPE.EVENT_CAMERA_LOOKAT:
                    evt = new UESRECameraLookAt();
                    break;
                case REGION_EVENT_TYPE.EVENT_CAMERA_ANIMATION:
                    evt = new UESRECameraAnimation();
                    break;
                case REGION_EVENT_TYPE.EVENT_DYNBUILDING_ELEMENT:
                    evt = new UESREDynamicBuildingEvent();
                    break;
                case REGION_EVENT_TYPE.EVENT_TRIGGER_BUFF:
                    evt = new UESREPlayerTriggerBuff();
                    break;
                case REGION_EVENT_TYPE.EVENT_ACTIVE_CONTROLLER:
                    evt = new UESREActiveController();
                    break;
                case REGION_EVENT_TYPE.EVENT_PLAY_BACKMUSIC:
                    evt = new UESREPlayBackMusic();
                    break;
                case REGION_EVENT_TYPE.EVENT_TASK:
                    evt = new UESRETask();
                    break;
                case REGION_EVENT_TYPE.EVENT_EXCLUSIVE_NPC:
                    evt = new UESREExclusiveNpc();
                    break;
                case REGION_EVENT_TYPE.EVENT_TELEPORT:
                    evt = new UESRETeleport();
                    break;
                // Unlisted types return null, so callers must check the result before calling
                // Load.
                default:
                    break;
            }
            return evt;
        }
	}
}
