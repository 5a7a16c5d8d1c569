/*
 * Decides whether a map region's event may fire and carries it out against a world.
 * CheckRegionEventReq only tests the region's player level, buff and task requirements.
 * ExcuteRegionEvent does not call it. ExcuteRegionEvent first checks and updates the shared static
 * trigger record, which stops limited events from repeating. It then switches on the event type to
 * change sky, weather and bloom, move or animate the camera, dissolve, fade or animate a dynamic
 * building, swap background music, or open a homeland dialog. The world given to the constructor
 * serves the camera, building, music and object lookups.
 */
using System;
using UnityEngine;
using BelraVex;

public class UEWorldEvent 
{
    /// <summary>
    /// World the events act on, set once by the constructor; the camera, building, music and object
    /// lookup branches need it to be non-null.
    /// </summary>
    private UEWorld mCurWorld = null;
    //事件触发单例
    private static UEWorldEventRecord mEventRecord = null;

    /// <summary>
    /// Every instance shares one static record, so creating a new UEWorldEvent for another world
    /// keeps the trigger history already stored.
    /// </summary>
    public UEWorldEvent(UEWorld world)
    {
        mCurWorld = world;
        EventRecord.Init();
    }

    //事件触发记录获取 初始化单例存储
    public static UEWorldEventRecord EventRecord
    {
        get
        {
            // Created lazily on first access and never replaced here, so records outlive any
            // single world object.
            if (mEventRecord == null)
            {
                mEventRecord = new UEWorldEventRecord();
            }
            return mEventRecord;
        }
    }

