/*
 * Plays a sound when its action begins, either as looping music or as a one-shot action sound at
 * the entity's position. It applies volume, pitch and 3D level to the returned audio parameters
 * and then disables itself. Looping sounds are stopped by path when the component is destroyed.
 * Load and Save stream the settings, and one file version stores volume and pitch as integers.
 */
namespace BelraVex
{

    [UEActionTypeName(UEActionType.ActionSound)]
    [UEDisplayName("声音")]
    public class UEActionSoundComp : UEActionComponent
    {
        private string _SoundPath = string.Empty;
        /// <summary>
        /// Volume and pitch default to 1, which the editor labels give as normal level and normal
        /// speed.
        /// </summary>
        private float _Volume = 1.0f;
        private float _Pitch = 1.0f;
        private bool _Loop = false;
        private bool _Is3DLevel = true;
        [UEDisplayName("声音片段路径")]
        [UEEditorField(UEEditorFieldTypes.NameOfObject)]
        [UEPropertyShow(UEPropertyShowType.ReadOnly)]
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

        public UEActionSoundComp()
            : base(UEActionType.ActionSound)
        {
        }

        internal override bool BeginAction()
        {
            if (!base.BeginAction())
                return false;

            // Only actor entities can play; for any other entity BeginAction fails.
            UEActorEntity entity = this.Entity as UEActorEntity;
            if (null == entity)
                return false;

            UEAudioParam toParam = null;
            // Looping sounds go through the music channel without a position, so they are not
            // placed at the entity. One-shots are played as action sounds at the entity's current
            // position.
            if (Loop)
            {
                toParam = BelraVexRoot.SoundMan.PlayMusic(SoundPath);
            }
            else
            {
                toParam = BelraVexRoot.SoundMan.PlaySoundByType( SoundPath, UE_SOUND_TYPE.SOUND_ACTION, Entity.Position );
            }
            // The settings are applied only if the sound manager returned parameters; a null
            // result still lets the component finish beginning.
            if (null != toParam)
            {
                toParam.Volume = Volume;
                toParam.Pitch = Pitch;

                toParam.Level3D = (_Is3DLevel ? 1 : 0);
            }

            this.Enable = false;
            return true;
        }

        internal override void OnDestroy()
        {
            base.OnDestroy();
            // Only looping sounds are stopped here; one-shot sounds are not stopped by this
            // component.
            if (Loop && BelraVexRoot.SoundMan != null)
            {
                BelraVexRoot.SoundMan.StopMusic(SoundPath);
            }
        }

        internal override void PreLoad(LOADPRIORITY priority = LOADPRIORITY.NORMAL, ASSET_STAY_TYPE staytype = ASSET_STAY_TYPE.USE_LIFE)
        {
            base.PreLoad(priority, staytype);

            if (!string.IsNullOrEmpty(this.SoundPath))
            {
                // Uses a fixed normal priority and stay type rather than the arguments passed in.
                BelraVexRoot.ResMgrImp.PreloadAsset(SoundPath, null, LOADPRIORITY.NORMAL, ASSET_STAY_TYPE.USE_LIFE);
            }
        }

        internal override bool CloneData(UEActionComponent clone)
        {
            if (!base.CloneData(clone))
            {
                return false;
            }

            // Copies the settings from the given component, which must be a UEActionSoundComp.
            this.SoundPath = (clone as UEActionSoundComp).SoundPath;
            this.Volume = (clone as UEActionSoundComp).Volume;
            this.Pitch = (clone as UEActionSoundComp).Pitch;
            this.Loop = (clone as UEActionSoundComp).Loop;
            this.Is3DLevel = (clone as UEActionSoundComp).Is3DLevel;
            return true;
        }

        public override bool Load(UEBinaryFile fs, uint version)
        {
            if (null == fs || null == fs.Reader)
            {
                return false;
            }

            if (!base.Load(fs, version))
            {
                return false;
            }

            this.SoundPath = EditSLBinary.LoadString(fs);
            // Exactly version 11 stores volume and pitch as 32-bit integers, converted through
            // UEMathUtil.ConvertToFloat; every other version stores them as floats.
            if (11 == version)
            {
                this.Volume = UEMathUtil.ConvertToFloat(fs.Reader.ReadInt32());
                this.Pitch = UEMathUtil.ConvertToFloat(fs.Reader.ReadInt32());
            }
            else
            {
                this.Volume = fs.Reader.ReadSingle();
                this.Pitch = fs.Reader.ReadSingle();
            }
            this.Loop = fs.Reader.ReadBoolean();
            this.Is3DLevel = fs.Reader.ReadBoolean();

            return true;
        }

        public override bool Save(UEBinaryFile fs)
        {
            if (null == fs || null == fs.Writer)
            {
                return false;
            }

            if (!base.Save(fs))
            {
                return false;
            }


            EditSLBinary.SaveString(fs, this.SoundPath);
            // Always writes volume and pitch as floats, matching the non-11 branch of Load.
            fs.Writer.Write(this.Volume);
            fs.Writer.Write(this.Pitch);
            fs.Writer.Write(this.Loop);
            fs.Writer.Write(Is3DLevel);

            return true;
        }
    }
}
