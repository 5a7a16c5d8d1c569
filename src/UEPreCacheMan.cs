/*
 * Drives in-game asset preloading and draws several on-screen debug profilers. UEPreCacheMan is a
 * static front that lazily creates one shared UEGamePreCacheMan. When scene pre-caching is on and
 * assets load from bundles, it forwards preload and monster queries to that shared instance.
 * UEGamePreCacheMan keeps PreCacheInfo entries keyed by GAME_PRECACHE_DEFINE value: PreCache
 * starts every cache in one entry, Release resets all entries except the monster one, and Reset
 * empties the map. The asset and entity profilers move UEProfiler's shared mCurDispPosX and
 * mCurDispPosY as they draw, so each later label starts where the previous one left off.
 */
using BelraVex;
using System.Collections.Generic;

public class UEGamePreCacheMan
{
    /// <summary>
    /// 预加载结束时调用的函数
    /// </summary>
	public System.Action OnPreCached { get; set; }

    /// <summary>
    /// Leaves DicCacheInfo null; it is set only through its public setter, and until then
    /// IsMonsterInLst returns false and Reset leaves it alone.
    /// </summary>
    public UEGamePreCacheMan()
    {
    }

	//key = GAME_PRECACHE_DEFINE (enum) cache define
    //value = PreCacheInfo 
    public Dictionary<int, PreCacheInfo> DicCacheInfo { get; set; }

    /// <summary>
    /// 待加载
    /// </summary>
    int Count { get; set; }

    /// <summary>
    /// 是否含有相应的怪物
    /// </summary>
    /// <param name="tid"></param>
    /// <returns></returns>
    public bool IsMonsterInLst(int tid)
    {
        if (DicCacheInfo == null)
            return false;
        PreCacheInfo info = null;
        // Only the MONSTER entry is searched. A tid counts as found if any cache in that entry's
        // list reports it, and the loop stops at the first match.
        if (DicCacheInfo.TryGetValue((int)GAME_PRECACHE_DEFINE.MONSTER, out info))
        {
            for (int i = 0; i < info.LstCache.Count; ++i)
            {
                if (info.LstCache[i].IsMonsterInLst(tid))
                    return true;
            }
        }
        return false;
    }

    /// <summary>
    /// 重置预加载
    /// </summary>
    public void Reset()
    {
        if (DicCacheInfo != null)
            DicCacheInfo.Clear();
        // Count goes back to zero together with the map, as it also does at the start of PreCache.
        Count = 0;
    }

    //add precache
    public void PreCache(GAME_PRECACHE_DEFINE define)
    {
        Count = 0;
        PreCacheInfo info = null;
        // A define with no entry in the map starts nothing; for a matching entry, BeginCache is
        // called on each cache in list order. Unlike IsMonsterInLst and Reset, this reads
        // DicCacheInfo without a null check, so the map must be assigned first.
        if (DicCacheInfo.TryGetValue((int)define, out info))
        {
            for (int i = 0; i < info.LstCache.Count; ++i)
            {
                info.LstCache[i].BeginCache();
            }
        }
    }

    /// <summary>
    /// 释放预加载
    /// </summary>
    public void Release()
    {
        // Walks the map with its struct enumerator. Entries keyed by GAME_PRECACHE_DEFINE.MONSTER
        // are left untouched, while every cache in the other entries is reset; DicCacheInfo must
        // be non-null here.
        Dictionary<int, PreCacheInfo>.Enumerator itr = DicCacheInfo.GetEnumerator();
        while (itr.MoveNext())
        {
            if (itr.Current.Key == (int)GAME_PRECACHE_DEFINE.MONSTER)
                continue;
            PreCacheInfo info = itr.Current.Value;
            for (int i = 0; i < info.LstCache.Count; ++i)
            {
                info.LstCache[i].Reset();
            }
        }
    }
}


/// <summary>
/// UEPreCacheMan Is A Mananager Used To Preload Asset In Memory
/// </summary>
public class UEPreCacheMan
{
    /// <summary>
    /// Backing field for GamePreCacheMan; it stays null until that getter first runs.
    /// </summary>
    static UEGamePreCacheMan mGamePreCacheMan;

	public UEPreCacheMan()
    {
    }

    public static UEGamePreCacheMan GamePreCacheMan
    {
        get
        {
            // Because of lazy creation, every caller going through GamePreCacheMan shares one
            // instance, and nothing here clears it afterwards.
            if (mGamePreCacheMan == null)
            {
                mGamePreCacheMan = new UEGamePreCacheMan();
            }
            return mGamePreCacheMan;
        }
    }