    //对地图block添加的触发事件需求执行检测
    public bool CheckRegionEventReq(UEScnDataRegion region)
    {
        // A region with no requirement object counts as failing, not as unrestricted.
        if (region == null || region.EventRequire == null) return false;

        //检测地图触发事件的需求
        if (region.EventRequire.PlayerLevel > 0)
        {
            // Without a host player the level counts as 0, so any positive requirement fails; e.g.
            // a requirement of 10 fails for host level 9 and passes for level 10.
            int playerLevel = UEGlobal.GetHostPlayer() != null ? UEGlobal.GetHostPlayer().Level : 0;
            if (playerLevel < region.EventRequire.PlayerLevel) return false;
        }

        // The buff check runs only when both ID and level are positive; a missing buff or a lower
        // level fails, e.g. buff level 2 against a required 3.
        if (region.EventRequire.BuffIDReq > 0 && region.EventRequire.BuffLvlReq > 0)
        {
            BuffInfo buffinfo = UEGlobal.GetHostPlayer() != null ? UEGlobal.GetHostPlayer().GetBuffInfo(region.EventRequire.BuffIDReq) : null;
            if (buffinfo == null || buffinfo.level < region.EventRequire.BuffLvlReq) return false;
        }

        if (region.EventRequire.TaskIDReq > 0)
        {
            UEHostTask htask = UEGlobal.GetHostTaskMan();
            // A task requirement with no task manager available fails the region.
            if (htask == null) return false;
            // Any status other than the three handled cases passes without a task check.
            switch (region.EventRequire.TaskStatusReq)
            {
                case TASK_STATUS.STATUS_FINISHED:
                    if (!htask.IsTaskComplete(region.EventRequire.TaskIDReq, TaskType.TT_FINISHED)) return false;
                    break;
                case TASK_STATUS.STATUS_UNDERWAY:
                    if (htask.GetActiveTaskByID(region.EventRequire.TaskIDReq) == null) return false;
                    break;
                case TASK_STATUS.STATUS_OTHER:
                    // OTHER requires the task to be neither finished nor currently active; either
                    // one fails the check.
                    if (htask.IsTaskComplete(region.EventRequire.TaskIDReq, TaskType.TT_FINISHED) || htask.GetActiveTaskByID(region.EventRequire.TaskIDReq) != null) return false;
                    break;
            }
        }
        return true;
    }
    /// <summary>
    /// 场景事件分发 - 执行解析
    /// </summary>
    public bool ExcuteRegionEvent(UEScnRegionEvent evt, uint regionID)
    {
        if (evt == null) return false;

        //RegionEvent 触发类型检测
        if (evt.EventTriggerType != REGION_EVENT_TRIGGER_TYPE.NO_LIMIT)
        {
            var data = EventRecord.GetEventRecord(evt.EventID);
            if (data != REGION_EVENT_TRIGGER_TYPE.NO_LIMIT)
            {
                return false;
            }
            EventRecord.SetEventRecord(evt.EventID, evt.EventTriggerType);
        }

        if (evt.EventType == REGION_EVENT_TYPE.EVENT_CHANGE_ENVIRONMENT)
        {
            // A failed cast or a missing sky skips the whole environment change, including weather
            // and bloom.
            UESREChangeEnvironment enemEvent = evt as UESREChangeEnvironment;
            UESky sky = BelraVexRoot.Scene.Sky;
            if(sky != null && enemEvent != null)
            {
                // ChangeToDefault resumes the environment instead of applying the event's textures
                // and fog; both calls get the transition time and regionID.
                if (enemEvent.ChangeToDefault)
                {
                    sky.ResumeEnvironment(enemEvent.TransSecond, regionID, false);
                }
                else
                {
                    sky.ChangeEnvironment(enemEvent.SkyCapTex, enemEvent.SkyFrontTex, enemEvent.SkyBackTex, enemEvent.FogColor,
                                                  enemEvent.FogStartDistance, enemEvent.FogEndDistance, enemEvent.TransSecond, regionID);
                }

                // Rain and snow take the main camera's transform, so weather is only set when that
                // camera exists.
                if (UEGlobal.GetCamera() != null && UEGlobal.GetCamera().CameraMain != null)
                {
                    sky.SetRaining(enemEvent.isRaining, UEGlobal.GetCamera().CameraMain.transform, enemEvent.isThundering);
                    sky.SetSnowing(enemEvent.isSnowing, UEGlobal.GetCamera().CameraMain.transform, enemEvent.isBigSnow, regionID);
                }

                // Event bloom values are written straight onto the effect; otherwise the
                // instance's configured bloom is restored and bloom is switched on with SetBloom.
                if (enemEvent.ChangeBloomParam)
                {
                    UEImageEffect pEffect = UEGlobal.GetCurImageEffect();
                    if (pEffect != null)
                    {
                        pEffect.bloomBlurIterations = enemEvent.BloomIteration;
                        pEffect.bloomBlurSpread = enemEvent.BloomBlurSpread;
                        pEffect.bloomIntensity = enemEvent.BloomIntensity;
                        pEffect.bloomThreshhold = enemEvent.BloomThreshhold;
                        pEffect.bloomThreshholdColor = enemEvent.BloomColor;
                    }
                }
                else
                {
                    UEInstance ins = UEGlobal.GetInsanceConf();
                    // The instance lookup here goes through UEGlobal.GetCurWorld() rather than
                    // mCurWorld.
                    InstanceInfo instance = ins.GetInstanceInfo(UEGlobal.GetCurWorld().InstanceID);
                    UEImageEffect pEffect = UEGlobal.GetCurImageEffect();
                    if( pEffect != null && instance != null && instance.bloomParam != null )
                    {
                        pEffect.bloomBlurIterations = instance.bloomParam.bloomBlurIterations;
                        pEffect.bloomIntensity = instance.bloomParam.bloomIntensity;
                        pEffect.bloomThreshhold = instance.bloomParam.bloomThreshhold;
                        pEffect.bloomThreshholdColor = instance.bloomParam.bloomThreshholdColor;
                        pEffect.bloomBlurSpread = instance.bloomParam.bloomBlurSpread;
                        pEffect.SetBloom(true);
                    }
                }   
            }
        }
        else if (evt.EventType == REGION_EVENT_TYPE.EVENT_CAMERA_LOOKAT)
        {
            UESRECameraLookAt lookatEvent = evt as UESRECameraLookAt;
            if (lookatEvent != null)
            {
                mCurWorld.CameraLookAt(lookatEvent.ObjTidToLook, lookatEvent.PosToLook, lookatEvent.DynBuildToLook, lookatEvent.LookAtSecond);
            }
        }
        else if (evt.EventType == REGION_EVENT_TYPE.EVENT_CAMERA_ANIMATION)
        {
            UESRECameraAnimation animeEvent = evt as UESRECameraAnimation;
            if (animeEvent != null)
            {
                // An empty animation list plays nothing.
                if (animeEvent.LstAnimation.Count > 0)
                {
                    // RelateObjID goes through GetObjectByID, so -1 targets the host player and 0
                    // passes null.
                    UEGlobal.GetGameRun().CamCtrlMan.PlayCamAnimation(animeEvent.LstAnimation, GetObjectByID(animeEvent.RelateObjID), true, true, animeEvent.HideElsePlayer);
                }
            }
        }
        else if (evt.EventType == REGION_EVENT_TYPE.EVENT_DYNBUILDING_ELEMENT)
        {
            UESREDynamicBuildingEvent dynBuildingEvent = evt as UESREDynamicBuildingEvent;
            // Events without a building name are skipped entirely.
            if (dynBuildingEvent != null && !String.IsNullOrEmpty(dynBuildingEvent.DynBuildingName))
            {
                if (dynBuildingEvent.DynEventType == DYNAMIC_BUILDING_EVENT_TYPE.DYN_DISSOLVE)
                {
                    //建筑事件溶解参数
                    DissolveParam dissolveParam = new DissolveParam(null);
                    dissolveParam.DissolveColor = dynBuildingEvent.DissolveColor;
                    dissolveParam.DissolveTexture = dynBuildingEvent.DissolveTexPathName;
                    dissolveParam.DissolveType = dynBuildingEvent.DissolveType;
                    dissolveParam.AntiSolvent = false;
                    // Dissolve sets Hide; the antisolvent branch below differs only in AntiSolvent
                    // being true and Hide left at its default.
                    dissolveParam.Hide = true;
                    dissolveParam.TotalTime = dynBuildingEvent.DissolveTime;
                    dissolveParam.isBuilding = true;
                    mCurWorld.DissolveDynBuilding(dynBuildingEvent.DynBuildingName, dissolveParam);
                }
                else if (dynBuildingEvent.DynEventType == DYNAMIC_BUILDING_EVENT_TYPE.DYN_ANTISOLVENT)
                {
                    DissolveParam dissolveParam = new DissolveParam(null);
                    dissolveParam.DissolveColor = dynBuildingEvent.DissolveColor;
                    dissolveParam.DissolveTexture = dynBuildingEvent.DissolveTexPathName;
                    dissolveParam.DissolveType = dynBuildingEvent.DissolveType;
                    dissolveParam.AntiSolvent = true;
                    dissolveParam.TotalTime = dynBuildingEvent.DissolveTime;
                    dissolveParam.isBuilding = true;
                    mCurWorld.DissolveDynBuilding(dynBuildingEvent.DynBuildingName, dissolveParam);
                }
                else if (dynBuildingEvent.DynEventType == DYNAMIC_BUILDING_EVENT_TYPE.DYN_FADEIN)
                {
                    FadeParam fadeParam = new FadeParam(null);
                    fadeParam.IsFadeIn = true;
                    fadeParam.TotalTime = dynBuildingEvent.FadeTime;
                    mCurWorld.FadeDynBuilding(dynBuildingEvent.DynBuildingName, fadeParam);
                }
                else if (dynBuildingEvent.DynEventType == DYNAMIC_BUILDING_EVENT_TYPE.DYN_FADEOUT)
                {
                    FadeParam fadeParam = new FadeParam(null);
                    fadeParam.IsFadeIn = false;
                    fadeParam.TotalTime = dynBuildingEvent.FadeTime;
                    // Only fade-out sets Hide; fade-in uses the same fade time without it.
                    fadeParam.Hide = true;
                    mCurWorld.FadeDynBuilding(dynBuildingEvent.DynBuildingName, fadeParam);
                }
                else if (dynBuildingEvent.DynEventType == DYNAMIC_BUILDING_EVENT_TYPE.DYN_AMINAT)
                {
                    mCurWorld.PlayDynamicBuildAnim(dynBuildingEvent.DynBuildingName, dynBuildingEvent.AnimationName);
                }
            }
        }
        else if (evt.EventType == REGION_EVENT_TYPE.EVENT_PLAY_BACKMUSIC)
        {
            UESREPlayBackMusic playBackMusic = evt as UESREPlayBackMusic;
            string BackMusicName = playBackMusic.BackMusicName;
            // ChangeToDefault swaps in the instance's configured music; if no instance info is
            // found the event's own name is kept.
            if (playBackMusic.ChangeToDefault)
            {
                UEInstance ins = UEGlobal.GetInsanceConf();
                InstanceInfo instance = ins.GetInstanceInfo(mCurWorld.InstanceID);
                if (instance != null)
                {
                    BackMusicName = instance.BackMusic;
                }
            }
            mCurWorld.PlayBackMusic(BackMusicName, playBackMusic.TransSecond);
            // The music manager is cleared after the new track is requested.
            UEGlobal.GetGame().MusicMan.Clear();
        }
        else if (evt.EventType == REGION_EVENT_TYPE.EVENT_TELEPORT)
        {
            UESRETeleport teleEvt = evt as UESRETeleport;
            switch (teleEvt.TeleportType)
            {
                case TELEPORTTYPE.TELEPORTTYPE_HOME:
                    UEHomeLandMan homeland = UEGlobal.GetHomelandMan();
                    if (homeland != null)
                    {
                        UEGSS2CSyncHouseInfo.house_info house = new UEGSS2CSyncHouseInfo.house_info();
                        // A non-negative HomeIndex targets one house; a negative one opens the
                        // share dialog with this region instead.
                        if (teleEvt.HomeIndex >= 0)
                        {
                            house = homeland.GetHouseInfo(teleEvt.HomeIndex);
                            // The dialog opens only for an owned house (owner_id not 0) whose
                            // statu equals 2.
                            if (house != null && house.owner_id != 0 && house.statu == 2)
                            {
                                DlgHomeObjectMsg pDlg = UEGlobal.GetUIMan().OpenDialog<DlgHomeObjectMsg>(false);
                                if (pDlg != null && house.owner_name != null)
                                {
                                    string ownerName;
                                    // The host's own house shows a localized self name instead of
                                    // the stored owner name.
                                    if (house.owner_id == UEGlobal.GetHostPlayerID())
                                    {
                                        ownerName = UEGlobal.GetString("HOMELAND_OUTSIDE_SELF_NAME");
                                    }
                                    else
                                    {
                                        ownerName = house.owner_name;
                                    }
                                    string title = string.Format(UEGlobal.GetString("HOMELAND_OUTSIDE_TELEPORTTYPE"), ownerName);
                                    // homeland.GoInHouse is passed to the dialog together with the
                                    // region and house.
                                    pDlg.Init(title, homeland.GoInHouse, false, regionID, house);
                                }
                            }
                        }
                        else
                        {
                            DlgHomeObjectMsgShare pDlg = UEGlobal.GetUIMan().OpenDialog<DlgHomeObjectMsgShare>(false);
                            if (pDlg != null)
                            {
                                pDlg.SetTriggerReginId(regionID);
                            }
                        }
                    }
                    break;
                // Normal teleports take no action here; the method still returns true.
                case TELEPORTTYPE.TELEPORTTYPE_NORMAL:
                    break;
            }
            
        }

        // Once the record gate is passed, the result is true whatever the event type; false comes
        // only from a null event or a blocked repeat.
        return true;
    }

    /// <summary>
    /// Maps an object ID to a world object: -1 is the host player, 0 means none, and any other
    /// value is cast to uint for GetUEObjByTid, e.g. -2 becomes 4294967294.
    /// </summary>
    private UEObject GetObjectByID(int id)
    {
        if (id == -1)
        {
            return UEGlobal.GetHostPlayer();
        }
        else if (id == 0)
        {
            return null;
        }

        return mCurWorld.GetUEObjByTid((uint)id);
    }
}
