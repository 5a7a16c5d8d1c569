using System.Collections.Generic;
using GNET.Rpcdata;

/// <summary>
/// Names and brief infos of other players (league members, chat partners ...) that the host has
/// heard of, by character id. The oldest entries go when the cache grows past its size.
/// </summary>
public class UEPlayerInfoCache
{
    // players kept at most
    private const int MAX_PLAYERS = 1000;

    private Dictionary<long, UEPlayerInfo> mInfos = new Dictionary<long, UEPlayerInfo>();
    private Dictionary<long, string> mNames = new Dictionary<long, string>();
    private List<long> mOrder = new List<long>();

    public bool Init()
    {
        mInfos.Clear();
        mNames.Clear();
        mOrder.Clear();
        return true;
    }

    private void Touch(long cid)
    {
        mOrder.Remove(cid);
        mOrder.Add(cid);
    }

    public void CachePlayerInfo(LeagueMemberInfo member)
    {
        if (member == null)
        {
            return;
        }
        UEPlayerInfo info = Info(member.roleid);
        info.prof = member.prof;
        info.gender = member.gender;
        CachePlayerName(member.roleid, member.name.getString("UNICODE"));
    }

    public void CachePlayerInfo(ElsePlayerBaseInfo baseInfo)
    {
        UEPlayerInfo info = Info(baseInfo.id);
        info.prof = baseInfo.prof;
        info.gender = baseInfo.gender;
        info.leagueID = baseInfo.league_id;
        CachePlayerName(baseInfo.id, UEDataUtil.UnmarshalString(baseInfo.name));
    }

    // the player's info, added when not yet kept
    private UEPlayerInfo Info(long cid)
    {
        UEPlayerInfo info;
        if (!mInfos.TryGetValue(cid, out info))
        {
            info = new UEPlayerInfo();
            mInfos.Add(cid, info);
        }
        return info;
    }

    // keepOld leaves a name already known as it is
    public void CachePlayerName(long cid, string name, bool keepOld = false)
    {
        if (string.IsNullOrEmpty(name) || (keepOld && mNames.ContainsKey(cid)))
        {
            return;
        }
        mNames[cid] = name;
        Touch(cid);
    }

    public UEPlayerInfo GetPlayerInfo(long cid)
    {
        UEPlayerInfo info;
        mInfos.TryGetValue(cid, out info);
        return info;
    }

    // The known name; an unknown player is named by its id when autoGen, else null
    public string GetPlayerName(long cid, bool autoGen)
    {
        string name;
        if (mNames.TryGetValue(cid, out name))
        {
            return name;
        }
        UEElsePlayer player = UEGlobal.GetElsePlayer(cid);
        if (player != null && !string.IsNullOrEmpty(player.Name))
        {
            return player.Name;
        }
        return autoGen ? cid.ToString() : null;
    }

    public void Tick(uint delTime)
    {
        while (mOrder.Count > MAX_PLAYERS)
        {
            long cid = mOrder[0];
            mOrder.RemoveAt(0);
            mNames.Remove(cid);
            mInfos.Remove(cid);
        }
    }
}
