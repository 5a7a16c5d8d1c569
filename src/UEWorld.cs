/*
 * Represents one loaded game instance. Init looks up the instance's config and fills a fixed array
 * of eight object managers, and it registers AfterLoad as the scene's OnEnterScene callback.
 * LoadWorld then passes the instance path to the shared scene, and AfterLoad marks the world
 * loaded and sets up music, shadows and UI. Tick is idle until then; after that it runs timed
 * region checks, ticks every manager, shadows and debug drawing. Region tracking compares the
 * regions around the host (or the camera) with the previous set, fires leave then enter events,
 * and updates task notifications. Release reverses this, and the remaining methods are queries and
 * scene or camera helpers that fall back when no scene is set.
 */
using System;
using System.IO;
using System.Timers;
using System.Collections.Generic;
using UnityEngine;

public class UEWorld
{
    /// <summary>
    /// Creates the manager array with MAX_MANAGER_BYTYPE empty slots, which stay empty until Init
    /// calls CreateManagers. It also creates the quick region counter with a 1000 period and the
    /// slow one with a 3000 period. InstanceID stays -1 and WorldLoaded stays false until Init and
    /// AfterLoad run.
    /// </summary>
    public UEWorld(WorldType worldType, UEGameRun gameRun)
    { 
        mWorldType = worldType;	
        mGameRun = gameRun;

        mLstManagers = new UEManager[MAX_MANAGER_BYTYPE];

        mCntRegionQuickCheck = new UECounter();
        mCntRegionQuickCheck.period = REGION_CHECK_PERIOD_MS;
        // TickRegionInfo calls the same Reset(false) each time a period elapses, so both counters
        // start in the state they return to after every period.
        mCntRegionQuickCheck.Reset(false);

        mCntRegionSlowCheck = new UECounter();
        mCntRegionSlowCheck.period = RegionSlowCheckPeriod;
        mCntRegionSlowCheck.Reset(false);


        mCurInRegions.Clear();
        mNewInRegions.Clear();

        mWorldEventHandler = new UEWorldEvent(this);
        mShadowManager = new ShadowManager();
        // -1 means no instance has been assigned yet; Init overwrites it.
        InstanceID = -1;
        WorldLoaded = false;
    }

    public int InstanceID { get; set; }
    public InstanceInfo InstInfo { get; private set;}
    public bool WorldLoaded { get;private set;}
    public BelraVex.UEDebugRender DebugRect { get; set; }

    /// <summary>
    /// Post-increment returns the current stamp and then advances it, so the first call gives 0 and
    /// the next gives 1. Being a uint, it wraps to 0 after 4294967295.
    /// </summary>
    public uint GetBornStamp()
    {
        return mBornStamp++;
    }

    /// <summary>
    /// Returns null until LoadWorld has assigned mScene.
    /// </summary>
    public BelraVex.UECollideHMap GetCollideHMap()
    {
        if (mScene == null)
        return null;

        return mScene.Terrain.CollideHMap;
    }

	/// <summary>
	/// Init must run before LoadWorld, because LoadWorld returns false while InstInfo is null.
	/// InstanceID is stored even when the lookup fails; in that case Init returns false before it
	/// registers the callback or creates any managers.
	/// </summary>
	public bool Init(int instid)
	{
        InstanceID = instid;
        UEInstance insts = UEGlobal.GetInsanceConf();
        InstInfo = insts != null ? insts.GetInstanceInfo(InstanceID) : null;

        
        if (InstInfo == null)
            return false;

        // This hooks AfterLoad onto the shared scene root, so scene entry completes this world's
        // setup. Release sets the hook back to null.
        BelraVex.BelraVexRoot.Scene.OnEnterScene = AfterLoad;

        //enter world we load some managers and load the scene generally
        CreateManagers();

        return true;
	}

    /// <summary>
    /// Returns false if the world is already loaded or Init found no InstInfo. resetdata selects
    /// LoadScnDataAndCache; otherwise LoadScene is used. WorldLoaded only becomes true later, in
    /// AfterLoad, so Tick stays idle in between.
    /// </summary>
    public bool LoadWorld(bool resetdata)
    {
        if (WorldLoaded)
        {
            BelraVex.UELogMan.LogError("scene couldn't be loaded twice!");
            return false;
        }
            
        if (InstInfo == null)
			return false;
        
        // AfterLoad's debug log subtracts this timestamp to report how long the load took.
        mLoadTime = Time.realtimeSinceStartup;

        if (UEPlatform.Platform.ShowLoadDebugLog)
        {
            BelraVex.UELogMan.LogMsg("begin LoadWorld: " + InstInfo.Path + " time: " + Time.realtimeSinceStartup);
        }
        // From here on, ground height, ray traces and the other scene queries use the real scene
        // instead of their fallbacks.
        mScene = BelraVex.BelraVexRoot.Scene;

        if (UEGlobal.GetGame() != null)
        {
            // Ping calculation is switched off for the whole load; AfterLoad switches it back on.
            UEGlobal.GetGame().LocalInfo.SetCalocPingState(false);
        }


        BelraVex.ScnLoadParam scnPar = new BelraVex.ScnLoadParam(InstInfo.Path);

        scnPar.DataSet = InstInfo.DataSet;

        // Garbage collection is skipped only when the loading type is FIRST_LOGIN.
        scnPar.SkipGC = UEGlobal.GetGame().LoadType == UEGame.LOADING_TYPE.FIRST_LOGIN;

        //enter scene
		if(resetdata)
		{
            mScene.LoadScnDataAndCache(scnPar);
		}else{
            mScene.LoadScene(scnPar);
		}

		return true;
	}
	
	/// <summary>
	/// Teardown order matters here. Shadows leave the scene and world-once event records are reset.
	/// Managers are then released, and leave events fire for the regions the host is still in. Only
	/// after that is the scene callback removed and the scene unloaded. resetdata selects
	/// UnLoadSceneSimple, matching the choice made in LoadWorld.
	/// </summary>
	public void Release(bool resetdata)
	{
        if (mShadowManager != null)
        {
            mShadowManager.OnLeaveScene();
        }

        UEChaorsWarMan.DestorylineRender();
        ShaderDef.ResetHomeShaderProperties();
        RegionEventOnLeave();
        ReleaseManagers();
        // Fires leave events for each region still in mCurInRegions, so leaving the world acts
        // like walking out of every region. This runs after ReleaseManagers, so manager getters
        // return null during those events.
        LeaveRegions(mCurInRegions);
        BelraVex.BelraVexRoot.Scene.OnEnterScene = null;
	    // changescene starts as true only for the START_GAME loading type. With resetdata it is
	    // also forced to true when the resource loading level is LOW.
	    bool changescene = UEGlobal.GetGame().LoadType == UEGame.LOADING_TYPE.START_GAME;

        if (resetdata)
        {
            BelraVex.RESOURCE_LOADING_LEVEL loadlevel =  UEMainFrame.GetResourceLoadLevel();
            if (loadlevel == BelraVex.RESOURCE_LOADING_LEVEL.LOW)
                changescene = true;
            BelraVex.BelraVexRoot.Scene.UnLoadSceneSimple(changescene);
        }
        else
        {
            BelraVex.BelraVexRoot.Scene.UnLoadScene(changescene);
        }

        if (UEGlobal.GetHomelandMan() != null)
        {
            // Turns off home action animations; AfterLoad turns them back on.
            UEGlobal.GetHomelandMan().SetHomeActionAnimation(false);
        }
	}

