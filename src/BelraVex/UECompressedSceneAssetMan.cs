/*
 * Scene asset manager for compressed packages; it only passes the UEDLCMan on to UESceneAssetMan's
 * constructor.
 */
using System;
using UnityEngine;

namespace BelraVex
{
    /// <summary>
    /// 压缩包方式的场景资源管理
    /// </summary>
    public class UECompressedSceneAssetMan : UESceneAssetMan
    {
        public UECompressedSceneAssetMan(UEDLCMan man)
            : base(man)
        {
        }
    }
}
