/*
 * Runs one game scene: it owns the scene's entities, the scene data read from binary files
 * (regions, routing points, curves, dynamic objects, and the monster/NPC/mine records), the
 * terrain, its collision data, and the named dynamic buildings. Loading reads the data, optionally
 * from a cache keyed by scene path, then resets terrain, sky and collision and asks the resource
 * manager for the scene. Update then starts pending entity loads, ticks all entities and
 * buildings, and fires OnEnterScene once the resource manager reports the level as loaded. Leaving
 * or releasing the scene tears the same state down in reverse.
 */
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

namespace BelraVex
{
    /// <summary>
    /// 场景数据类型; 存盘和调试信息按0到7编号
    /// </summary>
    public enum ScnDataType
    {
        SDT_MONSTER = 0,
        SDT_SERVNPC = 1,
        SDT_MINE = 2,
        SDT_DYNOBJ = 3,
        SDT_CONTROL = 4,
        SDT_REGION = 5,
        SDT_ROUTING = 6,
        SDT_BEZIER = 7,
    }

    public enum ScnObjType
    {
        SOT_NONE = 0,
        SOT_COLLIDE = 1,
    }

    /// <summary>
    /// 地形上的碰撞数据类型
    /// </summary>
    public enum TERRAINDATA_TYPE
    {
        CONVEX_HULL = 0,
        DYN_CONVEX_DATA = 1,
    }

    /// <summary>
    /// 调试显示的标志位
    /// </summary>
    public enum DEBUG_FLAG
    {
        HEIGHT_MAP = 0x01,
        CONVEX_DATA = 0x02,
    }

    /// <summary>
    /// 区域形状, 存盘时写成int
    /// </summary>
    public enum REGION_SHAPE
    {
        SHAPE_CIRCLE = 0,
        SHAPE_RECT = 1,
        SHAPE_POLYGON = 2,
    }

    /// <summary>
    /// 区域的PK类型
    /// </summary>
    public enum REGION_PKTYPE
    {
        NORMAL = 0,
        TRADE_UNIONS = 1,   // 帮会运镖
        TRADE_DINNER = 2,   // 宴会
    }

    /// <summary>
    /// 区域事件条件之间的关系
    /// </summary>
    public enum RELATION_LOGIC
    {
        AND = 0,
        OR = 1,
    }

    /// <summary>
    /// 场景: 场景中的Entity、场景数据(区域、路点、曲线、NPC等)、地形和碰撞
    /// 场景数据在场景路径下的data目录, 每种一个文件: uint版本, int个数, 然后每条记录
    /// </summary>
    public class UEScene
    {
        // 每帧最多开始加载的Entity个数
        public const int MAX_LOAD_PER_FRAME = 10;
        // 求地面高度时从pos上方多高开始向下找
        public const float GROUND_TRACE_UP = 2.0f;
        // 寻路时包围盒抬起的台阶高度
        public const float PASS_STEP_HEIGHT = 0.5f;

        public static bool IsDebug { get; set; }

        public UEScene()
        {
            EntityMan = new UEScnEntityMan();
            Terrain = new UETerrain();
            CollisioinMan = new UECollisionMan(this);
            ScenePath = string.Empty;
        }

        #region attribute
        public UEScnEntityMan EntityMan { get; private set; }
        public UETerrain Terrain { get; private set; }
        public UECollisionMan CollisioinMan { get; private set; }
        public UESky Sky { get; private set; }
        public string ScenePath { get; private set; }
        public DebugScnDataMd5 ScnDataMd5 { get; set; }

        // 场景加载完成的回调
        public Action OnEnterScene;
        #endregion

        #region entity
        /// <summary>
        /// 加一个角色; 调用者Load后场景在下一帧开始加载它
        /// </summary>
        public UEActorEntity AddActor(string path)
        {
            UEActorEntity actor = new UEActorEntity();
            actor.PathName = path;
            actor.Scene = this;
            // The actor only joins the pending list here. Update moves it into the live dictionary
            // once its LoadType is LOADING or LOADING_NO_WAITING.
            EntityMan.GetAddlst().Add(actor);
            return actor;
        }

