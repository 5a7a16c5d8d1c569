/*
 * Builds a map dialog for the current scene: a local map with markers for configured points, the
 * host player, teammates, faction members, enemies and special points, and a world or homeland
 * overview of scene entries. SetScale must run before InitInfo, because InitInfo places configured
 * points through the map converter that SetScale creates. After that, Tick moves the host marker
 * every frame and refreshes the other player markers once per counter period. Tick also draws the
 * auto-move route as dots and trims the dots already passed. ShowWorld cross-fades between the
 * local map and the overview, and ShowTweenFinish shows the right point root once the local map's
 * position tween ends. Markers and route dots are pooled in lists and reused instead of being
 * created per refresh.
 */
using UnityEngine;

using System.Collections.Generic;

public class DlgMapChild : DlgChild
{
    /// <summary>
    /// One pooled route dot. PathIndex is the route segment the dot was generated for; Tick
    /// compares it with the host's current segment to hide dots already walked past.
    /// </summary>
    public class PathPoint
    {
        public GameObject Obj;
        public Vector3 Postion;
        public int PathIndex;
    }

	/// <summary>
	/// Marker pools, one per kind. The refresh methods reset every entry with Clear and then refill
	/// entries from the front, so a pool only grows to the largest count it has ever had to show.
	/// </summary>
	List<DlgMapPoint> mEnemyList = new List<DlgMapPoint>();
	List<DlgMapPoint> mTeamList = new List<DlgMapPoint>();
	List<DlgMapPoint> mConfigList = new List<DlgMapPoint>();
    List<DlgMapPoint> mFactionList = new List<DlgMapPoint>();
    List<DlgMapPoint> mSpecialList = new List<DlgMapPoint>();
    List<DlgMapSceneInstance> mMapSceneList = new List<DlgMapSceneInstance>();
    List<DlgMapSceneInstance> mHomeSceneList = new List<DlgMapSceneInstance>();

    /// <summary>
    /// Route dot pool. A dot counts as free while its object is inactive, which is how GetPointSp
    /// finds one to reuse.
    /// </summary>
    List<PathPoint> pathsGameObjectList = new List<PathPoint>();

	/// <summary>
	/// Decides where _mapCheck is placed on each Tick. Tick falls back to HOST whenever the
	/// selected target disappears or auto-move stops.
	/// </summary>
	public DlgMap.POINT_TYPE SelectType = DlgMap.POINT_TYPE.HOST;
	/// <summary>
	/// Role id looked up in the enemy or team marker lists when SelectType is ENEMY or TEAM.
	/// </summary>
	public long SelectId = 0;
    Dictionary<int, GameObject> PosGO = new Dictionary<int, GameObject>();
    //define elements
    public GameObject Occupation_Node;
    public GameObject _worldMapContainer = null;
	public GameObject _mapContainer = null;
    public UITexture _worldMapTexture = null;
    public UITexture _mapTexture = null;
    public DlgButton _mapTextureBtn = null;
	public GameObject _mapPointRoot = null;
	public GameObject _worldMapPointRoot = null;
    public DlgMapPoint _pointInstance = null;
    public DlgMapPoint _playerPointInstance = null;
    public DlgMapSceneInstance _sceneInstance = null;
    public GameObject _pathInstance = null;
	public GameObject _targetInstance = null;
    public GameObject _mapCheck = null;
    public GameObject _worldCheck = null;
    public bool isShowWorld = false;
    public List<DlgMap.MapOption> EnemyInfo;

    /// <summary>
    /// First point of the route last drawn by DrawLine. The float.MinValue triple marks that no
    /// route is drawn, so any real route differs from it and gets redrawn.
    /// </summary>
    private Vector3 mfirstpath = new Vector3(float.MinValue, float.MinValue, float.MinValue);
    //define state
    public UISprite saveArea = null;
    private UEMapInfo mapInfo = null;
    private DlgMapPoint mHostPoint = null;
    /// <summary>
    /// Prefix joined with the instance's map path, or with "world", to form asset keys. OnClose
    /// releases the same keys, so the load and release strings must stay identical.
    /// </summary>
    private string mMapImgBase = "Interface&Atlas&Textures&Texture_Map&";
    public GameObject _homeMapPointRoot = null;
    public GameObject _homeCheck = null;
    /// <summary>
    /// 0 means the world overview and 1 means the homeland overview. SelectMap sets it and
    /// ShowTweenFinish reads it to choose which point root to reveal.
    /// </summary>
    private int selectedMapType = 0;
    /// <summary>
    /// These three values are filled by InitInfo and ShowHomeInWorldMap. RefreshCheckPostion reads
    /// them to place either the home check or the world check.
    /// </summary>
    private bool isInHomeMap = false;
    private Vector3 homeMapPosition =  new Vector3(0.0f,0.0f,0.0f);
    private Vector3 worldMapPosition =  new Vector3(0.0f,0.0f,0.0f);

    private List<Vector3> mPathPostionList;
    private Dictionary<int, List<Vector3>> mPathPointPos;

    private string mMapImgPath = null;
    /// <summary>
    /// Position and scale of the local map inside the world overview, taken from instance config.
    /// ShowWorld builds both directions of the zoom tween from them.
    /// </summary>
    private Vector2 mMapPosInWorld = new Vector2();
    private TweenPosition mMapPosTween = null;
    private TweenPosition mWorldPosTween = null;
    private TweenScale mMapScaleTween = null;
    private TweenScale mWorldScaleTween = null;
    private TweenAlpha mMapAlphaTween = null;
    private TweenAlpha mWorldAlphaTween = null;
    private bool isShowFactionPlayer = false;

    private float mScale = 1.0f;

    private GameObject mSceneInstance;

    /// <summary>
    /// Throttles the marker refresh in Tick. InitInfo sets its period to 1000, and Tick feeds it
    /// elapsed milliseconds.
    /// </summary>
    private UECounter Counter;

