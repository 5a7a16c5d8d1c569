/*
 * Models league privilege settings per caste on the client, formats league message records and
 * reads caste quotas from the league level config. A LeagueRight holds one privilege and a
 * CasteRight for each caste from CASTE_MEMBER up to CASTE_CHAIRMAN. Each CasteRight answers
 * whether its caste holds that privilege under four views: saved on the server, default, allowed
 * range, or a locally edited value. UELeagueUtils keeps a lazily built static list of LeagueRight
 * objects, one per privilege value 0 to 20, that every caller shares, so edited values set through
 * it persist until ClearModify resets them. The saved view rereads the host league's rights info
 * on every query, and host permission checks such as CanEdit go through that shared list.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using GNET;
using GNET.Rpcgen;
using GNET.Rpcdata;
using GNET.Common;

// caste 的权限
public class CasteRight
{
    /// <summary>
    /// Caste this entry describes; matched against the caste field of server rights entries and
    /// searched by LeagueRight.GetCasteRight.
    /// </summary>
    public LEAGUE_CASTES Caste;
    /// <summary>
    /// Owning LeagueRight, source of the privilege value and its bit mask; when null, GetPrivilege
    /// yields LEAGUE_RIGHTS.ERROR.
    /// </summary>
    private LeagueRight mLeagueRight;
    /// <summary>
    /// Pending edited value for this caste, read only by the Modified view; false until
    /// SetModifiedRight or ClearModify assigns it.
    /// </summary>
    private bool mHasRightModify;

    public CasteRight(LeagueRight leagueRight, LEAGUE_CASTES caste)
    {
        mLeagueRight = leagueRight;
        Caste = caste;
    }

    // 是否有权限
    public bool HasRight(LeagueRightType type)
    {
        // Saved view: the server entry for this caste is tested against the privilege mask, e.g.
        // rights 0b0110 with mask 0b0100 gives true. Without a host league or an entry for this
        // caste it falls back to the default range.
        if (type == LeagueRightType.Saved)
        {
           
            LeagueRightsInfo info = GetServerRightInfo();
            if (info != null)  // 如果服务器有权限信息
            {
                if ((info.rights & mLeagueRight.GetPrivilegeMask()) > 0) return true;
                else return false;
            }
            else return HasRightByDefault();
        }
        else if (type == LeagueRightType.Default)
        {
            return HasRightByDefault();
        }
        else if (type == LeagueRightType.Limit)
        {
            return HasRightByLimit();
        }
        else if (type == LeagueRightType.Modified)
        {
            // Returns the local flag with no fallback, so it reads false until a value has been
            // assigned.
            return mHasRightModify;
        }
        // Any other LeagueRightType value grants nothing.
        return false;
    }

    // 默认权限
    private bool HasRightByDefault()
    {
        // Default view holds when the caste lies in the closed range from the default caste to the
        // max caste, compared by enum order; e.g. if the row gives LAWMAN as default and CHAIRMAN
        // as max, LAWMAN through CHAIRMAN pass.
        if (Caste <= GetMaxCaste() && Caste >= GetDefaultCaste())
        {
            return true;
        }
        return false;
    }

    // 限制权限
    private bool HasRightByLimit()
    {
        // Same test as the default view but with the minimum caste as the lower bound, so it
        // accepts at least every caste the default view accepts when the minimum is not above the
        // default.
        if (Caste <= GetMaxCaste() && Caste >= GetMinCaste())
        {
            return true;
        }
        return false;
    }

    // 是否小于允许最低设置
    public bool IsLowerThanMin()
    {
        return Caste < GetMinCaste();
    }

    // 是否大于允许最高设置
    public bool IsHigherThanMax()
    {
        return Caste > GetMaxCaste();
    }

    // 允许最低设置
    public LEAGUE_CASTES GetMinCaste()
    {
        // The privilege's row in LEAGUE_RIGTH_DICT holds the max caste in column 1, the default in
        // column 2 and the minimum in column 3.
        return (LEAGUE_CASTES)UELeagueDef.LEAGUE_RIGTH_DICT[(int)GetPrivilege(), 3];
    }

    // 默认设置
    public LEAGUE_CASTES GetDefaultCaste()
    {
        return (LEAGUE_CASTES)UELeagueDef.LEAGUE_RIGTH_DICT[(int)GetPrivilege(), 2];
    }

    // 最高设置
    public LEAGUE_CASTES GetMaxCaste()
    {
        return (LEAGUE_CASTES)UELeagueDef.LEAGUE_RIGTH_DICT[(int)GetPrivilege(), 1];
    }

    // 获取权限
    public LEAGUE_RIGHTS GetPrivilege()
    {
        if (mLeagueRight != null) return mLeagueRight.GetPrivilege();
        return LEAGUE_RIGHTS.ERROR;
    }

    // 获取League权限
    public LeagueRight GetLeagueRight()
    {
        return mLeagueRight;
    }

    // 获取服务器的权限信息
    public LeagueRightsInfo GetServerRightInfo()
    {
        // Walks host league, detail, league info and rights list; any missing link returns null,
        // which the saved view treats as use the default.
        UELeague league = UEGlobal.GetHostLeague();
        if (league == null) return null;
        UELeagueDetail detail = league.GetDetail();
        if (detail == null) return null;
        LeagueInfo leagueInfo = detail.GetLeagueInfo();
        if (leagueInfo == null) return null;
        RpcDataVector<LeagueRightsInfo> rightsInfos = leagueInfo.rights;
        if (rightsInfos == null) return null;

        // Returns the first entry whose caste equals this caste; elements that are not
        // LeagueRightsInfo are skipped.
        for (int i = 0; i < rightsInfos.Count; i++)
        {
            LeagueRightsInfo rightInfo = rightsInfos[i] as LeagueRightsInfo;
            if (rightInfo != null && rightInfo.caste == (int)Caste)
            {
                return rightInfo;
            }
        }
        return null;
    }

    // 清除修改状态
    public void ClearModify()
    {
        // Resets the pending value to the saved one, so IsModified reads false right after.
        mHasRightModify = HasRight(LeagueRightType.Saved);
    }

    // 设置修改状态
    public void SetModifiedRight(bool modifiedRight)
    {
        mHasRightModify = modifiedRight;
    }

    // 是否发生了修改
    public bool IsModified()
    {
        // A caste counts as modified only while its pending value differs from the saved value.
        return HasRight(LeagueRightType.Modified) != HasRight(LeagueRightType.Saved);
    }
}

// 门派权限
public class LeagueRight
{
    /// <summary>
    /// Caste c is stored at index (int)c - 1; castes below CASTE_MEMBER get no entry, so
    /// GetCasteRight returns null for them.
    /// </summary>
    public CasteRight[] mCasteRights;
    private LEAGUE_RIGHTS mPrivilege;

    public LeagueRight(LEAGUE_RIGHTS privilege)
    {
        mPrivilege = privilege;

        mCasteRights = new CasteRight[(int)LEAGUE_CASTES.CASTE_CHAIRMAN];
        // Loop bound CASTE_CHAIRMAN + 1 makes CASTE_CHAIRMAN inclusive.
        for (LEAGUE_CASTES i = LEAGUE_CASTES.CASTE_MEMBER; i < LEAGUE_CASTES.CASTE_CHAIRMAN + 1; ++i)
        {
            mCasteRights[(int)i - 1] = new CasteRight(this, i);
        }
    }

    // 获取权限
    public LEAGUE_RIGHTS GetPrivilege()
    {
        return mPrivilege;
    }

    // 是否有权限
    public bool IsCasteHasRight(LeagueRightType type, LEAGUE_CASTES caste)
    {
        // A caste without an entry is reported as lacking the right.
        CasteRight right = GetCasteRight(caste);
        if (right != null)
            return right.HasRight(type);
        return false;
    }

    // 获取有权限的掩码
    public int GetRightMask(LeagueRightType type, LEAGUE_CASTES caste)
    {
        // Yields the whole privilege mask or 0, so GetAllRightMask can combine these per caste
        // into one rights word.
        return IsCasteHasRight(type, caste) ? GetPrivilegeMask() : 0;
    }

    // 获取权限所对应的码
    public int GetPrivilegeMask()
    {
        // LEAGUE_RIGHT_MASK is indexed by the privilege value.
        return UELeagueDef.LEAGUE_RIGHT_MASK[(int)mPrivilege];
    }

    // 获取Caste的权限
    public CasteRight GetCasteRight(LEAGUE_CASTES caste)
    { 
        if (mCasteRights != null)
        {
            // Linear search; the constructor creates at most one entry per caste, so the first
            // match is the only one.
            for (int i = 0; i < mCasteRights.Length; i++)
            {
                if (mCasteRights[i].Caste == caste)
                {
                    return mCasteRights[i];
                }
            }
        }
        return null;
    }

    // 是否可以编辑
    public bool CanEdit()
    {
        bool canEdit = false;
        // The host's own permission to edit privileges is checked with the saved view through the
        // shared cache.
        if (UELeagueUtils.DoHostHaveRight(LEAGUE_RIGHTS.LEAGUE_PR_PRIVILEGE))  // 自己有权限
        {
            canEdit = true;
        }
        // A system privilege stays locked even when the host holds the edit permission.
        if (!IsEditable())   // 这一项是系统级权限
        {
            canEdit = false;
        }
        return canEdit;
    }

    // 是否是系统权限,系统权限不可编辑
    public bool IsEditable()
    {
        // These three privileges are the ones IsEditable rejects; every other value, ERROR
        // included, counts as editable.
        if (mPrivilege == LEAGUE_RIGHTS.LEAGUE_PR_WITHDRAW ||  // 取出宝箱物品
            mPrivilege == LEAGUE_RIGHTS.LEAGUE_PR_ACCUSE ||   // 弹劾
            mPrivilege == LEAGUE_RIGHTS.LEAGUE_PR_NULL)       // 空权限
        {
            return false;
        }
        return true;
    }

    // 重置New权限恢复到Saved权限
    public void ClearModify()
    {
        if (mCasteRights != null)
        {
            for (int i = 0; i < mCasteRights.Length; i++ )
            {
                // Resets every caste of this privilege to its saved state.
                mCasteRights[i].ClearModify();
            }
        }
    }

    // 获取门派权限名称
    public string GetRightName()
    {
        // The key is built from the numeric privilege, e.g. privilege 3 reads
        // "LEAGUE_POWER_NAME3".
        return string.Format(UEGlobal.GetString("LEAGUE_POWER_NAME" + ((int)mPrivilege).ToString()));
    }

    // 只要有一个caste被修改了，就说明这这类权限被修改了
    public bool IsModified()
    {
        if (mCasteRights != null)
        {
            for (int i = 0; i < mCasteRights.Length; i++)
            {
                // Stops at the first caste whose pending value differs from the saved one.
                if (mCasteRights[i].IsModified())
                {
                    return true;
                }
            }
        }
        return false;
    }

    // 是否在面板中隐藏
    public bool IsHideInDialog()
    {
        // Only these two privileges are hidden; they still take part in masks and modification
        // checks.
        if (mPrivilege == LEAGUE_RIGHTS.LEAGUE_PR_EDIT_CASTE || mPrivilege == LEAGUE_RIGHTS.LEAGUE_PR_DECLARE_WAR)
            return true;
        return false;
    }
}

// 门派工具类
public class UELeagueUtils
{
    /// <summary>
    /// Lazily built cache shared by all callers; pending edits stored in its CasteRight objects
    /// outlive any single dialog.
    /// </summary>
    private static List<LeagueRight> msRightSetting;

    // 获取门派阶级的文本
    public static string GetCasteName(int caste)
    {
        // Values 0 to 5 map to castes in rank order; any other value, including casts of larger
        // bytes, yields an empty string.
        switch (caste)
        {
            case 0:
                return UEGlobal.GetString("LEAGUE_CASTE_RESERVE");
            case 1:
                return UEGlobal.GetString("LEAGUE_CASTE_MEMBER");
            case 2:
                return UEGlobal.GetString("LEAGUE_CASTE_ELITE");
            case 3:
                return UEGlobal.GetString("LEAGUE_CASTE_LAWMAN");
            case 4:
                return UEGlobal.GetString("LEAGUE_CASTE_VICECHAIRMAN");
            case 5:
                return UEGlobal.GetString("LEAGUE_CASTE_CHAIRMAN");
            default:
                return string.Empty;
        }
    }

    // 清除玩家门派状态
    public static void ClearPlayerLeague(UEPlayer player)
    {
        if (player != null)
        {
            // League and caste are cleared before the host update event fires, so listeners see
            // the player already out of the league.
            player.SetLeague(null);
            player.LeagueCaste = LEAGUE_CASTES.CASTE_RESERVE;
            if (player.CID == UEGlobal.GetHostPlayerID() && UEGlobal.GetLeagueMan() != null)
            {
                UEGlobal.GetLeagueMan().FireHostLeagueUpdateEvent();
            }
            if (UEGlobal.GetHostLeague() != null && UEGlobal.GetHostLeague().GetDetail() != null)
            {
                // Removes the player by CID from the host league's member list whenever that
                // detail is loaded.
                UEGlobal.GetHostLeague().GetDetail().RemoveMember(player.CID);
            }
        }
    }



    // 格式化留言记录
    public static string FormatLeagueMessage(LeagueMessageInfo message, bool bTime=false)
    {
        string msg = null;
        string roleName = UEDataUtil.UnmarshalString(message.role_name);
        string affectName = UEDataUtil.UnmarshalString(message.affect_name);
        // The record payload starts with a timestamp int that is read even when bTime is false,
        // because the category-specific fields follow it in the stream.
        OctetsStream data = new OctetsStream(message.data);
        int time = 0 ;
        data.unmarshal(ref time);
        string timeMsg = string.Empty;
        if (bTime)
        {
            DateTime dt = UEGlobal.GetGame().GetServDateTime(time);
            timeMsg = string.Format(
                UEGlobal.GetString("LEAGUE_RECORD_TIME"),
                dt.Year, dt.Month, dt.Day, 
                dt.Hour,
                dt.Minute,
                dt.Second);
        }

        // NEW_JOIN_REQUEST and any category not listed leave msg null; with bTime the result is
        // then only the time prefix, since concatenating null adds nothing.
        LEAGUE_MESSAGE_CATEGORY cat = (LEAGUE_MESSAGE_CATEGORY)message.category;
        switch (cat)
        {
            case LEAGUE_MESSAGE_CATEGORY.LEAGUE_MSG_JOINED_BY_REQUEST:
                msg = string.Format(UEGlobal.GetString("LEAGUE_JOINED_BY_REQUEST"), roleName, affectName);
                break;
            case LEAGUE_MESSAGE_CATEGORY.LEAGUE_MSG_JOINED_BY_INVITATION:
                msg = string.Format(UEGlobal.GetString("LEAGUE_JOINED_BY_INVITATION"), roleName, affectName);
                break;
            case LEAGUE_MESSAGE_CATEGORY.LEAGUE_MSG_DISMISS_START:
                msg = string.Format(UEGlobal.GetString("LEAGUE_DISMISS_START"),roleName);
                break;
            case LEAGUE_MESSAGE_CATEGORY.LEAGUE_MSG_DISMISS_WARNING:
                msg = string.Format(UEGlobal.GetString("LEAGUE_DISMISS_WARNING"), roleName);
                break;
            case LEAGUE_MESSAGE_CATEGORY.LEAGUE_MSG_DISMISSED:
                msg = string.Format(UEGlobal.GetString("LEAGUE_DISMISSED"));
                break;
            case LEAGUE_MESSAGE_CATEGORY.LEAGUE_MSG_MEMBER_QUIT:
                msg = string.Format(UEGlobal.GetString("LEAGUE_MEMBER_QUIT"), roleName);
                break;
            case LEAGUE_MESSAGE_CATEGORY.LEAGUE_MSG_MEMBER_EXPELED:
                msg = string.Format(UEGlobal.GetString("LEAGUE_MEMBER_EXPELED"),roleName, affectName);
                break;
            case LEAGUE_MESSAGE_CATEGORY.LEAGUE_MSG_ANNOUNCEMENT:
                {
                    // Announcement text is UNICODE octets after the timestamp and passes the
                    // bad-word filter before display.
                    Octets oct = data.unmarshal_Octets();
                    string content = oct.getString("UNICODE");
                    // 敏感词过滤
                    content = UEGlobal.FilterBadWords(content);
                    msg = string.Format(UEGlobal.GetString("LEAGUE_ANNOUNCEMENT"), roleName, content);
                }
                break;
            case LEAGUE_MESSAGE_CATEGORY.LEAGUE_MSG_RECOVERED:
                msg = string.Format(UEGlobal.GetString("LEAGUE_RECOVERED"), roleName);
                break;
            case LEAGUE_MESSAGE_CATEGORY.LEAGUE_MSG_NEW_JOIN_REQUEST:
                break;
            case LEAGUE_MESSAGE_CATEGORY.LEAGUE_MSG_CHAIRMAN_DIVERTED:
                msg = string.Format(UEGlobal.GetString("LEAGUE_MSG_CHAIRMAN_DIVERTED"), roleName, affectName);
                break;
            case LEAGUE_MESSAGE_CATEGORY.LEAGUE_MSG_CASTE_CHANGED:
                // Payload is the old caste byte then the new one; equal values are reported as a
                // demotion because only old < new counts as a promotion.
                byte oldCaste = 0;
                byte newCaste = 0;
                data.unmarshal(ref oldCaste);
                data.unmarshal(ref newCaste);
                string newCasteName = GetCasteName(newCaste);

                if (oldCaste < newCaste)
                {
                    msg = string.Format(UEGlobal.GetString("LEAGUE_MEMBER_CASTE_UP"), roleName, affectName, newCasteName);
                }
                else
                {
                    msg = string.Format(UEGlobal.GetString("LEAGUE_MEMBER_CASTE_DOWN"),roleName, affectName, newCasteName);
                }

                // Besides producing text, this record pushes the new caste to the member dialog
                // when that dialog exists.
                DlgLeagueMember member = UEGlobal.GetUIMan().GetDialog<DlgLeagueMember>();
                if (member != null)
                {
                    member.OnCasteChanged(message.affect_id, newCaste);
                }

                break;
            case LEAGUE_MESSAGE_CATEGORY.LEAGUE_MSG_CASTENAME_CHANGED:
                msg = string.Format(UEGlobal.GetString("LEAGUE_CASTE_NAME_CHANGED"), roleName);
                break;
            case LEAGUE_MESSAGE_CATEGORY.LEAGUE_MSG_CASTEPRIVILEGE_CHANGED:
                msg = string.Format(UEGlobal.GetString("LEAGUE_CASTE_PRIVILEGE_CHANGED"));
                break;
            case LEAGUE_MESSAGE_CATEGORY.LEAGUE_MSG_RECRUITMENT_ANNOUNCEMENT:
                msg = string.Format(UEGlobal.GetString("LEAGUE_RECRUITMENT_ANNOUNCEMENT"));
                break;
            case LEAGUE_MESSAGE_CATEGORY.LEAGUE_MSG_CHAIRMAN_DEMISED:
                msg = string.Format(UEGlobal.GetString("LEAGUE_CHAIRMAN_DEMISED"), roleName, affectName);
                break;
            case LEAGUE_MESSAGE_CATEGORY.LEAGUE_MSG_RECYCLE:
                msg = string.Format(UEGlobal.GetString("LEAGUE_RECYCLE"));
                break;
            case LEAGUE_MESSAGE_CATEGORY.LEAGUE_MSG_ACHIEVEMENT:
                msg = string.Format(UEGlobal.GetString("LEAGUE_GOT_ACHIEVE"));
                break;
            case LEAGUE_MESSAGE_CATEGORY.LEAGUE_MSG_WILL_RECYCLE:
                msg = string.Format(UEGlobal.GetString("LEAGUE_WILL_RECYCLE"));
                break;
            case LEAGUE_MESSAGE_CATEGORY.LEAGUE_MSG_RESIGN:
                msg = string.Format(UEGlobal.GetString("LEAGUE_RESIGN"), roleName);
                break;
            case LEAGUE_MESSAGE_CATEGORY.LEAGUE_MSG_LEVELUP:
                // Level arrives as an unsigned 16-bit value after the timestamp.
                ushort level = data.unmarshal_ushort();
                msg = string.Format(UEGlobal.GetString("LEAGUE_LEVELUP"), level);
                break;
            case LEAGUE_MESSAGE_CATEGORY.LEAGUE_MSG_RENAME:
                {
                    Octets oct = data.unmarshal_Octets();
                    string content = oct.getString("UNICODE");
                    // 敏感词过滤
                    content = UEGlobal.FilterBadWords(content);
                    msg = string.Format(UEGlobal.GetString("LEAGUE_RENAME"), roleName, content);
                }
                break;
            case LEAGUE_MESSAGE_CATEGORY.LEAGUE_MSG_SET_ACTIVITY:
                {
                    // An empty payload returns null outright, without the time prefix.
                    if (data == null || message.data.size() <= 0)
                    {
                        return null;
                    }
                    // Payload order: activity type byte, end time int, instance ID uint, position
                    // as three floats, then status byte and caste byte.
                    UELeagueActivityMan.LeagueActivityType activityType
                        = (UELeagueActivityMan.LeagueActivityType)data.unmarshal_byte();
                    int endTime = data.unmarshal_int();
                    int instanceID = (int)data.unmarshal_uint();
                    Vector3 wp ;
                    wp = new Vector3();
                    wp.x=data.unmarshal_float();
                    wp.y=data.unmarshal_float();
                    wp.z=data.unmarshal_float();
                    string chatType = null;
                    // For a war the position is replaced by the instance's configured war point
                    // when the instance is known; the chat key depends on the activity type.
                    if (activityType == UELeagueActivityMan.LeagueActivityType.War)
                    {
                        InstanceInfo instance = UEGlobal.GetInsanceConf().GetInstanceInfo(instanceID);
                        if (instance != null)
                        {
                            wp = instance.leagueWarPoint;
                        }
                        chatType = "CHAT_LEAGUE_WAR_SET_TARGET";
                    }
                    else if (activityType == UELeagueActivityMan.LeagueActivityType.Dinner)
                    {
                        chatType = "CHAT_LEAGUE_DINNER_START";
                    }
                    byte status = data.unmarshal_byte();
                    byte casteStatus = data.unmarshal_byte();
                    string casteName = GetCasteName(casteStatus);
                    // The link carries position, instance and end time and supplies the third
                    // format argument.
                    UELinkCoordBase link = UELinkCoordBase.CreateLinkItem(UEEditItemType.AnnounceCoord, 
                        wp, instanceID, endTime);
                    msg = string.Format(UEGlobal.GetString(chatType),
                         casteName, roleName, link.GetText());
                    // Formatting this record also updates the activity manager, passing a nonzero
                    // status byte as true.
                    if (UEGlobal.GetLeagueActivityMan() != null)
                    {
                        UEGlobal.GetLeagueActivityMan().OnGetLeagueActivityRe(activityType,
                            status > 0, endTime, instanceID, wp); 
                    }
                }
                break;
            case LEAGUE_MESSAGE_CATEGORY.LEAGUE_MSG_AUTO_CASTE_CHANGED:
                // This category stores the caste as an int, unlike the byte pair of CASTE_CHANGED.
                int ncaste = 0;
                data.unmarshal(ref ncaste);
                string nName = GetCasteName(ncaste);
                msg = string.Format(UEGlobal.GetString("LEAGUE_AUTO_CASTE_CHANGED"), roleName, nName);
                break;
            case LEAGUE_MESSAGE_CATEGORY.LEAGUE_MSG_AUTO_JOIN:
                msg = string.Format(UEGlobal.GetString("LEAGUE_AUTO_JOIN"), roleName);
                break;
            case LEAGUE_MESSAGE_CATEGORY.LEAGUE_MSG_ADD_CAMP:
                // Camp arrives as one byte and is cast to the camp enum for its display name.
                byte camp = data.unmarshal_byte();
                string campName = UECampBattleMan.GetCampName((UECampBattleMan.CAMP_ENUM)camp);
                msg = string.Format(UEGlobal.GetString("LEAGUE_ADD_CAMP_RECORD"), roleName, campName);
                break;
            case LEAGUE_MESSAGE_CATEGORY.LEAGUE_MSG_IMPEACH_SUCCES:
                msg = string.Format(UEGlobal.GetString("LEAGUE_ACCUS_SUCCESS_RECORD"), roleName);
                break;
            case LEAGUE_MESSAGE_CATEGORY.LEAGUE_MSG_IMPEACH_START:
                msg = string.Format(UEGlobal.GetString("LEAGUE_ACCUS_START_RECORD"), roleName);
                break;
        }
        if (bTime)
        {
            return timeMsg + msg;
        }
        else
        {
            return msg;
        }
    }

    // 获取每个caste的名额
    public static int GetCasteMaxNum(int level, LEAGUE_CASTES caste)
    {
        LEAGUE_CONFIG cfg = UEDataUtil.GetLeagueConfig();
        // Level is 1-based: level 1 reads league_level_ups[0]; zero, negative or too-large levels
        // skip to the -1 result.
        if (cfg != null && level > 0 && level <= cfg.league_level_ups.Length)
        {
            LEAGUE_CONFIG.league_level_up cfgLevelUp = cfg.league_level_ups[level - 1];
            if (cfgLevelUp != null)
            {
                // Exactly one chairman seat at every level.
                if (caste == LEAGUE_CASTES.CASTE_CHAIRMAN)
                {
                    return 1;
                }
                else if (caste == LEAGUE_CASTES.CASTE_VICECHAIRMAN)
                {
                    return (int)cfgLevelUp.caste_4_num;
                }
                else if (caste == LEAGUE_CASTES.CASTE_LAWMAN)
                {
                    return (int)cfgLevelUp.caste_3_num;
                }
                else if (caste == LEAGUE_CASTES.CASTE_ELITE)
                {
                    return (int)cfgLevelUp.caste_2_num;
                }
                else if (caste == LEAGUE_CASTES.CASTE_MEMBER)
                {
                    // Ordinary members get the total minus the chairman and the higher castes,
                    // e.g. member_num 50 with caste_2 10, caste_3 4, caste_4 2 gives 50 - 1 - 10 -
                    // 4 - 2 = 33.
                    return (int)cfgLevelUp.member_num - 1
                        - (int)cfgLevelUp.caste_2_num - (int)cfgLevelUp.caste_3_num 
                        - (int)cfgLevelUp.caste_4_num;
                }
                else if (caste == LEAGUE_CASTES.CASTE_RESERVE)
                {
                    return (int)cfgLevelUp.reserve_num;
                }
            }
        }
        // -1 means no config, a level out of range, an empty row or a caste not handled above.
        return -1;
    }

    // 获取权限设置情况缓存
    public static List<LeagueRight> GetRightSetting()
    {
        // The cache is rebuilt only while it is null or empty, so later calls return the same
        // objects and their pending edits.
        if (msRightSetting != null && msRightSetting.Count > 0)
        {
            return msRightSetting;
        }
        msRightSetting = new List<LeagueRight>();
        // Privilege values 0 to 20 are created in order, so each list index equals its privilege
        // value.
        for (int i = 0; i < 21; i++)
        {
            LeagueRight right = new LeagueRight((LEAGUE_RIGHTS)i);
            msRightSetting.Add(right);
        }
        return msRightSetting;
    }

    // 主角是否有当前权限
    public static bool DoHostHaveRight(LEAGUE_RIGHTS right)
    {
        if (UEGlobal.GetHostPlayer() != null)
        {
            // The host's caste is checked against the saved view.
            return DoHaveRight(right, UEGlobal.GetHostPlayer().LeagueCaste);
        }
        return false;
    }

    // 是否有对应权限  Use LeagueRightType.Saved
    public static bool DoHaveRight(LEAGUE_RIGHTS right, LEAGUE_CASTES caste)
    {
        // Privileges outside the cached range give no LeagueRight and therefore no right.
        LeagueRight lr = GetRight(right);
        if (lr != null)
        {
            return lr.IsCasteHasRight(LeagueRightType.Saved, caste);
        }
        return false;
    }

    // U3D门派权限
    public static LeagueRight GetRight(LEAGUE_RIGHTS privilege)
    {
        List<LeagueRight> settings = GetRightSetting();
        if (settings != null)
        {
            // Linear search by privilege over the cached list.
            for (int i = 0; i < settings.Count; i++)
            {
                if (settings[i].GetPrivilege() == privilege)
                {
                    return settings[i];
                }
            }
        }
        return null;
    }

    // 获取某类型的所有权限掩码
    public static int GetAllRightMask(LeagueRightType type, LEAGUE_CASTES caste)
    {
        // Masks are added rather than OR-ed; with one distinct bit per privilege the sum equals
        // their bitwise union.
        int mask = 0;
        List<LeagueRight> rights = GetRightSetting();
        for (int i = 0; i < rights.Count; i++)
        {
            mask += rights[i].GetRightMask(type, caste);
        }
        return mask;
    }

    // 权限是否被修改
    public static bool IsRightModified()
    {
        List<LeagueRight> settings = GetRightSetting();
        // True as soon as any privilege has a caste whose pending value differs from the saved
        // one.
        for(int i = 0; i < settings.Count; i++)
        {
            if (settings[i].IsModified())
            {
                return true;
            }
        }
        return false;
    }

    // 获取门派最大等级
    public static int GetLeagueMaxLevel()
    {
        if (UEGlobal.GetClientSpecialConf() != null)
        {
            // -1 signals the client config is not loaded.
            return UEGlobal.GetClientSpecialConf().LeagueMaxLevel;
        }
        return -1;
    }

}
