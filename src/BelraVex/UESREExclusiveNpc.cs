/*
 * Region event holding one string of NPC keys. After the base fields, its on-disk encoding is
 * handled by UEScnNpcArea's string-ID helpers in both directions.
 */
using UnityEngine;

namespace BelraVex
{
	public class UESREExclusiveNpc : UEScnRegionEvent
	{
        public UESREExclusiveNpc()
            : base(REGION_EVENT_TYPE.EVENT_EXCLUSIVE_NPC)
		{
		}

        #region prop
        public string NpcKeys { get; set; }
        #endregion

        public override void CloneData(UEScnRegionEvent data)
        {
            // Only NpcKeys is copied, and a source of another event type leaves it unchanged.
            UESREExclusiveNpc evt = data as UESREExclusiveNpc;
            if (evt != null)
            {
                NpcKeys = evt.NpcKeys;
            }
        }

        public override bool Load(UEBinaryFile fs, uint version)
        {
            if (!base.Load(fs, version))
                return false;
            // The file version is passed through to LoadStringIDs, while SaveStringIDs receives
            // only the string.
            NpcKeys = UEScnNpcArea.LoadStringIDs(fs, version);
            return true;
        }
        public override bool Save(UEBinaryFile fs)
        {
            if (!base.Save(fs))
                return false;
            UEScnNpcArea.SaveStringIDs(fs, NpcKeys);
            return true;
        }
	}
}
