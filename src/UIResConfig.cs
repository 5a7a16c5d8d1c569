/*
 * Binds UI widgets to font and atlas assets looked up by path in BelraVexRoot.ResMgr. Each
 * UIResRef in RefArray names the widgets it serves plus one font path and one atlas path;
 * UIResConfig.Load walks the list and each entry assigns whatever assets it finds, logging an
 * error for each failed lookup. OnDestroy releases the font and atlas paths of labels, sprites and
 * popup lists, clears their references, then empties the list. Atlas paths go through
 * GetAtlasPathByLanguage, which may substitute a localized path.
 */
using System;
using System.Collections.Generic;
using BelraVex;

public class UIResConfig : UnityEngine.MonoBehaviour
{
    [Serializable]
    public class UIResRef
    {
        /// <summary>
        /// Only DynamicFontLabel is tested below: it selects ambigiousFont, and every other value
        /// selects the bitmap UIFont path.
        /// </summary>
        public RefType refType = RefType.DynamicFontLabel;
        public UILabel label;
        public UISprite sprite;
        public UITexture texture;
        public UIPopupList popList;
        public DlgRichLabel richLabel;
        public string fontPath;
        public string altlasPath;

        /// <summary>
        /// Each non-null widget is handled on its own, so one entry may fill a label, a sprite, a
        /// popup list and a rich label, and a failed lookup for one does not stop the others.
        /// </summary>
        public void Load()
        {
            if (null != label)
            {
                UnityEngine.Object oFont = BelraVexRoot.ResMgr.GetAsset(fontPath) as UnityEngine.Object;
                if (null == oFont)
                {
                    UELogMan.LogError("load font error : fontpath: " + fontPath + " gameobj:" + label.name, LoggerFile.LF_DEFAULT);
                }
                else
                {
                    if (refType == RefType.DynamicFontLabel)
                    {
                        label.ambigiousFont = oFont;
                    }
                    else
                    {
                        // A bitmap font must be a GameObject carrying UIFont; if the asset is
                        // another type, nothing is assigned and no error is logged.
                        UnityEngine.GameObject font = oFont as UnityEngine.GameObject;
                        if (null != font)
                            label.bitmapFont = font.GetComponent<UIFont>();
                    }
                }
            }

            if (null != sprite)
            {
                UnityEngine.GameObject atlasObj = BelraVexRoot.ResMgr.GetAsset(GetAtlasPathByLanguage()) as UnityEngine.GameObject;
                if (null == atlasObj)
                {
                    // The path is resolved again for the message, repeating the HasAsset check.
                    UELogMan.LogError("load sprite error : spritepath: " + GetAtlasPathByLanguage() + " gameobj:" + sprite.name, LoggerFile.LF_DEFAULT);
                }
                else
                {
                    sprite.atlas = atlasObj.GetComponent<UIAtlas>();
                }
            }

            // A popup list needs both the font and the atlas, fetched independently.
            if (null != popList)
            {
                UnityEngine.Object oFont = BelraVexRoot.ResMgr.GetAsset(fontPath) as UnityEngine.Object;
                if (null == oFont)
                {
                    UELogMan.LogError("load poplist error : fontpath: " + fontPath + " gameobj:" + popList.name, LoggerFile.LF_DEFAULT);
                }
                else
                {
                    if (refType == RefType.DynamicFontLabel)
                    {
                        popList.ambigiousFont = oFont;
                    }
                    else
                    {
                        UnityEngine.GameObject font = oFont as UnityEngine.GameObject;
                        if (null != font)
                            popList.bitmapFont = font.GetComponent<UIFont>();
                    }
                }

                UnityEngine.GameObject atlasObj = BelraVexRoot.ResMgr.GetAsset(GetAtlasPathByLanguage()) as UnityEngine.GameObject;
                if (null == atlasObj)
                {
                    UELogMan.LogError("load font error : fontpath: " + GetAtlasPathByLanguage() + " gameobj:" + popList.name, LoggerFile.LF_DEFAULT);
                }
                else
                {
                    popList.atlas = atlasObj.GetComponent<UIAtlas>();
                }
            }

            if (null != richLabel)
            {
                UnityEngine.GameObject atlasObj = BelraVexRoot.ResMgr.GetAsset(GetAtlasPathByLanguage()) as UnityEngine.GameObject;
                if (null == atlasObj)
                {
                    UELogMan.LogError("load richLabel error : fontpath: " + GetAtlasPathByLanguage() + " gameobj:" + richLabel.name, LoggerFile.LF_DEFAULT);
                }
                else
                {
                    richLabel.atlas = atlasObj.GetComponent<UIAtlas>();
                }
            }
        }

        public void ReleaseAsset()
        {
            // Mirrors Load: the same refType choice decides which font field is cleared.
            if (null != label)
            {
                BelraVexRoot.ResMgr.ReleaseAsset(fontPath,false);
                if (refType == RefType.DynamicFontLabel)
                {
                    label.ambigiousFont = null;
                }
                else
                {
                    label.bitmapFont = null;
                }
            }

            if (null != sprite)
            {
                BelraVexRoot.ResMgr.ReleaseAsset(GetAtlasPathByLanguage(),false);
                sprite.atlas = null;
            }

            // Releases both paths a popup list loaded.
            if (null != popList)
            {
                BelraVexRoot.ResMgr.ReleaseAsset(fontPath,false);
                BelraVexRoot.ResMgr.ReleaseAsset(GetAtlasPathByLanguage(), false);
                if (refType == RefType.DynamicFontLabel)
                {
                    popList.ambigiousFont = null;
                }
                else
                {
                    popList.bitmapFont = null;
                }
                popList.atlas = null;
            }
        }

        /// <summary>
        /// With multi-language off the stored path is used as is; with it on, the localized path is
        /// returned only if ResMgr has that asset, otherwise the stored path again.
        /// </summary>
        public string GetAtlasPathByLanguage()
        {
            if (!UEDistrictConf.IsMultiLanguage()) 
                return altlasPath;
            string path = UELanguage.Get().GetLocalizeFilePath(altlasPath);
            if (BelraVexRoot.ResMgr.HasAsset(path))
                return path;
            return altlasPath;
        }
    }

    public enum RefType
    {
        DynamicFontLabel,
        BMFontLabel,
        Sprite,
        Texture,
        PopupList,
        RichLabel
    }
    [UnityEngine.SerializeField]
    public List<UIResRef> RefArray;

    public UIResConfig()
    {
        // An empty list here lets Load and OnDestroy return early on a new instance.
        RefArray = new List<UIResRef>();
    }

    /// <summary>
    /// Nothing in this component calls Load, so assets are bound only when other code invokes it;
    /// an empty or null list is a no-op.
    /// </summary>
    public void Load()
    {
        if (RefArray == null || RefArray.Count == 0)
            return;
        for (int i = 0; i < RefArray.Count; i++)
        {
            RefArray[i].Load();
        }
    }

    void OnDestroy()
    {
        if (RefArray == null || RefArray.Count == 0)
            return;
        // Without ResMgr no release is attempted, but the list is still cleared below.
        if (BelraVexRoot.ResMgr != null)
        {
            for (int i = 0; i < RefArray.Count; i++)
            {
                RefArray[i].ReleaseAsset();
            }
        }
        RefArray.Clear();
    }
}
