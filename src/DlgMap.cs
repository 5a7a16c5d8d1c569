/*
 * A map dialog that shows the current instance's points of interest, team members and enemies, and
 * lets the player switch server lines or change to the world map. OnInit reads the instance config
 * for the current instance and fills ConfigOptionList (plus SpecialList on camp-battle maps). It
 * also sets up the labels, buttons and map scale, and asks the server for the line list and the
 * enemy list. The answers come back through RefreshLine and RefreshEnemy, which fill LineList and
 * EnemyOptionList. Tick then rebuilds AllOptionList about once per period and feeds it to the
 * point scroll. Every scroll callback reads these lists by cell index, so each list must be filled
 * before its scroll is initialised with that count.
 */
using System;
using System.Collections.Generic;
using GNET;
using GNET.Common;
using GNET.Rpcdata;
using UnityEngine;

public class DlgMap : DlgPanel
{

    #region === constamt ===
    /// <summary>
    /// Line load threshold used by CreateLineCallBack: a load below 50 is labelled free, and 50 or
    /// more is labelled busy.
    /// </summary>
    public const int SERVER_IDLE_MAX_LOAD = 50;
    /// <summary>
    /// Number of fixed entries at the top of the world member scroll: index 0 is the world map and
    /// index 1 is the home map, so team members start at index 2.
    /// </summary>
    const int MAPOPTIONCOUNT = 2;
    #endregion

    #region === enum ===
    public enum POINT_TYPE
    {
        TEAM,
        CONFIG,
        ENEMY,
        HOST,
        SPECIAL,
        SPECIAL_PATH,
        TARGET
    }
    #endregion

    #region === public Property ===
    public DlgMapChild _Map;
    public UILabel _nameLabel;           //名称
    public UILabel _postionLabel;        //坐标
    public DlgButton _lineBtn;
    public UILabel _lineLabel;
    public DlgScrollView _lineScroll;
    public DlgButton _worldBtn;          //大世界
    public DlgButton _backBtn;
    public DlgButton _findBtn;           //寻找
    public DlgButton _posBtn;            //当前位置
    public DlgScrollView _pointScroll;
    public DlgScrollView _worldMemberScroll;
    public UILabel _OccupationLabel;//占领情况
    #endregion

    #region === private parameter ===
    DlgMap.MapOption hostHome = null;
    /// <summary>
    /// Lines other than the current one, rebuilt by RefreshLine and read by index in the line
    /// scroll callbacks.
    /// </summary>
    private List<LineInfo> LineList = new List<LineInfo>();
    /// <summary>
    /// Filled once in OnInit from instance points that have showInList set; roleId holds the point
    /// id.
    /// </summary>
    private List<MapOption> ConfigOptionList = new List<MapOption>();    //配置的点
    private List<MapOption> EnemyOptionList = new List<MapOption>();    //仇人
    /// <summary>
    /// Camp-battle points with ShowInList set, filled by AddCampBattlePoint.
    /// </summary>
    private List<MapOption> SpecialList = new List<MapOption>();
    /// <summary>
    /// The combined list the point scroll reads by index; rebuilt from scratch on each
    /// RefreshPointView.
    /// </summary>
    private List<MapOption> AllOptionList = new List<MapOption>();
    /// <summary>
    /// Team members shown in the world member scroll, offset by MAPOPTIONCOUNT fixed entries.
    /// </summary>
    private List<GNET.Rpcdata.TeamMember> memberInfoList = new List<TeamMember>();
    private RpcDataVector<EnemyInfo> mEnemyInfo = null;    //仇人列表
    private UEHostPlayer mHostPlayer = null;
    private string mMapName;            //地图名字
    private UECounter Counter;
    /// <summary>
    /// Line whose choose marker is highlighted; -1 means none. Set by the second field of
    /// OperateCall and cleared when a line is selected.
    /// </summary>
    private int mShowLineId = -1;
    #endregion