    //包含阵营玩家
    //is fight,only fight,choas_waractive
    public void InitInfo()
	{

		// Faction markers are only refreshed on the central server inside a BATTLE or CHAOS_WAR
		// dungeon; everywhere else the flag stays false.
		if (UEGlobal.IsServerCentral()){
			if (UEGlobal.GetDungeon() != null){
				if (UEGlobal.GetDungeon().GetDungeonType() == UEDungeon.DUNGEON_TYPE.BATTLE ||
				    UEGlobal.GetDungeon().GetDungeonType() == UEDungeon.DUNGEON_TYPE.CHAOS_WAR){
				    isShowFactionPlayer = true;
				}
			}
		}

        _mapTextureBtn.SetOnClickCallback(OnClickMap);
        // Long press, used for the debug teleport, is only wired when the platform debug setting
        // is on.
        if (UEPlatform.Platform.UseDebugSet) {
			_mapTextureBtn.SetOnLongPressCallback (OnLongPressMap);
		}
        // The templates stay hidden; every clone made from them is activated explicitly after
        // CreateChild.
        _pointInstance.gameObject.SetActive(false);
        
        _pathInstance.SetActive(false);
        _sceneInstance.gameObject.SetActive(false);
        _targetInstance.gameObject.SetActive(false);
        _playerPointInstance.gameObject.SetActive(false);
        mMapPosTween = _mapContainer.GetComponent<TweenPosition>();
        mMapScaleTween = _mapContainer.GetComponent<TweenScale>();
        mMapAlphaTween = _mapContainer.GetComponent<TweenAlpha>();

        mWorldPosTween = _worldMapContainer.GetComponent<TweenPosition>();
        mWorldScaleTween = _worldMapContainer.GetComponent<TweenScale>();
        mWorldAlphaTween = _worldMapContainer.GetComponent<TweenAlpha>();

        // Only the local map's position tween reports completion, so ShowTweenFinish fires once
        // per ShowWorld call and not once per tween.
        mMapPosTween.AddOnFinished(ShowTweenFinish);

        Counter = new UECounter();
        Counter.period = 1000;
        Counter.pause = false;
        isShowWorld = false;
        _worldMapContainer.SetActive(false);
        _mapContainer.SetActive(true);
        int worldMapId = UEGlobal.GetGameRun().GameWorld.InstanceID;

        
        UEInstance insanceConf = UEGlobal.GetInsanceConf();
        InstanceInfo info = insanceConf != null ? insanceConf.GetInstanceInfo(worldMapId) : null;
        // A missing instance config or map path ends setup here. The textures are then never
        // requested and no markers are built, while the tweens and counter above are already
        // prepared.
        if(info == null){
            return;
        }

        if(info.mapPath == null){
            return;
        }

        mMapImgPath = mMapImgBase + info.mapPath;
        // Both textures load asynchronously; the callbacks assign them to the UITextures when they
        // arrive.
        UEGlobal.GetUIAsset(mMapImgPath, MapTextureLoaded);
        UEGlobal.GetUIAsset(mMapImgBase + "world", WorldTextureLoaded);

        mMapPosInWorld = info.mapPos;
        mScale = info.mapScale;

        UEHomeLandMan homelandMan = UEGlobal.GetHomelandMan();
        // Sentinel home tid so that no configured point is treated as the host's house unless the
        // host owns a home in this very world.
        int hosthomeTid = int.MinValue;
        isInHomeMap = false;
        homeMapPosition =  new Vector3(0.0f,0.0f,0.0f);
        worldMapPosition =  new Vector3(0.0f,0.0f,0.0f);
        bool isInHomeWorld = false;
        if (homelandMan != null && homelandMan.IsHostHaveHome()) {
            
            UEHomeLandMan.HostHouseInfo homeinfo = homelandMan.GetHostHomeInfo();
            if (homeinfo != null && UEGlobal.GetGameRun().GameWorld.InstanceID == homeinfo.world_id) {
                hosthomeTid = homeinfo.tid;
                isInHomeWorld = true;
            }
        }
        // Each configured point gets a new marker from the pool template. mapInfo must already
        // exist, because the point positions are converted through it.
        mConfigList.Clear();
        for(int i = 0; i < info.mapPointList.Count; i++){
			DlgMapPoint dlg = GetDlgMapPoint();
            dlg.transform.parent = _mapPointRoot.transform;
            dlg.isFill = true;
			dlg.transform.localPosition = mapInfo.GetMapLocalPosByWorldPos(info.mapPointList[i].pos);
			dlg.SetName(info.mapPointList[i].name);
            dlg.SetSpriteName(info.mapPointList[i].imgPath);
			dlg.SetWorldPos(info.mapPointList[i].pos);
            dlg.roleId = info.mapPointList[i].id;
            // The configured point matching the host's house tid is renamed, its name label is
            // forced visible and it is tinted.
            if (isInHomeWorld && info.mapPointList[i].homeTid == hosthomeTid) {
                dlg.SetName(UEGlobal.GetString("HOME_HOSTHOUSE"));
                if (dlg._nameLabel != null) {
                    dlg._nameLabel.gameObject.SetActive(true);
                }
                dlg._pointSp.color = new Color(255, 195, 0);
            }            
            mConfigList.Add(dlg);
        }

        // The host marker comes from its own template and is not in any pool; Tick repositions and
        // rotates it every frame.
        GameObject playerPoint = UEMonoTools.CreateChild(_mapPointRoot, _playerPointInstance.gameObject);
        if (playerPoint != null)
        {
            playerPoint.SetActive(true);
            mHostPoint = playerPoint.GetComponent<DlgMapPoint>();
            UEHostPlayer host = UEGlobal.GetHostPlayer();
            if (mHostPoint != null && host != null)
            {
                mHostPoint.transform.parent = _mapPointRoot.transform;
                mHostPoint.roleId = UEGlobal.GetHostPlayerID();
                mHostPoint.isFill = true;
                mHostPoint.SetName(UEGlobal.GetHostPlayerName());
                mHostPoint.SetWorldPos(host.GetPos());
            }
        }
        //add all map info
        List<int> indexs = new List<int>();
        UEClientSpecialConf specialConf = UEGlobal.GetClientSpecialConf();
        if(specialConf != null && specialConf.homeLandInstanceIds != null){
            indexs.AddRange(specialConf.homeLandInstanceIds);
        }
        Dictionary<int, InstanceInfo>.Enumerator it = insanceConf._instanceContainer.GetEnumerator();

        // Both checks are hidden first, so only the entry for the current instance, if one exists,
        // turns a check back on.
        if (_homeCheck != null) {
            _homeCheck.gameObject.SetActive(false);
        }
        if (_worldCheck.gameObject.activeSelf) {
            _worldCheck.gameObject.SetActive(false);
        }
        while(it.MoveNext()){
            InstanceInfo insInfo =  it.Current.Value;
            // Dungeon instances and instances without a map image get no overview entry.
            if (UEPlayerUtil.IsDungeonInstanceId(insInfo.InstID))
            {
                continue;
            }

            if(insInfo.mapPath == null){
                continue;
            }
            //two kind of map,one is for homeland
            if(indexs.Contains (insInfo.InstID)){
                mSceneInstance = UEMonoTools.CreateChild(_homeMapPointRoot, _sceneInstance.gameObject);
                mSceneInstance.name = "Map_" + insInfo.InstID;
                mSceneInstance.SetActive(true);
                DlgMapSceneInstance mapSceneInstance = mSceneInstance.GetComponent<DlgMapSceneInstance>();
                if (mapSceneInstance != null)
                {
                    mapSceneInstance.transform.parent = _homeMapPointRoot.transform;
                    mapSceneInstance.SetName(insInfo.Name);
                    mapSceneInstance.SceneId = insInfo.InstID;
                    mapSceneInstance.NeedLv = insInfo.needLv;
                    mSceneInstance.transform.localPosition = new Vector3(insInfo.mapPos.x, insInfo.mapPos.y, 0.0f);
                }

                // The first transfer point of the instance becomes the entry's travel position;
                // instances without one leave it unset.
                if (insInfo.transPointList.Count > 0) {
                    mapSceneInstance.TransPostion = (insInfo.transPointList[0].pos);
                }

                // The current scene is a homeland scene, so the home check is placed on it and
                // isInHomeMap is set for RefreshCheckPostion.
                if (mapSceneInstance.SceneId == UEGlobal.GetGameRun().GameWorld.InstanceID) {
                    isInHomeMap = true;
                    homeMapPosition = mSceneInstance.transform.localPosition;
                    if (_homeCheck != null) {
                        _homeCheck.transform.localPosition = homeMapPosition;
                    }
                    if (_homeCheck != null) {
                        _homeCheck.gameObject.SetActive(true);
                    }
                }
                mapSceneInstance.Init();
                mHomeSceneList.Add(mapSceneInstance);

            }
            else
            {
                // World entries also need IsShowInMap; homeland entries skip this test.
                if(insInfo.IsShowInMap == false)
                    continue;

                mSceneInstance = UEMonoTools.CreateChild(_worldMapPointRoot, _sceneInstance.gameObject);
                mSceneInstance.name = "Map_" + insInfo.InstID;
                mSceneInstance.SetActive(true);
                DlgMapSceneInstance mapSceneInstance = mSceneInstance.GetComponent<DlgMapSceneInstance>();
                mapSceneInstance.transform.parent = _worldMapPointRoot.transform;
                mapSceneInstance.SetName(insInfo.Name);
                mapSceneInstance.SceneId = insInfo.InstID;
                mapSceneInstance.NeedLv = insInfo.needLv;
                mSceneInstance.transform.localPosition = new Vector3(insInfo.mapPos.x, insInfo.mapPos.y, 0.0f);

                if (insInfo.transPointList.Count > 0) {
                    mapSceneInstance.TransPostion = (insInfo.transPointList[0].pos);
                }

                // The current scene is a world scene, so the world check moves onto its entry and
                // the home flag is cleared.
                if (mapSceneInstance.SceneId == UEGlobal.GetGameRun().GameWorld.InstanceID) {
                    worldMapPosition = mSceneInstance.transform.localPosition;
                    isInHomeMap = false;
                    _worldCheck.transform.localPosition = mSceneInstance.transform.localPosition;                
                    if (!_worldCheck.gameObject.activeSelf) {
                        _worldCheck.gameObject.SetActive(true);
                    }       
                }
                mapSceneInstance.Init();
                mMapSceneList.Add(mapSceneInstance);
            }
            
        }
        
        // The save area stays hidden until RefeshSaveArea decides to show it.
        if(saveArea != null){
            saveArea.active = false;
        }
        selectedMapType = 0;//Defaults to World Map
        if (_homeMapPointRoot != null) {
            _homeMapPointRoot.SetActive (false);
        }

        // The dialog always opens on the local map, with the overview container hidden.
        isShowWorld = false;
        _worldMapContainer.SetActive(false);
        _mapContainer.SetActive(true);
        Counter.Reset(true);
	}
    
