/*
 * Region event describing an environment change: fog, three sky textures, bloom settings and
 * weather flags, applied over a transition time or reverted to the default state. CloneData copies
 * every property from another event of this type after the base copy. Load and Save walk the same
 * field order, with rain and thunder present from version 5 and snow from version 8.
 */
using UnityEngine;

namespace BelraVex
{
    public class UESREChangeEnvironment : UEScnRegionEvent
	{
        public UESREChangeEnvironment()
            : base(REGION_EVENT_TYPE.EVENT_CHANGE_ENVIRONMENT)
		{
            // These defaults matter to Load, which leaves the weather flags untouched for older
            // data. On a fresh instance, version 4 data therefore yields all four flags false.
            // FogColor and TransSecond are always read, so their defaults hold only for events
            // built in code.
            FogColor = Color.gray;
            TransSecond = 2.0f;
            ChangeToDefault = false;
            ChangeBloomParam = false;
            isRaining = false;
            isThundering = false;
            isSnowing = false;
            isBigSnow = false;
		}

        #region prop

        /// <summary>
        /// 切换环境的过渡时间
        /// </summary>
        public float TransSecond { get; set; }
        /// <summary>
        /// 是否恢复初始状态
        /// </summary>
        public bool ChangeToDefault { get; set; }
        public Color FogColor { get; set; }
        public float FogStartDistance { get; set; }
        public float FogEndDistance { get; set; }
        public string SkyCapTex { get; set; }
        public string SkyFrontTex { get; set; }
        public string SkyBackTex { get; set; }
        public bool ChangeBloomParam { get; set; }
        public float BloomIntensity { get; set; }
        public float BloomThreshhold { get; set; }
        public Color BloomColor { get; set; }
        public int BloomIteration { get; set; }
        public float BloomBlurSpread { get; set; }
        public bool isRaining { get; set; }
        public bool isThundering { get; set; }
        public bool isSnowing { get; set; }
        public bool isBigSnow { get; set; }
        #endregion

        public override void CloneData(UEScnRegionEvent data)
        {
            base.CloneData(data);

            // When data is a different event type, only the base copy happens, and this instance's
            // fields stay as they were.
            UESREChangeEnvironment CEvt = data as UESREChangeEnvironment;
            if (CEvt != null)
            {
                TransSecond = CEvt.TransSecond;
                ChangeToDefault = CEvt.ChangeToDefault;
                FogColor = CEvt.FogColor;
                FogStartDistance = CEvt.FogStartDistance;
                FogEndDistance = CEvt.FogEndDistance;
                SkyCapTex = CEvt.SkyCapTex;
                SkyFrontTex = CEvt.SkyFrontTex;
                SkyBackTex = CEvt.SkyBackTex;

                ChangeBloomParam = CEvt.ChangeBloomParam;
                BloomIntensity = CEvt.BloomIntensity;
                BloomThreshhold = CEvt.BloomThreshhold;
                BloomColor = CEvt.BloomColor;
                BloomIteration = CEvt.BloomIteration;
                BloomBlurSpread = CEvt.BloomBlurSpread;
                isRaining = CEvt.isRaining;
                isThundering = CEvt.isThundering;
                isSnowing = CEvt.isSnowing;
                isBigSnow = CEvt.isBigSnow;
            }
        }

        public override bool Load(UEBinaryFile fs, uint version)
        {
            if (!base.Load(fs, version))
                return false;

            TransSecond = fs.Reader.ReadSingle();
            ChangeToDefault = EditSLBinary.LoadBool(fs);
            FogColor = EditSLBinary.LoadColor(fs);
            FogStartDistance = fs.Reader.ReadSingle();
            FogEndDistance = fs.Reader.ReadSingle();
            SkyCapTex = EditSLBinary.LoadString(fs);
            SkyFrontTex = EditSLBinary.LoadString(fs);
            SkyBackTex = EditSLBinary.LoadString(fs);

            // The bloom values are read whether or not ChangeBloomParam is set, so the stream
            // always contains them.
            ChangeBloomParam = EditSLBinary.LoadBool(fs);
            BloomIntensity = fs.Reader.ReadSingle();
            BloomThreshhold = fs.Reader.ReadSingle();
            BloomColor = EditSLBinary.LoadColor(fs);
            BloomIteration = fs.Reader.ReadInt32();
            BloomBlurSpread = fs.Reader.ReadSingle();

            // Rain and thunder are present from version 5. Data at versions 5 to 7 ends after
            // them, so the snow flags keep their current values.
            if (version>=5)
            {
                isRaining = EditSLBinary.LoadBool(fs);
                isThundering = EditSLBinary.LoadBool(fs);
            }

            if (version >= 8)
            {
                isSnowing = EditSLBinary.LoadBool(fs);
                isBigSnow = EditSLBinary.LoadBool(fs);
            }
            return true;
        }
        public override bool Save(UEBinaryFile fs)
        {
            if (!base.Save(fs))
                return false;

            // Every field is written with no version check, which produces the layout Load reads
            // at version 8 or later. Because the stream has no tags, this order must match Load
            // field for field.
            fs.Writer.Write(TransSecond);
            EditSLBinary.SaveBool(fs, ChangeToDefault);
            EditSLBinary.SaveColor(fs, FogColor);
            fs.Writer.Write(FogStartDistance);
            fs.Writer.Write(FogEndDistance);
            EditSLBinary.SaveString(fs, SkyCapTex);
            EditSLBinary.SaveString(fs, SkyFrontTex);
            EditSLBinary.SaveString(fs, SkyBackTex);
            EditSLBinary.SaveBool(fs, ChangeBloomParam);
            fs.Writer.Write(BloomIntensity);
            fs.Writer.Write(BloomThreshhold);
            EditSLBinary.SaveColor(fs, BloomColor);
            fs.Writer.Write(BloomIteration);
            fs.Writer.Write(BloomBlurSpread);
            EditSLBinary.SaveBool(fs, isRaining);
            EditSLBinary.SaveBool(fs, isThundering);
            EditSLBinary.SaveBool(fs, isSnowing);
            EditSLBinary.SaveBool(fs, isBigSnow);
            return true;
        }
	}
}