    #region === public func ===
    /// <summary>
    /// The callbacks and counter are set first, so they exist even if a later early return (no host
    /// player, game run, instance config or point list) skips the rest of the setup.
    /// </summary>
    public override void OnInit()
    {
        base.OnInit();

        if (_lineBtn != null)
            _lineBtn.SetOnClickCallback(OnLineBtnClick);

        if (_findBtn != null)
        {
            _findBtn.Show(false);
        }

        if (_posBtn != null)
            _posBtn.SetOnClickCallback(OnPosBtnClick);

        if (_worldBtn != null)
            _worldBtn.SetOnClickCallback(OnWoldBtnClick);

        if (_backBtn)
            _backBtn.SetOnClickCallback(OnBackBtnClick);


        Counter = new UECounter();
        // Tick feeds the counter deltaTime in milliseconds, so a 1000 period refreshes the point
        // list and occupation label about once a second.
        Counter.period = 1000;
        Counter.pause = false;

        mHostPlayer = UEGlobal.GetHostPlayer();
        // Without a host player, Tick also returns at once, so the dialog stays static.
        if (mHostPlayer == null)
            return;

        #region === 本地信息 ===
        UEGameRun gameRun = UEGlobal.GetGameRun();
        if (gameRun == null || gameRun.GameWorld == null)
            return;
        int InstanceID = gameRun.GameWorld.InstanceID;

        UEInstance Instances = UEGlobal.GetInsanceConf();
        if (Instances == null)
            return;

        InstanceInfo info = Instances != null ? Instances.GetInstanceInfo(InstanceID) : null;
        // Cleared before the point-list check, so an instance with no points leaves the list empty
        // rather than stale.
        ConfigOptionList.Clear();
        if (info == null || info.mapPointList == null) return;
        for (int i = 0; i < info.mapPointList.Count; i++)
        {
            if (info.mapPointList[i].showInList)
            {
                MapOption pointInfo = new MapOption();
                pointInfo.name = info.mapPointList[i].name;
                pointInfo.type = POINT_TYPE.CONFIG;
                pointInfo.iconPath = info.mapPointList[i].imgPath;
                pointInfo.roleId = info.mapPointList[i].id;
                pointInfo.homeTid = info.mapPointList[i].homeTid;
                ConfigOptionList.Add(pointInfo);
            }
        }

        // Kept so OnBackBtnClick can restore the title after the world view replaced it.
        mMapName = info.Name;

        if (_nameLabel != null)
            _nameLabel.text = info.Name;




        // The line scroll starts with zero cells; the real entries arrive when the server answers
        // GetLineList through RefreshLine.
        if (_lineLabel != null && _lineScroll != null && _lineBtn != null)
        {
            if (info.canswitchLine)
            {
                _lineLabel.text = UEGlobal.GetServerListMan().CurLineID.ToString() + UEGlobal.GetString("ROLE_LINE");

                _lineBtn.Show(true);
                _lineScroll.Show(true);
                _lineScroll.Init(0, CreateLineCallBack, SelectLineCallBack);
                _lineScroll.UpdateView();
                UEC2SDlv.GetLineList(mHostPlayer.CID);
            }
            else
            {
                _lineBtn.Show(false);
                _lineScroll.Show(false);
            }
            // Being in a home map overrides canswitchLine and hides the line controls.
            if (_Map != null && _Map.IsInHomeMap())
            {
                _lineBtn.Show(false);
                _lineScroll.Show(false);
            }
        }
        if (_pointScroll != null) _pointScroll.Show(true);
        if (_worldMemberScroll != null)
            _worldMemberScroll.Show(false);
        // The answer arrives in RefreshEnemy, which does the first fill of the point list, with a
        // tween.
        UEC2SDlv.GetEnemyInfo(mHostPlayer.CID);
        if (_worldBtn != null && _backBtn != null)
        {
            if (info.IsShowInMap)
            {
                _worldBtn.Show(true);
                _backBtn.Show(false);
            }
            else
            {
                _worldBtn.Show(false);
                _backBtn.Show(false);
            }
            // A home map always gets the world button, even when IsShowInMap is false.
            if (_Map.IsInHomeMap(info.InstID))
            {
                _worldBtn.Show(true);
                _backBtn.Show(false);
            }
        }
        // Built now while hidden, so the world view is ready when OnWoldBtnClick shows it.
        RefreshWorldMeamberView(false);
        RefreshOccupationInfo();

        if (_Map != null)
        {
            // Passes three corner coordinates and the map size; the conversion from world to map
            // position happens inside DlgMapChild.
            _Map.SetScale(info.coordinaterLD, info.coordinaterRU, info.coordinaterLU, info.mapWidth, info.mapHeight);
            _Map.InitInfo();
        }

        #endregion



        #region === 阵营战相关的点 ===
        UECampBattleMan campBattle = UEGlobal.GetCampBattleMan();
        if (campBattle != null)
        {
            // Only camp-battle maps get special points; passing true selects entries with ShowType
            // 1.
            if (campBattle.IsInCampBattleMap())//阵营战副本
            {
                AddCampBattlePoint(true);
                UEC2SCmd.GetCampWarProgress();
            }
        }
        #endregion

    }