	//player effect
	public static  void PreLoadHostPlayerEffect()
	{
        // Preloading applies only when scene pre-caching is on and assets come from bundles;
        // otherwise the call does nothing. PreCacheInGame and IsSpecialMonster use the same guard.
        if (BelraVex.UEScnPreCacheMan.NeedCache == false || BelraVexRoot.LoadFromBundle == false)
            return;

		UEHostPlayer player = UEGlobal.GetHostPlayer();
		if (null == player)
		{
			UELogMan.LogError( "preload host player effect error : hostplayer is null!", LoggerFile.LF_DEFAULT);
			return;
		}
        // The host player must exist and have its entity loaded, because the preload is issued
        // through that entity for the player's branch.
        if (player.PlayerEntity == null)
        {
            UELogMan.LogError("preload host player effect error : hostplayer PlayerEntity is not loaded!", LoggerFile.LF_DEFAULT);
            return;
        }
        // Assets are requested at NORMAL priority with the GAME_LIFE stay type.
        player.PlayerEntity.PreLoadActionByBranch(player.Branch, BelraVex.LOADPRIORITY.NORMAL, BelraVex.ASSET_STAY_TYPE.GAME_LIFE );
	}

    /// <summary>
    /// 游戏内的预加载
    /// </summary>
	public static void PreCacheInGame(GAME_PRECACHE_DEFINE define)
    {
        if (BelraVex.UEScnPreCacheMan.NeedCache == false || BelraVexRoot.LoadFromBundle == false)
            return;
        
        GamePreCacheMan.PreCache(define);
    }

    //special monter for preload
    public static bool IsSpecialMonster(int tid)
    {
        // With caching off, this answers false for every tid, even one that is listed in the
        // monster entry.
        if (BelraVex.UEScnPreCacheMan.NeedCache == false || BelraVexRoot.LoadFromBundle == false)
            return false;

        return GamePreCacheMan.IsMonsterInLst(tid);
    }

    public static void ReleaseGamePreCache()
    {
        // Unlike the other statics, this goes straight to the backing field, so GamePreCacheMan
        // must have been read at least once before this is called.
        mGamePreCacheMan.Release();
    }
}

public class UEAssetProfiler : UEProfilerBase
{
    public const int MaxDebugCount = 10;

    /// <summary>
    /// When false, OnGUI draws only the DLC summary and leaves the display cursor where it was.
    /// </summary>
    public static bool ShowAssetInfo = true;
    
