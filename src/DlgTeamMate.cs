/*
 * Drives the team-member list panel. The grid view builds one cell per team-list entry, skipping
 * the host player's own entry, and selecting a cell slides an operations panel onto it with
 * tweens. The state is shared across calls: teamData is cached by UpdateTeamList, memberIndex is
 * advanced across CreateCell callbacks, selectIndex and selectRoleID mark the chosen cell, and
 * isShowOperate and isTweenIng are set when a tween starts and cleared by the tween-finished
 * callbacks. Button handlers read the selected cell through selectIndex and send requests or chat
 * messages, while the external refresh methods locate cells by role id.
 */
using System;
using System.Collections.Generic;
using GNET;
using GNET.Common;
using GNET.Icode;
using GNET.Rpcdata;
using UnityEngine;

/// <summary>
/// OnInit wires the buttons once, and OnShow rebuilds the member list every time the panel appears.
/// </summary>
internal class DlgTeamMate : DlgPanel
{
    /// <summary>
    /// Holds the member cells; selectIndex is passed straight to GetCell to fetch the selected one.
    /// </summary>
    public DlgGridView _gridView;
    /// <summary>
    /// Plays the operations panel in when run forward and out when run in reverse; its finished
    /// callback is replaced before each play.
    /// </summary>
    public UIPlayTween _playTween1;
    /// <summary>
    /// Moves the open operations panel from one cell to another; its finished callback is added
    /// once in OnInit and only clears isTweenIng.
    /// </summary>
    public UIPlayTween _playTween2;
    /// <summary>
    /// Its endpoints are set in ShowOperate from the clicked cell's from/to anchors.
    /// </summary>
    public TweenTransform _tweenTranOper;
    /// <summary>
    /// Its endpoints are set in SelectCell, from the previously selected cell's anchor to the newly
    /// clicked one.
    /// </summary>
    public TweenTransform _tweenTranCon;

    public DlgTeamMateHostOp OperateHostCon;//操作面板
    public DlgTeamMateMemberOp OperateMemberCon;//操作面板

    //成员操作面板按钮
    public DlgButton InviteAllBtn;//多人邀请
    public DlgButton CollectBtn;  //集结
    public DlgButton QuitBtn;     //退出
    public DlgButton DismissBtn;  //解散
    public DlgButton ObserveBtn;  //查看
    public DlgButton DeliverBtn;  //移交
    public DlgButton KickoutBtn;  //踢出
    public DlgButton FriendBtn;   //加好友
    public DlgButton MsgBtn;      //聊天
    public DlgButton TargetBtn;   //目标

    public UILabel MemberNameLabel; //选中成员名字
    /// <summary>
    /// Null when the host has no team or after Clear; the button handlers and CreateCell read it.
    /// </summary>
    private UETeam teamData;//保存自己team::Data
    /// <summary>
    /// Cursor into teamData.memberList used by CreateCell; it can run one ahead of the cell index
    /// once the host's own entry has been skipped.
    /// </summary>
    private int memberIndex=0;
    /// <summary>
    /// -1 means nothing is selected; otherwise it is the grid index of the cell the panel is
    /// attached to.
    /// </summary>
    private int selectIndex = -1;
    /// <summary>
    /// Becomes true only when the show tween finishes and false only when the hide tween finishes,
    /// so it stays false while the panel is still animating in.
    /// </summary>
    private bool isShowOperate = false;
    /// <summary>
    /// Blocks SelectCell while any panel tween is running, so clicks during an animation are
    /// dropped.
    /// </summary>
    private bool isTweenIng = false;
    /// <summary>
    /// Kept next to selectIndex so UpdateTeamList can check whether the selected member still sits
    /// at the same cell after a rebuild; 0 means no selection.
    /// </summary>
    private long selectRoleID = 0;
    public DlgTeamMate()
    {
    }

