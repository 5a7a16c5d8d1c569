// Stand-in for the Yunva voice SDK: never connected here, so every upload and download answers with a failure.
using System.Reflection;

/// <summary>
/// Voice messages. The items are the client's VoiceItem objects, which this library can't
/// name: their UploadCallBack and DownloadCallBack methods are found by name.
/// </summary>
public class YunvaMan
{
    public class ResultData
    {
        public bool isSuccess;
        public string url = string.Empty;
        public string filePath = string.Empty;
    }

    public static YunvaMan _instance = new YunvaMan();

    public void UploadVoice(object item)
    {
        Answer(item, "UploadCallBack");
    }

    public void DownloadVoice(object item)
    {
        Answer(item, "DownloadCallBack");
    }

    /// <summary>
    /// Nothing was downloaded, so there is nothing to play.
    /// </summary>
    public void PlayVoice(object item)
    {
    }

    public void AddPlayQueue(object item)
    {
    }

    public void StopPlayVoice()
    {
    }

    static void Answer(object item, string callback)
    {
        if (item == null)
        {
            return;
        }
        MethodInfo mi = item.GetType().GetMethod(callback, new System.Type[] { typeof(ResultData) });
        if (mi != null)
        {
            mi.Invoke(item, new object[] { new ResultData() });
        }
    }
}