    /// <summary>
    /// Creates the converter on first use, then reinitialises it on every call. Every world-to-map
    /// and map-to-world conversion in this class goes through it.
    /// </summary>
    public void SetScale(Vector3 LD, Vector3 RU, Vector3 LU, float width, float height)
	{
        if(mapInfo == null){
            mapInfo = new UEMapInfo();
        }

        mapInfo.init(LD,RU,LU,width, height);
	}
	
	public void RefeshSaveArea()
	{
		// The save area is shown inside a CHAOS_WAR dungeon when showSaveArenaMap is set, or
		// anywhere when CmdMapShowSaveArean is set.
		if(saveArea != null && UEGlobal.GetChaorsWarMan() != null && UEGlobal.GetChaorsWarMan().mUIChaosWar != null) {
            if ((UEGlobal.GetDungeon().GetDungeonType() == UEDungeon.DUNGEON_TYPE.CHAOS_WAR && UEGlobal.GetChaorsWarMan().showSaveArenaMap) || UEGlobal.GetChaorsWarMan().CmdMapShowSaveArean) {
				saveArea.active = true;
			} else {
				saveArea.active = false;
			}

		    // The save area is centred on the war's world centre converted to map coordinates.
		    saveArea.transform.localPosition = mapInfo.GetMapLocalPosByWorldPos(UEGlobal.GetChaorsWarMan().mUIChaosWar.worldCenter);
            UEGameRun gameRun = UEGlobal.GetGameRun();
            if (gameRun == null || gameRun.GameWorld == null)
            {
                return;
            }
            int worldMapId = UEGlobal.GetGameRun().GameWorld.InstanceID;
            UEInstance insanceConf = UEGlobal.GetInsanceConf();
            if(insanceConf == null){
                return;
            }

            int width = 0;
            int height = 0;
            InstanceInfo info = insanceConf != null ? insanceConf.GetInstanceInfo(worldMapId) : null;
            if(info == null){
                return;
            }
            // Length and width are swapped depending on the map's axis. For example, length 300
            // and width 120 give 300 by 120 when the length runs along X, and 120 by 300
            // otherwise. Both values are truncated to int.
            if(info.isMapLengthXAxis()){
                width = (int)UEGlobal.GetChaorsWarMan().mUIChaosWar.length;
            	height = (int)UEGlobal.GetChaorsWarMan().mUIChaosWar.width;
            }else{
                width = (int)UEGlobal.GetChaorsWarMan().mUIChaosWar.width;
            	height = (int)UEGlobal.GetChaorsWarMan().mUIChaosWar.length;
            }

		    saveArea.SetDimensions(width, height);
		}
	}
    //刷新队员
	public void RefreshTeam()
	{
		// Every team marker is reset first, so members who left or were hidden no longer show once
		// the loop below refills the front of the pool.
		for(int i = 0; i < mTeamList.Count; i++)
		{
			mTeamList[i].Clear();
		}
		
		UEHostPlayer host = UEGlobal.GetHostPlayer();
		if(host == null || host.Team == null)
			return;
		
		// j counts only the members actually shown, so the slots stay compact. For example,
		// members self, A, hidden B and C fill slot 0 with A and slot 1 with C.
		for(int n = 0,j = 0; n < host.Team.memberList.Count; n++){
			GNET.Rpcdata.TeamMember member = host.Team.memberList[n];
			if(member.roleid == host.CID)// 不需要将本身也显示到地图中；
				continue;
			if(!host.Team.MemberShowInMap(member.roleid))
				continue;

			DlgMapPoint point = null;
			if(j < mTeamList.Count){
				point = mTeamList[j];
			}
			else{
				point = GetDlgMapPoint();
				mTeamList.Add(point);
			}
			j++;
			point.isFill = true;
			point.roleId = member.roleid;
			point.SetName(member.name.getString("UNICODE"));
			point.gameObject.SetActive(true);
            UEElsePlayer.ELSEPLAYER_TEAMSTATE mLeadstate;
            Vector3 mpos;
            // Position and leader state come from team data rather than from a loaded player, so
            // members outside view range still get a marker.
            host.Team.GetTeamMemberPosInfo(member.roleid, out mpos, out mLeadstate);
            if (mLeadstate == UEElsePlayer.ELSEPLAYER_TEAMSTATE.INTEAM_STATE_LEADER)
            {
                point.SetSpriteName("map_teammaster_ico");
            }
            else
            {
                point.SetSpriteName("map_teamer_ico");
            }
            // Players use GetPlayerMapPos, while configured points use GetMapLocalPosByWorldPos.
            point.transform.localPosition = mapInfo.GetPlayerMapPos(mpos);
            point.SetWorldPos(mpos);
        }
	}
	