    /// <summary>
    /// 阵营战地图列表信息
    /// </summary>
    private void AddCampBattlePoint(bool isPvp)
    {
        // isPvp true keeps entries with ShowType 1, false keeps ShowType 0, and any other ShowType
        // is never drawn. Every kept entry is placed on the map, but only those with ShowInList 1
        // enter SpecialList. FindPath 0 gives SPECIAL; any other value gives SPECIAL_PATH, which
        // CheckSpecialPoint receives as the type.
        List<UIDataCampBattleMapPoint> dataList = UIDataUtil.GetLstCampBattleMapPoint();
        if (_Map != null && dataList != null)
        {
            SpecialList.Clear();
            // One vector is reused for every point; only x and z are set, so y stays 0.
            Vector3 pos = new Vector3();
            for (int i = 0; i < dataList.Count; i++)
            {
                if (isPvp && dataList[i].ShowType != 1) continue;
                if (!isPvp && dataList[i].ShowType != 0) continue;
                pos.x = dataList[i].PosX;
                pos.z = dataList[i].PosZ;
                _Map.AddSpecailPoint(dataList[i].Icon, string.Empty, pos, dataList[i].id);
                if (dataList[i].ShowInList == 1)
                {
                    MapOption item = new MapOption();
                    item.roleId = dataList[i].id;
                    item.name = dataList[i].pointName;
                    item.iconPath = dataList[i].Icon;
                    if (dataList[i].FindPath == 0)
                    {
                        item.type = POINT_TYPE.SPECIAL;//nofind

                    }
                    else
                    {
                        item.type = POINT_TYPE.SPECIAL_PATH;     //find
                    }

                    SpecialList.Add(item);
                }

            }
        }
    }


    /// <summary>
    /// Shows the name of the league occupying the current instance, or an empty label when there is
    /// none or no game world exists; called at init and on every counter period.
    /// </summary>
    private void RefreshOccupationInfo()
    {
        if (_OccupationLabel != null)
        {
            bool isShowInfo = false;
            string leagueName = string.Empty;
            UEGameRun gameRun = UEGlobal.GetGameRun();
            if (gameRun != null && gameRun.GameWorld != null)
            {
                long leagueId = 0;
                int instId = gameRun.GameWorld.InstanceID;

                leagueName = UEGlobal.GetOccupationLeagueName(instId);
                isShowInfo = !string.IsNullOrEmpty(leagueName);
            }
            if (isShowInfo)
            {
                _OccupationLabel.text = leagueName;
            }
            else
            {
                _OccupationLabel.text = string.Empty;
            }
        }
    }

    /// <summary>
    /// Replaces the enemy list with names decoded as UNICODE and a fixed enemy icon, and hands the
    /// whole list to the map child. RefreshPointView then lists only those enemies currently known
    /// as other players.
    /// </summary>
    public void RefreshEnemy(RpcDataVector<EnemyInfo> infos)
    {
        mEnemyInfo = infos;
        int index = 0;
        EnemyOptionList.Clear();
        for (int i = 0; i < infos.Count; i++)
        {
            EnemyInfo enemyInfo = infos[i] as EnemyInfo;
            MapOption option = new MapOption();
            option.type = POINT_TYPE.ENEMY;
            option.name = enemyInfo.name.getString("UNICODE");
            option.roleId = enemyInfo.roleid;
            option.iconPath = "map_enemy_ico";
            EnemyOptionList.Add(option);

        }
        _Map.EnemyInfo = EnemyOptionList;
        RefreshPointView(true);
    }