    /// <summary>
    /// Toggles the HEIGHT_MAP bit in _IsDebug, and flag takes the new state. For example, with
    /// _IsDebug at 0 the bit is set and flag is true. While the bit is set, Tick redraws the
    /// collider lines around the host every tick, and size is written to the terrain's debug
    /// parameters.
    /// </summary>
    public void DebugTerrainColliderLine(float size)
    {
        if (mScene == null)
            return;
        bool flag = false;
        if (BelraVex.UEDebugRender.IsDebug(_IsDebug, BelraVex.DEBUG_FLAG.HEIGHT_MAP))
        {
            _IsDebug &= ~(int)BelraVex.DEBUG_FLAG.HEIGHT_MAP;
            flag = false;
        }
        else
        {
            _IsDebug |= (int)BelraVex.DEBUG_FLAG.HEIGHT_MAP;
            flag = true;
        }

        if (mScene.Terrain != null)
        {
            BelraVex.UEScene.IsDebug = flag;
            mScene.Terrain.DebugParam.Size = size;
            mScene.Terrain.DebugColliderLine(flag, Vector3.zero);
        }
          
    }

    /// <summary>
    /// Toggles the CONVEX_DATA bit and pushes the new on or off state to static convex hulls,
    /// dynamic convex data, the scene's collision manager and the home furniture manager. All of
    /// this happens only when the scene has a terrain.
    /// </summary>
    public void DebugConvexCollision()
    {
        if (mScene == null)
            return;
        bool flag = false;
        if (BelraVex.UEDebugRender.IsDebug(_IsDebug, BelraVex.DEBUG_FLAG.CONVEX_DATA))
        {
            _IsDebug &= ~(int)BelraVex.DEBUG_FLAG.CONVEX_DATA;
            flag = false;
        }
        else
        {
            _IsDebug |= (int)BelraVex.DEBUG_FLAG.CONVEX_DATA;
            flag = true;
        }

        if (mScene.Terrain != null)
        {
            var enumDict = mScene.GetTerrDataDict(BelraVex.TERRAINDATA_TYPE.CONVEX_HULL);
            if (enumDict != null)
            {
                var enumerator = enumDict.GetEnumerator();
                while (enumerator.MoveNext())
                {
                    // The as cast makes entries of any other type come out null, and those are
                    // skipped.
                    var v = enumerator.Current.Value as BelraVex.UECollide;
                    if (v != null)
                    {
                        v.DebugRender(flag);
                    }
                }
            }

            enumDict = mScene.GetTerrDataDict(BelraVex.TERRAINDATA_TYPE.DYN_CONVEX_DATA);
            if (enumDict != null)
            {
                var enumerator = enumDict.GetEnumerator();
                while (enumerator.MoveNext())
                {
                    var v = enumerator.Current.Value as BelraVex.UEDynCollideData;
                    if (v != null)
                    {
                        v.DebugRender(flag);
                    }
                }
            }

            mScene.CollisioinMan.DebugRender = flag;

            UEHomeFurnitureMan man = GetManager(UEManager.MAN_TYPE.MAN_HOME_FUR) as UEHomeFurnitureMan;
            if (man != null)
            {
                man.DebugRender(flag);
            }
        }
    }

    /// <summary>
    /// Scene-entry callback registered in Init. Setting WorldLoaded first lets Tick start running
    /// and stops LoadWorld from loading again. Shadow rotation and enable values come from
    /// InstInfo. The ping and home animation switches undo what LoadWorld and Release turned off.
    /// </summary>
    public void AfterLoad()
    {
        if (UEPlatform.Platform.ShowLoadDebugLog)
        {
            BelraVex.UELogMan.LogMsg("after LoadWorld: " + InstInfo.Path + " cost time: " + (Time.realtimeSinceStartup - mLoadTime));
        }
        var image_effect = UEGlobal.GetCurImageEffect();
        if(image_effect!=null)
        {
            // Clears any image effects left active from the previous scene.
            image_effect.ResetAllEffect();
        }
        WorldLoaded = true;
        UEGlobal.GetGame().OnLoadingFinished();
        InitEnvironment();


        if (mShadowManager != null)
        {
            mShadowManager.LoadShadowMaterial();
            mShadowManager.OnEnterScene(InstInfo.shadowRotationX, InstInfo.shadowRotationY, InstInfo.shadowEnable);
        }

        DlgMainTask task = UEGlobal.GetUIMan().GetDialog<DlgMainTask>();
        if (task != null)
        {
            task.OnWorldChanged();
        }

        if (UEGlobal.GetGame() != null)
        {
            UEGlobal.GetGame().LocalInfo.SetCalocPingState(true);
        }

        if (UEGlobal.GetHomelandMan() != null)
        {
            UEGlobal.GetHomelandMan().SetHomeActionAnimation(true);
        }

        if (UEGlobal.GetAutoMoveAgent() != null)
        {
            UEGlobal.GetAutoMoveAgent().FinishedOnLoadWorld();
        }
    }

    /// <summary>
    /// Passes true to Reset on both counters, unlike the false that TickRegionInfo uses after each
    /// elapsed period. The slow counter is reset through ResetRegionSlowCheck.
    /// </summary>
    public void ResetRegionCheckCnt()
    {
        if (mCntRegionQuickCheck != null)
        {
            mCntRegionQuickCheck.Reset(true);
        }

        ResetRegionSlowCheck(true);
    }

    public void ResetRegionSlowCheck(bool isFull)
    {
        if (mCntRegionSlowCheck != null)
        {
            mCntRegionSlowCheck.Reset(isFull);
        }
    }

	/// <summary>
	/// Starts the instance's configured background music; it does nothing when InstInfo is null.
	/// </summary>
	private void InitEnvironment()
    {        
		
        if(InstInfo!=null)
        {
		    //try play backgroud music
            BelraVex.BelraVexRoot.SoundMan.PlayBackGroundSound(InstInfo.BackMusic);
        }
	}