    public override void OnInit()
    {
        base.OnInit();              //调用基类初始化

        // The delegate is resolved by method name, so this string must match the private method
        // PlayTweenOverMember exactly.
        var item = new EventDelegate(this, "PlayTweenOverMember");  //成员operate上滑
        _playTween2.onFinished.Add(item);

        if (InviteAllBtn != null)
        {
            InviteAllBtn.SetOnClickCallback(OperateClickInviteAllBtn);
        }
        if (CollectBtn != null)
        {
            CollectBtn.SetOnClickCallback(OperateClickCollect); //"集结"
        }
        if (QuitBtn != null)
        {
            QuitBtn.SetOnClickCallback(OperateClickQuit);       //"退出"
        }
        if (DismissBtn != null)
        {
            DismissBtn.SetOnClickCallback(OperateClickDismiss); //"解散"
        }
        if (ObserveBtn != null)
        {
            ObserveBtn.SetOnClickCallback(OperateClickObserve); //"观察"
        }
        if (DeliverBtn != null)
        {
            DeliverBtn.SetOnClickCallback(OperateClickDeliver); //"移交"
        }
        if (KickoutBtn != null)
        {
            KickoutBtn.SetOnClickCallback(OperateClickKickout); //"踢出"
        }
        if (FriendBtn != null)
        {
            FriendBtn.SetOnClickCallback(OpearteClickFriend);   //"加好友"
        }
        if (MsgBtn != null)
        {
            MsgBtn.SetOnClickCallback(OperateClickMsg);         //"聊天"
        }
        if (TargetBtn != null)
        {
            TargetBtn.SetOnClickCallback(OperateClickTarget);         //"目标"
        }
        // Both panels start hidden; ShowOperate shows them and PlayTweenHideOver hides them again.
        if (OperateHostCon != null)
        {
            OperateHostCon.Show(false);
        }
        if (OperateMemberCon != null)
        {
            OperateMemberCon.Show(false);
        }
    }

    /// <summary>
    ///  邀请所有队员加入队伍
    /// </summary>
    private void OperateClickInviteAllBtn()
    {
        // Without a host mount nothing is sent.
        UEHostMount mount = UEGlobal.GetHostMount();
        if (mount == null)
        {
            return;
        }
        if (UEGlobal.GetHostPlayer() != null)
        {
            List<TeamMember> memberList = UEGlobal.GetHostPlayer().Team.memberList;
            // One MountMultiInvite request is sent for every entry in the host's team list,
            // including the host's own entry if the list holds it.
            for (int i = 0; i < memberList.Count; i++)
            {
                mount.MountMultiInvite(memberList[i].roleid);
            }
        }
    }

    //点击集结按钮
    private void OperateClickCollect()
    {
        var host = UEGlobal.GetHostPlayer();
        var man = UEGlobal.GetHomelandMan();
        var objMan = UEGlobal.GetHomeLandObjMan();

        UELinkCoordBase link;
        // Inside a home instance only the house owner may post a position; the coordinate comes
        // from the landmark's pathfinding object and the home's world_id.
        if (man != null && man.GetHostHomeInfo() != null && objMan != null && man.IsInHomeInstance()) //房子里 发链接到聊天发给
        {
            if (man.CurrentHouseOwnerId != UEGlobal.GetHostPlayerID())
            {
                UEGlobal.ShowNotify(UEGlobal.GetString("HOME_ONLY_HOST_CAN_SEND_POS"), DlgTipMan.MessageType.ERROR, false);
                return;
            }

            Vector3 pos = objMan.GetHomeLandObjPos(man.CurrentLandMarkTid, UEHomeLandObjType.Just_For_Pathfinding);//玩家位置（当前脚部位置）

            link = UELinkCoordBase.CreateLinkItem(UEEditItemType.TeamCoord, pos, man.GetHostHomeInfo().world_id, 1);

            string msg = UEGlobal.GetString("TEAM_GATHER") + link.GetText();
        }
        else
        {
            // Outside a home, the link carries the host's current position and the current
            // instance ID.
            link = UELinkCoordBase.CreateLinkItem(UEEditItemType.TeamCoord, host.GetPos(), UEGlobal.GetGameRun().GameWorld.InstanceID, -1);
        }

        if (link != null)
        {
            // The gather text plus the link text is posted to the team chat channel, where
            // teammates receive it.
            string content = UEGlobal.GetString("TEAM_GATHER") + link.GetText();
            if (UEGlobal.GetChatMan() != null)
            {
                UEGlobal.GetChatMan().SendMsg(content, UENetDef.ChatChannel.TEAM, -1, -1);
            }
        }
    }