	public void RefreshFaction()
	{
		for(int i = 0; i < mFactionList.Count; i++)
		{
			mFactionList[i].Clear();
		}
        
		UEHostPlayer host = UEGlobal.GetHostPlayer();
		if(host == null)
			return;

        if (UEGlobal.GetPlayerMan() != null)
        {
            Dictionary<long, UEElsePlayer> dict = UEGlobal.GetPlayerMan().GetPlayerDict();
            Dictionary<long, UEElsePlayer>.Enumerator dictIt = dict.GetEnumerator();
            // Loops over every known player, skipping those whose CampMask shares any bit with the
            // host's EnemyCampMask. For example, CampMask 0b0100 against an enemy mask of 0b0011
            // gives 0, so that player is shown.
            for (int n = 0,j = 0;dictIt.MoveNext(); )
            {
                UEElsePlayer f = dictIt.Current.Value;
                if ((f.CampMask & UEGlobal.GetHostPlayer().EnemyCampMask) != 0)
                    continue;

                DlgMapPoint point = null;
                if(j < mFactionList.Count){
                    point = mFactionList[j];
                }
                else{
                    point = GetDlgMapPoint();
                    mFactionList.Add(point);
                }
                j++;
                point.isFill = true;
                point.roleId = f.CID;
                point.SetName(f.Name);
                point.gameObject.SetActive(true);
                // Players whose changed shape has this specific id get a different icon; all
                // others use the teammate icon.
                if (f.ChangedShapeConf != null && f.ChangedShapeConf.id == 6983)
                    point.SetSpriteName("battle_ZhanChe_Ico");
                else
                    point.SetSpriteName("map_teamer_ico");
                point.transform.localPosition = mapInfo.GetPlayerMapPos (f.GetPos());
                point.SetWorldPos (f.GetPos());
        }
        }
    }
	public void RefreshEnemy()
	{
		// A null EnemyInfo returns before the clear loop, so the existing enemy markers keep their
		// last state.
		if(EnemyInfo == null)
			return;
		for(int i = 0; i < mEnemyList.Count; i++)
		{
			mEnemyList[i].Clear();
		}
		
		// Entries whose player is not loaded locally are skipped. Slots follow the EnemyInfo index
		// n rather than a shown count, so a skipped entry leaves its slot cleared when the pool is
		// large enough.
		for(int n = 0; n < EnemyInfo.Count; n++){

            UEElsePlayer player = UEGlobal.GetElsePlayer(EnemyInfo[n].roleId,0,false);
            if(player == null)
                continue;
			DlgMapPoint point = null;
			if(n < mEnemyList.Count)
				point = mEnemyList[n];
			else{
				point = GetDlgMapPoint();
				mEnemyList.Add(point);
			}
			point.SetName(EnemyInfo[n].name);
			point.isFill = true;
			point.SetSpriteName("map_enemy_ico");
            point.roleId = EnemyInfo[n].roleId;
            // Only the map position is set for enemies; unlike team and faction markers, no world
            // position is stored.
            point.transform.localPosition = mapInfo.GetPlayerMapPos (player.GetPos());
            point.gameObject.SetActive(true);
		}
	}
    
    /// <summary>
    /// There is no break, so every configured point with this id starts navigation and the last
    /// match decides where the check lands.
    /// </summary>
    public void CheckConfigPoint(long ptid)
    {
        for (int i = 0; i < mConfigList.Count; i++)
        {
            if (mConfigList[i].roleId == ptid)
            {
                FindPath(mConfigList[i].GetWorldPos());
                _mapCheck.transform.localPosition = mConfigList[i].transform.localPosition;
                SelectType = DlgMap.POINT_TYPE.CONFIG;
            }
        }
    }

    /// <summary>
    /// Only SPECIAL_PATH starts navigation; other types just move the check. The search stops at
    /// the first marker with this id.
    /// </summary>
    public void CheckSpecialPoint(long ptid, DlgMap.POINT_TYPE sType)
    {
        for (int i = 0; i < mSpecialList.Count; i++)
        {
            if (mSpecialList[i].roleId == ptid)
            {
                SelectType = sType;
                if (SelectType == DlgMap.POINT_TYPE.SPECIAL_PATH)
                {
                    FindPath(mSpecialList[i].GetWorldPos());
                }
                _mapCheck.transform.localPosition = mSpecialList[i].transform.localPosition;
                break;
            }
        }
    }

