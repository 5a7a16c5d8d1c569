/*
 * Describes one sound being played. Its path and type are fixed when created, while position,
 * volume, pitch, 2D/3D level, looping and remaining time can be changed afterwards; volume and
 * pitch start at 1, and Level3D at 0 (2D).
 */
using UnityEngine;

namespace BelraVex
{
    public enum UE_SOUND_TYPE
    {
        SOUND_UI = 0,
        SOUND_ACTION = 1,
        SOUND_SCENE = 2,
    }

    /// <summary>
    /// 一个正在播放的声音
    /// </summary>
    public class UEAudioParam
    {
        public UEAudioParam(string path, UE_SOUND_TYPE type)
        {
            Path = path;
            SoundType = type;
            Volume = 1.0f;
            Pitch = 1.0f;
        }

        public string Path { get; private set; }
        public UE_SOUND_TYPE SoundType { get; private set; }
        public Vector3 Position { get; set; }
        public float Volume { get; set; }
        public float Pitch { get; set; }
        // 1为3D声音, 0为2D
        public int Level3D { get; set; }
        public bool IsLoop { get; set; }
        // 剩余时间(秒), 循环的声音不计时
        public float LeftTime { get; set; }
    }
}