        public void DelEntity(UEEntity entity)
        {
            if (entity == null)
            {
                return;
            }
            // The entity is removed from both the pending list and the live dictionary, because it
            // may be in either.
            EntityMan.GetAddlst().Remove(entity);
            EntityMan.GetEntityDic().Remove(entity.GUID);
            entity.Destroy();
        }

        public UEEntity GetEntityByID(long id)
        {
            Dictionary<long, UEEntity> dict = EntityMan.GetEntityDic();
            UEEntity entity = null;
            // The live dictionary is keyed by GUID. The id is first tried as a key, and the found
            // entry is accepted only if its ID also matches. If not, the code falls back to a full
            // scan by ID.
            if (dict.TryGetValue(id, out entity) && entity.ID == id)
            {
                return entity;
            }
            foreach (KeyValuePair<long, UEEntity> kv in dict)
            {
                if (kv.Value.ID == id)
                {
                    return kv.Value;
                }
            }
            return null;
        }

        public static UEEffect AddSceneEffect(EffectParam param)
        {
            if (param == null || BelraVexRoot.EffectMan == null)
            {
                return null;
            }
            UEEffect effect = BelraVexRoot.EffectMan.CreateEffect(param);
            // The new effect is stored back on the param, so the param also points to it.
            param.Effect = effect;
            return effect;
        }

        public static void RemoveSceneEffect(UEEffect effect)
        {
            if (BelraVexRoot.EffectMan != null)
            {
                BelraVexRoot.EffectMan.RemoveEffect(effect);
            }
        }

        /// <summary>
        /// 先开始加载等待中的Entity(优先级高的先), 再更新全部Entity
        /// </summary>
        public void Update()
        {
            List<UEEntity> addlst = EntityMan.GetAddlst();
            Dictionary<long, UEEntity> dict = EntityMan.GetEntityDic();
            if (addlst.Count > 0)
            {
                // Only entities whose state asks for loading are started. Others stay in the
                // pending list until their state changes.
                List<UEEntity> ready = new List<UEEntity>();
                for (int i = 0; i < addlst.Count; ++i)
                {
                    if (addlst[i].LoadType == UEENTITY_LOAD_TYPE.LOADING || addlst[i].LoadType == UEENTITY_LOAD_TYPE.LOADING_NO_WAITING)
                    {
                        ready.Add(addlst[i]);
                    }
                }
                // Sorting puts the highest priority first. List.Sort is not stable, so the order
                // among equal priorities is not kept.
                ready.Sort(ComparePriority);
                // At most MAX_LOAD_PER_FRAME loads start per frame. With 25 ready entities, 10
                // start now, 10 next frame and 5 the frame after.
                for (int i = 0; i < ready.Count && i < MAX_LOAD_PER_FRAME; ++i)
                {
                    addlst.Remove(ready[i]);
                    // Each entity is moved into the live dictionary before Load is called, so it
                    // is already live while it loads.
                    dict[ready[i].GUID] = ready[i];
                    ready[i].Load();
                }
            }
            // Updating a copy of the values means an update that adds or removes entities cannot
            // break the loop.
            List<UEEntity> entities = new List<UEEntity>(dict.Values);
            for (int i = 0; i < entities.Count; ++i)
            {
                entities[i].Update();
            }
            // Every entity finishes Update before any LateUpdate runs.
            for (int i = 0; i < entities.Count; ++i)
            {
                entities[i].LateUpdate();
            }
            foreach (KeyValuePair<string, UEScnDynBuilding> kv in mDynBuildings)
            {
                kv.Value.Update();
            }
            // The wait flag is set by BeginLoadScene. This callback fires only once per load, on
            // the first frame the resource manager reports the level as loaded.
            if (mWaitSceneLoaded && BelraVexRoot.ResMgr.OnSceneLevelLoaded())
            {
                mWaitSceneLoaded = false;
                OnSceneLoaded();
            }
        }

        private static int ComparePriority(UEEntity a, UEEntity b)
        {
            // The arguments are compared in reverse (b against a), which sorts from high priority
            // to low.
            return ((int)b.Priority).CompareTo((int)a.Priority);
        }
        #endregion