    public void RefreshLine(RpcDataVector<GNET.Rpcdata.LineInfo> lines)
    {
        LineList.Clear();
        for (int i = 0; i < lines.Count; i++)
        {
            GNET.Rpcdata.LineInfo line = lines[i] as GNET.Rpcdata.LineInfo;
            if (UEGlobal.GetServerListMan().CurLineID == line.id)
                continue;
            LineInfo info = new LineInfo();
            info.lineId = line.id;
            info.load = line.load;
            info.name = line.name.getString("UNICODE");
            LineList.Add(info);
        }
        _lineScroll.Init(LineList.Count, CreateLineCallBack, SelectLineCallBack);
        _lineScroll.UpdateView();
    }

    /// <summary>
    /// Updates the coordinate label every frame and the point list once per counter period.
    /// </summary>
    protected override void Tick()
    {
        base.Tick();
        if (mHostPlayer == null)
            return;
        Vector3 pos = mHostPlayer.GetPos();
        // Casting to int truncates toward zero, so a position of (123.7, y, -45.2) shows as
        // "123,-45".
        _postionLabel.text = ((int)pos.x).ToString() + "," + ((int)pos.z).ToString();
        if (Counter != null && Counter.IncCounter((uint)(Time.deltaTime * 1000f)))
        {


            RefreshPointView(false);
            RefreshOccupationInfo();
            // Reset after each refresh so the next refresh waits another full period.
            Counter.Reset();
        }
    }

    #endregion

    #region === Func ===
    /// <summary>
    /// Builds the list in a fixed order: config points, special points, enemies currently present
    /// as other players, then visible team members other than the host, with the leader getting its
    /// own icon. When the cell count is unchanged and non-zero, the existing cells are only
    /// redrawn, without a tween. Any change in count, such as a teammate leaving (5 entries to 4),
    /// re-initialises the scroll and may play the tween.
    /// </summary>
    private void RefreshPointView(bool showTween = false)
    {
        AllOptionList.Clear();

        AllOptionList.AddRange(ConfigOptionList.ToArray());
        AllOptionList.AddRange(SpecialList.ToArray());
        for (int i = 0; i < EnemyOptionList.Count; i++)
        {
            UEElsePlayer unit = UEGlobal.GetElsePlayer(EnemyOptionList[i].roleId);
            if (unit != null)
                AllOptionList.Add(EnemyOptionList[i]);
        }

        if (mHostPlayer.Team != null)
        {
            for (int i = 0; i < mHostPlayer.Team.memberList.Count; i++)
            {
                if (mHostPlayer.Team.memberList[i].roleid != mHostPlayer.CID)
                {
                    if (!mHostPlayer.Team.MemberShowInMap(mHostPlayer.Team.memberList[i].roleid))
                        continue;
                    MapOption item = new MapOption();
                    item.type = POINT_TYPE.TEAM;
                    item.name = mHostPlayer.Team.memberList[i].name.getString("UNICODE");
                    item.roleId = mHostPlayer.Team.memberList[i].roleid;
                    if (mHostPlayer.Team.memberList[i].roleid == mHostPlayer.Team.GetLeaderId())
                    {
                        item.iconPath = "map_teammaster_ico";
                    }
                    else
                    {
                        item.iconPath = "map_teamer_ico";
                    }
                    AllOptionList.Add(item);
                }
            }
        }

        if (_pointScroll.GetCellCount() > 0 && _pointScroll.GetCellCount() == AllOptionList.Count)
        {
            _pointScroll.UpdateViewOnly();
        }
        else
        {
            _pointScroll.Init(AllOptionList.Count, CreatePointBack, SelectPointBack);
            _pointScroll.PlayTweenOnUpdateView = showTween;
            _pointScroll.UpdateView();
        }




    }

    /// <summary>
    /// Cell component 0 is the name label and 1 is the icon. If the host owns a house in the
    /// current world, the entry whose homeTid equals that house's tid is recoloured and relabelled
    /// as the host house. The int.MinValue start and the isOpenHome flag keep this from applying
    /// when there is no such house.
    /// </summary>
    private void CreatePointBack(DlgGridCell cell, int index)
    {
        UILabel label = cell.GetCellComponent<UILabel>(0);
        if (label != null)
        {
            label.text = AllOptionList[index].name;
        }
        UISprite icon = cell.GetCellComponent<UISprite>(1);
        if (icon != null)
        {
            UEUITools.SetSpriteName(icon, AllOptionList[index].iconPath);
        }

        UEHomeLandMan hmoelandMan = UEGlobal.GetHomelandMan();
        int hosthomeworldId = int.MinValue;
        bool isOpenHome = false;
        if (hmoelandMan != null && hmoelandMan.IsHostHaveHome())
        {
            UEHomeLandMan.HostHouseInfo homeInfo = hmoelandMan.GetHostHomeInfo();
            if (homeInfo != null && UEGlobal.GetGameRun().GameWorld.InstanceID == homeInfo.world_id)
            {
                hosthomeworldId = homeInfo.tid;
                isOpenHome = true;
            }
        }
        if (isOpenHome && AllOptionList[index].homeTid == hosthomeworldId)
        {
            if (icon != null) icon.color = new Color(255,195,0);
            if (label != null) label.text = UEGlobal.GetString("HOME_HOSTHOUSE");
        }  
    }

