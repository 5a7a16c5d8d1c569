/*
 * Keeps the host's social lists, which the friend protocol handlers fill. The Set methods clear a
 * list and rebuild it from a server vector, and the Add methods replace any entry with the same
 * role id. Enemies are sorted by last kill time, newest first. Unread counts live on the friend
 * entries and are zeroed when messages are read. A separate list of up to MAX_RECENT_CHAT role ids
 * keeps the latest conversations, newest first. The getters return the live lists, so a caller
 * sees later changes and can also alter them.
 */
using System.Collections.Generic;
using GNET;
using GNET.Common;
using GNET.Rpcdata;

/// <summary>
/// The host's friends, temporary friends (recent strangers), block list and enemies (who killed
/// the host), as the friend protocols send them, with the friends' unread counts and the friends
/// talked to most recently.
/// </summary>
public class UEFriendMan
{
    public const int MAX_RECENT_CHAT = 20;

    public class ROLE_BASE
    {
        public long id;
        public string name = string.Empty;
        public int level;
        public int prof;
        public int gender;
        public bool online;
    }

    public class FRIEND : ROLE_BASE
    {
        public bool isTwoWay;        // both are friends of each other
        public int lineId;
        public int worldTid;
        public string accountId = string.Empty;     // the platform account of a third-party friend
        public int newMsgCount;
    }

    public class ENEMY : ROLE_BASE
    {
        public int pktime;          // when it last killed the host (server seconds)
        public int lineId;
        public int worldTid;
    }

    public class BLACK : ROLE_BASE
    {
    }

    List<FRIEND> mFriends = new List<FRIEND>();
    List<FRIEND> mTempFriends = new List<FRIEND>();
    List<BLACK> mBlackList = new List<BLACK>();
    List<ENEMY> mEnemies = new List<ENEMY>();
    /// <summary>
    /// Role ids only, index 0 the latest conversation, with no duplicates and at most
    /// MAX_RECENT_CHAT entries.
    /// </summary>
    List<long> mRecentlyChat = new List<long>();

    #region fed by the friend protocols
    /// <summary>
    /// Goes through AddFriend, so a role listed twice in the vector is kept once, as its last
    /// entry.
    /// </summary>
    public void SetFriends(RpcDataVector<FriendInfo> infos)
    {
        mFriends.Clear();
        // A null vector leaves the list empty.
        for (int i = 0; infos != null && i < infos.Count; i++)
        {
            AddFriend(infos[i]);
        }
    }

    // A friend added (AddFriend_Re) or listed; one already held is replaced.
    public void AddFriend(FriendInfo info)
    {
        // A fresh object is built, so a replaced friend's newMsgCount returns to 0, and a caller
        // holding the old object does not see the new values.
        FRIEND f = new FRIEND();
        f.id = info.roleid;
        f.name = UEDataUtil.UnmarshalString(info.name);
        f.level = info.level;
        f.prof = info.prof;
        f.gender = info.gender;
        f.online = info.blonline != 0;
        f.isTwoWay = info.bltwoway != 0;
        f.lineId = info.line_id;
        f.worldTid = info.world_tid;
        f.accountId = UEDataUtil.UnmarshalString(info.accountid);
        // The replaced friend moves to the end of the list rather than keeping its place.
        mFriends.RemoveAll(delegate(FRIEND old) { return old.id == f.id; });
        mFriends.Add(f);
    }

    public void SetTempFriends(RpcDataVector<TempFriendInfo> infos)
    {
        mTempFriends.Clear();
        for (int i = 0; infos != null && i < infos.Count; i++)
        {
            TempFriendInfo info = infos[i];
            // Temporary friends carry only the base fields; lineId, worldTid, accountId and
            // isTwoWay keep their defaults, and duplicate ids are not merged.
            FRIEND f = new FRIEND();
            f.id = info.roleid;
            f.name = UEDataUtil.UnmarshalString(info.name);
            f.level = info.level;
            f.prof = info.prof;
            f.gender = info.gender;
            f.online = info.online != 0;
            mTempFriends.Add(f);
        }
    }

    public void SetBlackList(RpcDataVector<BlackInfo> infos)
    {
        mBlackList.Clear();
        for (int i = 0; infos != null && i < infos.Count; i++)
        {
            AddBlack(infos[i]);
        }
    }