    /// <summary>
    /// Fills eight slots, each indexed by its MAN_TYPE constant. The array has MAX_MANAGER_BYTYPE
    /// (8) entries, so every constant used here must be in the range 0..7, or the assignment
    /// throws. Each manager receives this world.
    /// </summary>
    void CreateManagers()
    {   
        //Player
        UEPlayerMan playerMan = new UEPlayerMan(this);
        mLstManagers[UEManager.MAN_TYPE.MAN_PLAYER] = playerMan;

        /// NPC
        UENPCMan npcMan = new UENPCMan(this);
        mLstManagers[UEManager.MAN_TYPE.MAN_NPC] = npcMan;

        //subobj
        UESubObjMan subObjMan = new UESubObjMan(this);
        mLstManagers[UEManager.MAN_TYPE.MAN_SUBOBJ] = subObjMan;

        //MMV
        UEMatterMan matterMan = new UEMatterMan(this);
        mLstManagers[UEManager.MAN_TYPE.MAN_MATTER] = matterMan;

        //wedding car
        UEWeddingCarMan wedMan = new UEWeddingCarMan(this);
        mLstManagers[UEManager.MAN_TYPE.MAN_WEDDING_CAR] = wedMan;

        //home island free place
        UEHomeLandObjMan hlObjMan = new UEHomeLandObjMan(this);
        mLstManagers[UEManager.MAN_TYPE.MAN_HOME_LAND_OBJ] = hlObjMan;

        //home island furniture
        UEHomeFurnitureMan hlMan = new UEHomeFurnitureMan(this);
        mLstManagers[UEManager.MAN_TYPE.MAN_HOME_FUR] = hlMan;

        //maid outside home island furniture
        UEMaidObjMan maidObjMan = new UEMaidObjMan(this);
        mLstManagers[UEManager.MAN_TYPE.MAN_HOME_MAID] = maidObjMan;
    }

	/// <summary>
	/// Calls OnLeaveWorld on each manager and then clears its slot. Afterwards, GetManager and the
	/// typed getters return null, and Tick skips the slot.
	/// </summary>
	private void ReleaseManagers()
    {
        for (int i = 0; i < MAX_MANAGER_BYTYPE; i++)
        {
            if (mLstManagers[i] != null)
            {
                mLstManagers[i].OnLeaveWorld();
                mLstManagers[i] = null;
            }
        }
	}

    /// <summary>
    /// Runs in two passes, so every manager leaves before any manager re-enters. Unlike
    /// ReleaseManagers, the slots keep the same instances.
    /// </summary>
    public void ResetManagers()
    {
        for (int i = 0; i < MAX_MANAGER_BYTYPE; i++)
        {
            if (mLstManagers[i] != null)
            {
                mLstManagers[i].OnLeaveWorld();
            }
        }


        for (int i = 0; i < MAX_MANAGER_BYTYPE; i++)
        {
            if (mLstManagers[i] != null)
            {
                mLstManagers[i].OnEnterWorld(this);
            }
        }
    }

    /// <summary>
    /// Indices outside 0..MAX_MANAGER_BYTYPE-1 return null instead of throwing.
    /// </summary>
    public UEManager GetManager(int n)
    {
        if (MAX_MANAGER_BYTYPE > n && n >= 0)
            return mLstManagers[n];

        return null;
    }

    public void ResetDynRegionInfo()
    {
        if (mScene != null)
            mScene.ResetValidDynRegion();
    }

    public void SetDynRegionValid(uint region, bool valid)
    {
        if (mScene != null)
            mScene.SetDynRegionValid(region, valid);
    }

    /// <summary>
    /// Fills enter and leave with the region changes and returns whether anything changed. Regions
    /// are matched by ID, not by reference. For example, current {1,2} and new {2,3} give leave [1]
    /// and enter [3], and mCurInRegions becomes {2,3}. When the IDs match, mCurInRegions is left as
    /// it is.
    /// </summary>
    bool CalcCurRegionDiff(List<BelraVex.UEScnDataRegion> enter, List<BelraVex.UEScnDataRegion> leave)
    {
        enter.Clear();
        leave.Clear();
        bool hasDiff = false;

        Vector3 host_pos = UEGlobal.INVALID_POS;

        if (UEGlobal.GetHostPlayer() != null)
        {
            host_pos = UEGlobal.GetHostPlayer().GetPos();
        }
        else
        {
            // With no host player, the camera's main position is used, so regions can still be
            // tracked before a host exists.
            host_pos = UEGlobal.GetCamera().MainPosition;
        }

        // The current set is cleared without any leave events. The next valid position therefore
        // reports every region it is in as entered.
        if (host_pos == UEGlobal.INVALID_POS)
        {
            //host position is invalid, it may happens on load map!            
            mCurInRegions.Clear();
            //the state hasn't change! no need to trigger events!           
            return false;
        }

        if (mScene != null && mWorldEventHandler != null)
        {
            //查找 主角站的区域的所有区域ID
            mScene.BuildPosInRegions(host_pos, mNewInRegions, mWorldEventHandler.CheckRegionEventReq);
        }

        if (mNewInRegions == null || mNewInRegions.Count == 0)
        {
            // No regions now: every previously current region counts as left.
            if (mCurInRegions.Count > 0)
            {
                leave.AddRange(mCurInRegions);
                hasDiff = true;
            }
        }
        else
        {
            // No previous regions: every new region counts as entered, with no ID comparison
            // needed.
            if (mCurInRegions.Count == 0)
            {
                enter.AddRange(mNewInRegions);
                hasDiff = true;
            }
            else
            {
                //leave
                for (int i = 0; i < mCurInRegions.Count; i++)
                {
                    // Any current region whose ID is missing from the new set has been left. This
                    // comparison, and the one below, costs current count times new count.
                    if (mNewInRegions.Find((rg) =>
                    {
                        return rg.ID == mCurInRegions[i].ID;
                    }) == null)
                    {
                        leave.Add(mCurInRegions[i]);
                        hasDiff = true;
                    }
                }

                //enter
                for (int i = 0; i < mNewInRegions.Count; i++)
                {
                    if (mCurInRegions.Find((rg) =>
                    {
                        return rg.ID == mNewInRegions[i].ID;
                    }) == null)
                    {
                        enter.Add(mNewInRegions[i]);
                        hasDiff = true;
                    }
                }
            }
        }

        // The old set is replaced only on change, so later calls compare against the most recent
        // set that was acted on.
        if (hasDiff)
        {
            mCurInRegions.Clear();
            if (mNewInRegions != null)
            {
                mCurInRegions.AddRange(mNewInRegions);
            }
        }

        return hasDiff;
    }