        #region load scene
        /// <summary>
        /// 读场景数据并缓存, 再次进同一场景时不重读
        /// </summary>
        public void LoadScnDataAndCache(ScnLoadParam param)
        {
            Dictionary<ScnDataType, Dictionary<uint, UEScnData>> data = null;
            // The cache key is the scene path alone, so records are filtered by the DataSet of the
            // first load. A later load of the same path reuses those records.
            if (!mCachedScnData.TryGetValue(param.Path, out data))
            {
                data = LoadScnData(param);
                mCachedScnData.Add(param.Path, data);
            }
            BeginLoadScene(param, data);
        }

        public void LoadScene(ScnLoadParam param)
        {
            BeginLoadScene(param, LoadScnData(param));
        }

        public void UnLoadScene(bool changescene)
        {
            // Leaving without a scene change passes skip = true to the resource manager, and a
            // scene change passes false.
            LeaveScene(!changescene);
        }

        /// <summary>
        /// 重置数据的卸载: 换场景时清掉缓存的场景数据
        /// </summary>
        public void UnLoadSceneSimple(bool changescene)
        {
            LeaveScene(!changescene);
            if (changescene)
            {
                mCachedScnData.Clear();
            }
        }

        public void Release()
        {
            // Loaded and still-pending entities are destroyed together before both containers are
            // cleared.
            List<UEEntity> entities = new List<UEEntity>(EntityMan.GetEntityDic().Values);
            entities.AddRange(EntityMan.GetAddlst());
            for (int i = 0; i < entities.Count; ++i)
            {
                entities[i].Destroy();
            }
            EntityMan.GetEntityDic().Clear();
            EntityMan.GetAddlst().Clear();
            LeaveScene(false);
            mCachedScnData.Clear();
        }

        private void BeginLoadScene(ScnLoadParam param, Dictionary<ScnDataType, Dictionary<uint, UEScnData>> data)
        {
            // Garbage collection runs before the new scene's data is installed, unless the caller
            // opts out.
            if (!param.SkipGC)
            {
                BelraVexRoot.ResMgr.GCCollect();
            }
            ScenePath = param.Path;
            mScnData = data;
            // Region validity overrides from the previous scene are dropped, so regions start from
            // their InitValid values again.
            ResetValidDynRegion();
            Terrain.Load(param.Path);
            Sky = new UESky();
            CollisioinMan.ResetCollisionMap();
            // From here, Update polls the resource manager each frame until the level reports
            // loaded, then calls OnSceneLoaded.
            mWaitSceneLoaded = true;
            BelraVexRoot.ResMgr.GetScene(param.Path, null);
        }

        private void OnSceneLoaded()
        {
            BelraVexRoot.ResMgr.OnEnterScene();
            if (OnEnterScene != null)
            {
                OnEnterScene();
            }
        }

        private void LeaveScene(bool skip)
        {
            mWaitSceneLoaded = false;
            if (BelraVexRoot.EffectMan != null)
            {
                BelraVexRoot.EffectMan.OnLeaveScene();
            }
            BelraVexRoot.ResMgr.OnLeaveScene(skip);
            Terrain.Release();
            Sky = null;
            // Each terrain data dictionary is emptied in place, so its type keys stay.
            foreach (KeyValuePair<TERRAINDATA_TYPE, Dictionary<uint, object>> kv in mTerrData)
            {
                kv.Value.Clear();
            }
            CollisioinMan.ResetCollisionMap();
            mDynBuildings.Clear();
            mDynRegionValid.Clear();
            // The current data is replaced with a fresh dictionary instead of being cleared, so a
            // dictionary shared with mCachedScnData keeps its records.
            mScnData = new Dictionary<ScnDataType, Dictionary<uint, UEScnData>>();
            ScenePath = string.Empty;
        }

