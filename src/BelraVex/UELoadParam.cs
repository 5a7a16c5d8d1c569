/*
 * Bundles a file name, a StreamingAssets flag and a callback taking a string and a UEDownLoading.
 */
using System;

namespace BelraVex
{
    /// <summary>
    /// 下载一个文件的参数
    /// </summary>
    public class UELoadParam
    {
        public string Name { get; set; }
        public bool FromStreamingAssets { get; set; }
        public Action<string, UEDownLoading> CallAction;
    }
}
