/*
 * Holds the settings for a sound clip action: the clip path, volume, pitch, looping and 3D mode.
 * Load has one special path for version 11 data, where volume and pitch come as integers converted
 * to floats. Save always writes plain floats, and CloneData copies every field from another
 * instance.
 */
namespace BelraVex
{
    /// <summary>
    /// 声音组件数据
    /// </summary>
    [UEActionDataTypeName(UEActionDataType.ActionSound)]
    [UEDisplayName("声音")]
    public class UEActionSoundCompData : UEActionData
    {
        private bool _Loop;
        private string _SoundPath = string.Empty;
        /// <summary>
        /// Volume and pitch both default to 1, which means normal level and normal speed.
        /// </summary>
        private float _Volume = 1f;
        private float _Pitch = 1f;
        private bool _Is3DLevel = true;

        public UEActionSoundCompData()
            : base(UEActionType.ActionSound)
        {
        }

        [UEPropertyShow(UEPropertyShowType.ReadOnly)]
        [UEEditorField(UEEditorFieldTypes.NameOfObject)]
        [UEDisplayName("声音片段路径")]
        public string SoundPath
        {
            get { return _SoundPath; }
            set { _SoundPath = value; }
        }

        [UEDisplayName("音量(1为正常)")]
        public float Volume
        {
            get { return _Volume; }
            set { _Volume = value; }
        }

        [UEDisplayName("声音加速和缓慢(1为正常速度)")]
        public float Pitch
        {
            get { return _Pitch; }
            set { _Pitch = value; }
        }

        [UEDisplayName("是否循环")]
        public bool Loop
        {
            get { return _Loop; }
            set { _Loop = value; }
        }

        [UEDisplayName("是否3维声音")]
        public bool Is3DLevel
        {
            get { return _Is3DLevel; }
            set { _Is3DLevel = value; }
        }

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

            // The path is read first, followed by volume, pitch, Loop and Is3DLevel, matching
            // Save.
            SoundPath = (EditSLBinary.LoadString(fs));
            //检查版本，兼容旧的声音数据(之前使用的类型UEFloat是存了2份)
            if (version == 11)
            {
                Volume = (UEMathUtil.ConvertToFloat(fs.Reader.ReadInt32()));
                Pitch = (UEMathUtil.ConvertToFloat(fs.Reader.ReadInt32()));
            }
            else
            {
                Volume = (fs.Reader.ReadSingle());
                Pitch = (fs.Reader.ReadSingle());
            }
            Loop = (fs.Reader.ReadBoolean());
            Is3DLevel = (fs.Reader.ReadBoolean());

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

            // Never writes the integer form that Load accepts for version 11 data.
            EditSLBinary.SaveString(fs, SoundPath);            
            fs.Writer.Write(Volume);
            fs.Writer.Write(Pitch);
            fs.Writer.Write(Loop);
            fs.Writer.Write(Is3DLevel);
            return true;
        }

        internal override bool CloneData(UEActionData clone)
        {
            if (!base.CloneData(clone))
            {
                return false;
            }
            // Expects the argument to be a UEActionSoundCompData; the base fields are copied
            // before the sound fields.
            SoundPath = (clone as UEActionSoundCompData).SoundPath;
            Volume = (clone as UEActionSoundCompData).Volume;
            Pitch = (clone as UEActionSoundCompData).Pitch;
            Loop = (clone as UEActionSoundCompData).Loop;
            Is3DLevel = (clone as UEActionSoundCompData).Is3DLevel;
            return true;
        }
    }
}