    public override void OnGUI()
    {
        int numLine = 0;
        UnityEngine.GUIStyle Style = new UnityEngine.GUIStyle();
        Style.fontSize = UEProfiler.GetFontSize();
        Style.alignment = UnityEngine.TextAnchor.UpperLeft;
        Style.normal.textColor = UnityEngine.Color.red;

        // Without a DLC manager nothing is drawn this frame.
        UEDLCMan DLCMan = BelraVexRoot.ResMgr.DLCMan;
        if (DLCMan == null)
            return;

        string info = "DLCMan:\n";
        info += "version: " + DLCMan.Version + "\n";
        info += "www loading count: " + BelraVexRoot.ResMgr.LoadingMan.GetDownLoadingCount() + "\n";
        info += "www wait count: " + BelraVexRoot.ResMgr.LoadingMan.GetWaitingCount() + "\n";
        info += "bundle count: " + DLCMan.BundleMap.GetCount() + "\n";
        info += "loaded assets: " + DLCMan.GetLoadedAssetCount() + "\n";
        info += "loading assets: " + BelraVexRoot.ResMgr.AssetLoadingMan.GetDownLoadingCount() + "\n";
        info += "waiting assets: " + BelraVexRoot.ResMgr.AssetLoadingMan.GetWaitingCount() + "\n";
        info += "is LoadAsync: " + DLCMan.LoadAsync + "\n";

        info += "res stay asset:\n";
        info += DLCMan.GetDebugStayAssetInfo();

        numLine = 5;
        UnityEngine.GUI.Label(new UnityEngine.Rect(UEProfiler.mCurDispPosX, UEProfiler.mCurDispPosY, (float)UEProfiler.GetDispColumWidth(), (float)UEProfiler.GetDispLineHeight() * numLine), info, Style);

        if (!ShowAssetInfo)
            return;

        // The bundle column starts one column width to the right, back at the starting row.
        UEProfiler.mCurDispPosX = UEProfiler.mCurDispPosX + UEProfiler.GetDispColumWidth();
        UEProfiler.mCurDispPosY = UEProfiler.GetDispStartPosY();

        Style.normal.textColor = UnityEngine.Color.white;
        List<UEBundle> bundle_list = DLCMan.BundleMap.GetNotUnloadBundle();
        // numLine starts at 1 and grows by one per bundle. The label is numLine lines tall, and
        // the cursor then drops numLine + 1 lines, so 3 bundles give a 4-line label and a 5-line
        // step.
        if (bundle_list.Count > 0)
        {
            numLine = 1;
            info = "loaded bundle info:\n";
            info += "count: " + bundle_list.Count + "\n";
            foreach (var v in bundle_list)
            {
                info += v.BundleName + " requset cnt: " + v.GetReferenceCount() + "\n";
                numLine++;
            }
            UnityEngine.GUI.Label(new UnityEngine.Rect(UEProfiler.mCurDispPosX, UEProfiler.mCurDispPosY, (float)UEProfiler.GetDispColumWidth(), (float)UEProfiler.GetDispLineHeight() * numLine), info, Style);
            UEProfiler.mCurDispPosY += UEProfiler.GetDispLineHeight() * (numLine + 1);
        }
        // The asset column moves another column to the right, whether or not the bundle column was
        // drawn.
        UEProfiler.mCurDispPosX = UEProfiler.mCurDispPosX + UEProfiler.GetDispColumWidth();
        UEProfiler.mCurDispPosY = UEProfiler.GetDispStartPosY();

        Style.normal.textColor = UnityEngine.Color.white;
        // Lists referenced assets with their reference counts, using the same line arithmetic as
        // the bundle column.
        List<UEAsset> asset_list = DLCMan.GetRefAssetLst();
        if (asset_list.Count > 0)
        {
            numLine = 1;
            info = "using asset info:\n";
            info += "count: " + asset_list.Count + "\n";
            foreach (var v in asset_list)
            {
                info += v.AssetName + " ref: " + v.Reference + "\n";
                numLine++;
            }
            UnityEngine.GUI.Label(new UnityEngine.Rect(UEProfiler.mCurDispPosX, UEProfiler.mCurDispPosY, (float)UEProfiler.GetDispColumWidth(), (float)UEProfiler.GetDispLineHeight() * numLine), info, Style);
            UEProfiler.mCurDispPosY += UEProfiler.GetDispLineHeight() * (numLine + 1);
        }
    }

}

public class UEEntityStatProfiler : UEProfilerBase
{
    /// <summary>
    /// Holds one snapshot of entity counts and newline-separated name lists, built by
    /// CollectStatInfo and read by OnGUI.
    /// </summary>
    public class UEStatistic
    {
        public ulong ResidentMemory;
        public int NumTickEntity;
        public int NumAddEntity;
        public int NumDelEntity;
        public int NumPreCacheEntity;

        public int NumEnableTickEntity;
        public int NumUnableTickEntity;

        public string EnableTickNameStr;
        public string UnableTickNameStr;

        public string EnableAddNameStr;
        public string EnableDelNameStr;
        public string EnablePreCacheNameStr;

        /// <summary>
        /// Called at the start of each collection, so counts and name strings never carry over from
        /// one snapshot to the next.
        /// </summary>
        public void Reset()
        {
            ResidentMemory = 0;
            NumTickEntity = 0;
            NumAddEntity = 0;
            NumDelEntity = 0;
            NumPreCacheEntity = 0;
            NumEnableTickEntity = 0;
            NumUnableTickEntity = 0;
            EnableTickNameStr = string.Empty;
            UnableTickNameStr = string.Empty;
            EnableAddNameStr = string.Empty;
            EnableDelNameStr = string.Empty;
            EnablePreCacheNameStr = string.Empty;
        }
    }


    float mLastTimeRec = 0.0F;
    /// <summary>
    /// Collection interval in seconds, compared against realtimeSinceStartup.
    /// </summary>
    float mUpdateInterval = 0.5F;//second
    UEStatistic mStatInfo = new UEStatistic();

    public UEEntityStatProfiler()
    {
        // Starts the timer at construction, so the first collection happens only after the first
        // interval has passed.
        mLastTimeRec = UnityEngine.Time.realtimeSinceStartup;
    }