        private Dictionary<ScnDataType, Dictionary<uint, UEScnData>> LoadScnData(ScnLoadParam param)
        {
            Dictionary<ScnDataType, Dictionary<uint, UEScnData>> data = new Dictionary<ScnDataType, Dictionary<uint, UEScnData>>();
            LoadDataFile<UEScnDataRegion>(data, param, ScnDataType.SDT_REGION, "region");
            LoadDataFile<UEScnDataRouting>(data, param, ScnDataType.SDT_ROUTING, "routing");
            LoadDataFile<UEScnDataBezier>(data, param, ScnDataType.SDT_BEZIER, "bezier");
            LoadDataFile<UEScnDataDynamicObj>(data, param, ScnDataType.SDT_DYNOBJ, "dynamic");
            LoadMultiData(data, param);
            return data;
        }

        private UEBinaryFile OpenDataFile(ScnLoadParam param, string name)
        {
            // The file path is built as the scene path, then DATA_DIR, then the data name. The
            // result is then resolved into a Resources path.
            string path = BelraVexFileUtil.GetResourcesLoadPathByName(param.Path + DATA_DIR + name);
            TextAsset asset = Resources.Load(path, typeof(TextAsset)) as TextAsset;
            // A missing asset returns null, and the caller skips that data type without an error.
            if (asset == null || asset.bytes == null)
            {
                return null;
            }
            if (ScnDataMd5 != null)
            {
                // The raw bytes go to the checksum recorder before any parsing, so a file that
                // later fails to parse is still recorded.
                ScnDataMd5.AddData(name, asset.bytes);
            }
            // Strings in the data files are read with UTF-16 (Encoding.Unicode).
            UEBinaryFile fs = new UEBinaryFile(Encoding.Unicode);
            if (!fs.OpenRead(asset.bytes))
            {
                fs.Close();
                return null;
            }
            return fs;
        }

        private void AddScnData(Dictionary<ScnDataType, Dictionary<uint, UEScnData>> data, ScnLoadParam param, ScnDataType type, UEScnData scndata)
        {
            // 数据集为0的数据在所有数据集中都有
            if (scndata.DatSet != 0 && !scndata.IsDataSet(param.DataSet))
            {
                return;
            }
            Dictionary<uint, UEScnData> dict = null;
            if (!data.TryGetValue(type, out dict))
            {
                dict = new Dictionary<uint, UEScnData>();
                data.Add(type, dict);
            }
            // Records are keyed by ID, so a later record with the same ID replaces an earlier one.
            dict[scndata.ID] = scndata;
        }

        private void LoadDataFile<T>(Dictionary<ScnDataType, Dictionary<uint, UEScnData>> data, ScnLoadParam param, ScnDataType type, string name) where T : UEScnData, new()
        {
            UEBinaryFile fs = OpenDataFile(param, name);
            if (fs == null)
            {
                return;
            }
            // The layout is a uint version, then an int record count, then the records. Each
            // record parses itself for that version.
            uint version = fs.Reader.ReadUInt32();
            int count = fs.Reader.ReadInt32();
            for (int i = 0; i < count; ++i)
            {
                T scndata = new T();
                if (!scndata.Load(fs, version))
                {
                    UELogMan.LogError("load scene data error: " + param.Path + name + " index: " + i, LoggerFile.LF_DEFAULT);
                    // On the first bad record, reading stops. Records loaded before it are kept.
                    break;
                }
                AddScnData(data, param, type, scndata);
            }
            fs.Close();
        }

        /// <summary>
        /// NPC文件: UEScnNpcHeader头, 然后怪物、NPC、矿的记录
        /// </summary>
        private void LoadMultiData(Dictionary<ScnDataType, Dictionary<uint, UEScnData>> data, ScnLoadParam param)
        {
            UEBinaryFile fs = OpenDataFile(param, "multi");
            if (fs == null)
            {
                return;
            }
            UEScnNpcHeader header = new UEScnNpcHeader();
            // The header is read with the fixed multi-data version, and its own Version field then
            // drives how the records are parsed.
            if (header.Load(fs, UEScnDataVersion.MULTI_DATA_VERSION))
            {
                uint version = (uint)header.Version;
                // The three record groups sit back to back in the file, so they must be read in
                // this order with the counts from the header.
                LoadRecords<UEScnDataMonster>(data, param, fs, ScnDataType.SDT_MONSTER, header.NumMonster, version);
                LoadRecords<UEScnDataNpc>(data, param, fs, ScnDataType.SDT_SERVNPC, header.NumNpc, version);
                LoadRecords<UEScnDataMine>(data, param, fs, ScnDataType.SDT_MINE, header.NumResArea, version);
            }
            fs.Close();
        }

