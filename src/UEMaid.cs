using System;
using UnityEngine;
using BelraVex;

/// <summary>
/// A maid of a house: a figure with the model of its MAID_CONFIG (path_id), which greets the
/// visitor and rests with the actions its look unlocked (UEHomeMaidMan).
/// </summary>
public class UEMaid : UEPlayer
{
    private MaidInfo mInfo;
    private MAID_CONFIG mConfig;

    public uint Tid
    {
        get { return mInfo != null ? mInfo.Tid : 0; }
    }

    public UEMaid() : base(null)
    {
    }

    public bool Init(MaidInfo info)
    {
        DATA_TYPE dt;
        mConfig = UEGlobal.GetDataMan().GetData(info.Tid, ID_SPACE.ID_SPACE_CONFIG, out dt) as MAID_CONFIG;
        if (mConfig == null)
        {
            return false;
        }
        mInfo = info;
        CID = info.Mid;
        Gender = mConfig.gender;
        ObjTransform.gameObject.name = "Maid_" + info.Mid + "_" + info.Tid;
        return LoadMaidModel();
    }

    private bool LoadMaidModel()
    {
        string path = UEGlobal.GetDataMan().GetPathByID((uint)mConfig.path_id);
        if (string.IsNullOrEmpty(path))
        {
            path = "Model&Error&Error.mod";
        }
        if (PlayerEntity == null)
        {
            PlayerEntity = BelraVexRoot.Scene.AddActor(path);
        }
        else
        {
            PlayerEntity.PathName = path;
        }
        ClearResReadyFlag();
        PlayerEntity.Priority = LOADPRIORITY.HIGH;
        PlayerEntity.StayType = ASSET_STAY_TYPE.SCENE_LIEF;
        PlayerEntity.OnLoadResource = OnPlayerModelLoaded;
        PlayerEntity.Load();
        return true;
    }

    /// <summary>
    /// Plays one of the look's unlocked actions of that kind, for a male or female visitor.
    /// </summary>
    public void PlayMaidAction(Action_Type actionType, bool forMan)
    {
        UEHomeMaidMan maidMan = UEGlobal.GetHomeMaidMan();
        if (maidMan == null || mInfo == null)
        {
            return;
        }
        UEPlayerDef.PLAYER_ACTION act = maidMan.GetRandomAction(mInfo.Tid, mInfo.outwardIndex, actionType, forMan);
        if (act != UEPlayerDef.PLAYER_ACTION.ACT_INVALID)
        {
            PlayAction(act, false, true);
        }
    }
}
