// Stand-in for the Yunva voice SDK: there is no microphone or voice service here. A recording is a
// silent clip (8 kHz 16-bit mono PCM) as long as it was held; an upload keeps the clip in a folder
// of this machine under a key, its url; a download copies a kept clip back; playing a clip marks
// its item playing for the clip's length.
using System;
using System.IO;
using System.Reflection;
using System.Threading;

/// <summary>
/// Voice messages. The items are the client's VoiceItem objects, which this library can't
/// name: their UploadCallBack and DownloadCallBack methods and their filePath, url, duration and
/// state fields are found by name.
/// </summary>
public class YunvaMan
{
    public class ResultData
    {
        public bool isSuccess;
        public string url = string.Empty;
        public string filePath = string.Empty;
        public uint duration;      // a recording's whole seconds
    }

    public static YunvaMan _instance = new YunvaMan();

    const int SAMPLE_RATE = 8000;
    const int MAX_SECONDS = 60;

    private DateTime mRecordStart = DateTime.MinValue;
    private Timer mPlayTimer = null;
    private object mPlaying = null;

    // where the voice service keeps the uploaded clips, and where this client's clips are written
    static string KeptFolder
    {
        get { return Path.Combine(Path.GetTempPath(), "YunvaStandIn"); }
    }

    static string LocalFolder
    {
        get { return Path.Combine(UnityEngine.Application.persistentDataPath, "voice"); }
    }

    public void StartRecord()
    {
        mRecordStart = DateTime.Now;
    }

    /// <summary>
    /// Ends the recording: a silent clip of the seconds held (one at least, a minute at most),
    /// written to a new file. Fails when no recording was started.
    /// </summary>
    public ResultData StopRecord()
    {
        ResultData data = new ResultData();
        if (mRecordStart == DateTime.MinValue)
        {
            return data;
        }
        double seconds = (DateTime.Now - mRecordStart).TotalSeconds;
        mRecordStart = DateTime.MinValue;
        data.duration = (uint)Math.Min(MAX_SECONDS, Math.Max(1, Math.Round(seconds)));
        Directory.CreateDirectory(LocalFolder);
        data.filePath = Path.Combine(LocalFolder, Guid.NewGuid().ToString("N") + ".wav");
        WriteSilence(data.filePath, data.duration);
        data.isSuccess = true;
        return data;
    }

    static void WriteSilence(string path, uint seconds)
    {
        int bytes = (int)seconds * SAMPLE_RATE * 2;
        using (BinaryWriter w = new BinaryWriter(File.Create(path)))
        {
            w.Write(new char[] { 'R', 'I', 'F', 'F' });
            w.Write(36 + bytes);
            w.Write(new char[] { 'W', 'A', 'V', 'E', 'f', 'm', 't', ' ' });
            w.Write(16);
            w.Write((short)1);                  // PCM
            w.Write((short)1);                  // mono
            w.Write(SAMPLE_RATE);
            w.Write(SAMPLE_RATE * 2);           // bytes a second
            w.Write((short)2);                  // bytes a sample
            w.Write((short)16);
            w.Write(new char[] { 'd', 'a', 't', 'a' });
            w.Write(bytes);
            w.Write(new byte[bytes]);
        }
    }

    // the clip's length in seconds, from its header; -1 when it is no clip
    static int ClipSeconds(string path)
    {
        if (string.IsNullOrEmpty(path) || !File.Exists(path))
        {
            return -1;
        }
        using (BinaryReader r = new BinaryReader(File.OpenRead(path)))
        {
            if (r.BaseStream.Length < 44)
            {
                return -1;
            }
            r.BaseStream.Seek(28, SeekOrigin.Begin);
            int bytesASecond = r.ReadInt32();
            r.BaseStream.Seek(40, SeekOrigin.Begin);
            int bytes = r.ReadInt32();
            return bytesASecond > 0 ? bytes / bytesASecond : -1;
        }
    }

    /// <summary>
    /// Keeps the item's clip: the answer's url is the key it is kept under.
    /// </summary>
    public void UploadVoice(object item)
    {
        ResultData data = new ResultData();
        string path = Field(item, "filePath") as string;
        if (ClipSeconds(path) >= 0)
        {
            Directory.CreateDirectory(KeptFolder);
            data.url = Guid.NewGuid().ToString("N");
            File.Copy(path, Path.Combine(KeptFolder, data.url + ".wav"));
            data.filePath = path;
            data.isSuccess = true;
        }
        Answer(item, "UploadCallBack", data);
    }

    /// <summary>
    /// Copies the clip kept under the item's url to this client; no such clip fails.
    /// </summary>
    public void DownloadVoice(object item)
    {
        ResultData data = new ResultData();
        data.url = Field(item, "url") as string;
        string kept = string.IsNullOrEmpty(data.url) ? null : Path.Combine(KeptFolder, data.url + ".wav");
        if (kept != null && ClipSeconds(kept) >= 0)
        {
            Directory.CreateDirectory(LocalFolder);
            data.filePath = Path.Combine(LocalFolder, data.url + ".wav");
            File.Copy(kept, data.filePath, true);
            data.isSuccess = true;
        }
        Answer(item, "DownloadCallBack", data);
    }

    /// <summary>
    /// Plays the item's clip: the item is playing for the clip's length, then back to normal. An
    /// item whose clip is not here does not play.
    /// </summary>
    public void PlayVoice(object item)
    {
        int seconds = ClipSeconds(Field(item, "filePath") as string);
        if (item == null || seconds < 0)
        {
            return;
        }
        StopPlayVoice();
        mPlaying = item;
        SetState(item, "PLAYING");
        mPlayTimer = new Timer(delegate(object played) { SetState(played, "NORMAL"); }, item, seconds * 1000, Timeout.Infinite);
    }

    // the downloaded clip plays at once
    public void AddPlayQueue(object item)
    {
        PlayVoice(item);
    }

    public void StopPlayVoice()
    {
        if (mPlayTimer != null)
        {
            mPlayTimer.Dispose();
            mPlayTimer = null;
        }
        if (mPlaying != null)
        {
            SetState(mPlaying, "NORMAL");
            mPlaying = null;
        }
    }

    static object Field(object item, string name)
    {
        FieldInfo fi = item != null ? item.GetType().GetField(name) : null;
        return fi != null ? fi.GetValue(item) : null;
    }

    static void SetState(object item, string state)
    {
        FieldInfo fi = item.GetType().GetField("state");
        if (fi != null && fi.FieldType.IsEnum)
        {
            fi.SetValue(item, Enum.Parse(fi.FieldType, state));
        }
    }

    static void Answer(object item, string callback, ResultData data)
    {
        if (item == null)
        {
            return;
        }
        MethodInfo mi = item.GetType().GetMethod(callback, new Type[] { typeof(ResultData) });
        if (mi != null)
        {
            mi.Invoke(item, new object[] { data });
        }
    }
}
