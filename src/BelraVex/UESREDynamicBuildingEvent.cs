/*
 * Region event that changes a named dynamic building. It holds an event kind, an animation name,
 * dissolve settings (type, colour, texture path, time) and fade settings. Load and Save share one
 * field order after the base fields, and the fade time and fade-in flag are present only from
 * version 3.
 */
using UnityEngine;

namespace BelraVex
{
    /// <summary>
    /// 场景区域事件改变动态建筑物属性
    /// </summary>
	public class UESREDynamicBuildingEvent : UEScnRegionEvent
	{
        public UESREDynamicBuildingEvent()
            : base(REGION_EVENT_TYPE.EVENT_DYNBUILDING_ELEMENT)
		{
		}

        #region prop
        public DYNAMIC_BUILDING_EVENT_TYPE DynEventType { get; set; }
        public string DynBuildingName { get; set; }
        public string AnimationName { get; set; }
        public DissolveType DissolveType { get; set; }
        public Color DissolveColor { get; set; }
        public float DissolveTime { get; set; }
        public string DissolveTexPathName { get; set; }
        public float FadeTime { get; set; }
        public bool IsFadeIn { get; set; }
        #endregion

        public override void CloneData(UEScnRegionEvent data)
        {
            // The copy starts directly at the type check. base.CloneData, whose body is empty in
            // UEScnRegionEvent, is not called here.
            UESREDynamicBuildingEvent evt = data as UESREDynamicBuildingEvent;
            if (evt != null)
            {
                DynEventType = evt.DynEventType;
                DynBuildingName = evt.DynBuildingName;
                AnimationName = evt.AnimationName;
                DissolveType = evt.DissolveType;
                DissolveColor = evt.DissolveColor;
                DissolveTexPathName = evt.DissolveTexPathName;
                DissolveTime = evt.DissolveTime;
                FadeTime = evt.FadeTime;
                IsFadeIn = evt.IsFadeIn;
            }
        }

        public override bool Load(UEBinaryFile fs, uint version)
        {
            if (!base.Load(fs, version))
                return false;

            // Enums are stored as 32-bit unsigned values and cast back through int, so each enum
            // receives the same 32 bits that Save wrote.
            DynEventType = (DYNAMIC_BUILDING_EVENT_TYPE)(int)fs.Reader.ReadUInt32();
            DynBuildingName = EditSLBinary.LoadString(fs);
            AnimationName = EditSLBinary.LoadString(fs);
            DissolveType = (DissolveType)(int)fs.Reader.ReadUInt32();
            DissolveColor = EditSLBinary.LoadColor(fs);
            DissolveTexPathName = EditSLBinary.LoadString(fs);
            DissolveTime = fs.Reader.ReadSingle();
            // Data older than version 3 has no fade section. FadeTime and IsFadeIn then keep their
            // current values, which are 0 and false on a new instance.
            if (version >= 3)
            {
                FadeTime = fs.Reader.ReadSingle();
                IsFadeIn = EditSLBinary.LoadBool(fs);
            }

            return true;
        }

        public override bool Save(UEBinaryFile fs)
        {
            if (!base.Save(fs))
                return false;

            fs.Writer.Write((uint)(int)DynEventType);
            EditSLBinary.SaveString(fs, DynBuildingName);
            EditSLBinary.SaveString(fs, AnimationName);
            fs.Writer.Write((uint)DissolveType);
            EditSLBinary.SaveColor(fs, DissolveColor);
            EditSLBinary.SaveString(fs, DissolveTexPathName);
            fs.Writer.Write(DissolveTime);
            // Save always writes the fade fields, so saved output has the version-3 layout.
            fs.Writer.Write(FadeTime);
            EditSLBinary.SaveBool(fs, IsFadeIn);
            return true;
        }
	}
}
