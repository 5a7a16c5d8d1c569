/*
 * SetData binds a TeamMember, or none, plus the leader id and switches between the member and
 * empty nodes; InitUI then draws name, head and level and runs RefreshLeader, SetLineState and
 * RefreshDistance. Later updates come through RefreshMemberInfo from team data or RefreshMember
 * from the player in sight. mStatus is set only in SetLineState and decides the name's grey and
 * whether a distance shows, so SetLineState must run before RefreshDistance for the distance to
 * match the current line.
 */
using UnityEngine;
using GNET.Rpcdata;

/// <summary>
/// A teammate in the team panel: head, name, level, HP, line and distance, the leader mark, and
/// the rally-point notice on the leader's cell. An empty slot has no member (selectInfo null).
/// </summary>
public class DlgTeamMateCell : DlgGridCell
{
    /// <summary>
    /// Distance in world units beyond which a teammate in sight reads as far.
    /// </summary>
    public const float FAR_DISTANCE = 100.0f;

    public GameObject MemberInfoNode;
    public GameObject EmptyNode;
    public UISprite HeadSprite;
    public UILabel NameLabel;
    public UILabel LevelLabel;
    public UISlider HpBar;
    public UILabel LineLabel;
    public UILabel DistanceLabel;
    public GameObject LeaderMark;
    public GameObject GatherNode;
    public UILabel GatherLabel;
    public GameObject _tweenAnchorFrom;
    public GameObject _tweenAnchorTo;

    /// <summary>
    /// Null marks an empty slot; IsLeader, InitUI and RefreshDistance all treat it as having no
    /// member.
    /// </summary>
    public TeamMember selectInfo = null;
    public long playerId = 0;

    private long mLeaderId = 0;
    private int mLineId = 0;
    /// <summary>
    /// Stays 0 until RefreshMemberInfo runs, and 0 keeps RefreshDistance from reporting another
    /// map.
    /// </summary>
    private int mMapId = 0;
    private UETeamMan.MEMBERSTATE mStatus = UETeamMan.MEMBERSTATE.ON_LINE;

    public bool IsLeader
    {
        // An empty slot is never leader, even when both ids are 0.
        get { return selectInfo != null && playerId == mLeaderId; }
    }

    public UETeamMan.MEMBERSTATE MemberStatus
    {
        get { return mStatus; }
    }

    // member null makes the cell an empty slot.
    public void SetData(TeamMember member, long leaderId)
    {
        selectInfo = member;
        playerId = member != null ? member.roleid : 0;
        mLeaderId = leaderId;
        mLineId = member != null ? member.line_id : 0;
        if (MemberInfoNode != null)
        {
            MemberInfoNode.SetActive(member != null);
        }
        if (EmptyNode != null)
        {
            EmptyNode.SetActive(member == null);
        }
        // Binding new data always clears a rally notice left from the previous member.
        HideGahter();
    }

    public void InitUI()
    {
        if (selectInfo == null)
        {
            return;
        }
        if (HeadSprite != null)
        {
            UEUITools.SetSpriteName(HeadSprite, UEPlayerUtil.GetHeadIcon(selectInfo.prof, selectInfo.gender), UEUITools.SpriteSetType.None);
        }
        if (NameLabel != null)
        {
            NameLabel.text = selectInfo.name.getString("UNICODE");
        }
        if (LevelLabel != null)
        {
            LevelLabel.text = selectInfo.level.ToString();
        }
        RefreshLeader(mLeaderId);
        SetLineState(mLineId);
        RefreshDistance();
    }

    public void SetMemberInfoActive(bool active)
    {
        if (MemberInfoNode != null)
        {
            MemberInfoNode.SetActive(active && selectInfo != null);
        }
    }

    public void RefreshMemberInfo(TeamMemberInfo info)
    {
        // Info for any other role is ignored, so the same update can be offered to every cell.
        if (info == null || info.roleid != playerId)
        {
            return;
        }
        mMapId = info.map_id;
        if (LevelLabel != null)
        {
            LevelLabel.text = info.level.ToString();
        }
        if (HpBar != null)
        {
            // HP fraction for the slider; max_hp 0 gives 0 instead of dividing by zero, and 300 of
            // 1200 gives 0.25.
            HpBar.value = info.max_hp > 0 ? (float)info.hp / info.max_hp : 0;
        }
        SetLineState(info.line_id);
    }

    // Redraws the member from the player in sight.
    public void RefreshMember()
    {
        // Does nothing when the member is not in sight, leaving the values from RefreshMemberInfo.
        UEElsePlayer player = UEGlobal.GetElsePlayer(playerId);
        if (player == null)
        {
            return;
        }
        if (LevelLabel != null)
        {
            LevelLabel.text = player.Level.ToString();
        }
        if (HpBar != null)
        {
            HpBar.value = player.MaxHP > 0 ? (float)player.CurHP / player.MaxHP : 0;
        }
        RefreshDistance();
    }

    public void RefreshLeader(long leaderId)
    {
        mLeaderId = leaderId;
        if (LeaderMark != null)
        {
            LeaderMark.SetActive(IsLeader);
        }
    }

    // lineId 0 is offline; another line than the host's shows the line.
    public void SetLineState(int lineId)
    {
        mLineId = lineId;
        // The line id alone decides the state through UETeamMan.GetLineState; the line label and
        // the name's grey both follow from it.
        mStatus = UETeamMan.GetLineState(lineId);
        if (LineLabel != null)
        {
            LineLabel.text = mStatus == UETeamMan.MEMBERSTATE.OFF_LINE ? UEGlobal.GetString("TEAM_OFFLINE") : string.Format(UEGlobal.GetString("TEAM_LINE"), lineId);
        }
        if (NameLabel != null)
        {
            NameLabel.SetGray(mStatus == UETeamMan.MEMBERSTATE.OFF_LINE);
        }
    }

    // Near, far, or on another map.
    public void RefreshDistance()
    {
        if (DistanceLabel == null)
        {
            return;
        }
        UEHostPlayer host = UEGlobal.GetHostPlayer();
        UEElsePlayer player = UEGlobal.GetElsePlayer(playerId);
        UEWorld world = UEGlobal.GetCurWorld();
        // No text for an empty slot, a missing host, or any member whose state is not ON_LINE.
        if (host == null || selectInfo == null || mStatus != UETeamMan.MEMBERSTATE.ON_LINE)
        {
            DistanceLabel.text = string.Empty;
        }
        else if (player != null)
        {
            // Straight-line distance in world units; 150 against FAR_DISTANCE 100 reads far,
            // exactly 100 reads near.
            DistanceLabel.text = Vector3.Distance(host.GetPos(), player.GetPos()) > FAR_DISTANCE ? UEGlobal.GetString("TEAM_FAR") : UEGlobal.GetString("TEAM_NEAR");
        }
        else
        {
            // Out of sight: another map only when the map id is known and differs from the current
            // world's InstanceID, otherwise the member counts as far.
            DistanceLabel.text = world != null && mMapId != 0 && mMapId != world.InstanceID ? UEGlobal.GetString("TEAM_OTHER_MAP") : UEGlobal.GetString("TEAM_FAR");
        }
    }

    // The leader's rally call on its cell.
    public void ShowGather(ChatMsg msg)
    {
        if (GatherNode != null)
        {
            GatherNode.SetActive(true);
        }
        if (GatherLabel != null && msg != null)
        {
            GatherLabel.text = msg.msg;
        }
    }

    public void HideGahter()
    {
        if (GatherNode != null)
        {
            GatherNode.SetActive(false);
        }
    }
}
