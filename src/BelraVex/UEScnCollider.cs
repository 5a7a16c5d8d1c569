/*
 * Scene object for a collider. It loads a prefab asynchronously, places it from its dynamic data,
 * and then activates a convex hull that is either loaded from a path or looked up in scene terrain
 * data by key. After each hull is added or removed, the scene's collision map is rebuilt. UnLoad
 * undoes this: it cancels callbacks, destroys the instance and deactivates the hull.
 */
using UnityEngine;

namespace BelraVex
{
	public class UEScnCollider : UEScnObject
	{
        /// <summary>
        /// Holds the active convex hull. It is null until a hull is loaded or found, and
        /// DeActiveConvex clears it.
        /// </summary>
        private UECollide _Collide;
        public UEScnCollider():base(ScnObjType.SOT_COLLIDE)
        {
        }
        public UEScnDataDynamicObj DynData { get; set; }
        public string ObjPathName { get; set; }
        public string ConvexPathName { get; set; }
        public uint ConvexKey { get; set; }
        
        public void LoadDynObj()
        {
            if (!System.String.IsNullOrEmpty(ObjPathName))
                BelraVexRoot.ResMgrImp.GetAsset(ObjPathName, OnLoadDynObj, LOADPRIORITY.NORMAL, ASSET_STAY_TYPE.USE_LIFE, LOAD_ASYNC.ASYNC);
        }

        public bool ActiveConvex()
        {
            if (!System.String.IsNullOrEmpty(ConvexPathName))
            {
                // The first call requests the asset and returns GetAsset's result; the hull
                // arrives later in OnLoadConvex. When a hull is already held, only the collision
                // map is rebuilt.
                if (_Collide == null)
                    return BelraVexRoot.ResMgrImp.GetAsset(ConvexPathName, OnLoadConvex, LOADPRIORITY.NORMAL, ASSET_STAY_TYPE.USE_LIFE, LOAD_ASYNC.ASYNC);
                else
                {
                    ResetCollisionMan();
                    return true;
                }
            }
            else
            {
                // With no path, a non-zero key looks up a hull already in the scene's terrain
                // data. A zero key or a missing entry returns false.
                if (ConvexKey != 0)
                {
                    _Collide = BelraVexRoot.Scene.GetTerrData(ConvexKey, TERRAINDATA_TYPE.CONVEX_HULL) as UECollide;
                    if (_Collide != null)
                    {
                        ResetCollisionMan();
                        return true;
                    }
                }
            }
            return false;
        }

        public void DeActiveConvex()
        {
            if (!System.String.IsNullOrEmpty(ConvexPathName))
                BelraVexRoot.ResMgrImp.ReleaseAssetCallback(ConvexPathName, OnLoadConvex);
            if (_Collide != null)
            {
                // Only non-dynamic hulls are removed from terrain data and trigger a map rebuild,
                // but the reference is dropped in either case. The rebuild runs before _Collide is
                // nulled because ResetCollisionMan may call DebugRender on it.
                if (!_Collide.Info.IsDynamic)
                {
                    BelraVexRoot.Scene.RemoveTerrData(TERRAINDATA_TYPE.CONVEX_HULL, _Collide.ID);
                    ResetCollisionMan();
                }
                _Collide = null;
            }
        }


        internal override void UnLoad()
        {
            BelraVexRoot.ResMgrImp.ReleaseAssetCallback(ObjPathName, OnLoadDynObj);
            if (null != _ScnObj)
            {
                UEGameObjectUtil.Destroy(_ScnObj, false);
                _ScnObj = null;
            }
            DeActiveConvex();
            DynData = null;
        }
        
        private void SetPositionInfo()
        {
            if (null == _ScnObj)
                return;
            GameObject colider = GameObject.Find("Collider");
            if (null != colider)
                 _ScnObj.transform.parent = colider.transform;
            if (DynData != null)
            {
                _ScnObj.transform.position = DynData.Position;
                _ScnObj.transform.rotation = Quaternion.LookRotation(DynData.Dir, Vector3.up);
            }
        }
        #region resource event
        private void OnLoadDynObj(string name, object obj)
        {
            if (obj != null)
            {
                _ScnObj = UEGameObjectUtil.Instantiate(obj as Object) as GameObject;
                GameObject.DontDestroyOnLoad(_ScnObj);
                // Placing the instance before calling ActiveConvex means a hull loaded afterwards
                // is transformed by the instance's final world matrix.
                SetPositionInfo();
                ActiveConvex();
            }
        }

        private void OnLoadConvex(string name, object obj)
        {
            TextAsset text = obj as TextAsset;
            if (null == text)
                return;

            _Collide = new UECollide();
            if (UEConvexSaveTool.LoadCollide(text.bytes, _Collide))
            {
                // When an instance exists, the hull is moved by its local-to-world matrix before
                // being added; otherwise it is added as loaded.
                if(null!=_ScnObj)
                    _Collide.Transform(_ScnObj.transform.localToWorldMatrix);
                BelraVexRoot.Scene.AddTerrData(_Collide);
                ResetCollisionMan();
            }
            // The text asset is released whether or not parsing succeeded.
            BelraVexRoot.ResMgr.ReleaseAsset(name, false);
        }

        private void ResetCollisionMan()
        {
            BelraVexRoot.Scene.CollisioinMan.ResetCollisionMap();
            if (BelraVexRoot.Scene.CollisioinMan.DebugRender)
                _Collide.DebugRender(true);
        }
        #endregion
	}

    public class BuildMatParam
    {
        public GameObject Obj;
        public Material Mat;
    }
}
