/*
 * Keeps this object's renderer hidden until every listed texture has been fetched through the
 * resource manager and assigned into its shared materials, then shows it again and invokes
 * IsLoaded. Start or StartLoad picks the renderer, disables it, clears each entry's Loaded flag
 * and requests each texture. OnLoadTexture runs for each arriving texture. It matches materials to
 * entries, sets the texture property and marks the entry. OnDestroy sets mDestroy so late
 * callbacks are ignored, then unregisters or releases every requested texture and drops the list.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Reflection;

[System.Reflection.ObfuscationAttribute(Exclude = true)]
public class UETextureConfig : MonoBehaviour
{
	[SerializeField]
    public List<MaterialTextureArray> TextureArray;
	
    /// <summary>
    /// Found by SetRenderInfo; stays null when none of the four renderer types is present, and then
    /// SetRenderEnable only logs an error.
    /// </summary>
    Renderer mPs = null;
    bool mDestroy = false;
    /// <summary>
    /// Invoked from OnLoadTexture each time a callback finds every entry Loaded, so it can run more
    /// than once if further callbacks arrive.
    /// </summary>
    public Action IsLoaded = null;

    public void Start()
    {
        if(null == TextureArray || 0 == TextureArray.Count)
        {
            return;
        }
        SetRenderInfo();
		// Hidden first so the object is not drawn before its textures are assigned; OnLoadTexture
		// turns it back on.
		SetRenderEnable(false);

        for (int i = 0; i < TextureArray.Count; i++ )
        {
            // IsAllLoaded reads these flags, so they must be cleared before any callback can fire.
            TextureArray[i].Loaded = false;
            BelraVex.BelraVexRoot.ResMgr.GetAsset(TextureArray[i].TexturePathName
				, OnLoadTexture, BelraVex.LOADPRIORITY.NORMAL, BelraVex.ASSET_STAY_TYPE.USE_LIFE, BelraVex.LOAD_ASYNC.ASYNC);
        }
    }

	/// <summary>
	/// Same sequence as Start, but the caller chooses the load mode.
	/// </summary>
	public void StartLoad(BelraVex.LOAD_ASYNC async)
	{
        if (null == TextureArray || 0 == TextureArray.Count)
        {
            return;
        }
		SetRenderInfo();
		SetRenderEnable(false);
		
        for (int i = 0; i < TextureArray.Count; i++ )
        {
            TextureArray[i].Loaded = false;
            BelraVex.BelraVexRoot.ResMgr.GetAsset(TextureArray[i].TexturePathName
				, OnLoadTexture, BelraVex.LOADPRIORITY.NORMAL, BelraVex.ASSET_STAY_TYPE.USE_LIFE, async);
        }
		
	}

    public void Clone(UETextureConfig conf)
    {
        if (null == conf)
        {
            return;
        }

        // Copies only the list; the entries are shared with conf, so Loaded flags set through one
        // component are seen by the other.
        TextureArray = new List<MaterialTextureArray>(conf.TextureArray);
    }

    protected void SetRenderInfo()
    {
        
        // Checked in this order, so a particle system's renderer wins over a mesh, trail or
        // skinned mesh renderer on the same object.
        ParticleSystem ps = gameObject.GetComponent<ParticleSystem>();
        if (null != ps)
        {
            mPs = ps.renderer;
            return;
        }
        
        if (null != gameObject.GetComponent<MeshRenderer>())
        {
            mPs = gameObject.GetComponent<MeshRenderer>();
            return;
        }
        
        if (null != gameObject.GetComponent<TrailRenderer>())
        {
            mPs = gameObject.GetComponent<TrailRenderer>();
            return;
        }

        if (null != gameObject.GetComponent<SkinnedMeshRenderer>())
        {
            mPs = gameObject.GetComponent<SkinnedMeshRenderer>();
            return;
        }
    }

    public void SetRenderEnable(bool enable)
    {
        if (null != mPs)
        {
            mPs.enabled = enable;
        }
        else
        {
            BelraVex.UELogMan.LogError("set render enable error :" + gameObject.name, BelraVex.LoggerFile.LF_DEFAULT);
        }
    }
	
    public void OnDestroy()
    {
        mDestroy = true;

        if (null == TextureArray || 0 == TextureArray.Count)
        {
            return;
        }

        if(null != BelraVex.BelraVexRoot.ResMgr)
        {
            for (int i = 0; i < TextureArray.Count; i++ )
            {
				// When the callback cannot be unregistered, the asset is released directly
				// instead.
				if(!BelraVex.BelraVexRoot.ResMgr.ReleaseAssetCallback(TextureArray[i].TexturePathName, OnLoadTexture))
				{
                	BelraVex.BelraVexRoot.ResMgr.ReleaseAsset(TextureArray[i].TexturePathName, false);
				}
            }
        }

        TextureArray.Clear();
        TextureArray = null;
        IsLoaded = null;
    }

    void OnLoadTexture(string name, object obj)
    {
        Texture2D tex = obj as Texture2D;
        // After OnDestroy the callback may still arrive; mDestroy makes it a no-op.
        if(null == obj || mDestroy || null== gameObject)
        {
            return;
        }

		if(null != mPs && null != mPs.sharedMaterials)
		{
	        for (int index = 0; index < mPs.sharedMaterials.Length; index++)
	        {
	            Material mat = mPs.sharedMaterials[index];
	            if (null == mat)
	            {
	                continue;
	            }
	            // Material names match by substring, paths exactly: a material "Hero_Body" matches
	            // an entry whose MaterialName is "Body" and whose TexturePathName equals the
	            // loaded name.
	            MaterialTextureArray arr = GetMaterialTextureArray(mat.name, name);
	            if (null == arr)
	            {
					BelraVex.UELogMan.LogError("get mat error by mat name: " + mat.name + " texname: " + name, BelraVex.LoggerFile.LF_DEFAULT);
	                continue;
	            }
	            if (!mat.HasProperty(arr.TextureName))
	            {
					BelraVex.UELogMan.LogError("mat not has property by mat name: " + mat.name + " texname: " + name, BelraVex.LoggerFile.LF_DEFAULT);
	                continue;
	            }
	            mat.SetTexture(arr.TextureName, tex);
	            // Set only when the property exists, so a missing property leaves the entry false
	            // and the renderer stays hidden.
	            arr.Loaded = true;
	        }
		}
        // With three entries, the first two callbacks find an unloaded entry; the third enables
        // the renderer and fires IsLoaded.
        if (IsAllLoaded())
        {
			SetRenderEnable(true);
            if (null != IsLoaded)
            {
                IsLoaded();
            }
        }
    }

    public bool IsAllLoaded()
    {
        // An empty list counts as all loaded.
        for (int i = 0; i < TextureArray.Count; i++)
        {
            if (false == TextureArray[i].Loaded)
                return false;
        }
        return true;
    }

    MaterialTextureArray GetMaterialTextureArray(string matname, string texturepathname)
    {
        // The first matching entry is returned; later entries with the same material and path are
        // never marked by this lookup.
        for (int i = 0; i < TextureArray.Count; i++ )
        {
            if(matname.Contains(TextureArray[i].MaterialName) && TextureArray[i].TexturePathName.Equals(texturepathname))
            {
                return TextureArray[i];
            }
        }
        return null;
    }

    string GetTextureName(string texturepathname)
    {
        if (null == TextureArray)
        {
            return null;
        }

        for (int i = 0; i < TextureArray.Count; i++ )
        {
            if (TextureArray[i].TexturePathName.Equals(texturepathname))
            {
                return TextureArray[i].TextureName;
            }
        }

        return null;
    }
}