    public override void Update()
    {
        //time to collect
        if (UnityEngine.Time.realtimeSinceStartup > mLastTimeRec + mUpdateInterval)
        {
            CollectStatInfo();
        }
    }

    private void CollectStatInfo()
    {
        // Reset runs before the null checks, so with no scene or entity manager the display shows
        // zero counts and empty lists.
        mStatInfo.Reset();
        //entity object
        UEScene scene = BelraVexRoot.Scene;
        if (scene == null)
            return;

        UEScnEntityMan sceneObjMan = scene.EntityMan;
        if (null == sceneObjMan)
            return;

        Dictionary<long, UEEntity> Entitys = sceneObjMan.GetEntityDic();

        //Entitys from Mgr 
        //Tick Entitys from Mgr 
        Dictionary<long, UEEntity> TickEntitys = sceneObjMan.GetEntityDic();
        Dictionary<long, UEEntity>.Enumerator enumerator = TickEntitys.GetEnumerator();
        // Every entry in the dictionary counts toward NumTickEntity, but only non-null entities
        // are split into visible and not-visible groups, so the two group counts can add up to
        // less than the total.
        mStatInfo.NumTickEntity = TickEntitys.Count;
        UEEntity entityTemp = null;
        while (enumerator.MoveNext())
        {
            KeyValuePair<long, UEEntity> it = enumerator.Current;
            entityTemp = it.Value;
            if (null != entityTemp)
            {
                if (entityTemp.Visible)
                {
                    mStatInfo.NumEnableTickEntity++;
                    // Each name entry is the entity's PathName, an underscore and its GUID, ending
                    // in a newline so that OnGUI can size labels by count.
                    mStatInfo.EnableTickNameStr += entityTemp.PathName + "_" + entityTemp.GUID + "\n";
                }
                else
                {
                    mStatInfo.NumUnableTickEntity++;
                    mStatInfo.UnableTickNameStr += entityTemp.PathName + "_" + entityTemp.GUID + "\n";
                }
            }
        }

        //waiting add Entitys from Mgr 
        List<UEEntity> WaitingAddEntitys = sceneObjMan.GetAddlst();
        mStatInfo.NumAddEntity = WaitingAddEntitys.Count;
        foreach (UEEntity eeTemp in WaitingAddEntitys)
        {
            mStatInfo.EnableAddNameStr += eeTemp.PathName + "_" + eeTemp.GUID + "\n";
        }

        //wait delete Entitys from Mgr 
        List<UEEntity> WaitingDelEntitys = sceneObjMan.GetAddlst();
        mStatInfo.NumDelEntity = WaitingDelEntitys.Count;
        foreach (UEEntity eeTemp in WaitingDelEntitys)
        {
            mStatInfo.EnableDelNameStr += eeTemp.PathName + "_" + eeTemp.GUID + "\n";
        }

        //wait precache Entitys from Mgr 
        List<UEEntity> WaitingPreCacheEntitys = sceneObjMan.GetAddlst();
        mStatInfo.NumPreCacheEntity = WaitingPreCacheEntitys.Count;
        foreach (UEEntity eeTemp in WaitingPreCacheEntitys)
        {
            mStatInfo.EnablePreCacheNameStr += eeTemp.PathName + "_" + eeTemp.GUID + "\n";
        }
    }

