/*
 * Loads the prefab at EffectPath through the resource manager and spawns a copy as a child of this
 * object, at zero local position and identity rotation. mDestroy and mCCObj decide whether
 * teardown unregisters a pending callback, releases the asset, or destroys the spawned copy.
 */
using System;
using UnityEngine;

[System.Reflection.ObfuscationAttribute(Exclude = true)]
public class UEWeaponEffectConfig : MonoBehaviour {
	[SerializeField]
	public string EffectPath;

	GameObject mCCObj = null;
	bool mDestroy = false;

	void Start()
	{
		if(string.IsNullOrEmpty(EffectPath))
		{
			return;
		}
		BelraVex.BelraVexRoot.ResMgr.GetAsset(EffectPath, OnLoadEffect, BelraVex.LOADPRIORITY.NORMAL
		                                              , BelraVex.ASSET_STAY_TYPE.USE_LIFE, BelraVex.LOAD_ASYNC.ASYNC);
	}

	void OnDestroy()
	{
		mDestroy = true;
		// No copy yet means the load is still pending or failed, so only the callback is
		// unregistered.
		if(null == mCCObj)
		{
			if(!string.IsNullOrEmpty(EffectPath) && null != BelraVex.BelraVexRoot.ResMgr)
			{
				BelraVex.BelraVexRoot.ResMgr.ReleaseAssetCallback(EffectPath, OnLoadEffect);
			}
			return;
		}
		UnityEngine.Object.Destroy(mCCObj);
		if(null != BelraVex.BelraVexRoot.ResMgr
		   && !BelraVex.BelraVexRoot.ResMgr.ReleaseAssetCallback(EffectPath, OnLoadEffect))
		{
			BelraVex.BelraVexRoot.ResMgr.ReleaseAsset(EffectPath, false);
		}
	}
	
	void OnLoadEffect(string name, object obj)
	{
		// A callback after destruction has no owner for the asset, so it is released at once.
		if(mDestroy)
		{
			if(null != BelraVex.BelraVexRoot.ResMgr)
			{
				BelraVex.BelraVexRoot.ResMgr.ReleaseAsset(EffectPath, false);
			}
			return;
		}
		GameObject go = obj as GameObject;
		if(null == go)
		{
			BelraVex.BelraVexRoot.ResMgr.ReleaseAsset(EffectPath, false);
			return;
		}
		mCCObj = MonoBehaviour.Instantiate(go) as GameObject;
		if(null == mCCObj)
		{
			BelraVex.BelraVexRoot.ResMgr.ReleaseAsset(EffectPath, false);
			return;
		}
		BelraVex.UEGameObjectUtil.SetLayer(mCCObj, 9, false);
		// Parenting before resetting local values places the effect exactly at this object's
		// origin.
		mCCObj.transform.parent = gameObject.transform;
		mCCObj.transform.localPosition = Vector3.zero;
		mCCObj.transform.localRotation = Quaternion.identity;
	}
}
