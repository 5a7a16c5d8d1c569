/*
 * Keeps the state of background music, looping music and one-shot sounds without producing audio:
 * it records which paths are playing, their parameters and how long each one-shot sound has left.
 * PlayMusic and PlaySoundByType add entries and return them, so callers can set volume and pitch
 * afterwards. Update, called once per frame, counts down the background fade and removes finished
 * one-shot sounds. Looping music stays until StopMusic or Release.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace BelraVex
{
    /// <summary>
    /// 声音管理: 背景音乐、循环音乐和一次性音效; 引擎替身不出声, 只记录播放状态和时长
    /// </summary>
    public class UESoundMan
    {
        // 一次性音效的时长(秒)
        public const float SOUND_LENGTH = 2.0f;

        public float MusicVolume { get; private set; }
        public float SoundVolume { get; private set; }
        public string BackGroundSound { get; private set; }

        public UESoundMan()
        {
            MusicVolume = 1.0f;
            SoundVolume = 1.0f;
            BackGroundSound = string.Empty;
        }

        public void SetMusicVolume(float volume)
        {
            // Both volumes are kept in the range 0 to 1.
            MusicVolume = Mathf.Clamp01(volume);
        }

        public void SetSoundVolume(float volume)
        {
            SoundVolume = Mathf.Clamp01(volume);
        }

        /// <summary>
        /// 换背景音乐, fadeout/fadein为淡出淡入时间(秒)
        /// </summary>
        public void PlayBackGroundSound(string path, float fadeout = 0, float fadein = 0)
        {
            BackGroundSound = path == null ? string.Empty : path;
            // Only the sum of the two fade times is kept, and Update counts it down to zero.
            mBackFadeTime = fadeout + fadein;
        }

        public UEAudioParam PlayMusic(string path)
        {
            if (string.IsNullOrEmpty(path))
            {
                return null;
            }
            UEAudioParam param = new UEAudioParam(path, UE_SOUND_TYPE.SOUND_SCENE);
            param.IsLoop = true;
            mMusics.Add(param);
            return param;
        }

        public void StopMusic(string path)
        {
            // Walks backwards so that removals don't shift entries still to be checked; every
            // entry with that path is removed.
            for (int i = mMusics.Count - 1; i >= 0; --i)
            {
                if (mMusics[i].Path == path)
                {
                    mMusics.RemoveAt(i);
                }
            }
        }

        public UEAudioParam PlaySoundByType(string path, UE_SOUND_TYPE type, Vector3 pos)
        {
            // With the sound volume at zero, no one-shot sound is recorded and null is returned;
            // music is not checked against the volume.
            if (string.IsNullOrEmpty(path) || SoundVolume <= 0)
            {
                return null;
            }
            UEAudioParam param = new UEAudioParam(path, type);
            param.Position = pos;
            param.LeftTime = SOUND_LENGTH;
            mSounds.Add(param);
            return param;
        }

        public bool IsPlaying(string path)
        {
            for (int i = 0; i < mSounds.Count; ++i)
            {
                if (mSounds[i].Path == path)
                {
                    return true;
                }
            }
            for (int i = 0; i < mMusics.Count; ++i)
            {
                if (mMusics[i].Path == path)
                {
                    return true;
                }
            }
            return false;
        }

        public void Update()
        {
            float dt = BelraVexRoot.RealTime.DeltaTime;
            if (mBackFadeTime > 0)
            {
                mBackFadeTime = Mathf.Max(0, mBackFadeTime - dt);
            }
            for (int i = mSounds.Count - 1; i >= 0; --i)
            {
                // Pitch speeds up the countdown, with a floor of 0.01 so that a zero pitch still
                // ends. Example: pitch 2 removes a 2-second sound after 1 second, and pitch 0.5
                // keeps it for 4 seconds.
                mSounds[i].LeftTime -= dt * Mathf.Max(mSounds[i].Pitch, 0.01f);
                if (mSounds[i].LeftTime <= 0)
                {
                    mSounds.RemoveAt(i);
                }
            }
        }

        public void Release()
        {
            mSounds.Clear();
            mMusics.Clear();
            BackGroundSound = string.Empty;
        }

        private float mBackFadeTime;
        private List<UEAudioParam> mSounds = new List<UEAudioParam>();
        private List<UEAudioParam> mMusics = new List<UEAudioParam>();
    }
}