    //output
    public override void OnGUI()
    {
        int numLine = 0;
        UnityEngine.GUIStyle Style = new UnityEngine.GUIStyle();
        Style.fontSize = UEProfiler.GetFontSize();
        Style.alignment = UnityEngine.TextAnchor.UpperLeft;
        Style.normal.textColor = UnityEngine.Color.yellow;


        float symSize = 1.0f * 1024 * 1024;// 1024 KByte = 1 MByte


        string strLabel = "FPS: ";

        string strLabelTemp = string.Empty; 
        strLabelTemp = strLabel + BelraVexRoot.RealTime.FPS.ToString("f2") + "\n";

        Style.normal.textColor = UnityEngine.Color.blue;

        strLabelTemp = "Object Number:\n";
        strLabelTemp += "EntityNum: " + mStatInfo.NumTickEntity + "\n";
        strLabelTemp += "EnableTickEntityNum: " + mStatInfo.NumEnableTickEntity + "\n";
        strLabelTemp += "UnableTickEntityNum: " + mStatInfo.NumUnableTickEntity + "\n";
        strLabelTemp += "AddEntityNum: " + mStatInfo.NumAddEntity + "\n";
        strLabelTemp += "DelEntityNum: " + mStatInfo.NumDelEntity + "\n";
        strLabelTemp += "PreCacheEntityNum: " + mStatInfo.NumPreCacheEntity + "\n";

        numLine = 7;//1+6
        UnityEngine.GUI.Label(new UnityEngine.Rect(UEProfiler.mCurDispPosX, UEProfiler.mCurDispPosY, (float)UEProfiler.GetDispColumWidth(), (float)UEProfiler.GetDispLineHeight() * numLine), strLabelTemp, Style);
        // Each block's label is numLine lines tall, and the cursor then moves down numLine + 1
        // lines, leaving one blank line. With 3 visible entities numLine is 4, and the next block
        // starts 5 lines lower.
        UEProfiler.mCurDispPosY += UEProfiler.GetDispLineHeight() * (numLine + 1);
        numLine = mStatInfo.NumEnableTickEntity + 1;
        Style.normal.textColor = UnityEngine.Color.red;
        strLabelTemp = "EnableTickEntity:" + mStatInfo.NumEnableTickEntity + "\n";
        strLabelTemp += mStatInfo.EnableTickNameStr;
        UnityEngine.GUI.Label(new UnityEngine.Rect(UEProfiler.mCurDispPosX, UEProfiler.mCurDispPosY, (float)UEProfiler.GetDispColumWidth(), (float)UEProfiler.GetDispLineHeight() * numLine), strLabelTemp, Style);
        UEProfiler.mCurDispPosY += UEProfiler.GetDispLineHeight() * (numLine + 1);

        numLine = mStatInfo.NumUnableTickEntity + 1;
        Style.normal.textColor = UnityEngine.Color.gray;
        strLabelTemp = "UnableTickEntity:" + mStatInfo.NumUnableTickEntity + "\n";
        strLabelTemp += mStatInfo.UnableTickNameStr;
        UnityEngine.GUI.Label(new UnityEngine.Rect(UEProfiler.mCurDispPosX, UEProfiler.mCurDispPosY, (float)UEProfiler.GetDispColumWidth(), (float)UEProfiler.GetDispLineHeight() * numLine), strLabelTemp, Style);
        UEProfiler.mCurDispPosY += UEProfiler.GetDispLineHeight() * (numLine + 1);

        // Next column: X moves right by one column width and Y goes back to 0 for the add and
        // delete blocks.
        UEProfiler.mCurDispPosX += UEProfiler.GetDispColumWidth();
        UEProfiler.mCurDispPosY = 0;

        strLabelTemp = "AddEntityNum: " + mStatInfo.NumAddEntity + "\n";
        Style.normal.textColor = UnityEngine.Color.yellow;
        numLine = mStatInfo.NumAddEntity + 1;
        strLabelTemp += mStatInfo.EnableAddNameStr;
        UnityEngine.GUI.Label(new UnityEngine.Rect(UEProfiler.mCurDispPosX, UEProfiler.mCurDispPosY, (float)UEProfiler.GetDispColumWidth(), (float)UEProfiler.GetDispLineHeight() * numLine), strLabelTemp, Style);
        UEProfiler.mCurDispPosY += UEProfiler.GetDispLineHeight() * (numLine + 1);

        strLabelTemp = "DelEntityNum: " + mStatInfo.NumDelEntity + "\n";
        Style.normal.textColor = UnityEngine.Color.gray;
        numLine = mStatInfo.NumDelEntity + 1;
        strLabelTemp += mStatInfo.EnableDelNameStr;
        UnityEngine.GUI.Label(new UnityEngine.Rect(UEProfiler.mCurDispPosX, UEProfiler.mCurDispPosY, (float)UEProfiler.GetDispColumWidth(), (float)UEProfiler.GetDispLineHeight() * numLine), strLabelTemp, Style);
        UEProfiler.mCurDispPosY += UEProfiler.GetDispLineHeight() * (numLine + 1);

        // A third column holds the pre-cache block, using the same line arithmetic.
        UEProfiler.mCurDispPosX += UEProfiler.GetDispColumWidth();
        UEProfiler.mCurDispPosY = 0;

        strLabelTemp = "PreCacheEntityNum: " + mStatInfo.NumPreCacheEntity + "\n";
        Style.normal.textColor = UnityEngine.Color.blue;
        numLine = mStatInfo.NumPreCacheEntity + 1;
        strLabelTemp += mStatInfo.EnablePreCacheNameStr;
        UnityEngine.GUI.Label(new UnityEngine.Rect(UEProfiler.mCurDispPosX, UEProfiler.mCurDispPosY, (float)UEProfiler.GetDispColumWidth(), (float)UEProfiler.GetDispLineHeight() * numLine), strLabelTemp, Style);
        UEProfiler.mCurDispPosY += UEProfiler.GetDispLineHeight() * (numLine + 1);
    }
}

