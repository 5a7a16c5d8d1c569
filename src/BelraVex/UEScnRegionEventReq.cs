/*
 * Holds seven requirement values for a region event: player level, a buff and its level, a task
 * and its status, a no-repeat flag and a relation logic value. It copies, reads and writes them in
 * one fixed order with no version checks.
 */
using UnityEngine;

namespace BelraVex
{
	public class UEScnRegionEventReq
	{
		public UEScnRegionEventReq()
		{
		}

        public int PlayerLevel { get; set; }
        public uint BuffIDReq { get; set; }
        public int BuffLvlReq { get; set; }
        public uint TaskIDReq { get; set; }
        public TASK_STATUS TaskStatusReq { get; set; }
        public bool NoRepeatReq { get; set; }
        public RELATION_LOGIC RelLogicReq { get; set; }

        public void CloneData(UEScnRegionEventReq data)
        {
            // data must not be null, because it is dereferenced without a check and every property
            // is overwritten.
            PlayerLevel = data.PlayerLevel;
            BuffIDReq = data.BuffIDReq;
            BuffLvlReq = data.BuffLvlReq;
            TaskIDReq = data.TaskIDReq;
            TaskStatusReq = data.TaskStatusReq;
            NoRepeatReq = data.NoRepeatReq;
            RelLogicReq = data.RelLogicReq;
        }

        public bool Load(UEBinaryFile fs, uint version)
        {
            // Unlike UEScnRegionEvent.Load, the version argument does not change the layout here.
            if (fs == null || fs.Reader == null)
                return false;
            PlayerLevel = fs.Reader.ReadInt32();
            BuffIDReq = fs.Reader.ReadUInt32();
            BuffLvlReq = fs.Reader.ReadInt32();
            TaskIDReq = fs.Reader.ReadUInt32();
            // Enums are stored as 32-bit unsigned values and cast back through int. Save writes
            // them with Convert.ToUInt32.
            TaskStatusReq = (TASK_STATUS)(int)fs.Reader.ReadUInt32();
            NoRepeatReq = EditSLBinary.LoadBool(fs);
            RelLogicReq = (RELATION_LOGIC)(int)fs.Reader.ReadUInt32();
            return true;
        }

        public bool Save(UEBinaryFile fs)
        {
            if (fs == null || fs.Writer == null)
                return false;

            fs.Writer.Write(PlayerLevel);
            fs.Writer.Write(BuffIDReq);
            fs.Writer.Write(BuffLvlReq);
            fs.Writer.Write(TaskIDReq);
            fs.Writer.Write(System.Convert.ToUInt32(TaskStatusReq));
            EditSLBinary.SaveBool(fs, NoRepeatReq);
            fs.Writer.Write(System.Convert.ToUInt32(RelLogicReq));
            return true;
        }
	}
}
