using System;
using BelraVex;

[Serializable]
public class MaterialTextureArray
{
    /// <summary>
    /// 贴图所属材质名
    /// </summary>
    public string MaterialName;
    /// <summary>
    /// 贴图名
    /// </summary>
    public string TextureName;
    /// <summary>
    /// 贴图路径
    /// </summary>
    public string TexturePathName;
    /// <summary>
    /// 是否已下载
    /// </summary>
    public bool Loaded;
    /// <summary>
    /// Loaded starts false, so every new record counts as not yet downloaded.
    /// </summary>
    public MaterialTextureArray()
    {
        Loaded = false;
    }

    /// <summary>
    /// Comparison is case-sensitive and ordinal. MaterialName must be set before calling, or the
    /// call throws.
    /// </summary>
    public bool IsMaterial(string matname)
    {
        return MaterialName.Equals(matname);
    }
}