    /// <summary>
    /// Dispatches on the entry type. roleId means a config point id, a camp-battle point id, or a
    /// player role id, depending on that type.
    /// </summary>
    private void SelectPointBack(DlgGridCell cell, int index)
    {
        if ((AllOptionList[index]).type == POINT_TYPE.CONFIG)
        {
            _Map.CheckConfigPoint(AllOptionList[index].roleId);
        }
        if ((AllOptionList[index]).type == POINT_TYPE.SPECIAL || (AllOptionList[index]).type == POINT_TYPE.SPECIAL_PATH)
        {
            _Map.CheckSpecialPoint(AllOptionList[index].roleId, AllOptionList[index].type);
        }

        if ((AllOptionList[index]).type == POINT_TYPE.ENEMY)
        {
            _Map.CheckEnemyPoint(AllOptionList[index].roleId);
        }
        if ((AllOptionList[index]).type == POINT_TYPE.TEAM)
        {
            _Map.CheckTeamPoint(AllOptionList[index].roleId);
        }
    }

    /// <summary>
    /// The cell count is the visible members plus the two fixed entries. For example, a team of
    /// four with the host and one hidden member gives two members and four cells. With no team,
    /// only the two fixed entries are shown.
    /// </summary>
    private void RefreshWorldMeamberView(bool showTween = false)
    {
        if (_worldMemberScroll == null)
            return;

        if (mHostPlayer != null && mHostPlayer.Team != null)
        {
            memberInfoList.Clear();
            for (int i = 0; i < mHostPlayer.Team.memberList.Count; i++)
            {
                if (mHostPlayer.Team.memberList[i].roleid != mHostPlayer.CID)
                {
                    if (!mHostPlayer.Team.MemberShowInWorld(mHostPlayer.Team.memberList[i].roleid))
                    {
                        continue;
                    }
                    memberInfoList.Add(mHostPlayer.Team.memberList[i]);
                }
            }
            _worldMemberScroll.Init(memberInfoList.Count + MAPOPTIONCOUNT,  WorldMemberCreate,  WorldMemberSelect);
            _worldMemberScroll.PlayTweenOnUpdateView = showTween;
            _worldMemberScroll.UpdateView();
        }
        else
        {
            _worldMemberScroll.Init(MAPOPTIONCOUNT, WorldMemberCreate, WorldMemberSelect);
            _worldMemberScroll.PlayTweenOnUpdateView = showTween;
            _worldMemberScroll.UpdateView();
        }
    }

    /// <summary>
    /// Indices from MAPOPTIONCOUNT up map to memberInfoList[index - MAPOPTIONCOUNT], so index 3
    /// shows the second member; indices 0 and 1 are the world map and home map labels.
    /// </summary>
    private void WorldMemberCreate(DlgGridCell cell, int index)
    {
        if (index < 0 || index >= (memberInfoList.Count + MAPOPTIONCOUNT))
            return;
        if (index >= MAPOPTIONCOUNT)
        {
            UILabel label = cell.GetCellComponent<UILabel>(0);
            if (label != null)
            {
                label.text = memberInfoList[index - MAPOPTIONCOUNT].name.getString("UNICODE");
            }
            UISprite icon = cell.GetCellComponent<UISprite>(1);
            if (icon != null)
            {
                if (memberInfoList[index - MAPOPTIONCOUNT].roleid == mHostPlayer.Team.GetLeaderId())
                {
                    icon.spriteName = "map_teammaster_ico";
                }
                else
                {
                    icon.spriteName = "map_teamer_ico";
                }
            }
        }
        else
        {
            //world
            if (index == 0)
            {
                UILabel label = cell.GetCellComponent<UILabel>(0);
                if (label != null)
                {
                    label.text =UEGlobal.GetString("ADVANTURE_MAP");
                }
                return;
            }
            //home
            if (index == 1)
            {
                UILabel label = cell.GetCellComponent<UILabel>(0);
                if (label != null)
                {
                    label.text =UEGlobal.GetString("HOME_MAP");
                }
                return;
            }
        }


    }

