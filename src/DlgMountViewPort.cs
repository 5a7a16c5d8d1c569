/*
 * Displays mount models in a 3D viewport and keeps one scene entity per mount id, so switching
 * back to a mount only changes visibility. SetMountID hides every cached entity, then either shows
 * the chosen one again or creates, stores and starts loading a new actor. Loading is asynchronous.
 * OnMountModelLoaded matches the loaded path against the mount list, parents and scales that
 * entity under a shared root transform, and sets two flags. The next Tick sees the flags, attaches
 * the root to Parent, sets up drag rotation and plays the stand action. Close deletes every cached
 * entity and the root object.
 */
using System.Collections.Generic;
using BelraVex;
using UEngine;
using UnityEngine;

public class DlgMountViewPort : Dlg3DViewPort
{
    public GameObject Parent;

    public GameObject RotateCollider;

    /// <summary>
    /// Set when a model finishes loading and never cleared in this class, so after the first load
    /// Tick waits only on waitForModelLoaded.
    /// </summary>
    private bool IsResReady;

    /// <summary>
    /// A one-shot flag set by the load callback. Tick clears it after attaching the root, so the
    /// attach runs once per load.
    /// </summary>
    private bool waitForModelLoaded = false;

    /// <summary>
    /// The root created in OnInit that every mount entity is parented to. SpinWithMouse turns this
    /// root, which turns whichever mount is visible.
    /// </summary>
    private Transform mTransform;

    private int mID;

    /// <summary>
    /// Keyed by mount id. MountData is a struct, so a value read from the dictionary is a copy and
    /// assigning to its fields would not change the stored entry. entity is a reference, so setting
    /// its properties does reach the stored entity.
    /// </summary>
    private Dictionary<int, MountData> MountEntityDict = new Dictionary<int, MountData>();

    private struct MountData
    {
        public int id;
        public float scale;
        public float y_offset;

        public UEActorEntity entity;
    };

    public override void OnInit()
    {
        base.OnInit();

        mTransform = UEMonoTools.NewGameObject().transform;
    }

    public void SetMountID(int id, float scale, float yOffset)
    {
        foreach (var data in MountEntityDict)
        {
            if (data.Value.entity != null)
            {
                data.Value.entity.Visible = false;
            }
        }
        mID = id;
        // A cached mount keeps the scale and offset from its first call, and the scale and yOffset
        // passed now are ignored.
        if (MountEntityDict.ContainsKey(id))
        {
            MountData data;
            MountEntityDict.TryGetValue(id, out data);
            if (data.entity != null)
                data.entity.Visible = true;
        }
        else
        {
            MountData data = new MountData();
            data.id = id;
            data.scale = scale;
            data.y_offset = yOffset;

            MOUNT_CONFIG config = UEDataUtil.GetMountConfig((uint)id);
            if (config == null)
                return;

            string path = UEGlobal.GetDataMan().GetPathByID(config.file_model);

            if (string.IsNullOrEmpty(path))
                return;

            // When UI model loading is not allowed, the entry is still stored with a null entity,
            // so later calls for this id do not try the load again.
            if (UEGlobal.CanLoadUIModel(UEConfig.UIModelID.MOUNT))
            {
                data.entity = BelraVexRoot.Scene.AddActor(path);
                data.entity.OnLoadResource = OnMountModelLoaded;
                data.entity.Load();
            }
            MountEntityDict[data.id] = data;
        }
    }


    protected override void Tick()
    {
        base.Tick();
        // Switching back to a cached mount does not set waitForModelLoaded, so attaching the root
        // and setting up rotation happen only after a fresh load.
        if (!MountEntityDict.ContainsKey(mID))
            return;
        if (MountEntityDict[mID].entity != null && IsResReady)
        {
            if(waitForModelLoaded)
            {
                waitForModelLoaded = false;
                if (Parent != null)
                {
                    UEMonoTools.SetChildIdentity(Parent.gameObject, mTransform.gameObject, true);
                }
                OnMountLoaded();
                PlayAction(mID);
            }
           
        }
    }