    /// <summary>
    /// Only records the selection. Tick places the check on the enemy marker with this role id, or
    /// falls back to HOST when no such marker exists.
    /// </summary>
    public void CheckEnemyPoint(long roleId)
    {
        SelectType = DlgMap.POINT_TYPE.ENEMY;
        SelectId = roleId;
    }

    /// <summary>
    /// The selection is ignored when the member is offline, on another line, in a dungeon, or on a
    /// different map instance, because no marker for them is drawn on this map.
    /// </summary>
    public void CheckTeamPoint(long roleId)
    {
        UEHostPlayer host = UEGlobal.GetHostPlayer();
        UETeamMan.MEMBERSTATE state = host.Team.GetTeamMemberStatu(roleId);
        if (state == UETeamMan.MEMBERSTATE.OFF_LINE || 
            state == UETeamMan.MEMBERSTATE.OHTER_LINE || state == UETeamMan.MEMBERSTATE.IN_DUNGEON)
        {
            return;
        }
        int instid = host.Team.GetTeamMembeMapId(roleId);
        if (instid != UEGlobal.GetGameRun().GameWorld.InstanceID)
        {
            return; 
        }
        
        SelectType = DlgMap.POINT_TYPE.TEAM;
        
        SelectId = roleId;
    }

    /// <summary>
    /// Both checks are hidden first. The world check then goes to the matching world entry and the
    /// home check to the matching homeland entry. If the member's instance has no entry, both stay
    /// hidden.
    /// </summary>
    public void CheckTeamInWorld(long roleId) {
        UEHostPlayer host = UEGlobal.GetHostPlayer();
        if(host != null && host.Team != null){
            int instid = host.Team.GetTeamMembeMapId(roleId);
            if (_worldCheck != null) {
                _worldCheck.gameObject.SetActive(false);
            }
            if (_homeCheck != null) {
                _homeCheck.gameObject.SetActive(false);
            }
            
            for(int i = 0; i < mMapSceneList.Count; i++){
                if(mMapSceneList[i].SceneId == instid){
                    _worldCheck.transform.localPosition = mMapSceneList[i].transform.localPosition;
                    _worldCheck.gameObject.SetActive(true);
                    break;
                }
            }

            for(int i = 0; i < mHomeSceneList.Count; i++){
                if(mHomeSceneList[i].SceneId == instid){
                    _homeCheck.transform.localPosition = mHomeSceneList[i].transform.localPosition;
                    _homeCheck.SetActive(true);
                    break;
                }
            }
        }
    }
	/// <summary>
	/// Clones the point template under the local map root. Returns null when the clone cannot be
	/// created.
	/// </summary>
	DlgMapPoint GetDlgMapPoint()
	{
		GameObject poinGameObj = UEMonoTools.CreateChild(_mapPointRoot, _pointInstance.gameObject);
		if(poinGameObj != null)
		{
			poinGameObj.SetActive(true);
			
			DlgMapPoint dlopoint = poinGameObj.GetComponent<DlgMapPoint>();
            poinGameObj.transform.parent = _mapPointRoot.transform;
			return dlopoint;
		}
		return null;
	}
	
	/// <summary>
	/// Runs every frame. It moves and rotates the host marker, runs the throttled refreshes, keeps
	/// the route dots in step with auto-move and finally places the selection check.
	/// </summary>
	protected override void Tick ()
	{
		base.Tick ();
        if(mHostPoint == null)
		    return;

        UEHostPlayer host = UEGlobal.GetHostPlayer();
        if(host == null)
            return;

        Vector3 pos = host.GetPos();

        mHostPoint.transform.localPosition = mapInfo.GetPlayerMapPos(pos);

        // The host's forward vector is turned into a map-space angle, which becomes the marker's Z
        // rotation.
        float angle = mapInfo.GetFaceAngle(host.ObjTransform.forward);

        mHostPoint._pointSp.transform.eulerAngles = new Vector3(0.0f,0.0f,angle);

        // The faction, save area, team and enemy refreshes run only when the counter reports that
        // its period has elapsed, and the counter is then restarted.
        if (Counter.IncCounter((uint)(Time.deltaTime * 1000))) {
            if (isShowFactionPlayer) {
                RefreshFaction();
            }
            RefeshSaveArea();
            RefreshTeam();
            RefreshEnemy();
            Counter.Reset(false);
        }
        if(host.IsAutoMoving() && UEGlobal.GetAutoMoveAgent() != null)
        {
            List<Vector3> route = UEGlobal.GetAutoMoveAgent().GetCurrentMapRoute();
            // A first route point that differs from the stored one means a new route, so
            // everything is redrawn. Otherwise only the dots that have been passed are hidden.
            if (route.Count > 0 && !route[0].Equals(mfirstpath))
            {
                DrawLine();
            }
            else if (host.FSM.AutoMove.Path < route.Count)
            {
                // Direction from the player to the current waypoint, in map space, used to decide
                // which dots on the current segment are behind the player.
                var TarPos = mapInfo.GetMapLocalPosByWorldPos(route[host.FSM.AutoMove.Path]);
                var playerPos = mapInfo.GetMapLocalPosByWorldPos(host.GetPos());
                var DirPos = TarPos - playerPos;
                for (int i = 0; i < pathsGameObjectList.Count; i++)
                {
                    if (pathsGameObjectList[i].Obj.activeSelf)
                    {
                        // Dots from earlier segments are always hidden. On the current segment, a
                        // dot is hidden when it lies opposite the travel direction on either axis.
                        // For example, with the player at (0,0) and the waypoint at (10,0), a dot
                        // at (-2,0) gives -20 on X and is hidden, while a dot at (4,1) stays.
                        if (pathsGameObjectList[i].PathIndex < host.FSM.AutoMove.Path)
                        {
                            pathsGameObjectList[i].Obj.SetActive(false);
                        }
                        else if (pathsGameObjectList[i].PathIndex == host.FSM.AutoMove.Path)
                        {
                            var Pospathpos = pathsGameObjectList[i].Obj.transform.localPosition - playerPos;
                            if (pathsGameObjectList[i].Obj.activeSelf)
                            {
                                if (Pospathpos.x * DirPos.x < 0 || Pospathpos.y * DirPos.y < 0)
                                {
                                    pathsGameObjectList[i].Obj.SetActive(false);
                                }
                            }
                        }
                    }
                }
            }
        }
        else
        {
            // Resetting the sentinel makes the next route redraw even if it starts at the same
            // point as the old one.
            mfirstpath.x = float.MinValue;
            mfirstpath.y = float.MinValue;
            mfirstpath.z = float.MinValue;

            for (int i = 0; i < pathsGameObjectList.Count; i++)
            {
                pathsGameObjectList[i].Obj.SetActive(false);
            }
            _targetInstance.SetActive(false);
            // A map-click target is dropped once movement stops; other selection types are
            // resolved by the switch below.
            if (SelectType == DlgMap.POINT_TYPE.TARGET) {
                SelectType = DlgMap.POINT_TYPE.HOST;
            }
        }

        switch (SelectType)
        {
            case DlgMap.POINT_TYPE.HOST:
            case DlgMap.POINT_TYPE.SPECIAL:
                _mapCheck.transform.localPosition = mHostPoint.transform.localPosition;
                break;
            // Navigation selections follow the target marker only while auto-moving. When movement
            // ends, the selection reverts to the host.
            case DlgMap.POINT_TYPE.CONFIG:
            case DlgMap.POINT_TYPE.SPECIAL_PATH:
            case DlgMap.POINT_TYPE.TARGET:
                if (host.IsAutoMoving())
                {
                    _mapCheck.transform.localPosition = _targetInstance.transform.localPosition;
                }
                else
                {
                    SelectType = DlgMap.POINT_TYPE.HOST;
                    _mapCheck.transform.localPosition = mHostPoint.transform.localPosition;
                }
                break;
            // The check follows the enemy marker with SelectId. When that enemy is gone from the
            // list, the selection drops back to the host.
            case DlgMap.POINT_TYPE.ENEMY:
                bool isFoundEnemy = false;
                for (int i = 0; i < mEnemyList.Count; i++)
                {
                    if (mEnemyList[i].roleId == SelectId)
                    {
                        isFoundEnemy = true;
                        _mapCheck.transform.localPosition = mEnemyList[i].transform.localPosition;
                    }
                }
                if (!isFoundEnemy)
                {
                    SelectType = DlgMap.POINT_TYPE.HOST;
                    _mapCheck.transform.localPosition = mHostPoint.transform.localPosition;
                }
                break;
            case DlgMap.POINT_TYPE.TEAM:
                bool isFoundTeam = false;
                for (int i = 0; i < mTeamList.Count; i++)
                {
                    if (mTeamList[i].roleId == SelectId)
                    {
                        isFoundTeam = true;
                        _mapCheck.transform.localPosition = mTeamList[i].transform.localPosition;
                    }
                }
                if (!isFoundTeam)
                {
                    SelectType = DlgMap.POINT_TYPE.HOST;
                    _mapCheck.transform.localPosition = mHostPoint.transform.localPosition;
                }
                break;
        }
	}

