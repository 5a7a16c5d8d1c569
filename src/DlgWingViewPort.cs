/*
 * SetWingID hides every cached wing, then shows the cached entity for the id, or creates a
 * WingData and, when wing models may be loaded, starts loading an actor for the model path. The
 * load callback finds the wing through mPathToId, applies scale and offset under the shared
 * mTransform, shows it only if it is still current, and raises a flag. Tick consumes that flag
 * once the current wing is loaded, attaching mTransform under Parent and pointing the
 * SpinWithMouse on RotateCollider at it. Close deletes every cached entity and the holder object.
 */
using System.Collections.Generic;
using UEngine;
using BelraVex;
using UnityEngine;

/// <summary>
/// 3D preview of a wing: one entity a wing id, cached, and only the current one shown; a drag on
/// RotateCollider turns it.
/// </summary>
public class DlgWingViewPort : Dlg3DViewPort
{
    // Model units for a wing of scale 1, as the mount preview uses
    private const float MODEL_SCALE = 130.0f;

    public GameObject Parent;
    public GameObject RotateCollider;

    /// <summary>
    /// Cache entry per wing id; entity stays null when wing models may not be loaded, and loaded is
    /// set only by the load callback.
    /// </summary>
    private class WingData
    {
        public int id;
        public float scale;
        public float y_offset;
        public bool loaded;
        public UEActorEntity entity;
    }

    private Transform mTransform;
    private int mID;
    /// <summary>
    /// Set by each finished load and cleared by Tick once the current wing is loaded, so attachment
    /// happens on the first Tick after that.
    /// </summary>
    private bool mWaitForModelLoaded = false;
    private Dictionary<int, WingData> mWingEntityDict = new Dictionary<int, WingData>();
    /// <summary>
    /// Maps a model path back to its wing id for the load callback, which receives only the path.
    /// </summary>
    private Dictionary<string, int> mPathToId = new Dictionary<string, int>();

    public override void OnInit()
    {
        base.OnInit();
        mTransform = UEMonoTools.NewGameObject().transform;
    }

    public void SetWingID(int id, float scale, float yOffset)
    {
        foreach (KeyValuePair<int, WingData> kv in mWingEntityDict)
        {
            if (kv.Value.entity != null)
                kv.Value.entity.Visible = false;
        }
        if (mTransform == null)
        {
            mTransform = UEMonoTools.NewGameObject().transform;
        }
        mID = id;
        WingData data;
        if (mWingEntityDict.TryGetValue(id, out data))
        {
            // A cached wing keeps the scale and offset of its first request; later values passed
            // here are not applied.
            if (data.entity != null)
                data.entity.Visible = true;
            return;
        }
        WING_CONFIG config = UEDataUtil.GetWingConfig((uint)id);
        if (config == null)
            return;
        string path = UEGlobal.GetDataMan().GetPathByID(config.file_model);
        if (string.IsNullOrEmpty(path))
            return;
        data = new WingData();
        data.id = id;
        data.scale = scale;
        data.y_offset = yOffset;
        if (UEGlobal.CanLoadUIModel(UEConfig.UIModelID.WING))
        {
            data.entity = BelraVexRoot.Scene.AddActor(path);
            data.entity.OnLoadResource = OnWingModelLoaded;
            mPathToId[path] = id;
            data.entity.Load();
        }
        // The entry is cached even without an entity, so a later request for the same id only
        // tries to show it.
        mWingEntityDict[id] = data;
    }

    private void OnWingModelLoaded(UEEntityMessageParam param)
    {
        if (param.LoadType != UEMODEL_TYPE.ENTITY || !param.IsAllLoaded)
            return;
        int id;
        WingData data;
        if (!mPathToId.TryGetValue(param.Path, out id) || !mWingEntityDict.TryGetValue(id, out data) || data.entity == null)
            return;
        data.entity.Parent = mTransform;
        // The wing's scale multiplies MODEL_SCALE; a scale of 0.5 gives 65 on every axis.
        data.entity.Scale = new Vector3(MODEL_SCALE * data.scale, MODEL_SCALE * data.scale, MODEL_SCALE * data.scale);
        data.entity.LocalPosition = new Vector3(0, data.y_offset, 0);
        // A load that finishes after another wing was chosen stays hidden.
        data.entity.Visible = id == mID;
        data.loaded = true;
        mWaitForModelLoaded = true;
    }

    protected override void Tick()
    {
        base.Tick();
        WingData data;
        if (!mWaitForModelLoaded || !mWingEntityDict.TryGetValue(mID, out data) || !data.loaded)
            return;
        mWaitForModelLoaded = false;
        if (Parent != null)
            UEMonoTools.SetChildIdentity(Parent.gameObject, mTransform.gameObject, true);
        if (RotateCollider != null)
        {
            SpinWithMouse spin = UEMonoTools.GetOrAddComponent<SpinWithMouse>(RotateCollider);
            spin.target = mTransform;
        }
    }

    public override void Close()
    {
        base.Close();
        foreach (KeyValuePair<int, WingData> kv in mWingEntityDict)
        {
            if (kv.Value.entity != null)
                BelraVexRoot.Scene.DelEntity(kv.Value.entity);
        }
        mWingEntityDict.Clear();
        mPathToId.Clear();
        if (mTransform != null)
        {
            UEMonoTools.Destroy(mTransform.gameObject);
            mTransform = null;
        }
    }
}