    private void OnMountModelLoaded(UEEntityMessageParam param)
    {
        if (!MountEntityDict.ContainsKey(mID))
            return;
        if (param.LoadType != UEMODEL_TYPE.ENTITY)
            return;
        if (!param.IsAllLoaded)
            return;
        // The loaded path is compared with each listed mount's model path to find the cache entry
        // it belongs to. The first match wins, and it need not be the current mID.
        List<UIDataMount> list = UIDataUtil.GetLstMount();
        for (int i = 0; i < list.Count; i++)
        {
            MOUNT_CONFIG config = UEDataUtil.GetMountConfig(list[i].tid);
            if (config == null)
                return;

            string path = UEGlobal.GetDataMan().GetPathByID(config.file_model);

            if (string.IsNullOrEmpty(path))
                return;

            if (path.Equals(param.Path))
            {
                int id = (int)list[i].tid;
              
                MountEntityDict[id].entity.Parent = mTransform;
                // The scale is 130 times the stored factor on each axis, so a factor of 0.5 gives
                // 65.
                MountEntityDict[id].entity.Scale = new UnityEngine.Vector3(130 * MountEntityDict[id].scale, 130 * MountEntityDict[id].scale, 130 * MountEntityDict[id].scale);
                MountEntityDict[id].entity.LocalPosition = new UnityEngine.Vector3(0, MountEntityDict[id].y_offset, 0);
                PlayAction(id);
                IsResReady = true;
                waitForModelLoaded = true;
                break;
            }
        }
    }

    protected virtual void OnMountLoaded()
    {
        SetRotateOnDrag();
    }

    public void SetRotateOnDrag()
    {
        // Mesh colliders under the viewport are removed before the spin component is set up. A
        // missing BoxCollider on RotateCollider is logged, but setup continues.
        UEMonoTools.RemoveComponentsInChildren<MeshCollider>(gameObject, false, true);
        if (RotateCollider != null)
        {
            if (RotateCollider.GetComponent<BoxCollider>() == null)
                UELogMan.LogError("_rotateCollider.GetComponent<BoxCollider>() == null", LoggerFile.LF_DEFAULT);

            if (RotateCollider != null)
            {
                SpinWithMouse spin = UEMonoTools.GetOrAddComponent<SpinWithMouse>(RotateCollider);
                spin.target = mTransform;
            }
        }
    }
    private void PlayAction(int id)
    {
        UENPCDef.NPC_ACTION act = UENPCDef.NPC_ACTION.ACT_STAND;
        string actName = UEGlobal.GetActionNames().GetNPCActionName(act);
        if (!string.IsNullOrEmpty(actName))
        {
            UEActionParam ActionParam = new UEActionParam(actName);
            // The stand action is queued from its start at normal speed, without restarting it.
            ActionParam.playTime = 0;
            ActionParam.restart = false;
            ActionParam.clipTime = 0;
            ActionParam.playSpeed = 1.0f;

            UEObjectUtil.EntityPlayQueueAction(MountEntityDict[id].entity, ActionParam);
        }
    }

    public override void OnShow()
    {
        // When the current id has no cache entry, base.OnShow is skipped too, and OnHide below
        // behaves the same way.
        if (!MountEntityDict.ContainsKey(mID))
            return;
        if (MountEntityDict[mID].entity != null)
            MountEntityDict[mID].entity.Visible = true;
        base.OnShow();
    }

    public override void OnHide()
    {
        if (!MountEntityDict.ContainsKey(mID))
            return;
        if (MountEntityDict[mID].entity != null)
            MountEntityDict[mID].entity.Visible = false;
        base.OnHide();
    }

    public override void Close()
    {
        base.Close();
        // Entities are removed from the scene before the dictionary is cleared. Setting mTransform
        // to null makes a second Close skip destroying the root.
        foreach (var item in MountEntityDict)
        {
            if (item.Value.entity != null)
                BelraVexRoot.Scene.DelEntity(item.Value.entity);
        }
        MountEntityDict.Clear();
        if (mTransform != null)
        {
            UEMonoTools.Destroy(mTransform.gameObject);
            mTransform = null;
        }
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        MountEntityDict = null;
    }
}
