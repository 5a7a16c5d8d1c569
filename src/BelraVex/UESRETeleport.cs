/*
 * Region event that teleports to a target dungeon, with a teleport type and a home index. After
 * the base fields, Load and Save use the order dungeon ID, type, home index.
 */
using UnityEngine;

namespace BelraVex
{
	public class UESRETeleport : UEScnRegionEvent
	{
        public UESRETeleport()
            : base(REGION_EVENT_TYPE.EVENT_TELEPORT)
		{
		}

        #region prop
        // 目标地图
        public int DungeonId { get; set; }

        public TELEPORTTYPE TeleportType { get; set; }

        public int HomeIndex { get; set; }
        #endregion

        public override void CloneData(UEScnRegionEvent data)
        {
            UESRETeleport evt = data as UESRETeleport;
            if (evt != null)
            {
                DungeonId = evt.DungeonId;
                TeleportType = evt.TeleportType;
                HomeIndex = evt.HomeIndex;
            }
        }

        public override bool Load(UEBinaryFile fs, uint version)
        {
            if (!base.Load(fs, version))
                return false;

            DungeonId = fs.Reader.ReadInt32();
            // The type is stored as a 32-bit unsigned value. Save casts it to uint and Load casts
            // back through int, so the same bits come back.
            TeleportType = (TELEPORTTYPE)(int)fs.Reader.ReadUInt32();
            HomeIndex = fs.Reader.ReadInt32();
            return true;
        }
        public override bool Save(UEBinaryFile fs)
        {
            if (!base.Save(fs))
                return false;

            fs.Writer.Write(DungeonId);
            fs.Writer.Write((uint)TeleportType);
            fs.Writer.Write(HomeIndex);
            return true;
        }
	}
}