    /// <summary>
    /// 退队
    /// </summary>
    private void OperateClickQuit()
    {
        // Leaving the team is refused inside a blood arena instance.
        if (UEGlobal.GetBloodArenaMan().IsInBloodArenaInstance())
        {
            UEGlobal.ShowNotify(UEGlobal.GetString("BLOOD_FORBID_LEAVE"), DlgTipMan.MessageType.ERROR, false);
            return;
        }
        UEC2SDlv.TeamLeave();
    }

    /// <summary>
    /// 解散队伍
    /// </summary>
    private void OperateClickDismiss()
    {
        // Dismissal is only requested for TEAM_TYPE_ONE_ROLE teams; any other team type only shows
        // a notice.
        if (teamData.TeamType == TEAMTYPE.TEAM_TYPE_ONE_ROLE)
        {
            if (UEGlobal.GetBloodArenaMan().IsInBloodArenaInstance())
            {
                UEGlobal.ShowNotify(UEGlobal.GetString("BLOOD_FORBID_DISMISS"), DlgTipMan.MessageType.ERROR, false);
                return;
            }
            UEC2SDlv.TeamDismiss();
        }
        else
        {
            UEGlobal.ShowNotify(UEGlobal.GetString("TEAM_NOT_DISMISS"), DlgTipMan.MessageType.ERROR, false);
        }
    }

    /// <summary>
    /// 观察
    /// </summary>
    private void OperateClickObserve()
    {
        // Observing is refused whenever the client is on the central server.
        if (UEGlobal.IsServerCentral()) //竞技场中禁止观察
        {
            UEGlobal.ShowNotify(UEGlobal.GetString("ARENA_FORBID"), DlgTipMan.MessageType.ERROR, false);
            return;
        }

        DlgTeamMateCell selectCell = _gridView.GetCell(selectIndex) as DlgTeamMateCell;
        // The member is looked up by the selected cell's player id; the observe manager is given
        // that name and id before the equipment detail request for the same id is sent.
        TeamMember member = teamData.GetMemberById(selectCell.playerId);
        if (member != null)
        {
            string name = member.name.getString("UNICODE");
            UEObserveMan.Get().Name = name;
            UEObserveMan.Get().ObservePlayerId = selectCell.playerId;
            UEC2SCmd.CmdPlayerEquipDetail(selectCell.playerId);
        }
    }

    /// <summary>
    /// 移交队长
    /// </summary>
    private void OperateClickDeliver()
    {
        DlgTeamMateCell selectCell = _gridView.GetCell(selectIndex) as DlgTeamMateCell;
        // An offline member cannot be made leader, so the request is not sent.
        if (selectCell.MemberStatus == UETeamMan.MEMBERSTATE.OFF_LINE)
        {
            UEGlobal.ShowNotify(UEGlobal.GetString("TEAM_DELIVER_ERRO"), DlgTipMan.MessageType.ERROR, false);
            return;
        }

        UEC2SDlv.TeamAbdicate(selectCell.playerId);
    }

    /// <summary>
    /// 踢出队员
    /// </summary>
    private void OperateClickKickout()
    {
        // Kicking follows the same gating as dismissal: only for TEAM_TYPE_ONE_ROLE teams and not
        // inside a blood arena.
        if (teamData.TeamType == TEAMTYPE.TEAM_TYPE_ONE_ROLE)
        {
            if (UEGlobal.GetBloodArenaMan().IsInBloodArenaInstance())
            {
                UEGlobal.ShowNotify(UEGlobal.GetString("BLOOD_FORBID_KICK"), DlgTipMan.MessageType.ERROR, false);
                return;
            }

            DlgTeamMateCell selectCell = _gridView.GetCell(selectIndex) as DlgTeamMateCell;
            UEC2SDlv.TeamKickOut(selectCell.playerId);
        }
        else
        {
            UEGlobal.ShowNotify(UEGlobal.GetString("TEAM_NOT_KICKOUT"), DlgTipMan.MessageType.ERROR, false);
        }
    }