    /// <summary>
    /// Handles every region the host has left: it runs the region's leave events, removes
    /// notifications for tasks requested by that region, and tells the league activity manager
    /// about leaving a TRADE_UNIONS (War) or TRADE_DINNER (Dinner) region. Null entries are
    /// skipped.
    /// </summary>
    void LeaveRegions(List<BelraVex.UEScnDataRegion> LeaveRegions)
    {
        var taskMan = UEGlobal.GetTaskMan();
        var hostTask = UEGlobal.GetHostTaskMan();
        //离开的碰撞域中存在事件，进行事件执行
        for (int i = 0; i < LeaveRegions.Count; i++)
        {
            if (LeaveRegions[i] == null)
                continue;
            List<BelraVex.UEScnRegionEvent> leaveEvent = LeaveRegions[i].LstLeaveRegionEvent;
            uint regionID = LeaveRegions[i].ID;
            if (leaveEvent != null)
            {
                for (int j = 0; j < leaveEvent.Count; j++)
                {
                    mWorldEventHandler.ExcuteRegionEvent(leaveEvent[j], regionID);
                }
            }

            //task acception region check
            if (taskMan != null && hostTask != null)
            {
                List<uint> regionTasks = taskMan.GetRegionRequestTask(LeaveRegions[i].ID);
                if (regionTasks != null)
                {
                    for (int j = 0; j < regionTasks.Count; j++)
                    {
                        // The dialog is looked up but not opened, so the removal only takes effect
                        // when the dialog already exists.
                        DlgNewTaskNotify notify = UEGlobal.GetUIMan().GetDialog<DlgNewTaskNotify>();
                        if (notify != null)
                        {
                            notify.RemoveNewTask(regionTasks[j]);
                        }
                    }
                }
            }

            if (LeaveRegions[i].RegionPKType == BelraVex.REGION_PKTYPE.TRADE_UNIONS)
            {
                // Leaving a TRADE_UNIONS region also removes the freewar buff task that is named
                // in the league activity config.
                LEAGUE_ACTIVITY_CONFIG cfg = UEDataUtil.GetLeagueActivityConfig();
                if (cfg != null)
                {
                    // Unlike the region tasks above, this lookup goes through OpenDialog with
                    // false instead of GetDialog.
                    DlgNewTaskNotify notify = UEGlobal.GetUIMan().OpenDialog<DlgNewTaskNotify>(false);
                    if (notify != null)
                    {
                        notify.RemoveNewTask((uint)cfg.freewar_buff_task_id);
                    }
                }

                if (UEGlobal.GetLeagueActivityMan() != null)
                {
                    UEGlobal.GetLeagueActivityMan().OnLeaveLeagueRegion(UELeagueActivityMan.LeagueActivityType.War);
                }
            }
            else if (LeaveRegions[i].RegionPKType == BelraVex.REGION_PKTYPE.TRADE_DINNER)
            {
                //离开婚宴领地
                if (UEGlobal.GetLeagueActivityMan() != null)
                {
                    UEGlobal.GetLeagueActivityMan().OnLeaveLeagueRegion(UELeagueActivityMan.LeagueActivityType.Dinner);
                }
            }
        }
    }

    /// <summary>
    /// Removes the new-task notifications for tasks requested by each region that was left, if the
    /// task managers exist. TickRegionInfo runs it right after LeaveRegions.
    /// </summary>
    void LeaveRegionsTaskCheck(List<BelraVex.UEScnDataRegion> LeaveRegions)
    {
        var taskMan = UEGlobal.GetTaskMan();
        var hostTask = UEGlobal.GetHostTaskMan();
        for (int i = 0; i < LeaveRegions.Count; i++)
        {
            if (LeaveRegions[i] == null)
                continue;

            //task acception region check
            if (taskMan != null && hostTask != null)
            {
                List<uint> regionTasks = taskMan.GetRegionRequestTask(LeaveRegions[i].ID);
                if (regionTasks != null)
                {
                    for (int j = 0; j < regionTasks.Count; j++)
                    {
                        DlgNewTaskNotify notify = UEGlobal.GetUIMan().GetDialog<DlgNewTaskNotify>();
                        if (notify != null)
                        {
                            notify.RemoveNewTask(regionTasks[j]);
                        }
                    }
                }
            }
        }
    }


    /// <summary>
    /// Mirror of LeaveRegions for regions just entered: it runs each region's enter events and
    /// notifies the league activity manager for TRADE_UNIONS and TRADE_DINNER regions. Task
    /// notifications are added separately, by EnterRegionTaskCheck.
    /// </summary>
    void EnterRegions(List<BelraVex.UEScnDataRegion> EnterRegions)
    {
        //进入的碰撞域中存在事件，进行事件执行 
        for (int i = 0; i < EnterRegions.Count; i++)
        {
            if (EnterRegions[i] == null)
                continue;
            List<BelraVex.UEScnRegionEvent> enterEvent = EnterRegions[i].LstEnterRegionEvent;
            uint regionID = EnterRegions[i].ID;
            if (enterEvent != null)
            {
                for (int j = 0; j < enterEvent.Count; j++)
                {
                    mWorldEventHandler.ExcuteRegionEvent(enterEvent[j], regionID);
                }
            }

            if (EnterRegions[i].RegionPKType == BelraVex.REGION_PKTYPE.TRADE_UNIONS)
            {
                //check if can receive league war target
                UEPlayerUtil.CheckCanReceiveLeagueWarTask();
               
                if (UEGlobal.GetLeagueActivityMan() != null)
                {
                    UEGlobal.GetLeagueActivityMan().OnEnterLeagueRegion(UELeagueActivityMan.LeagueActivityType.War);
                }
				
		    }
            else if (EnterRegions[i].RegionPKType == BelraVex.REGION_PKTYPE.TRADE_DINNER)
            {                
                //进入婚宴领地
                if (UEGlobal.GetLeagueActivityMan() != null)
                {
                    UEGlobal.GetLeagueActivityMan().OnEnterLeagueRegion(UELeagueActivityMan.LeagueActivityType.Dinner);
                }
            }
        }
    }