        private bool LoadRecords<T>(Dictionary<ScnDataType, Dictionary<uint, UEScnData>> data, ScnLoadParam param, UEBinaryFile fs, ScnDataType type, int count, uint version) where T : UEScnData, new()
        {
            for (int i = 0; i < count; ++i)
            {
                T scndata = new T();
                if (!scndata.Load(fs, version))
                {
                    return false;
                }
                AddScnData(data, param, type, scndata);
            }
            return true;
        }
        #endregion

        #region scene data
        public UEScnData GetScnData(ScnDataType type, uint id)
        {
            // An unknown type gives an empty dictionary, so the lookup returns null instead of
            // throwing.
            Dictionary<uint, UEScnData> dict = GetScnDataDict(type);
            UEScnData data = null;
            dict.TryGetValue(id, out data);
            return data;
        }

        /// <summary>
        /// 没有该类型的数据时为空字典
        /// </summary>
        public Dictionary<uint, UEScnData> GetScnDataDict(ScnDataType type)
        {
            Dictionary<uint, UEScnData> dict = null;
            if (!mScnData.TryGetValue(type, out dict))
            {
                dict = new Dictionary<uint, UEScnData>();
                // The empty dictionary is added to mScnData, which may be a dictionary shared with
                // the cache.
                mScnData.Add(type, dict);
            }
            return dict;
        }

        /// <summary>
        /// 恢复每个区域的初始有效状态
        /// </summary>
        public void ResetValidDynRegion()
        {
            mDynRegionValid.Clear();
        }

        public void SetDynRegionValid(uint region, bool valid)
        {
            // An override set here beats the region's InitValid until ResetValidDynRegion or
            // LeaveScene clears it.
            mDynRegionValid[region] = valid;
        }

        public bool IsRegionValid(UEScnDataRegion region)
        {
            bool valid;
            if (mDynRegionValid.TryGetValue(region.ID, out valid))
            {
                return valid;
            }
            return region.InitValid;
        }

        /// <summary>
        /// pos所在的有效区域中满足事件条件的
        /// </summary>
        public void BuildPosInRegions(Vector3 pos, List<UEScnDataRegion> regions, UEScnDataRegion.RegionEventReqCheck check)
        {
            // The output list is cleared first. A null check accepts every valid region that
            // contains the point.
            regions.Clear();
            Dictionary<uint, UEScnData> dict = GetScnDataDict(ScnDataType.SDT_REGION);
            foreach (KeyValuePair<uint, UEScnData> kv in dict)
            {
                UEScnDataRegion region = kv.Value as UEScnDataRegion;
                if (region == null || !IsRegionValid(region) || !region.IsPointIn(pos))
                {
                    continue;
                }
                if (check != null && !check(region))
                {
                    continue;
                }
                regions.Add(region);
            }
        }
        #endregion

        #region terrain and collision
        public void AddTerrData(UECollide col)
        {
            if (col == null)
            {
                return;
            }
            // The bucket is chosen by runtime type: UEDynCollideData goes under DYN_CONVEX_DATA,
            // and any other collide goes under CONVEX_HULL. An existing entry with the same ID is
            // replaced.
            TERRAINDATA_TYPE type = (col is UEDynCollideData) ? TERRAINDATA_TYPE.DYN_CONVEX_DATA : TERRAINDATA_TYPE.CONVEX_HULL;
            GetTerrDataDict(type)[col.ID] = col;
            // The collision map is reset after every change so the next query sees the new data.
            CollisioinMan.ResetCollisionMap();
        }

        public object GetTerrData(uint id, TERRAINDATA_TYPE type)
        {
            object data = null;
            GetTerrDataDict(type).TryGetValue(id, out data);
            return data;
        }

        public void RemoveTerrData(TERRAINDATA_TYPE type, uint id)
        {
            // The map is reset only when an entry was actually removed.
            if (GetTerrDataDict(type).Remove(id))
            {
                CollisioinMan.ResetCollisionMap();
            }
        }