    /// <summary>
    /// 加好友
    /// </summary>
    private void OpearteClickFriend()
    {
        if (UEGlobal.IsServerCentral()) //在竞技场里 加好友禁止
        {
            UEGlobal.ShowNotify(UEGlobal.GetString("ARENA_FORBID"), DlgTipMan.MessageType.ERROR, false);
            return;
        }

        DlgTeamMateCell selectCell = _gridView.GetCell(selectIndex) as DlgTeamMateCell;
        if(selectCell!=null)
            UEC2SDlv.AddFriend(selectCell.playerId);
        // The Add Friend button is swapped for Chat right after the request is sent, without
        // waiting for any reply.
        FriendBtn.Show(false);
        if (MsgBtn != null)
        {
            MsgBtn.Show(true);
        }
    }

    /// <summary>
    /// 聊天
    /// </summary>
    private void OperateClickMsg()
    {
        DlgTeamMateCell selectCell = _gridView.GetCell(selectIndex) as DlgTeamMateCell;
        // Opens a private chat with the selected member when a cell is selected.
        if (selectCell != null)
            DlgChatMain.ChatWithFriend(selectCell.playerId);
    }

    /// <summary>
    /// 目标
    /// </summary>
    private void OperateClickTarget()
    {
        DlgTeamMateCell selectCell = _gridView.GetCell(selectIndex) as DlgTeamMateCell;
        if (selectCell != null)
        {
            UEElsePlayer target = UEGlobal.GetElsePlayer(selectCell.playerId, 0u, false);
            // Copies the teammate's current target to the host, but only when that teammate is
            // found as a nearby player and has a non-zero target.
            if (target != null && target.GetSelTarget() != 0)
            {
                UEHostPlayer player = UEGlobal.GetHostPlayer();
                if (player != null)
                {
                    player.UCSelectTarget(target.GetSelTarget(), true);
                }
            }
        }
    }

    protected override void OnClickOuterArea()
    {
        // A click outside the panel closes it only once it is fully shown and the selected cell
        // still exists.
        if (isShowOperate)
        {
            DlgTeamMateCell selectCell = _gridView.GetCell(selectIndex) as DlgTeamMateCell;
            if (selectCell != null)
            {
                HideOperate();   
            }
        }
    }

    public override void OnShow()
    {
        base.OnShow();
        // The list is rebuilt on every show so it reflects the current team.
        UpdateTeamList();
    }

    //收缩成员操作面板
    public void UpdateTeamList()
    {
        // In a CHAOS_WAR dungeon on the central server the grid is reset to zero cells and the
        // panel hidden, and the team list is not shown.
        if (UEGlobal.IsServerCentral() &&
           UEGlobal.GetDungeon() != null &&
           UEGlobal.GetDungeon().GetDungeonType() == UEDungeon.DUNGEON_TYPE.CHAOS_WAR)
        {
            if (_gridView != null)
            {
                _gridView.Init(0, CreateCell, SelectCell);
                _gridView.UpdateView(-1);
                HideOperate();
            }
            return;
        }

        if (UEGlobal.GetHostPlayer() == null)
        {
            return;
        }
        // Cached for the button handlers and CreateCell, which read it instead of asking the host
        // again.
        teamData = UEGlobal.GetHostPlayer().Team;
        int cellNum = 0;

        // With no team a single cell is created, and CreateCell fills it with empty data.
        if (teamData == null)//如果没有队伍则创建一个gridView
        {
            cellNum = 1;
        }
        else
        {
            // The host's own entry gets no cell, so 5 entries need only 4 cells. Example: with [A,
            // host, B], 3 cells are built: A, then B after skipping the host, then an empty third
            // cell.
            cellNum = teamData.memberList.Count; //数量是5就减1
            if (cellNum >= 5)
            {
                cellNum = 4;
            }

            // Leader-only buttons are shown or hidden to match whether the host leads the team.
            if (teamData.GetLeaderId() == UEGlobal.GetHostPlayerID())
            {
                SetOperateState(true);
            }
            else
            {
                SetOperateState(false);
            }
        }

        // Reset before Init so CreateCell starts from the first team-list entry.
        memberIndex = 0;

        _gridView.Init(cellNum, CreateCell, SelectCell);
        _gridView.UpdateView(-1);

        // After a rebuild the open panel stays only if the selected role is still in the cell at
        // selectIndex; if that role moved or is no longer found, the panel is hidden.
        if (isShowOperate) //收缩其他队友成员操作面板
        {
            bool isHide = true;
            for (int i = 0; i < cellNum - 1; i++)
            {
                DlgTeamMateCell targetCell = _gridView.GetCell(i) as DlgTeamMateCell;
                if (targetCell != null && targetCell.playerId == selectRoleID)
                {
                    if (selectIndex != i)
                    {
                        isHide = true;
                    }
                    else
                    {
                        isHide = false;
                    }
                    break;
                }
            }

            if (isHide)
            {
                HideOperate();
            }
        }
    }