    /// <summary>
    /// For each region, this adds a notification for each region-requested task that the host can
    /// take manually right now. It opens the dialog when a task qualifies. The slow timer also
    /// calls it with mCurInRegions, so tasks that become available while the host stays inside a
    /// region still appear.
    /// </summary>
    void EnterRegionTaskCheck(List<BelraVex.UEScnDataRegion> EnterRegions)
    {
        var taskMan = UEGlobal.GetTaskMan();
        var hostTask = UEGlobal.GetHostTaskMan();
        for (int i = 0; i < EnterRegions.Count; i++)
        {
            if (EnterRegions[i] == null)
                continue;

            //task acception region check
            if (taskMan != null && hostTask != null)
            {
                List<uint> regionTasks = taskMan.GetRegionRequestTask(EnterRegions[i].ID);
                if (regionTasks != null)
                {
                    for (int j = 0; j < regionTasks.Count; j++)
                    {
                        if (hostTask.CheckCanReceiveTaskMannually(regionTasks[j], false, true))
                        {
                            DlgNewTaskNotify notify = UEGlobal.GetUIMan().OpenDialog<DlgNewTaskNotify>();
                            if (notify != null)
                            {
                                notify.AddNewTask(regionTasks[j]);
                            }
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Does nothing until the event records report DataReady. Every 3000 (slow counter), it
    /// re-checks tasks for the current regions. Every 1000 (quick counter), it computes the region
    /// difference, handles leaves before enters, and then checks zone-based tasks. Because leave
    /// removal runs before enter addition, a task tied to both a left and an entered region ends up
    /// shown if it is receivable.
    /// </summary>
    public void TickRegionInfo(uint deltime)
    {
        if (!UEWorldEvent.EventRecord.DataReady)
            return;
        //1. calc origin centre region
        //2. plot one directory validdynregion search recursive
        //3. trigger event
        if (mCntRegionSlowCheck.IncCounter(deltime))
        {
            // Resetting after each hit restarts the period, so the check repeats instead of firing
            // only once.
            mCntRegionSlowCheck.Reset(false);
            //check available task change            
            EnterRegionTaskCheck(mCurInRegions);
        }

        if (mCntRegionQuickCheck.IncCounter(deltime))
        {
            mCntRegionQuickCheck.Reset(false);

            var taskMan = UEGlobal.GetTaskMan();
            var hostTask = UEGlobal.GetHostTaskMan();
          
            if (CalcCurRegionDiff(mTmpEnterRegions, mTmpLeaveRegions))
            {
                //process event
                //process task acception region check

                LeaveRegions(mTmpLeaveRegions);               
                LeaveRegionsTaskCheck(mTmpLeaveRegions);
                EnterRegions(mTmpEnterRegions);
                EnterRegionTaskCheck(mTmpEnterRegions);
            }

            //task regional check
            if (taskMan != null)
            {
                UEHostPlayer host = UEGlobal.GetHostPlayer();
                DlgNewTaskNotify notify = UEGlobal.GetUIMan().GetDialog<DlgNewTaskNotify>();
                if (host != null)
                {
                    // Each zone maps to one task. A zone whose map is invalid is skipped. A zone
                    // on another instance always removes its task. A zone on this instance adds or
                    // removes its task depending on distance.
                    var enumerator = taskMan._zoneRequestTaskData.GetEnumerator();
                    while (enumerator.MoveNext())
                    {
                        var zone = enumerator.Current.Key;
                        if (zone.isValidMap)
                        {
                            if (InstanceID == zone.mapID)
                            {
                                // Compares squared values to avoid a square root. For example,
                                // with radius 10 the limit is 100: an offset of 12 gives 144,
                                // which is over the limit, so the task is removed. An offset of 8
                                // gives 64, so the task is offered if it is receivable.
                                if (BelraVex.UEMathUtil.SqrMagnitudeH(host.GetPos() - zone.pos.pos) > zone.radius * zone.radius)
                                {
                                    if (notify != null)
                                    {
                                        notify.RemoveNewTask(enumerator.Current.Value);
                                    }
                                }
                                else
                                {
                                    if (hostTask.CheckCanReceiveTaskMannually(enumerator.Current.Value, false, true))
                                    {
                                        if (notify == null)
                                        {
                                            // The dialog is opened lazily, only when a task is
                                            // about to be added, and the opened instance is reused
                                            // for the zones that follow.
                                            notify = UEGlobal.GetUIMan().OpenDialog<DlgNewTaskNotify>();
                                        }
                                        if (notify != null)
                                        {
                                            notify.AddNewTask(enumerator.Current.Value);
                                        }
                                    }
                                }
                            }
                            else
                            {
                                if (notify != null)
                                {
                                    notify.RemoveNewTask(enumerator.Current.Value);
                                }
                            }
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Clears the records of world-once region events, so those events can fire again in the next
    /// world.
    /// </summary>
    void RegionEventOnLeave()
    {
        UEWorldEvent.EventRecord.ResetWorldOnceEventRecords();
    }

    /// <summary>
    /// Does nothing before AfterLoad. The order is: region checks, then each manager in slot order,
    /// then shadows, then debug drawing.
    /// </summary>
    public void Tick(uint deltime)
    {
        if (!WorldLoaded)
            return;
        TickRegionInfo(deltime);
        for (int i = 0; i < mLstManagers.Length; i++)
        {
            if (mLstManagers[i] != null)
            {
                mLstManagers[i].Tick(deltime);
            }
        }

        if (mShadowManager != null)
        {
            mShadowManager.Tick();
        }

        // While the HEIGHT_MAP debug bit is set, collider lines are redrawn around the host's
        // position on every tick.
        if (BelraVex.UEDebugRender.IsDebug(_IsDebug, BelraVex.DEBUG_FLAG.HEIGHT_MAP))
        {
            if (mScene != null && mScene.Terrain != null)
            {
                if (UEGlobal.GetHostPlayer() != null)
                {
                    mScene.Terrain.DebugColliderLine(true, UEGlobal.GetHostPlayer().GetPos());
                }
            }
        }
        if (DebugRect != null)
        {
            DebugRect.Update();
        }
    }

    /// <summary>
    /// Without a scene, the input y is returned, so callers treat the point as already on the
    /// ground.
    /// </summary>
    public float GetGroundHeight(Vector3 pos)
    {
		if (mScene != null)
			return mScene.GetGroundHeight(pos);
		return pos.y;
    }

    /// <summary>
    /// The fallback also reports a straight-up normal, so the out value is always assigned.
    /// </summary>
    public float GetGroundHeight(Vector3 pos, out Vector3 normal)
    {
        if (mScene != null)
            return mScene.GetGroundHeight(pos, out normal);
        normal = Vector3.up;
        return pos.y;
    }

    /// <summary>
    /// Always reports a water height of 0.
    /// </summary>
    public void GetWaterHeight(Vector3 pos, out float height)
    {
        height = 0;
    }

    /// <summary>
    /// Anything at or below the reported water height counts as under water. With the height at 0,
    /// y = -0.5 and y = 0 return true, and y = 0.1 returns false.
    /// </summary>
    public bool IsUnderWater(Vector3 pos)
    {
        float waterhei = 0;
        GetWaterHeight(pos, out waterhei);
        if (waterhei < pos.y)
            return false;

        return true;

    }


    /// <summary>
    /// Non-positive IDs return null. Otherwise the ID's category selects the global lookup for an
    /// NPC, player, matter or subobject. Only the NPC and player lookups receive onlyAlive. An ID
    /// in none of these categories returns null.
    /// </summary>
    public UEObject GetObject(long idObj, uint bornStamp = 0, bool onlyAlive = false)
    {
        if (idObj <= 0)
            return null;

        UEObject obj = null;
        if (UENetDef.IsNPCID(idObj))
        {
            obj = UEGlobal.GetNPC(idObj, bornStamp, onlyAlive);
        }
        else if (UENetDef.IsPlayerID(idObj))
        {
            obj = UEGlobal.GetPlayer(idObj, bornStamp, onlyAlive);
        }
        else if (UENetDef.IsMatterID(idObj))
        {
            obj = UEGlobal.GetMatter(idObj, bornStamp);
        }
        else if (UENetDef.IsSubObjID(idObj))
        {
            obj = UEGlobal.GetSubObj(idObj, bornStamp);
        }

        return obj;
    }

    /// <summary>
    /// purpose selects which scene layers to trace and which managers to include. An unknown
    /// purpose leaves both masks at 0, so the result is false. The results are ORed, so it returns
    /// true if any stage reports a hit.
    /// </summary>
    public bool RayTrace(BelraVex.UERayTrace trace, uint purpose)
    {
        uint scntype = 0;
        uint mantype = 0;
        bool ret = false;

        if (mScene == null)
            return ret;

        switch (purpose)
        {
            case BelraVex.UERayTraceDef.RAYTRACE_FOR_CURRENT_MOUSEPOS:
                scntype = BelraVex.UERayTraceDef.RAYTRACE_SCNTYPE_TERRAIN | BelraVex.UERayTraceDef.RAYTRACE_SCNTYPE_CHARACTER;
                mantype = UEManager.MAN_TYPE.GetTypeMask(UEManager.MAN_TYPE.MAN_PLAYER)
                    | UEManager.MAN_TYPE.GetTypeMask(UEManager.MAN_TYPE.MAN_NPC)
                    | UEManager.MAN_TYPE.GetTypeMask(UEManager.MAN_TYPE.MAN_MATTER);
                break;
            case BelraVex.UERayTraceDef.RAYTRACE_FOR_NETMSG_SYNPOS:
                scntype = BelraVex.UERayTraceDef.RAYTRACE_SCNTYPE_TERRAIN | BelraVex.UERayTraceDef.RAYTRACE_SCNTYPE_SCNOBJ;
                mantype = UEManager.MAN_TYPE.GetTypeMask(UEManager.MAN_TYPE.MAN_MATTER);
                break;
            case BelraVex.UERayTraceDef.RAYTRACE_FOR_CALC_VERTICAL_POS:
                scntype = BelraVex.UERayTraceDef.RAYTRACE_SCNTYPE_TERRAIN;
                mantype = UEManager.MAN_TYPE.GetTypeMask(UEManager.MAN_TYPE.MAN_PLAYER)
                    | UEManager.MAN_TYPE.GetTypeMask(UEManager.MAN_TYPE.MAN_NPC)
                    | UEManager.MAN_TYPE.GetTypeMask(UEManager.MAN_TYPE.MAN_MATTER);
                break;
            case BelraVex.UERayTraceDef.RAYTRACE_FOR_HOMELAND_CLICK:
                scntype = BelraVex.UERayTraceDef.RAYTRACE_SCNTYPE_CHARACTER;
                mantype = UEManager.MAN_TYPE.GetTypeMask(UEManager.MAN_TYPE.MAN_HOME_FUR);
                break;
        }

        if ((scntype & BelraVex.UERayTraceDef.RAYTRACE_SCNTYPE_TERRAIN) != 0)
        {
            // Every selected stage runs even after an earlier stage has hit.
            ret |= mScene.RayTraceTerrain(trace);
        }

        if ((scntype & BelraVex.UERayTraceDef.RAYTRACE_SCNTYPE_SCNOBJ) != 0)
        {
            ret |= mScene.RayTraceSceneObj(trace);
        }

        if ((scntype & BelraVex.UERayTraceDef.RAYTRACE_SCNTYPE_CHARACTER) != 0)
        {
            ret |= RayTraceInManagers(trace, mantype);
        }

        return ret;
    }

    /// <summary>
    /// Goes through the slots in index order and traces each manager whose type bit, from
    /// GetTypeMask(i), is in manMask. Every selected manager is traced, not just the first one that
    /// hits.
    /// </summary>
    protected bool RayTraceInManagers(BelraVex.UERayTrace traceInfo, uint manMask)
    {
        bool result = false;
        for (int i = 0; i < MAX_MANAGER_BYTYPE; i++)
        {
            if ((UEManager.MAN_TYPE.GetTypeMask(i) & manMask) > 0)
            {
                UEManager man = GetManager(i);
                if (man != null)
                {
                    if (man.RayTrace(traceInfo))
                        result = true;
                }
            }
        }
        return result;
    }

    /// <summary>
    /// Only the home furniture manager takes part in brush traces; false when that slot is empty.
    /// </summary>
    public bool BrushTrace(BelraVex.BrushTraceInfo info)
    {
        bool result = false;

        if (GetManager(UEManager.MAN_TYPE.MAN_HOME_FUR) != null)
        {
            if (GetManager(UEManager.MAN_TYPE.MAN_HOME_FUR).BrushTrace(info))
                result = true;
        }

        return result;
    }

    //NPC specific

    public UEObject GetUEObjByTid(uint tid)
    {
        UENPCMan man = GetNPCMan();

        return man.GetNPCByTid(tid);
    }

    /// <summary>
    /// These typed getters read their slot directly; they return null after Release or when the
    /// slot holds a different type.
    /// </summary>
    public UEPlayerMan GetPlayerMan()
    {
        return mLstManagers[UEManager.MAN_TYPE.MAN_PLAYER] as UEPlayerMan;
    }

    public UENPCMan GetNPCMan()
    {
        return mLstManagers[UEManager.MAN_TYPE.MAN_NPC] as UENPCMan;
    }

    public UEMatterMan GetMatterMan()
    {
        return mLstManagers[UEManager.MAN_TYPE.MAN_MATTER] as UEMatterMan;
    }

    public UESubObjMan GetSubObjMan()
    {
        return mLstManagers[UEManager.MAN_TYPE.MAN_SUBOBJ] as UESubObjMan;
    }

    public UEWeddingCarMan GetWeddingCarMan()
    {
        return mLstManagers[UEManager.MAN_TYPE.MAN_WEDDING_CAR] as UEWeddingCarMan;
    }

    public UEHomeLandObjMan GetHomeLandObjMan()
    {
        return mLstManagers[UEManager.MAN_TYPE.MAN_HOME_LAND_OBJ] as UEHomeLandObjMan;
    }

    public UEHomeFurnitureMan GetHomeFurnitureMan()
    {
        return mLstManagers[UEManager.MAN_TYPE.MAN_HOME_FUR] as UEHomeFurnitureMan;
    }

    public UEMaidObjMan GetMaidMan()
    {
        return mLstManagers[UEManager.MAN_TYPE.MAN_HOME_MAID] as UEMaidObjMan;
    }

    #region Tool apis

    /// <summary>
    /// Truncates each coordinate to two decimals, toward zero, through the int cast. For example,
    /// 3.14159 becomes 3.14 and -2.567 becomes -2.56. Without a scene it returns an empty list;
    /// otherwise FindStraightPath replaces the list through its out parameter.
    /// </summary>
    public List<Vector3> GetPathListBetweenTwoPosForHost(Vector3 toPos)
    {
        toPos.x = (int)(toPos.x * 100) / 100f;
        toPos.y = (int)(toPos.y * 100) / 100f;
        toPos.z = (int)(toPos.z * 100) / 100f;
        List<Vector3> pathKeys = new List<Vector3>();

        if (mScene == null)
            return pathKeys;
        Vector3 fromPos = UEGlobal.GetHostPlayer().GetPos();
        mScene.FindStraightPath(UEGlobal.GetHostPlayer().PlayerEntity, fromPos, toPos, out pathKeys);
        return pathKeys;
    }
    #endregion

    /// <summary>
    /// Shadow caster calls are forwarded to the ShadowManager, which exists from construction
    /// onward.
    /// </summary>
    public void AddShadowCaster(UEObject caster)
    {
        if (mShadowManager != null)
        {
            mShadowManager.AddShadowCaster(caster);
        }
    }

    public void RemoveShadowCaster(UEObject caster)
    {
        if (mShadowManager != null)
        {
            mShadowManager.RemoveShadowCaster(caster);
        }
    }

    public void PlayBackMusic(string path, float transsec)
    {
        // transsec is passed for both transition time arguments.
        BelraVex.BelraVexRoot.SoundMan.PlayBackGroundSound(path, transsec, transsec);
    }

    /// <summary>
    /// A timesec of 0 is replaced with 9000000. Targets are tried in priority order: a non-zero
    /// tid, then a valid pos, then the dynamic building name. Each target helper converts seconds
    /// to milliseconds.
    /// </summary>
    public bool CameraLookAt(uint tid, Vector3 pos, string buildname, float timesec = 1)
    {
        if (timesec == 0)
        {
            timesec = 9000000f;
        }

        if (tid != 0)
        {
            return LookAtTIDObject(tid, timesec);
        }
        else if (pos != UEGlobal.INVALID_POS)
        {
            return LookAtPos(pos, timesec);
        }
        else
        {
            return LookAtDynamicBuilding(buildname, timesec);
        }
    }

    /// <summary>
    /// Returns false only when there is no scene or the name is empty. Past that point it returns
    /// true even when the building, its look-at transform or the camera controller is missing. Time
    /// is converted to milliseconds, so 1.5 becomes 1500.
    /// </summary>
    protected bool LookAtDynamicBuilding(string buildname, float timesec)
    {
        if (mScene == null || String.IsNullOrEmpty(buildname))
            return false;

        BelraVex.UEScnDynBuilding localDynBuild = mScene.GetDynamicBuildingByName(buildname);
        if (localDynBuild != null)
        {
            Transform localRefTrans = localDynBuild.GetLookAtTrans();
            if (localRefTrans != null)
            {
                UEGameCamCtrl localCamCtrl = UEGlobal.GetGameRun().CamCtrlMan.GetGameCamCtrl();
                if (localCamCtrl != null)
                    localCamCtrl.LockFaceToPos((uint)(timesec * 1000), localRefTrans.position);
            }
        }
        return true;
    }

    /// <summary>
    /// The config type of tid selects the lookup. NPC and monster configs find the nearest NPC with
    /// that TID, and mine configs find the nearest mine. Other types find nothing. The target must
    /// have an active entity with a model, or an error is logged and false is returned.
    /// </summary>
    protected bool LookAtTIDObject(uint tid, float timesec)
    {
        DATA_TYPE dt;
        DATA_BASE db = UEGlobal.GetDataMan().GetData(tid, ID_SPACE.ID_SPACE_CONFIG, out dt);
        UEObject obj = null;
        if (dt == DATA_TYPE.DT_NPC_CONFIG || dt == DATA_TYPE.DT_MONSTER_CONFIG)
        {
            List<uint> lTid = new List<uint>();
            lTid.Add(tid);
            UENPC npc = (GetNPCMan() != null) ? GetNPCMan().FindNearestNPC(lTid, false, false, false, false) : null;
            if (npc != null)
            {
                obj = npc;
            }
        }
        else if (dt == DATA_TYPE.DT_MINE_CONFIG)
        {
            var mine = (GetMatterMan() != null) ? GetMatterMan().FindNearestMine(tid, false) : null;
            if (mine != null)
            {
                obj = mine;
            }
        }

        if (obj == null || obj.GetActiveEntity(false) == null || obj.GetActiveEntity(false).Model == null)
        {
            BelraVex.UELogMan.LogError("Cannot find the object to look at: TID" + tid);
            return false;
        }

        UEGameCamCtrl localCamCtrl = UEGlobal.GetGameRun().CamCtrlMan.GetGameCamCtrl();
        if (localCamCtrl != null)
            localCamCtrl.LockFaceToPos((uint)(timesec * 1000), UEGlobal.INVALID_POS, obj);
        else
        {
            BelraVex.UELogMan.LogError("LookAtTIDObject error: get look point error no Look point!");
        }
        return localCamCtrl != null;
    }

    /// <summary>
    /// Returns false for INVALID_POS or when no game camera controller exists.
    /// </summary>
    protected bool LookAtPos(Vector3 pos, float timesec)
    {
        if (pos == UEGlobal.INVALID_POS)
            return false;

        UEGameCamCtrl localCamCtrl = UEGlobal.GetGameRun().CamCtrlMan.GetGameCamCtrl();
        if (localCamCtrl != null)
        {
            localCamCtrl.LockFaceToPos((uint)(timesec * 1000), pos);
            return true;
        }

        return false;
    }

    //only dyn building now !
    public bool DissolveDynBuilding(string buildname, BelraVex.DissolveParam param)
    {
        if (mScene == null || param == null)
            return false;

        return mScene.DissolveDynBuilding(buildname, param);
    }

    public bool FadeDynBuilding(string buildname, BelraVex.FadeParam param)
    {
        if (mScene == null)
            return false;

        return mScene.FadeDynBuilding(buildname, param);
    }

    /// <summary>
    /// An empty animation name returns false before the scene is asked to play anything.
    /// </summary>
    public bool PlayDynamicBuildAnim(string buildname, string animname)
    {
        if (mScene == null || String.IsNullOrEmpty(animname))
            return false;

        return mScene.PlayDynamicBuildAnim(buildname, animname);
    }

    /// <summary>
    /// Returns null before LoadWorld has set the scene.
    /// </summary>
    public BelraVex.UEScnData GetScnData(BelraVex.ScnDataType type, uint id)
    {
        if (mScene == null)
            return null;

        return mScene.GetScnData(type, id);
    }

    /// <summary>
    /// The terrain call takes half extents, so xlen 4 and zlen 6 become 2 and 3. Returns null when
    /// there is no scene or terrain.
    /// </summary>
    public List<Vector3> GetRectPointLstOnTerrain(Vector3 pos, float xlen, float zlen)
    {
        if (mScene != null && mScene.Terrain != null)
        {
            return mScene.Terrain.GetRectPointLstOnTerrain(pos, xlen / 2, zlen / 2);
        }
        return null;
    }

    /// <summary>
    /// Fills the caller's vertex, triangle and UV lists through the terrain; false when there is no
    /// scene or terrain.
    /// </summary>
    public bool GetTerrainMesh(Vector3 pos, float size, ref List<Vector3> vlist, ref List<int> trilist, ref List<Vector2> uvList)
    {
        if (mScene != null && mScene.Terrain != null)
        {
            return mScene.Terrain.GetTerrainMesh(pos, size, ref vlist, ref trilist, ref uvList);
        }
        return false;
    }

    /// <summary>
    /// Reflects the region set as of the last quick check that found a change, not the host's live
    /// position.
    /// </summary>
    public bool IsInRegion(uint regionID)
    {
        if (mCurInRegions != null && mCurInRegions.Count > 0)
        {
            for (int i = 0; i < mCurInRegions.Count; i++)
            {
                if (mCurInRegions[i].ID == regionID)
                {
                    return true;
                }
            }
        }

        return false;
    }

    /// <summary>
    /// True when any current region has the TRADE_UNIONS type, the same type that triggers league
    /// war handling on enter and leave.
    /// </summary>
    public bool IsInLeagueWarRegion()
    {
        if (mCurInRegions != null && mCurInRegions.Count > 0)
        {
            for (int i = 0; i < mCurInRegions.Count; i++)
            {
                if (mCurInRegions[i].RegionPKType == BelraVex.REGION_PKTYPE.TRADE_UNIONS)
                {
                    return true;
                }
            }
        }

        return false;
    }

    public void SetShadowLv(int lv)
    {
        if (mShadowManager != null)
        {
            mShadowManager.SetShadowLv((ShadowManager.ShadowLv)lv);
        }
    }

    /// <summary>
    /// 检查是否在某个区域内
    /// </summary>
    /// <param name="regionId"></param>
    /// <returns></returns>
    public bool CheckInRegionById(uint regionId)
    {
        bool isInRegion = false;
        if (mCurInRegions != null)
        {
            for (int i = 0; i < mCurInRegions.Count; i++)
            {
                if (mCurInRegions[i].ID == regionId)
                {
                    isInRegion = true;
                    break;
                }
            }
        }
        return isInRegion;
    }

    /// <summary>
    /// Builds a text report of the scene data files. With bundle loading, it creates the scene's
    /// DebugScnDataMd5 holder on first use and returns a fixed notice until that holder is
    /// initialized. Otherwise it lists each *.bytes file under the scene's Resources data folder,
    /// each with its MD5. It returns an empty string with no scene, or a not-found message when the
    /// folder is missing.
    /// </summary>
    internal string GetScnDataMd5()
    {
        string scnDataMd5 = string.Empty;
        if (BelraVex.BelraVexRoot.LoadFromBundle)
        {
            if (mScene != null && mScene.ScnDataMd5 == null)
                mScene.ScnDataMd5 = new BelraVex.DebugScnDataMd5();
            if (mScene != null && mScene.ScnDataMd5 != null)
            {
                if (!mScene.ScnDataMd5.IsInit)
                {
                    scnDataMd5 = "从包中加载的资源需要跳一次图才能显示";
                }

                else scnDataMd5 = mScene.ScnDataMd5.GetScnDataMd5();
            }
        }
        else
        {
            if (mScene == null)
                return scnDataMd5;
            // The folder is Application.dataPath + "/Resources/" + the path derived from ScenePath
            // + "data".
            var path = Application.dataPath + "/Resources/" + BelraVex.BelraVexFileUtil.GetPathByName(mScene.ScenePath) + "data";
            DirectoryInfo Folder = new DirectoryInfo(Path.GetFullPath(path));
            if (!Folder.Exists)
            {
                scnDataMd5 = "not find data in " + path;
                return scnDataMd5;
            }
            FileInfo[] Paths = Folder.GetFiles("*.bytes");
            if (Paths != null)
            {
                for (int i = 0; i < Paths.Length; i++)
                {
                    // FileStream with only FileMode.Open requests read-write access, which fails
                    // on a read-only file, so the attributes are set to Normal first.
                    Paths[i].Attributes = FileAttributes.Normal;
                    scnDataMd5 += Paths[i].Name;
                    FileStream bundleStream = new FileStream(Paths[i].FullName, FileMode.Open);
                    if (bundleStream != null)
                    {
                        var md5 = BelraVex.UESysUtil.GetMD5Str(bundleStream);
                        scnDataMd5 += " md5: \n" + md5;
                        bundleStream.Close();
                        bundleStream = null;
                    }
                    scnDataMd5 += "\n";
                }
            }
        }

        return scnDataMd5;
    }

    /// <summary>
    /// Must be at least one more than the largest MAN_TYPE index used in CreateManagers. Both
    /// periods are in the same unit as the deltime passed to Tick.
    /// </summary>
    const int MAX_MANAGER_BYTYPE = 8;
    const uint REGION_CHECK_PERIOD_MS = 1000;
    const uint RegionSlowCheckPeriod = 3000;

    protected UEGameRun mGameRun;
    protected WorldType mWorldType;
    /// <summary>
    /// Source of the values returned by GetBornStamp, starting at 0.
    /// </summary>
    protected uint mBornStamp;

    /// <summary>
    /// Indexed by MAN_TYPE constants, and also by loop index in Tick, ReleaseManagers and
    /// RayTraceInManagers.
    /// </summary>
    protected UEManager[] mLstManagers;
    ShadowManager mShadowManager;

    //region data
    protected BelraVex.UEScene mScene;

    /// <summary>
    /// The regions the host was last found in; written only by CalcCurRegionDiff, which also clears
    /// it when the position is invalid.
    /// </summary>
    protected List<BelraVex.UEScnDataRegion> mCurInRegions = new List<BelraVex.UEScnDataRegion>();

    // The regions the host is in
    public List<BelraVex.UEScnDataRegion> GetCurInRegions()
    {
        // Returns the live list, not a copy, so changes made by a caller affect the next region
        // comparison.
        return mCurInRegions;
    }

    /// <summary>
    /// Scratch list that BuildPosInRegions fills with the regions at the current position on each
    /// quick check.
    /// </summary>
    protected List<BelraVex.UEScnDataRegion> mNewInRegions = new List<BelraVex.UEScnDataRegion>();

    /// <summary>
    /// Reused on every quick check; CalcCurRegionDiff clears it before filling it.
    /// </summary>
    protected List<BelraVex.UEScnDataRegion> mTmpEnterRegions = new List<BelraVex.UEScnDataRegion>();

    /// <summary>
    /// Reused like mTmpEnterRegions; it holds the regions left since the previous change.
    /// </summary>
    protected List<BelraVex.UEScnDataRegion> mTmpLeaveRegions = new List<BelraVex.UEScnDataRegion>();

    public Dictionary<int, int> sceneVarInfo = new Dictionary<int, int>();


    protected UECounter mCntRegionQuickCheck;
    protected UECounter mCntRegionSlowCheck;

    public LineRenderer lineRender;

    protected UEWorldEvent mWorldEventHandler;

    /// <summary>
    /// Bit set of DEBUG_FLAG values; the debug toggles flip single bits, and Tick reads HEIGHT_MAP.
    /// </summary>
    int _IsDebug = 0;
    /// <summary>
    /// Real time when LoadWorld started, read by AfterLoad's debug log.
    /// </summary>
    float mLoadTime;
}