    /// <summary>
    /// Hides every dot and then lays out the route from the host's current segment onward.
    /// GetPointVectors returns dot positions grouped by segment index, and each dot is tagged with
    /// its key. Tick only calls this with a non-empty route, since route[0] and the last point are
    /// read directly.
    /// </summary>
    void DrawLine()
    {
        if (UEGlobal.GetAutoMoveAgent() == null)
        {
            return;
        }
        List<Vector3> route = UEGlobal.GetAutoMoveAgent().GetCurrentMapRoute();
        UEHostPlayer host = UEGlobal.GetHostPlayer();
        for (int i = 0; i < pathsGameObjectList.Count; i++)
        {
            pathsGameObjectList[i].Obj.SetActive(false);
        }
        mfirstpath = route[0];
        mPathPointPos = mapInfo.GetPointVectors(host.FSM.AutoMove.Path,host.GetPos() ,route);

        if(mPathPointPos != null) {
            Dictionary<int, List<Vector3>>.Enumerator it = mPathPointPos.GetEnumerator();
            while(it.MoveNext()){
                for (int i = 0; i < it.Current.Value.Count; i++)
                {
                    PathPoint point = GetPointSp();
                    point.Obj.transform.localPosition = it.Current.Value[i];
                    point.PathIndex = it.Current.Key;
                }
            }
        }
        // The target marker sits on the last route point, in map coordinates.
        _targetInstance.SetActive(true);
        _targetInstance.transform.localPosition = mapInfo.GetMapLocalPosByWorldPos(route[route.Count -1]);
    }
    /// <summary>
    /// Marks the selection as TARGET before navigating, so Tick keeps the check on the target
    /// marker while moving. The click position is flattened to z 0 before conversion.
    /// </summary>
    void OnClickMap()
    {
        if (mapInfo != null)
        {
            SelectType = DlgMap.POINT_TYPE.TARGET;
            Vector3 mapPos = UEMapInfo.GetClickLocalPos(_mapTexture.transform);
            Vector3 worldpos = mapInfo.GetWorldPosByMapLocal(new Vector3(mapPos.x,mapPos.y,0.0f));
            FindPath(worldpos);
        }
    }

    /// <summary>
    /// Debug teleport. It sends the current instance id and the pressed world X and Z, each cast to
    /// int and so truncated toward zero (-12.7 becomes -12), to the "trans" console command.
    /// </summary>
    void OnLongPressMap()
    {
        if(UEPlatform.Platform.UseDebugSet){
            Vector3 mapPos = UEMapInfo.GetClickLocalPos(_mapTexture.transform);
            Vector3 worldpos = mapInfo.GetWorldPosByMapLocal(mapPos);

            ConsoleCommand cmd = UEDebugCmd.instance.GetConsoleCmdInfo ("trans");
            if (cmd != null && cmd.handler != null)
                cmd.handler(new string[]{
                    UEGlobal.GetGameRun ().GameWorld.InstanceID.ToString() ,
                    ((int)worldpos.x).ToString (),
                    ((int)worldpos.z).ToString () }
                );
        }
    }
    //Auto Move To Target Position
    void FindPath(Vector3 worldPos)
    {
        // Does nothing without a map converter or host. During the wedding parade state it shows
        // an error notice instead of moving.
        if (mapInfo != null && UEGlobal.GetHostPlayer() != null)
        {
            if (UEGlobal.GetHostPlayer().FSM != null &&
                UEGlobal.GetHostPlayer().FSM.curState != null &&
                UEGlobal.GetHostPlayer().FSM.curState.idState == STATE_ID.STATE_WEDDINGPARADE)
            {
                UEGlobal.ShowNotify(UEGlobal.GetString("MARRY_PARADE_FORBIT"), DlgTipMan.MessageType.ERROR, false);
                return;
            }
            // The map gives only a horizontal position, so the height is replaced with the ground
            // height before navigating.
            worldPos.y = UEGlobal.GetCurWorld().GetGroundHeight(worldPos);
            UEGlobal.GetHostPlayer().NavToPos(worldPos, -1, null, false, true, true);
        }
    }