        public Dictionary<uint, object> GetTerrDataDict(TERRAINDATA_TYPE type)
        {
            Dictionary<uint, object> dict = null;
            if (!mTerrData.TryGetValue(type, out dict))
            {
                dict = new Dictionary<uint, object>();
                mTerrData.Add(type, dict);
            }
            return dict;
        }

        public float GetGroundHeight(Vector3 pos)
        {
            Vector3 normal;
            return GetGroundHeight(pos, out normal);
        }

        /// <summary>
        /// pos上方GROUND_TRACE_UP处向下找到的地面或凸包顶
        /// </summary>
        public float GetGroundHeight(Vector3 pos, out Vector3 normal)
        {
            // The trace starts GROUND_TRACE_UP above pos and uses zero extents, so it acts as a
            // vertical line test. Surfaces more than 2 units above pos are not found.
            Vector3 start = pos + Vector3.up * GROUND_TRACE_UP;
            Vector3 hit = start;
            normal = Vector3.up;
            if (UECollision.VertAABBTrace(start, Vector3.zero, ref hit, ref normal))
            {
                return hit.y;
            }
            // If nothing is hit, the height map gives both the normal and the height.
            normal = Terrain.CollideHMap.GetNormal(pos.x, pos.z);
            return Terrain.GetHeight(pos);
        }

        public bool RayTraceTerrain(UERayTrace trace)
        {
            float fraction;
            Vector3 normal;
            Vector3 delta = trace.ray.direction * trace.traceDist;
            if (!Terrain.CollideHMap.RayTrace(trace.ray.origin, delta, out fraction, out normal))
            {
                return false;
            }
            // Fraction is the part of the full-length segment covered before the hit. With
            // traceDist 100 and fraction 0.25, the hit is 25 units along the ray. Terrain hits
            // carry object id 0.
            return trace.SetHit(trace.traceDist * fraction, trace.ray.origin + delta * fraction, (uint)UETraceRt.EntityTag.Ground, 0);
        }

        public bool RayTraceSceneObj(UERayTrace trace)
        {
            bool ret = false;
            Vector3 delta = trace.ray.direction * trace.traceDist;
            List<UECollide> cols = CollisioinMan.GetCollides();
            for (int i = 0; i < cols.Count; ++i)
            {
                float fraction;
                Vector3 normal;
                if (cols[i].RayTrace(trace.ray.origin, delta, out fraction, out normal))
                {
                    // Every collide is tested, and SetHit keeps only the nearest. The result is
                    // true if any test improved the stored hit.
                    ret |= trace.SetHit(trace.traceDist * fraction, trace.ray.origin + delta * fraction, (uint)UETraceRt.EntityTag.Env, cols[i].ID);
                }
            }
            return ret;
        }

        /// <summary>
        /// Entity的包围盒(抬起一个台阶)能否从from直走到to
        /// </summary>
        public bool CheckPass(UEEntity entity, Vector3 from, Vector3 to)
        {
            // A null entity uses zero extents, so the test becomes a line sweep.
            Vector3 extents = entity != null ? entity.mAABB.Extents : Vector3.zero;
            // The box center is raised by its half height plus the step height, so its bottom sits
            // PASS_STEP_HEIGHT above from. Low steps along the way don't block the path.
            Vector3 up = Vector3.up * (extents.y + PASS_STEP_HEIGHT);
            BrushTraceInfo info = new BrushTraceInfo();
            info.Init(from + up, to - from, extents, 0, false);
            return !UECollision.AABBCollideWithBrush(info);
        }

