/*
 * Effect asset manager that adds nothing to UECompressedAssetMan; it only forwards the UEDLCMan to
 * the base constructor.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace BelraVex
{
    /// <summary>
    /// 特效资源的加载管理, 包的卸载方式与UECompressedAssetMan相同
    /// </summary>
    public class UEEffectLoadingMan : UECompressedAssetMan
    {
        public UEEffectLoadingMan(UEDLCMan man)
            : base(man)
        {
        }
    }
}