    /// <summary>
    /// Returns the first inactive dot after reactivating it, or clones a new one from the path
    /// template when all dots are in use.
    /// </summary>
    PathPoint GetPointSp()
    {
        for(int i = 0; i < pathsGameObjectList.Count;i ++)
        {
            if(!pathsGameObjectList[i].Obj.gameObject.activeSelf)
            {
                pathsGameObjectList[i].Obj.gameObject.SetActive(true);
                return pathsGameObjectList[i];
            }
        }
        PathPoint pt = new PathPoint();
        GameObject obj = UEMonoTools.CreateChild(_mapPointRoot, _pathInstance);
        pt.Obj = obj;
        obj.SetActive(true);
        pathsGameObjectList.Add(pt);
        return pt;
    }

    /// <summary>
    /// Reuses the first special marker whose isFill is false; otherwise it takes a new marker from
    /// the template. The marker's roleId becomes ptid, which CheckSpecialPoint and
    /// ReSetSpecailPoint search by.
    /// </summary>
    public void AddSpecailPoint(string icon, string desc, Vector3 pos, long ptid)
    {
        DlgMapPoint mPoint = null;
        for (int i = 0; i < mSpecialList.Count; i++)
        {
            if(!mSpecialList[i].isFill)
            {
                mPoint = mSpecialList[i];
                break;
            }
        }
        if(mPoint == null)
        {
            mPoint = GetDlgMapPoint();
        }
        if (mPoint != null)
        {
            mPoint.SetInfo(desc);
            mPoint.SetSpriteName(icon);
            mPoint.SetWorldPos(pos);
            mPoint.gameObject.SetActive(true);
            mPoint.transform.localPosition = mapInfo.GetPlayerMapPos(pos);
            mPoint.isFill = true;
            mPoint.roleId = ptid;
            mSpecialList.Add(mPoint);
        }
    }

    /// <summary>
    /// Resets every special marker with Clear but keeps them in the list, so AddSpecailPoint can
    /// reuse them.
    /// </summary>
    public void ClearSpecailPoint()
    {
        for (int i = 0; i < mSpecialList.Count; i++)
        {
            if (mSpecialList[i] != null)
            {
                mSpecialList[i].Clear();
            }
        }
    }

    /// <summary>
    /// Changes only the text and icon of the first marker with this id; its position is left as it
    /// was.
    /// </summary>
    public void ReSetSpecailPoint(int ptid, string icon, string desc)
    {
        for(int i = 0; i < mSpecialList.Count; i++)
        {
            if (mSpecialList[i].roleId == ptid && mSpecialList[i] != null)
            {
                mSpecialList[i].SetInfo(desc);
                mSpecialList[i].SetSpriteName(icon);
                break;
            }
        }
    }

    /// <summary>
    /// All point roots are hidden while the zoom plays, and ShowTweenFinish reveals the right one
    /// afterwards. Containers are only switched on here, never off.
    /// </summary>
    public void ShowWorld(bool b)
    {
        isShowWorld = b;
        _mapPointRoot.SetActive(false);
        _worldMapPointRoot.SetActive(false);

        if (_homeMapPointRoot != null) {
            _homeMapPointRoot.SetActive(false);
        }

        if(b)
        {
            // Zooming out: the overview starts scaled by 1/mScale and shifted so that the local
            // map's spot lands at the origin. With mScale 0.25 and a map position of (200,-100),
            // the overview starts at scale 4 and position (-800,400), and 4*200-800 gives 0. It
            // ends at identity while the local map shrinks onto its spot and fades out.
            mWorldPosTween.from = new Vector3(-mMapPosInWorld.x/mScale,-mMapPosInWorld.y/mScale, 0);
            mWorldPosTween.to = new Vector3(0, 0, 0);

            mWorldScaleTween.from = new Vector3(1.0f/mScale, 1.0f/mScale, 1.0f);
            mWorldScaleTween.to = new Vector3(1, 1, 1);

            mWorldAlphaTween.from = 0.0f;
            mWorldAlphaTween.to = 1.0f;

            mMapPosTween.from = new Vector3(0, 0, 0);
            mMapPosTween.to = new Vector3(mMapPosInWorld.x, mMapPosInWorld.y, 0f);

            mMapScaleTween.from = new Vector3(1, 1, 1);
            mMapScaleTween.to = new Vector3(mScale, mScale, mScale);

            mMapAlphaTween.from = 1.0f;
            mMapAlphaTween.to = 0.0f;

            _worldMapContainer.gameObject.SetActive(true);

            mMapAlphaTween.ResetToBeginning();
            mWorldAlphaTween.ResetToBeginning();
            mWorldPosTween.ResetToBeginning();
            mWorldScaleTween.ResetToBeginning();
            mMapPosTween.ResetToBeginning();
            mMapScaleTween.ResetToBeginning();

            mWorldPosTween.Play(true);
            mWorldScaleTween.Play(true);
            mMapPosTween.Play(true);
            mMapScaleTween.Play(true);
            mWorldAlphaTween.Play(true);
            mMapAlphaTween.Play(true);
        }
        else
        {
            // Zooming in reverses the tweens. The local map transform is first snapped to its
            // shrunken spot, so the tween starts from there and not from wherever the map last
            // was.
            mWorldPosTween.from = new Vector3(0, 0, 0);
            mWorldPosTween.to = new Vector3(-mMapPosInWorld.x/mScale, -mMapPosInWorld.y/mScale, 0f);

            mWorldScaleTween.from = new Vector3(1.0f, 1.0f, 1.0f);
            mWorldScaleTween.to = new Vector3(1.0f/mScale, 1.0f/mScale, 1.0f);

            mWorldAlphaTween.from = 1.0f;
            mWorldAlphaTween.to = 0.0f;

            mMapPosTween.transform.localScale = new Vector3(mScale, mScale, mScale);
            mMapPosTween.transform.localPosition = new Vector3(mMapPosInWorld.x, mMapPosInWorld.y, 0);
            mMapPosTween.from = new Vector3(mMapPosInWorld.x, mMapPosInWorld.y);
            mMapPosTween.to = new Vector3(0, 0, 0);

            mMapScaleTween.from = new Vector3(mScale, mScale, mScale);
            mMapScaleTween.to = new Vector3(1, 1, 1);

            mMapAlphaTween.from = 0.0f;
            mMapAlphaTween.to = 1.0f;

            _mapContainer.gameObject.SetActive(true);

            mMapAlphaTween.ResetToBeginning();
            mWorldAlphaTween.ResetToBeginning();
            mWorldPosTween.ResetToBeginning();
            mWorldScaleTween.ResetToBeginning();
            mMapPosTween.ResetToBeginning();
            mMapScaleTween.ResetToBeginning();

            mWorldPosTween.Play(true);
            mWorldScaleTween.Play(true);
            mMapPosTween.Play(true);
            mMapScaleTween.Play(true);
            mWorldAlphaTween.Play(true);
            mMapAlphaTween.Play(true);
        }
    }