        /// <summary>
        /// 从from走到to的路点(不含from): 直走不通时经过一个路点(总路程最短的); 都不通时路径为空
        /// </summary>
        public bool FindStraightPath(UEEntity entity, Vector3 from, Vector3 to, out List<Vector3> path)
        {
            path = new List<Vector3>();
            if (CheckPass(entity, from, to))
            {
                path.Add(to);
                return true;
            }
            float best = float.MaxValue;
            Vector3 bestPos = Vector3.zero;
            Dictionary<uint, UEScnData> dict = GetScnDataDict(ScnDataType.SDT_ROUTING);
            foreach (KeyValuePair<uint, UEScnData> kv in dict)
            {
                UEScnDataRouting routing = kv.Value as UEScnDataRouting;
                if (routing == null)
                {
                    continue;
                }
                float dist = Vector3.Distance(from, routing.Position) + Vector3.Distance(routing.Position, to);
                // The cheaper distance test runs first, so the two sweep tests run only for
                // candidates that could beat the current best. Example: from (0,0,0) to (10,0,0),
                // point A at (5,0,5) costs about 14.14 and point B at (5,0,2) about 10.77. B wins
                // if both of its legs pass.
                if (dist < best && CheckPass(entity, from, routing.Position) && CheckPass(entity, routing.Position, to))
                {
                    best = dist;
                    bestPos = routing.Position;
                }
            }
            // If no routing point had two open legs, best is still MaxValue. The method then
            // returns false with an empty path.
            if (best == float.MaxValue)
            {
                return false;
            }
            path.Add(bestPos);
            path.Add(to);
            return true;
        }
        #endregion

        #region dynamic building
        /// <summary>
        /// 按名字找场景中的动态建筑物体
        /// </summary>
        public UEScnDynBuilding GetDynamicBuildingByName(string name)
        {
            if (string.IsNullOrEmpty(name))
            {
                return null;
            }
            UEScnDynBuilding building = null;
            if (!mDynBuildings.TryGetValue(name, out building))
            {
                // Buildings are found lazily with GameObject.Find, which finds only active
                // objects. Misses are not cached, so an absent name is searched for again on every
                // call.
                GameObject obj = GameObject.Find(name);
                if (obj == null)
                {
                    return null;
                }
                building = new UEScnDynBuilding(obj);
                mDynBuildings.Add(name, building);
            }
            return building;
        }

        public bool DissolveDynBuilding(string name, DissolveParam param)
        {
            UEScnDynBuilding building = GetDynamicBuildingByName(name);
            return building != null && building.Dissolve(param);
        }

        public bool FadeDynBuilding(string name, FadeParam param)
        {
            UEScnDynBuilding building = GetDynamicBuildingByName(name);
            return building != null && building.Fade(param);
        }

        public bool PlayDynamicBuildAnim(string name, string animname)
        {
            UEScnDynBuilding building = GetDynamicBuildingByName(name);
            return building != null && building.PlayAnim(animname);
        }
        #endregion

        /// <summary>
        /// This is inserted between the scene path and the data file name in OpenDataFile.
        /// </summary>
        public const string DATA_DIR = "data&";

        /// <summary>
        /// Set by BeginLoadScene and cleared by Update once the level is loaded, or by LeaveScene.
        /// </summary>
        private bool mWaitSceneLoaded = false;
        private Dictionary<ScnDataType, Dictionary<uint, UEScnData>> mScnData = new Dictionary<ScnDataType, Dictionary<uint, UEScnData>>();
        /// <summary>
        /// Scene data by scene path. It is filled by LoadScnDataAndCache and emptied by Release, or
        /// by UnLoadSceneSimple on a scene change.
        /// </summary>
        private Dictionary<string, Dictionary<ScnDataType, Dictionary<uint, UEScnData>>> mCachedScnData = new Dictionary<string, Dictionary<ScnDataType, Dictionary<uint, UEScnData>>>();
        private Dictionary<TERRAINDATA_TYPE, Dictionary<uint, object>> mTerrData = new Dictionary<TERRAINDATA_TYPE, Dictionary<uint, object>>();
        /// <summary>
        /// Region ID to validity overrides. Regions without an entry fall back to InitValid.
        /// </summary>
        private Dictionary<uint, bool> mDynRegionValid = new Dictionary<uint, bool>();
        /// <summary>
        /// Dynamic buildings by object name. Update ticks them every frame, and they are dropped
        /// when the scene is left.
        /// </summary>
        private Dictionary<string, UEScnDynBuilding> mDynBuildings = new Dictionary<string, UEScnDynBuilding>();
    }
}