    /// <summary>
    /// Uses the same index layout as WorldMemberCreate: members are located in the world, and the
    /// two fixed entries switch the map child to the world or home map.
    /// </summary>
    private void WorldMemberSelect(DlgGridCell cell, int index)
    {
        if (index < 0 || index >= (memberInfoList.Count + MAPOPTIONCOUNT))
            return;
        if (index >= MAPOPTIONCOUNT)
        {
            _Map.CheckTeamInWorld(memberInfoList[index - MAPOPTIONCOUNT].roleid);
        }
        else
        {
            if(index == 0)
            {
              if(_Map != null)  _Map.SelectMap(InstanceInfo.MapType.WorldMap);  
              return;
            }
            if(index == 1)
            {
            if (_Map != null) _Map.SelectMap(InstanceInfo.MapType.HomeMap);  
            return;
            }
        }
    }


    #endregion

    #region === Event ===

    /// <summary>
    /// Toggles the line list; in a home map it only ever hides it.
    /// </summary>
    void OnLineBtnClick()
    {
        if (_Map != null)
        {
            if (_Map.IsInHomeMap())
            {
                if (_lineScroll != null) _lineScroll.gameObject.SetActive(false);
                return;
            }
        }
        bool scrollActive = _lineScroll.gameObject.activeSelf;
        _lineScroll.Show(!scrollActive);
    }

    /// <summary>
    /// Toggling is ignored while the world map is showing.
    /// </summary>
    void OnPointBtnClick()
    {
        if (_Map.isShowWorld)
            return;
        bool active = _pointScroll.gameObject.activeSelf;
        _pointScroll.Show(!active);

    }

    /// <summary>
    /// Switches to the world view: it swaps the buttons, hides the point list and occupation label,
    /// and shows the member list with the world title. OperateCall and ClickWorldMap also use it.
    /// </summary>
    void OnWoldBtnClick()
    {
        _worldBtn.Show(false);
        _backBtn.Show(true);
        _Map.ShowWorld(true);
        _pointScroll.Show(false);
        _worldMemberScroll.Show(true);
        _nameLabel.text =UEGlobal.GetString("WORLD_MAP");
        _OccupationLabel.active = false;
    }

    /// <summary>
    /// Reverses OnWoldBtnClick and restores the instance name saved in mMapName.
    /// </summary>
    void OnBackBtnClick()
    {
        _worldBtn.Show(true);
        _backBtn.Show(false);
        _Map.ShowWorld(false);
        _pointScroll.Show(true);
        _worldMemberScroll.Show(false);
        _nameLabel.text = mMapName;
        _OccupationLabel.active = true;
    }
    /// <summary>
    /// Closes the dialog, then asks the chat manager to insert the player's coordinates.
    /// </summary>
    void OnPosBtnClick()
    {
        Close();
        if (UEGlobal.GetChatMan() != null)
        {
            UEGlobal.GetChatMan().AddPlayerCoord();
        }

    }
    #endregion

    #region === drag ScrollView ===