    /// <summary>
    /// Shows the point root that matches the view the tween ended on. In the overview,
    /// selectedMapType picks between the world root and the homeland root.
    /// </summary>
    void ShowTweenFinish()
    {
        if (isShowWorld)
        {
            if (selectedMapType == 0)
            {
                if (_worldMapPointRoot != null)
                {
                    _worldMapPointRoot.SetActive(true);
                }
            }
            else if (selectedMapType == 1)
            {
                if (_homeMapPointRoot != null)
                {
                    _homeMapPointRoot.SetActive(true);
                }
            }
        }
        else
        {
            _mapPointRoot.SetActive(true);
        }
    }

    /// <summary>
    /// A null asset leaves the current texture untouched. An asset that is not a Texture becomes
    /// null through the as cast.
    /// </summary>
    void MapTextureLoaded(string str, object obj)
    {
        if (obj == null)
		{
			return;
		}

        _mapTexture.mainTexture = obj as Texture;
        UEUITools.SnapTexure(_mapTexture);
    }

    void WorldTextureLoaded(string str, object obj)
    {
        if(obj == null)
        {
            return;
        }
        _worldMapTexture.mainTexture = obj as Texture;
        UEUITools.SnapTexure(_worldMapTexture);
    }

    /// <summary>
    /// Clears the textures and then releases both assets with the same keys and callbacks used to
    /// request them.
    /// </summary>
    public override void OnClose()
    {
        base.OnClose();
        _worldMapTexture.mainTexture = null;
        _mapTexture.mainTexture = null;
        UEUITools.ReleaseAsset(mMapImgBase + "world", WorldTextureLoaded, true);
        UEUITools.ReleaseAsset(mMapImgPath, MapTextureLoaded, true);
    }

    /// <summary>
    /// Drops every list reference. After this, any refresh would throw; ShowHomeInWorldMap checks
    /// for this case.
    /// </summary>
    protected override void OnDestroy()
    {
        base.OnDestroy();
        mEnemyList = null;
        mTeamList = null;
        mConfigList = null;
        mFactionList = null;
        mMapSceneList = null;
        mHomeSceneList = null;
        mPathPostionList = null;
        mPathPointPos = null;
        pathsGameObjectList = null;
        mSpecialList = null;      
        PosGO = null;
    }

    /// <summary>
    /// The 0 and 1 stored here are the values ShowTweenFinish reads. The occupation node is visible
    /// only in the world overview.
    /// </summary>
    public void SelectMap(InstanceInfo.MapType maptype)
    {
        switch (maptype)
        {
            case InstanceInfo.MapType.WorldMap:
                selectedMapType = 0;
                if (_homeMapPointRoot != null)
                    _homeMapPointRoot.SetActive(false);
                if(_worldMapPointRoot != null)
                    _worldMapPointRoot.SetActive(true);
                if (Occupation_Node != null)
                    Occupation_Node.gameObject.SetActive(true);
                RefreshCheckPostion();
                break;
            case InstanceInfo.MapType.HomeMap:
                selectedMapType = 1;
                if (_homeMapPointRoot != null)
                    _homeMapPointRoot.SetActive(true);
                if (_worldMapPointRoot != null)
                    _worldMapPointRoot.SetActive(false);
                if (Occupation_Node != null)
                    Occupation_Node.gameObject.SetActive(false);
                RefreshCheckPostion();
                break;
        }
    }

    /// <summary>
    /// Checks the current instance against the homeland id list. The isInHomeMap field is not
    /// changed.
    /// </summary>
    public bool IsInHomeMap() {
        List<int> indexs = new List<int>();
        UEClientSpecialConf specialConf = UEGlobal.GetClientSpecialConf();
        if (specialConf != null && specialConf.homeLandInstanceIds != null) {
            indexs.AddRange(specialConf.homeLandInstanceIds);
        }
        if (indexs.Contains(UEGlobal.GetGameRun().GameWorld.InstanceID)) {
            return true;
        }

        return false;
    }
    /// <summary>
    /// Same check for any given instance id.
    /// </summary>
    public bool IsInHomeMap(int instID)
    {
        List<int> indexs = new List<int>();
        UEClientSpecialConf specialConf = UEGlobal.GetClientSpecialConf();
        if (specialConf != null && specialConf.homeLandInstanceIds != null)
        {
            indexs.AddRange(specialConf.homeLandInstanceIds);
        }
        if (indexs.Contains(instID))
        {
            return true;
        }

        return false;
    }
    /// <summary>
    /// For each homeland entry with this id, stores its position and switches to the homeland
    /// overview; if several match, the last one wins.
    /// </summary>
    public void ShowHomeInWorldMap(int homeworldid) {
        if(mHomeSceneList == null){
            return;
        }

        for(int i = 0; i < mHomeSceneList.Count; i++){
            if(mHomeSceneList[i] != null && mHomeSceneList[i].SceneId == homeworldid){
                homeMapPosition = mHomeSceneList[i].transform.localPosition;
                isInHomeMap = true;
                SelectMap(InstanceInfo.MapType.HomeMap);
            }
        }
    }

    /// <summary>
    /// Exactly one check is shown, chosen by isInHomeMap. Nothing happens when the home check or
    /// the map check is missing.
    /// </summary>
    void RefreshCheckPostion() {
        if (_homeCheck == null || _mapCheck == null) {
            return;
        }
        if (isInHomeMap) {
            _worldCheck.gameObject.SetActive(false);
            _homeCheck.gameObject.SetActive(true);
            _homeCheck.transform.localPosition = homeMapPosition;
        }
        else {
            _homeCheck.gameObject.SetActive(false);
            _worldCheck.gameObject.SetActive(true);
            _worldCheck.transform.localPosition = worldMapPosition;
        }
     }
}
