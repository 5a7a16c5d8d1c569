/*
 * Loads assets directly from Unity Resources by asset name, as an alternative to bundles, and
 * caches both name-to-path and name-to-object. GetAsset serves from the object cache when it can.
 * Otherwise it resolves and caches the Resources path, then loads through
 * LoadAndRegisterAssetByFullName. That method rejects objects whose name differs from the
 * requested one. In multi-language districts it also replaces dialog UI prefabs with inactive
 * instances under a persistent root, with their atlas references moved into a UIResConfig.
 * Callbacks run synchronously, including on failure with null. Release destroys the root and
 * clears both caches.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace BelraVex 
{
    public class UEEditLoadMan
    {
        private const string ResourcePath = "";

        private const string UI_ATLAS_PATH = "Assets/Resources/Interface/Atlas";

        /// <summary>
        /// The root survives scene loads, so cached dialog instances parented to it stay valid
        /// across scenes.
        /// </summary>
        public UEEditLoadMan()
        {
            mEditLoadMan = UEGameObjectUtil.NewGameObject("EditLoadMan");
            GameObject.DontDestroyOnLoad(mEditLoadMan);
        }

        public bool InitEditLoad()
        {
            return true;
        }

        /// <summary>
        /// An empty name calls back with null and returns false. A null or empty resolved path is
        /// cached as well, so later calls skip resolution, log the error again and call back with
        /// null. The return value is true only when an object was found.
        /// </summary>
        public bool GetAsset(string name, Action<string, object> func)
        {
            if (string.IsNullOrEmpty(name))
            {
                if(func != null){
                    func(name, null);
                }
                return false;
            }
            
            object ret = null;

            if (mDicFileObject.TryGetValue(name, out ret))
            {
                if (func != null)
                {
                    func(name, ret);
                }
                return true;
            }
            
            string path = string.Empty;
            if (!mDicFilePath.TryGetValue(name, out path))
            {
                path = BelraVexFileUtil.GetResourcesLoadPathByName(name);
                mDicFilePath.Add(name, path);
            }
            if (path != null && path != String.Empty)
            {
                ret = LoadAndRegisterAssetByFullName(path, name);
            }

            if (ret == null)
            {
                UELogMan.LogError("cant find asset of name: " + name + " in Resources for editor!");
            }

            if (func != null)
            {
                func(name, ret);
            }

            return ret != null;
        }

        /// <summary>
        /// Bypasses the path cache but still fills the object cache on success.
        /// </summary>
        public object GetObjectInResources(string name)
        {
            return LoadAndRegisterAssetByFullName(BelraVexFileUtil.GetResourcesLoadPathByName(name), name);
        }

        /// <summary>
        /// The file part of the requested name must equal the loaded object's name exactly, case
        /// included. Example: a request whose file part is "icon" that loads an object named "Icon"
        /// is rejected and yields null. For dialogs in multi-language mode the cached value is the
        /// inactive instance, not the prefab. Only the first object per name is cached.
        /// </summary>
        protected object LoadAndRegisterAssetByFullName(string fullName, string name)
        {
            UnityEngine.Object ret = Resources.Load(fullName, typeof(UnityEngine.Object));
            if (ret != null)
            {
                if (!BelraVexFileUtil.GetFileNameByPathName(name).Equals(ret.name))
                {
                    ret = null;
                    UELogMan.LogError("editor resources load error: obj name diff from pathname ,Check capital and small letter! " + name);
                }
                else if (UEDistrictConf.IsMultiLanguage())
                {
                    if (fullName.StartsWith("Interface/Dialog"))
                    {
                        GameObject uiprefab = UEGameObjectUtil.Instantiate(ret) as GameObject;

                        if (null != uiprefab)
                        {
                            RemoveUIPrefabAtlasAndFont(uiprefab);
                            uiprefab.transform.parent = mEditLoadMan.transform;
                            uiprefab.SetActive(false);
                        }
                        ret = uiprefab;
                    }
                }
            }

            if (ret != null && !mDicFileObject.ContainsKey(name))
            {
                mDicFileObject.Add(name, ret);
            }

            return ret;
        }

        /// <summary>
        /// The callback runs before LoadLevelAsync is called, so it fires before the scene has
        /// loaded. Only an empty name returns false.
        /// </summary>
        public bool GetScene(string name, Action callback)
        {
            if (string.IsNullOrEmpty(name))
            {
                return false;
            }
            if (callback != null)
            {
                callback();
            }
            
            Application.LoadLevelAsync(name);
            return true;
        }

        /// <summary>
        /// Handles every UISprite, UIPopupList and DlgRichLabel under the prefab. For each one it
        /// records the atlas path and the component in the UIResConfig, then sets the atlas to
        /// null. An existing config's list is cleared first so entries are not duplicated.
        /// Components without an atlas are skipped, with a log message for sprites and rich labels.
        /// Only rich-label entries set refType; sprite and popup entries keep its default.
        /// </summary>
        public void RemoveUIPrefabAtlasAndFont(GameObject ui)
        {
            if (null == ui)
            {
                Debug.Log("RemoveUIPrefabAtlasAndFont load obj error: ");
                return;
            }
            UIResConfig config = ui.GetComponent<UIResConfig>();
            if (null == config)
            {
                config = ui.AddComponent<UIResConfig>();
            }
            else
            {
                config.RefArray.Clear();
            }
            
            UISprite[] spriteArray = UEMonoTools.GetComponentsInChildren<UISprite>(ui, true, true);
            if (spriteArray != null)
            {
                for (int i = 0; i < spriteArray.Length; i++)
                {
                    UISprite sprite = spriteArray[i];
                    if (null == sprite)
                    {
                        continue;
                    }
                    UIAtlas tmpAltlas = sprite.atlas;
                    if (null == tmpAltlas)
                    {
                        UELogMan.LogMsg("atlas is null in sprite: " + UEUITools.GetHierarchy(sprite.gameObject) + " prefab: " + ui.name);
                        continue;
                    }
                    string altlasName = GetAtlasPath(tmpAltlas.name);

                    UIResConfig.UIResRef tmpRef = new UIResConfig.UIResRef();
                    tmpRef.altlasPath = altlasName;
                    tmpRef.sprite = sprite;

                    config.RefArray.Add(tmpRef);
                    sprite.atlas = null;
                }
            }

            UIPopupList[] popupArray = UEMonoTools.GetComponentsInChildren<UIPopupList>(ui, true,true);
            if (popupArray != null)
            {
                for (int i = 0; i < popupArray.Length; i++)
                {
                    UIPopupList popup = popupArray[i];
                    if (null == popup)
                    {
                        continue;
                    }
                    UIAtlas popAtlas = popup.atlas;
                    if (null == popAtlas)
                    {
                        continue;
                    }

                    string altlasName = GetAtlasPath(popAtlas.name);

                    UIResConfig.UIResRef tmpRef = new UIResConfig.UIResRef();
                    tmpRef.altlasPath = altlasName;
                    tmpRef.popList = popup;
					// 解决图集释放和恢复后样式不对的问题
					popup.atlas = null;

                    config.RefArray.Add(tmpRef);
                }
            }

            DlgRichLabel[] labelArray = UEMonoTools.GetComponentsInChildren<DlgRichLabel>(ui, true, true);
            if (labelArray != null)
            {
                for (int i = 0; i < labelArray.Length; i++)
                {
                    DlgRichLabel label = labelArray[i];
                    if (null == label)
                    {
                        continue;
                    }
                    UIAtlas tmpAltlas = label.atlas;
                    if (null == tmpAltlas)
                    {
                        UELogMan.LogMsg("atlas is null in richLabel: " + UEUITools.GetHierarchy(label.gameObject) + " prefab: " + ui.name);
                        continue;
                    }
                    
                    string altlasName = GetAtlasPath(tmpAltlas.name);

                    UIResConfig.UIResRef tmpRef = new UIResConfig.UIResRef();
                    tmpRef.altlasPath = altlasName;
                    tmpRef.richLabel = label;

                    label.atlas = null;
                    tmpRef.refType = UIResConfig.RefType.RichLabel;
                    
                    config.RefArray.Add(tmpRef);
                }
            }
        }

        /// <summary>
        /// The atlas name fills both placeholders. Example: "Common" becomes
        /// "Interface&amp;Atlas&amp;Common&amp;Common".
        /// </summary>
        private string GetAtlasPath(string atlasname)
        {
            string path = string.Format(ALTAS_NAME_PATH, atlasname);
            return path;
        }

        /// <summary>
        /// Checks by actually loading from Resources; neither cache is read or filled.
        /// </summary>
        internal bool HasAsset(string assetname)
        {
            string fullname = BelraVexFileUtil.GetResourcesLoadPathByName(assetname);
            UnityEngine.Object ret = Resources.Load(fullname, typeof(UnityEngine.Object));
            return ret != null;
        }

        /// <summary>
        /// The root object is destroyed together with any cached dialog instances under it, so the
        /// object cache is cleared as well.
        /// </summary>
        internal void Release()
        {
            if (null != mEditLoadMan)
            {
                UEGameObjectUtil.Destroy(mEditLoadMan, false);
            }
            mDicFileObject.Clear();
            mDicFilePath.Clear();
        }

        public const string ALTAS_NAME_PATH = @"Interface&Atlas&{0}&{0}";
        private GameObject mEditLoadMan;
        /// <summary>
        /// Asset name to resolved Resources path, including failed resolutions.
        /// </summary>
        private Dictionary<string, string> mDicFilePath = new Dictionary<string, string>();
        /// <summary>
        /// Asset name to loaded object; a name is added only once.
        /// </summary>
        private Dictionary<string, object> mDicFileObject = new Dictionary<string, object>();
    }
}