    /// <summary> 创建 </summary>
    private void CreateCell(DlgGridCell dlgGridcell, int index)
    {
        // Called once per cell index as the grid fills; memberIndex carries over between calls so
        // entries are consumed in order.
        DlgTeamMateCell cell = dlgGridcell as DlgTeamMateCell;
        // The grid fills its cells again on UpdateView, so each pass starts from the first member.
        if (index == 0)
        {
            memberIndex = 0;
        }

        // The host's own entry is skipped with a single check, so at most one entry is skipped per
        // call.
        if (teamData != null && teamData.memberList.Count > memberIndex && teamData.memberList[memberIndex].roleid == UEGlobal.GetHostPlayerID())
        {
            memberIndex++;
        }

        // Once the entries run out, the cell gets empty data with leader id 0 and InitUI is not
        // called.
        if (teamData == null || teamData.memberList.Count <= memberIndex)
        {
            cell.SetData(null, 0);
            return;
        }
 
        // The leader id is passed along so the cell can tell whether this member leads the team.
        cell.SetData(teamData.memberList[memberIndex],teamData.GetLeaderId());
        cell.InitUI();
        memberIndex++;
    }

    /// <summary> 选中 </summary>
    private void SelectCell(DlgGridCell dlgGridcell, int index)
    {
        // On the central server a cell can be opened only in a BATTLE dungeon or on a camp battle
        // map; anywhere else a notice is shown instead.
        if (UEGlobal.IsServerCentral())
        {
            bool bCanOpen = false;
            UEDungeon dungeon = UEGlobal.GetDungeon();
            if (dungeon != null && dungeon.GetDungeonType() == UEDungeon.DUNGEON_TYPE.BATTLE)
            {
                bCanOpen = true;
            }
            UECampBattleMan campBattleMan = UEGlobal.GetCampBattleMan();
            if (campBattleMan.IsInCampBattleMap())
            {
                bCanOpen = true;
            }
            if (!bCanOpen)
            {
                UEGlobal.ShowNotify(UEGlobal.GetString("ARENA_FORBID"), DlgTipMan.MessageType.ERROR, false);
                return;
            }
        }

        if (teamData == null)
        {
            return;
        }
        DlgTeamMateCell clickCell = dlgGridcell as DlgTeamMateCell;
        // Empty cells have no selectInfo, so clicks on them are ignored.
        if (clickCell == null || clickCell.selectInfo == null)
        {
            return;
        }
        if (isTweenIng)//正在Tween中不进行操作
        {
            return;
        }
        // Set before branching; it is cleared by a tween-finished callback or directly on the
        // early return below.
        isTweenIng = true;
        if (!isShowOperate)
        {
            ShowOperate(clickCell);
        }
        else
        {
            // Clicking the already selected cell again closes the panel.
            if (selectIndex == index) //再次点击隐藏
            {
                HideOperate();
                return;
            }

            // Switching cells slides the open panel from the previous cell's anchor to the clicked
            // one with _playTween2, whose callback then clears isTweenIng.
            DlgTeamMateCell continueCell = _gridView.GetCell(selectIndex) as DlgTeamMateCell;
            if (continueCell == null)
            {
                isTweenIng = false;
                return;
            }
           
            _tweenTranCon.from = continueCell._tweenAnchorTo.transform;
            _tweenTranCon.to = clickCell._tweenAnchorTo.transform;

            _playTween2.resetOnPlay = true;
            _playTween2.Play(true, false);

            selectIndex = index;
            selectRoleID = clickCell.playerId;
            // The previous cell shows its info again, and the clicked cell hides its own because
            // the panel now covers it.
            continueCell.SetMemberInfoActive(true);
            clickCell.SetMemberInfoActive(false);

            if (MemberNameLabel != null)
            {
                MemberNameLabel.text = clickCell.selectInfo.name.getString("UNICODE");
            }

            SetFriendOperate(clickCell.playerId);   //设置成员的是否加好友操作
        }
    }