public class UEFPSProfiler : UEProfilerBase
{
    public UEFPSProfiler()
    {
    }

    public override void Update()
    {

    }

    public override void OnGUI()
    {
        UnityEngine.GUIStyle Style = new UnityEngine.GUIStyle();
        Style.fontSize = UEProfiler.GetFontSize();
        Style.alignment = UnityEngine.TextAnchor.UpperLeft;
        Style.normal.textColor = UnityEngine.Color.yellow;

        // Draws only the FPS value, with two decimals, at the screen's top-left corner, without
        // using the shared display cursor.
        string label = "FPS:" + BelraVexRoot.RealTime.FPS.ToString("f2");
        UnityEngine.GUI.Label(new UnityEngine.Rect(0, 0, UEProfiler.GetDispColumWidth(),UEProfiler.GetDispLineHeight()), label, Style);
    }

}

public class UEGestureProfiler : UEProfilerBase
{
    /// <summary>
    /// Upper bound on stored gesture records; AddPrintGesture drops the oldest record once this is
    /// passed.
    /// </summary>
    private const int MAX_REC_CNT = 40; //记录数

    // 保存手势记录
    private static System.Collections.Generic.Queue<GestureInfo> _queGesture = new System.Collections.Generic.Queue<GestureInfo>();

    public UEGestureProfiler()
    {
    }

    public override void OnGUI()
    {
        // Builds one line per stored gesture, oldest first, then sets GUI.color to green and draws
        // the text over the whole screen.
        string outStr = string.Empty;
        var iter = _queGesture.GetEnumerator();
        while (iter.MoveNext())
        {
            outStr += GestureToStr(iter.Current);
            outStr += '\n';
        }

        UnityEngine.GUI.color = UnityEngine.Color.green;
        UnityEngine.GUI.Label(new UnityEngine.Rect(0.0f, 0.0f,
            UnityEngine.Screen.width, UnityEngine.Screen.height), outStr);
    }

    // 记录并打印手势
    public static void AddPrintGesture(string info, Gesture gesture)
    {
        GestureInfo gesInfo = new GestureInfo();
        gesInfo.info = info;
        gesInfo.gesture = gesture;

        // Enqueueing and then trimming keeps at most MAX_REC_CNT records: the 41st add pushes the
        // count to 41, and the oldest is dequeued, bringing it back to 40.
        _queGesture.Enqueue(gesInfo);
        if (_queGesture.Count > MAX_REC_CNT)
        {
            _queGesture.Dequeue();
        }
    }

    public static void ClearGesture()
    {
        _queGesture.Clear();
    }

    private string GestureToStr(GestureInfo gesInfo)
    {
        string outStr = string.Empty;

        // A null record yields an empty string, which OnGUI still follows with a newline.
        if (gesInfo == null)
        {
            return outStr;
        }

        outStr += gesInfo.info;
        outStr += " Finger:" + gesInfo.gesture.fingerIndex;
        outStr += " TouchCnt:" + gesInfo.gesture.touchCount;
        // deltaTime is shown in milliseconds, rounded by adding 0.5 before the int cast: 0.0167 s
        // gives 16.7 + 0.5 = 17.2, shown as 17.
        outStr += " DelCnt:" + (int)(gesInfo.gesture.deltaTime * 1000.0f + 0.5f);
        outStr += " StartPos:" + gesInfo.gesture.startPosition;
        outStr += " Pos:" + gesInfo.gesture.position;
        outStr += " DelPos:" + gesInfo.gesture.deltaPositionPerFrame;
        outStr += " SwepeLen:" + gesInfo.gesture.swipeLength;
        outStr += " SwepeVec:" + gesInfo.gesture.swipeVectorPerFrame;
        outStr += " DelPinch:" + gesInfo.gesture.deltaPinch;

        return outStr;
    }

    // 保存的手势信息
    private class GestureInfo
    {
        public string info;
        public Gesture gesture;
    }
}