    /// <summary>
    /// Component 0 shows the line id, 1 shows its state, and 2 is the marker shown for the line
    /// equal to mShowLineId. A load of 30 reads free and 50 reads busy. During league war time, the
    /// line matching the instance's leagueWarLine is relabelled as the war line, but only if the
    /// league map is active for that instance.
    /// </summary>
    void CreateLineCallBack(DlgGridCell cell, int index)
    {
        UILabel heroLabel = cell.GetCellComponent<UILabel>(0);
        UILabel lineLabel = cell.GetCellComponent<UILabel>(1);

        Transform chooseTransform = cell.GetCellComponent<Transform>(2);
        if (chooseTransform != null)
        {
            chooseTransform.gameObject.SetActive(LineList[index].lineId == mShowLineId);
        }
 
        heroLabel.text = LineList[index].lineId + UEGlobal.GetString("ROLE_LINE");
        if (LineList[index].load < SERVER_IDLE_MAX_LOAD) //负载
            lineLabel.text =UEGlobal.GetString("LINE_FREE");
        else
            lineLabel.text = UEGlobal.GetString("LINE_BUSY"); 

        bool isInWarActivityTime = (UEGlobal.GetLeagueActivityMan() != null) ? UEGlobal.GetLeagueActivityMan().IsInActivityTime(UELeagueActivityMan.LeagueActivityType.War) : false;
        if (isInWarActivityTime)
        {
            InstanceInfo info = UEGlobal.GetInsanceConf().GetInstanceInfo(UEGlobal.GetGameRun().GameWorld.InstanceID);
            if (info != null && info.leagueWarLine == LineList[index].lineId && UEGlobal.GetLeagueActivityMan()!= null && UEGlobal.GetLeagueActivityMan().IsLeagueMapActived(info.InstID))
            {
                lineLabel.text =UEGlobal.GetString("LINE_LEAGUE_WAR"); 
            }
        }
        
    }

    /// <summary>
    /// Line changes are refused on camp-battle maps. Otherwise the highlight is cleared, the host
    /// player changes to the chosen line, and the dialog closes.
    /// </summary>
    void SelectLineCallBack(DlgGridCell cell, int index)
    {
        UECampBattleMan campBattle = UEGlobal.GetCampBattleMan();
        if (campBattle != null && campBattle.IsInCampBattleMap())
        {
            UEGlobal.ShowNotify("CAMP_CANT_NOT_CHANGE_LINE", DlgTipMan.MessageType.ERROR);
            return;
        }
        if (mShowLineId != -1)
        {
            mShowLineId = -1;

            Transform chooseTransform = cell.GetCellComponent<Transform>(2);
            if (chooseTransform != null)
            {
                chooseTransform.gameObject.SetActive(false);
            }
        }

        UEHostPlayer hp = UEGlobal.GetHostPlayer();
        if (hp != null)
        {
            hp.ChangeLine(LineList[index].lineId, true);
        }
        Close();
    }

    #endregion

    #region === par pro ===
    /// <summary>
    /// One entry of the point list; what roleId means depends on type, and homeTid is set only for
    /// CONFIG entries.
    /// </summary>
    public class MapOption
    {
        public long roleId;
        public string name;
        public POINT_TYPE type;
        public string iconPath;
        public int homeTid;
    }

    public class Enemy
    {
        public EnemyInfo enemyInfo;
        public bool isShow;
    }

    /// <summary>
    /// A server line as shown in the line scroll; load is compared against SERVER_IDLE_MAX_LOAD.
    /// </summary>
    public class LineInfo
    {
        public int lineId;
        public string name;
        public int load;
    }
    #endregion

    #region === OperateCall ===

    public override void OperateCall(string str)
    {
        base.OperateCall(str);
        if (string.IsNullOrEmpty(str))
            return;
        string[] strArr = str.Split('|');

        if (strArr.Length > 0 && !string.IsNullOrEmpty(strArr[0]))
        {
            int mapType = 0;
            int.TryParse(strArr[0], out mapType);
            if (mapType == 1)
            {
                OnWoldBtnClick();
            }
        }

        if (strArr.Length > 1 && !string.IsNullOrEmpty(strArr[1]))
        {
            int lineId = -1;
            if (int.TryParse(strArr[1], out lineId))
            {
                mShowLineId = lineId;
            }

        }
    }
    #endregion

    /// <summary>
    /// Drops the references to the lists this dialog built.
    /// </summary>
    protected override void OnDestroy()
    {
        base.OnDestroy();
        LineList = null;
        ConfigOptionList = null;
        EnemyOptionList = null;
        AllOptionList = null;
        memberInfoList = null;
        mEnemyInfo = null;
    }




    /// <summary>
    /// Forwards the home world id to the map child, if there is one.
    /// </summary>
    public void ShowHomeInWorldMap(int homeworld_id)
    {
        if (_Map != null)
        {
            _Map.ShowHomeInWorldMap(homeworld_id);
        }
    }

    /// <summary>
    /// 引导指向世界地图室用
    /// </summary>
    public void ClickWorldMap()
    {
        // Runs the same path as clicking the world button.
        OnWoldBtnClick();
    }
}