    /// <summary>  成员操作面板弹出 </summary>
    private void ShowOperate(DlgTeamMateCell cell)
    {
        if (OperateHostCon == null || OperateMemberCon == null || _playTween1 == null)
        {
            return;
        }

        OperateMemberCon.Show(true);
        OperateHostCon.Show(true);
        // The panel is placed at the cell's end anchor before the tween runs from the from-anchor
        // to the to-anchor.
        OperateMemberCon.transform.position = cell._tweenAnchorTo.transform.position;

        _tweenTranOper.from = cell._tweenAnchorFrom.transform;
        _tweenTranOper.to = cell._tweenAnchorTo.transform;

        var item = new EventDelegate(this, "PlayTweenShowOver");
        // _playTween1 is shared by show and hide, so its callback list is cleared first to make
        // sure only the show callback fires.
        _playTween1.onFinished.Clear();
        _playTween1.onFinished.Add(item);

        _playTween1.Play(true, false);
        cell.SetMemberInfoActive(false);
        // Hides the cell's member info and its gather marker while the panel is over it.
        cell.HideGahter();

        if (MemberNameLabel != null)
        {
            MemberNameLabel.text = cell.selectInfo.name.getString("UNICODE");
        }

        selectRoleID = cell.playerId;
        // The selection index is taken from the cell itself, which is the same index SelectCell
        // later compares against.
        selectIndex = cell.Index;

        SetFriendOperate(cell.playerId); //设置是否加好友操作
    }

    private void SetFriendOperate(long friendID)
    {
        // If the member is already a friend the Chat button is shown, otherwise Add Friend is
        // shown; with no friend manager the member is treated as a non-friend.
        UEFriendMan.FRIEND friend = UEGlobal.GetFriendMan() != null ? UEGlobal.GetFriendMan().GetFriendByID(friendID) : null;
        if (friend != null) //显示聊天
        {
            if (FriendBtn != null)
            {
                FriendBtn.Show(false);
            }
            if (MsgBtn != null)
            {
                MsgBtn.Show(true);
            }
        }
        else                //显示添加
        {
            if (FriendBtn != null)
            {
                FriendBtn.Show(true);
            }
            if (MsgBtn != null)
            {
                MsgBtn.Show(false);
            }

        }
    }

    /// <summary> 成员操作面板隐藏 </summary>
    public void HideOperate()
    {
        if (OperateHostCon == null || OperateMemberCon == null)
        {
            return;
        }

        // The reverse animation only plays when the panel is fully shown. Its callback,
        // PlayTweenHideOver, hides both panels afterwards, so they stay visible until the tween
        // ends.
        if (isShowOperate && _playTween1 != null)
        {
            DlgTeamMateCell hidCell = _gridView.GetCell(selectIndex) as DlgTeamMateCell;
            if (hidCell != null)
            {
                hidCell.SetMemberInfoActive(true);
            }

            var item = new EventDelegate(this, "PlayTweenHideOver");
            _playTween1.onFinished.Clear();
            _playTween1.onFinished.Add(item);
            _playTween1.Play(false, false);
        }

        // The selection is cleared right away, even while the hide tween is still running.
        selectRoleID = 0;
        selectIndex = -1;
    }

    //设置按钮操作权限
    private void SetOperateState(bool isLeader)
    {
        // Only these five buttons depend on leadership; Quit, Observe, Friend, Message and Target
        // are left as they are.
        if (isLeader) //队长
        {
            InviteAllBtn.Show(true);
            CollectBtn.Show(true);
            DismissBtn.Show(true);
            DeliverBtn.Show(true);
            KickoutBtn.Show(true);
        }
        else  //队员
        {
            InviteAllBtn.Show(false);
            CollectBtn.Show(false);
            DismissBtn.Show(false);
            DeliverBtn.Show(false);
            KickoutBtn.Show(false);
        }
    }