    // A role blocked (AddToBlackList_Re) or listed; one already held is replaced.
    public void AddBlack(BlackInfo info)
    {
        BLACK b = new BLACK();
        b.id = info.roleid;
        b.name = UEDataUtil.UnmarshalString(info.name);
        b.level = info.level;
        b.prof = info.prof;
        b.gender = info.gender;
        b.online = info.blonline != 0;
        // As with friends, a re-added role moves to the end of the list.
        RemoveBlack(b.id);
        mBlackList.Add(b);
    }

    public void RemoveBlack(long roleid)
    {
        mBlackList.RemoveAll(delegate(BLACK old) { return old.id == roleid; });
    }

    public void SetEnemies(RpcDataVector<EnemyInfo> infos)
    {
        mEnemies.Clear();
        for (int i = 0; infos != null && i < infos.Count; i++)
        {
            EnemyInfo info = infos[i];
            ENEMY e = new ENEMY();
            e.id = info.roleid;
            e.name = UEDataUtil.UnmarshalString(info.name);
            e.level = info.level;
            e.prof = info.prof;
            e.gender = info.gender;
            e.online = info.blonline != 0;
            e.pktime = info.pktime;
            e.lineId = info.line_id;
            e.worldTid = info.world_tid;
            // After this loop the list is sorted by pktime, descending; for kill times 100 and
            // 300, the one at 300 comes first.
            mEnemies.Add(e);
        }
        // the latest kill first
        mEnemies.Sort(delegate(ENEMY a, ENEMY b) { return b.pktime.CompareTo(a.pktime); });
    }

    #endregion

    // The senders of these lines have been read.
    public void ResetFriendsNewMsgs(RpcDataVector<MessageInfo> msgs)
    {
        // Only held friends are reset; senders among temporary friends or strangers are skipped.
        for (int i = 0; msgs != null && i < msgs.Count; i++)
        {
            MessageInfo msg = msgs[i];
            FRIEND f = GetFriendByID(msg.roleid);
            if (f != null)
            {
                f.newMsgCount = 0;
            }
        }
    }

    /// <summary>
    /// Linear search that returns the first entry with the id; AddFriend keeps ids unique here.
    /// </summary>
    public FRIEND GetFriendByID(long roleid)
    {
        for (int i = 0; i < mFriends.Count; i++)
        {
            if (mFriends[i].id == roleid)
            {
                return mFriends[i];
            }
        }
        return null;
    }

    public FRIEND GetTempFriendByID(long roleid)
    {
        for (int i = 0; i < mTempFriends.Count; i++)
        {
            if (mTempFriends[i].id == roleid)
            {
                return mTempFriends[i];
            }
        }
        return null;
    }

    /// <summary>
    /// The live list: a later SetFriends clears this same object.
    /// </summary>
    public List<FRIEND> GetFriends()
    {
        return mFriends;
    }

    public List<FRIEND> GetTempFriends()
    {
        return mTempFriends;
    }

    public List<BLACK> GetBlackList()
    {
        return mBlackList;
    }

    public List<ENEMY> GetEnemies()
    {
        return mEnemies;
    }

    public bool IsInBlackList(long roleid)
    {
        for (int i = 0; i < mBlackList.Count; i++)
        {
            if (mBlackList[i].id == roleid)
            {
                return true;
            }
        }
        return false;
    }

    public int GetFriendCount()
    {
        return mFriends.Count;
    }

    // Friends made through the platform account (they carry an account id).
    public int GetThirdPartyFriendCount()
    {
        // Counts friends whose accountId is not empty; SetTempFriends never fills accountId, and
        // GetFriendCount counts the same list.
        int count = 0;
        for (int i = 0; i < mFriends.Count; i++)
        {
            if (!string.IsNullOrEmpty(mFriends[i].accountId))
            {
                count++;
            }
        }
        return count;
    }

    // The latest conversation goes first.
    public void AddRecentlyChatFriend(long roleid)
    {
        // Removing first means a repeat partner moves to the front instead of appearing twice.
        mRecentlyChat.Remove(roleid);
        mRecentlyChat.Insert(0, roleid);
        // At most one id is over the cap after the insert, so dropping the last one restores the
        // limit; the 21st distinct partner pushes out the oldest.
        if (mRecentlyChat.Count > MAX_RECENT_CHAT)
        {
            mRecentlyChat.RemoveAt(mRecentlyChat.Count - 1);
        }
    }

    // Where the player stands among the latest conversations, 0 the latest; -1 if not among them.
    public int GetRecentlyChatIndex(long roleid)
    {
        // IndexOf returns -1 for an id that is absent.
        return mRecentlyChat.IndexOf(roleid);
    }
}
