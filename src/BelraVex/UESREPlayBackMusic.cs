/*
 * Region event that switches the background music to a named track over a transition time, or back
 * to the default. After the base fields, Load and Save handle the time, the default flag and the
 * name, in that order.
 */
using UnityEngine;

namespace BelraVex
{
    public class UESREPlayBackMusic : UEScnRegionEvent
	{
        public UESREPlayBackMusic()
            : base(REGION_EVENT_TYPE.EVENT_PLAY_BACKMUSIC)
		{
		}

        #region prop
        /// <summary>
        /// 过渡时间
        /// </summary>
        public float TransSecond { get; set; }
        /// <summary>
        /// 是否恢复初始状态
        /// </summary>
        public bool ChangeToDefault { get; set; }
        /// <summary>
        /// 播放的背景音乐
        /// </summary>
        public string BackMusicName { get; set; }
        #endregion

        public override void CloneData(UEScnRegionEvent data)
        {
            // A source of another event type is ignored, and all three properties stay unchanged.
            UESREPlayBackMusic evt = data as UESREPlayBackMusic;
            if (evt != null)
            {
                TransSecond = evt.TransSecond;
                ChangeToDefault = evt.ChangeToDefault;
                BackMusicName = evt.BackMusicName;
            }
        }

        public override bool Load(UEBinaryFile fs, uint version)
        {
            if (!base.Load(fs, version))
                return false;
            // These fields are read with no version check, in the same order Save writes them.
            TransSecond = fs.Reader.ReadSingle();
            ChangeToDefault = EditSLBinary.LoadBool(fs);
            BackMusicName = EditSLBinary.LoadString(fs);
            return true;
        }

        public override bool Save(UEBinaryFile fs)
        {
            if (!base.Save(fs))
                return false;
            fs.Writer.Write(TransSecond);
            EditSLBinary.SaveBool(fs, ChangeToDefault);
            EditSLBinary.SaveString(fs, BackMusicName);
            return true;
        }
	}
}