    //类似元素刷新
    public void RefreshMemberInfo(RpcDataVector<TeamMemberInfo> infos)
    {
        // Each info is matched to a cell by roleid; infos for roles with no cell are ignored.
        for (int i = 0; i < infos.Count; i++)
        {
            TeamMemberInfo memberInfo = infos[i] as TeamMemberInfo;
            DlgTeamMateCell cell = GetCellByRoleId(memberInfo.roleid);
            if (cell != null)
            {
                cell.RefreshMemberInfo(memberInfo); //刷新成员信息
                cell.RefreshDistance(); //刷新组队距离
            }
        }
    }
    public void RefreshMember(long roleid)
    {
        DlgTeamMateCell cell = GetCellByRoleId(roleid);
        if (cell != null)
        {
            cell.RefreshMember();
        }
    }
    public void RefreshLeader(long newLeaderId)
    {
        // Every cell updates its leader mark before the host's button permissions are
        // recalculated.
        List<DlgGridCell> cells = _gridView.GetCellList();
        for (int i = 0; i < cells.Count; i++)
        {
            (cells[i] as DlgTeamMateCell).RefreshLeader(newLeaderId);
        }
        bool isLeader = UEGlobal.GetHostPlayerID() == newLeaderId;
        SetOperateState(isLeader);
    }
    public void OnOffLine(long roleId, int lineId)
    {
        // The line state is updated on every cell whose player id matches.
        List<DlgGridCell> cells = _gridView.GetCellList();
        for (int i = 0; i < cells.Count; i++)
        {
            DlgTeamMateCell cell = cells[i] as DlgTeamMateCell;
            if (cell.playerId == roleId)
            {
                cell.SetLineState(lineId);
            }
        }
    }

    //根据Id获取对应成员Cell
    private DlgTeamMateCell GetCellByRoleId(long roleId)
    {
        // Linear scan over the grid's cells; returns null when no cell holds the role.
        List<DlgGridCell> cells = _gridView.GetCellList();
        for (int i = 0; i < cells.Count; i++)
        {
            if ((cells[i] as DlgTeamMateCell).playerId == roleId)
            {
                return cells[i] as DlgTeamMateCell;
            }
        }
        return null;
    }

    /// <summary> 动画播完：显示操作先清空回调再增加 </summary>
    private void PlayTweenShowOver()
    {
        // The show tween has finished, so the panel now counts as open and new clicks are
        // accepted.
        isShowOperate = true;
        isTweenIng = false;
    }

    /// <summary> 动画播完：隐藏操作先清空回调再增加 </summary>
    private void PlayTweenHideOver()
    {
        // The hide tween has finished, so both panels are deactivated only now.
        isShowOperate = false;
        isTweenIng = false;
        OperateMemberCon.Show(false);
        OperateHostCon.Show(false);
    }

    //成员列表成员 移动动画释放播放完
    private void PlayTweenOverMember()
    {
        isTweenIng = false;
    }

    //更新集合点聊天信息
    public void ReceiveGatherInfo(ChatMsg msg)
    {
        // A new gather message closes any open panel, then the gather info is shown on the
        // leader's cell.
        if (isShowOperate)
        {
            HideOperate();
        }

        if (_gridView != null)
        {
            List<DlgGridCell> cells = _gridView.GetCellList();
            if (cells != null)
            {
                for (int i = 0; i < cells.Count; i++)
                {
                    DlgTeamMateCell memberCell = cells[i] as DlgTeamMateCell;
                    if (memberCell != null && memberCell.IsLeader)
                    {
                        memberCell.ShowGather(msg);
                    }
                }
            }
        }
    }

    //玩家丢失了组队信息，比如进入副本
    public void Clear()
    {
        // The team is dropped and the grid emptied, so later button handlers and refreshes find no
        // team data.
        teamData = null;
        if (_gridView != null)
        {
            _gridView.Clear();
        }

        HideOperate();
    }

    private void ClearCellCreate(DlgGridCell cell, int index)
    {
        // Resets a cell to empty data with leader id 0; its signature matches the grid's
        // cell-create callback, the same as CreateCell.
        DlgTeamMateCell memberCell = cell as DlgTeamMateCell;
        if (memberCell != null)
        {
            memberCell.SetData(null,0);
        }
    }
}
