/*
 * Decodes many separate server-to-client game messages into public fields, each class tied to its
 * own number through the UEGSCmd base constructor. The messages cover reputation, vitality, lucky
 * draws, equipment compose and decompose, VIP and money exchange, player binding, PK state, arena
 * battles, camera control, timed mounts and wings. Each UnMarshal calls base.UnMarshal first and
 * then reads its fields from the OctetsStreamLE in sequence, so the order of the reads inside each
 * method is the wire format. Variable-length parts are read after a count, some only under a
 * condition, and nested types hold the data for each entry. The classes share no state with each
 * other.
 */
using System;
using System.Collections.Generic;
using GNET.Common;


/// <summary>
/// 玩家声望值改变
/// </summary>
public class UEGSS2CPlayerReputationChange : UEGSCmd
{
    public int index;
    public int new_reputation;
    bool isnotify;

    public UEGSS2CPlayerReputationChange()
        : base(139)
    {
    }

    public override void UnMarshal(OctetsStreamLE os)
    {
        base.UnMarshal(os);
        index = os.unmarshal_int();
        new_reputation = os.unmarshal_int();
        // Any nonzero byte becomes true, and only 0 becomes false.
        isnotify = os.unmarshal_byte() == 0 ? false : true;
    }

}//class-PlayerReputationChange

/// <summary>
/// 帐号声望数列
/// </summary>
public class UEGSS2CAccountReputation : UEGSCmd
{
    /// <summary>
    /// count is read from the stream before the values. A zero or negative count reads nothing
    /// further.
    /// </summary>
    public int count;

    /// <summary>
    /// The list is created once per instance and UnMarshal only appends to it. Decoding twice into
    /// the same object keeps the earlier values ahead of the new ones.
    /// </summary>
    public List<int> reputation = new List<int>();

    public UEGSS2CAccountReputation()
        : base(141)
    {
    }

    public override void UnMarshal(OctetsStreamLE os)
    {
        base.UnMarshal(os);
        count = os.unmarshal_int();
        for (int i = 0; i < count; i++)
        {
            reputation.Add( os.unmarshal_int() );
        }
    }
}// class - UEGSS2CAccountReputation

/// <summary>
/// 帐号声望值改变
/// </summary>
public class UEGSS2CAccountReputationChange : UEGSCmd
{
    public int index;
    public int new_reputation;
    bool isnotify;

    public UEGSS2CAccountReputationChange()
        : base(142)
    {
    }

    public override void UnMarshal(OctetsStreamLE os)
    {
        base.UnMarshal(os);
        index = os.unmarshal_int();
        new_reputation = os.unmarshal_int();
        // The byte-to-bool rule is the same as in the player reputation change: nonzero gives
        // true.
        isnotify = os.unmarshal_byte() == 0 ? false : true;
    }

}//class-AccountReputationChange

/// <summary>
/// 行动力改变
/// </summary>
public class UEGSS2CVitalInfo : UEGSCmd
{
    /// <summary>
    /// The read order is vital, then times_today as a short, then delta, then reason. The short
    /// read sits between two int reads, so changing either type shifts delta and reason.
    /// </summary>
    public Int32 vital;

    public Int16 times_today;

    public Int32 delta;

    public byte reason;

    public UEGSS2CVitalInfo()
        : base(222)
    {
    }

    public override void UnMarshal(OctetsStreamLE os)
    {
        base.UnMarshal(os);
        vital = os.unmarshal_int();
        times_today = os.unmarshal_short();
        delta = os.unmarshal_int();
        reason = os.unmarshal_byte();
    }
}//class-SC_VitalInfo

/// <summary>
/// 运营活动抽奖
/// </summary>
public class UEGSS2CLuckyDrawResult : UEGSCmd
{
    /// <summary>
    /// One prize per entry. count is unsigned and index is signed, matching the ushort and short
    /// reads below.
    /// </summary>
    public class Item
    {
        public System.Int32 id;
        public System.UInt16 count;
        public System.Int16 index;
    };
    public byte fund_type;
    /// <summary>
    /// The count is a byte, so a message holds at most 255 items.
    /// </summary>
    public byte item_count;
    public Item[] items;
    public byte free_single_draw_times;
    public System.Int32 next_free_timestamp;
    public System.Int32 one_times_limit_left;
    public System.Int32 ten_times_limit_left;
    public UEGSS2CLuckyDrawResult()
        : base(146)
    {

    }

    public override void UnMarshal(OctetsStreamLE os)
    {
        base.UnMarshal(os);
        fund_type = os.unmarshal_byte();
        item_count = os.unmarshal_byte();
        // With zero items the array stays null rather than empty, and decoding goes straight on to
        // the four trailing fields.
        if (item_count > 0)
        {
            items = new Item[item_count];
            for (int i = 0; i < items.Length; i++)
            {
                items[i] = new Item();
                items[i].id = os.unmarshal_int();
                items[i].count = os.unmarshal_ushort();
                items[i].index = os.unmarshal_short();
            } //item array
        } //items
        // These four fields follow the item list, so they are read whether or not any items were
        // present.
        free_single_draw_times = os.unmarshal_byte();
        next_free_timestamp = os.unmarshal_int();
        one_times_limit_left = os.unmarshal_int();
        ten_times_limit_left = os.unmarshal_int();
    }
} //class

/// <summary>
/// 抽奖信息
/// </summary>
public class UEGSS2CLuckyDrawData : UEGSCmd
{
    /// <summary>
    /// One free-draw record: a byte of remaining free draws and an int timestamp, read as a pair.
    /// </summary>
    public struct FREE_DATA
    {
        public byte free_draw_times;
        public int next_free_draw_timestamp;
    }

    public FREE_DATA[] freeDatas;
    public int[] limitTimes;

    public UEGSS2CLuckyDrawData()
        : base(145)
    {
    }

    public override void UnMarshal(OctetsStreamLE os)
    {
        base.UnMarshal(os);

        // The layout is fixed at eight slots; no count is read from the stream.
        int count = 8;

        freeDatas = new FREE_DATA[count];
        // The stream holds the eight records interleaved as byte, int, byte, int and so on. The
        // eight limit ints come after all of them.
        for (int i = 0; i < count; i++)
        {
            freeDatas[i] = new FREE_DATA();
            freeDatas[i].free_draw_times = os.unmarshal_byte();
            freeDatas[i].next_free_draw_timestamp = os.unmarshal_int();
        }

        limitTimes = new int[count];
        for (int i = 0; i < limitTimes.Length; i++)
        {
            limitTimes[i] = os.unmarshal_int();
        }
    }
}

public class UEGSS2CEquipCompose : UEGSCmd
{
    public Int16 result;
    public uint equip_tid;

    public UEGSS2CEquipCompose():base(147)
    {
        
    }

    public override void UnMarshal(OctetsStreamLE os)
    {
        base.UnMarshal(os);
        // result is read as a short and equip_tid as an unsigned int, in that order.
        result = os.unmarshal_short();
        equip_tid = os.unmarshal_uint();
    }
}


/// <summary>
/// 拆解装备的返回
/// </summary>
public class UEGSS2CEquipDecompose : UEGSCmd
{
    /// <summary>
    /// One output of the decomposition: an item id and its count, both unsigned.
    /// </summary>
    public struct PRODUCT
    {
        public uint tid;
        public uint count;
    };
    public Int16 result;
    public Int16 product_count;
    public PRODUCT[] products;
    public UEGSS2CEquipDecompose()
        : base(148)
    {
        
    }

    public override void UnMarshal(OctetsStreamLE os)
    {
        base.UnMarshal(os);
        result = os.unmarshal_short();
        // Any nonzero result stops decoding before the count. On a fresh instance this leaves
        // product_count at 0 and products null, so result has to be checked before products is
        // used.
        if(result != 0)
        {
            return;
        }

        product_count = os.unmarshal_short();
        // product_count is a short. A value of 2 gives two PRODUCT entries, each read as tid then
        // count.
        products = new PRODUCT[product_count];
        for (int i = 0; i < product_count; i++)
        {
            products[i] = new PRODUCT();
            products[i].tid = os.unmarshal_uint();
            products[i].count = os.unmarshal_uint();
        }
    }
}

public class UEGSS2CMidasInfo : UEGSCmd
{
    public Int16 times_today;

    public UEGSS2CMidasInfo()
        : base(230)
    {
        
    }

    public override void UnMarshal(OctetsStreamLE os)
    {
        base.UnMarshal(os);
        times_today = os.unmarshal_short();
    }
}

public class UEGSS2CMidasGetMoney : UEGSCmd
{
    public int use_cash;

    public int use_bindcash;
    
    public long get_money;
    //今日取银票的次数
    public Int16 times_today;

    public UEGSS2CMidasGetMoney()
        : base(231)
    {
        
    }

    public override void UnMarshal(OctetsStreamLE os)
    {
        base.UnMarshal(os);
        use_cash = os.unmarshal_int();
        use_bindcash = os.unmarshal_int();
        // get_money is read as a long, wider than the two int cash amounts before it, and
        // times_today comes last as a short.
        get_money = os.unmarshal_long();
        times_today = os.unmarshal_short();
    }
}

public class UEGSS2CVIPInfo : UEGSCmd
{
    public byte viplevel;

    public int cash_add;

    public int vip_gift_received;

    public UEGSS2CVIPInfo()
        : base(223)
    {
        
    }

    public override void UnMarshal(OctetsStreamLE os)
    {
        base.UnMarshal(os);
        viplevel = os.unmarshal_byte();
        cash_add = os.unmarshal_int();
        vip_gift_received = os.unmarshal_int();
    }
}

//被邀请人接受邀请
public class UEGSS2CPlayerBindInvite: UEGSCmd
{
    public Int64 inviter;
    public UEGSS2CPlayerBindInvite()
        : base(232)
    {
        
    }

    public override void UnMarshal(OctetsStreamLE os)
    {
        base.UnMarshal(os);
        inviter = os.unmarshal_long();
    }
}

//邀请人收到被邀请人接受邀请的消息
public class UEGSS2CPlayerBindInviteRe: UEGSCmd
{
    public Int64 invitee;
    public Int32 param;

    public UEGSS2CPlayerBindInviteRe()
        : base(233)
    {
        
    }
    public override void UnMarshal(OctetsStreamLE os)
    {
        base.UnMarshal(os);
        invitee = os.unmarshal_long();
        param = os.unmarshal_int();
    }
}

//组队开始
public class UEGSS2CPlayerBindStart : UEGSCmd
{
    /// <summary>
    /// Two 64-bit role ids, read in order: mover first, then follower.
    /// </summary>
    public Int64 mover;
    public Int64 follower;

    public UEGSS2CPlayerBindStart()
        : base(234)
    {

    }
    public override void UnMarshal(OctetsStreamLE os)
    {
        base.UnMarshal(os);
        mover = os.unmarshal_long();
        follower = os.unmarshal_long();
    }
}

//组队结束
public class UEGSS2CPlayerBindStop : UEGSCmd
{
    public Int64 who;
    public UEGSS2CPlayerBindStop()
        : base(235)
    { 
    
    }

    public override void UnMarshal(OctetsStreamLE os)
    {
        base.UnMarshal(os);
        who = os.unmarshal_long();
    }
}

// 通知npc开始寻路
public class UEGSS2CNPCForceMoveStart : UEGSCmd
{
    /// <summary>
    /// Laid out the same as UEGSS2CNPCForceMoveEnd: a long tid, then an int pathid.
    /// </summary>
    public long tid;
    public Int32 pathid;

    public UEGSS2CNPCForceMoveStart()
        : base(68)
    {

    }

    public override void UnMarshal(OctetsStreamLE os)
    {
        base.UnMarshal(os);
        tid = os.unmarshal_long();
        pathid = os.unmarshal_int();
    }
}

// 通知npc结束寻路
public class UEGSS2CNPCForceMoveEnd : UEGSCmd
{
    public long tid;
    public Int32 pathid;

    public UEGSS2CNPCForceMoveEnd()
        : base(69)
    {

    }

    public override void UnMarshal(OctetsStreamLE os)
    {
        base.UnMarshal(os);
        tid = os.unmarshal_long();
        pathid = os.unmarshal_int();
    }
}

/// <summary>
/// HandlerGS2CPlayerSetForceAttackRe
/// </summary>
public class UEGSS2CPlayerSetForceAttackRe : UEGSCmd
{
    public sbyte froce_attack;
    public UEGSS2CPlayerSetForceAttackRe()
        : base(236)
    {
        
    }

    public override void UnMarshal(OctetsStreamLE os)
    {
        base.UnMarshal(os);
        froce_attack = os.unmarshal_sbyte();
    }
}


/// <summary>
/// HandlerS2CPlayerInvaderState
/// </summary>
public class UEGSS2CPlayerInvaderState : UEGSCmd
{
    public long who;
    public bool bState;

    public UEGSS2CPlayerInvaderState()
        : base(237)
    {
        
    }

    public override void UnMarshal(OctetsStreamLE os)
    {
        base.UnMarshal(os);
        who = os.unmarshal_long();
        // The state is read with unmarshal_boolean rather than by comparing a byte by hand.
        bState = os.unmarshal_boolean();
    }
}

// 死亡次数及复活等待时间信息
public class UEGSS2CHostResurrectInfo: UEGSCmd
{
    /// <summary>
    /// Three ints read in declaration order: the death count, the resurrection delay and the
    /// instance rebirth count.
    /// </summary>
    public Int32 dead_count;
    public Int32 resurrect_delay;
    public Int32 instance_reborn_times;

    public UEGSS2CHostResurrectInfo()
        : base(149)
    {

    }

    public override void UnMarshal(OctetsStreamLE os)
    {
        base.UnMarshal(os);
        dead_count = os.unmarshal_int();
        resurrect_delay = os.unmarshal_int();
        instance_reborn_times = os.unmarshal_int();
    }
}

public class UEGSS2CPvpLadderChallengeData : UEGSCmd
{
    public int challenge_avaible;
    public int charge_count;
    public int challenge_count;
    public UEGSS2CPvpLadderChallengeData()
        : base(238)
    {

    }

    public override void UnMarshal(OctetsStreamLE os)
    {
        base.UnMarshal(os);
        challenge_avaible = os.unmarshal_int();
        charge_count = os.unmarshal_int();
        challenge_count = os.unmarshal_int();
    }
}

public class UEGSS2CPlayerPortraitInfo : UEGSCmd
{
    public long npcid;
    public long roleid;
    public float scale;
    public byte prof;
    public byte gender;
    public int weapon_tid;
    public ushort skin_id;
    public UEGSS2CPlayerPortraitInfo()
        : base(239)
    {

    }

    public override void UnMarshal(OctetsStreamLE os)
    {
        base.UnMarshal(os);
        npcid = os.unmarshal_long();
        roleid = os.unmarshal_long();
        // scale is read as a float after the two long ids and before the profession and gender
        // bytes.
        scale = os.unmarshal_float();
        prof = os.unmarshal_byte();
        gender = os.unmarshal_byte();
        // skin_id is read before weapon_tid, the reverse of their declaration order. The reads,
        // not the declarations, follow the wire layout.
        skin_id = os.unmarshal_ushort();
        weapon_tid = os.unmarshal_int();
    }
}

public class UEGSS2CPlayerUnlockEffectLVLRe : UEGSCmd
{
    public byte maxActiveEffectLV;
    public UEGSS2CPlayerUnlockEffectLVLRe()
        : base(150)
    {

    }

    public override void UnMarshal(OctetsStreamLE os)
    {
        base.UnMarshal(os);
        maxActiveEffectLV = os.unmarshal_byte();
    }
}

public class UEGSS2CPlayerSwitchEffectLVLRe : UEGSCmd
{
    public long playerID;
    public byte curEffectLV;
    public UEGSS2CPlayerSwitchEffectLVLRe()
        : base(151)
    {

    }

    public override void UnMarshal(OctetsStreamLE os)
    {
        base.UnMarshal(os);
        playerID = os.unmarshal_long();
        curEffectLV = os.unmarshal_byte();
    }
}

public class UEGSS2CPvpladderCombatOpen : UEGSCmd
{
    public int open_duration;
    public UEGSS2CPvpladderCombatOpen()
        : base(240)
    {

    }

    public override void UnMarshal(OctetsStreamLE os)
    {
        base.UnMarshal(os);
        open_duration = os.unmarshal_int();
    }
}

public class UEGSS2CPvpladderChallengeAward : UEGSCmd
{
    public int defender_rank;
    public sbyte iswin;
    public int duration;
    public int bind_cash;
    public int last_high_rank;
    public UEGSS2CPvpladderChallengeAward()
        : base(241)
    {

    }

    public override void UnMarshal(OctetsStreamLE os)
    {
        base.UnMarshal(os);
        defender_rank = os.unmarshal_int();
        // iswin is a signed byte that sits between int fields, so every field after it depends on
        // it being read as one byte.
        iswin = os.unmarshal_sbyte();
        duration = os.unmarshal_int();
        bind_cash = os.unmarshal_int();
        last_high_rank = os.unmarshal_int();
    }
}

// byte，玩家的PK等级
public class UEGSS2CPK_LEVEL_NOTIFY : UEGSCmd
{
    public long roleId;
    public byte pkLevel;
    public UEGSS2CPK_LEVEL_NOTIFY()
        : base(131)
    {

    }

    public override void UnMarshal(OctetsStreamLE os)
    {
        base.UnMarshal(os);
        // The PK level and PK value messages both start with the role id. The level follows as a
        // byte and the value as an int.
        roleId = os.unmarshal_long();
        pkLevel = os.unmarshal_byte();
    }
}
// int，玩家的PK值
public class UEGSS2CPK_VALUE_NOTIFY : UEGSCmd
{
    public long roleId;
    public int pkValue;
    public UEGSS2CPK_VALUE_NOTIFY()
        : base(132)
    {

    }

    public override void UnMarshal(OctetsStreamLE os)
    {
        base.UnMarshal(os);
        roleId = os.unmarshal_long();
        pkValue = os.unmarshal_int();
    }
}

// bool，切换自由模式有效
public class UEGSS2CENABLE_FREE_PVP_MODE : UEGSCmd
{
    public bool isFreePvp;
    public UEGSS2CENABLE_FREE_PVP_MODE() 
        : base(152)
    {
    }

    public override void UnMarshal(OctetsStreamLE os)
    {
        base.UnMarshal(os);
        isFreePvp = os.unmarshal_boolean();
    }
}

public class UEGSS2CInstanceEVATimeOut : UEGSCmd
{
    public UEGSS2CInstanceEVATimeOut()
        : base(153)
    {
    }
    /// <summary>
    /// The message carries nothing past the base part, so only base.UnMarshal runs.
    /// </summary>
    public override void UnMarshal(OctetsStreamLE os)
    {
        base.UnMarshal(os);
    }
}

public class UEGSS2CFastShoppingRE : UEGSCmd
{
    public Int32 id;    
    /// <summary>
    /// id is signed while count is unsigned.
    /// </summary>
    public UInt32 count;
    public UEGSS2CFastShoppingRE()
        : base(154)
    {
    }
    public override void UnMarshal(OctetsStreamLE os)
    {
        base.UnMarshal(os);
        id = os.unmarshal_int();
        count = os.unmarshal_uint();
    }
}

public class UEGSS2CGetOwnbindCash : UEGSCmd
{
    public int bind_cash;
    public UEGSS2CGetOwnbindCash()
        : base(220)
    {
    }

    public override void UnMarshal(OctetsStreamLE os)
    {
        base.UnMarshal(os);
        bind_cash = os.unmarshal_int();
    }
}

//军团信息改变
public class UEGSS2CLeagueInfoNotify : UEGSCmd
{
    public Int64 pid;
    public Int64 league_id;
    public byte league_rank;

    public UEGSS2CLeagueInfoNotify()
        : base(242)
    { 
    
    }

    public override void UnMarshal(OctetsStreamLE os)
    {
        base.UnMarshal(os);
        pid = os.unmarshal_long();
        league_id = os.unmarshal_long();
        league_rank = os.unmarshal_byte();
    }
}


//商路战pvp开始
public class UEGSS2CArenaStart : UEGSCmd
{
    //开始倒计时
    public int count_down;

    //玩家数目
    public sbyte player_count; 
    
    /// <summary>
    /// Per-player arena data. name_len counts the bytes of the UTF-16 name, not its characters.
    /// </summary>
    public struct battle_info
    {
        public System.Int64 roleId; //玩家ID
        public System.UInt32 name_len;
        public System.String name; //玩家名字
        public byte battle_faction; //战斗阵营
        public byte level; //战斗等级
        public byte prof;//职业
        public byte gender;//性别
        public System.Int32 src_serverId; //玩家serverid
    }
    
    public battle_info[] info; //玩家信息

    public UEGSS2CArenaStart()
        : base(155)
    { 

    }
    public override void UnMarshal(OctetsStreamLE os)
    {
        base.UnMarshal(os);
        count_down = os.unmarshal_int();
        // player_count is a signed byte, and info gets exactly that many entries, all filled in
        // the loop below.
        player_count = os.unmarshal_sbyte();
        info = new battle_info[player_count];
        // battle_info is a struct, so info[i].field writes straight into the array element without
        // needing new().
        for (int i = 0; i < player_count; i++)
        {   
            //玩家ID
            info[i].roleId = os.unmarshal_long();
            //玩家名字
            info[i].name_len = os.unmarshal_uint();
            // The name bytes are collected one at a time, name_len of them, before they are
            // decoded.
            List<byte> bytes = new List<byte>();
            for (uint j = 0; j < info[i].name_len; j++)
            {
                bytes.Add(os.unmarshal_byte());
            }
            // Encoding.Unicode decodes the bytes as UTF-16 little-endian, so 6 bytes give three
            // characters. Trailing NUL characters are then removed.
            info[i].name = System.Text.Encoding.Unicode.GetString(bytes.ToArray()).TrimEnd(new char[] { '\0' });
            info[i].battle_faction = os.unmarshal_byte();
            info[i].level = os.unmarshal_byte();
            info[i].prof = os.unmarshal_byte();
            info[i].gender = os.unmarshal_byte();
            info[i].src_serverId = os.unmarshal_int();
        }
    }
}
//商路战结束
public class UEGSS2CArenaResult : UEGSCmd
{
    public sbyte win_faction;//帮派胜利

    public sbyte player_count; //玩家数目

    /// <summary>
    /// The same as UEGSS2CArenaStart.battle_info, with kill_num and damage added; these two are
    /// read last for each player.
    /// </summary>
    public struct battle_info
    {
        public System.Int64 roleId; //玩家ID
        public System.UInt32 name_len;
        public System.String name; //玩家名字
        public byte battle_faction; //战斗阵营
        public byte level; //战斗等级
        public byte prof;//职业
        public byte gender;//性别
        public System.Int32 src_serverId; //玩家serverid
        public System.Byte kill_num; //击杀对方阵营人数
        public System.Int64 damage; //自己对对方阵营阵法总伤害
    }
    
    public battle_info[] info; //玩家信息

    public UEGSS2CArenaResult()
        : base(156)
    { 
    
    }
    public override void UnMarshal(OctetsStreamLE os)
    {
        base.UnMarshal(os);
        win_faction = os.unmarshal_sbyte();
        player_count = os.unmarshal_sbyte();
        info = new battle_info[player_count];
        for (int i = 0; i < player_count; i++)
        {   
            //玩家ID
            info[i].roleId = os.unmarshal_long();
            //玩家名字
            info[i].name_len = os.unmarshal_uint();
            List<byte> bytes = new List<byte>();
            for (uint j = 0; j < info[i].name_len; j++)
            {
                bytes.Add(os.unmarshal_byte());
            }
            // The name goes through the same UTF-16 decode and NUL trimming as in
            // UEGSS2CArenaStart.
            info[i].name = System.Text.Encoding.Unicode.GetString(bytes.ToArray()).TrimEnd(new char[] { '\0' });
            info[i].battle_faction = os.unmarshal_byte();
            info[i].level = os.unmarshal_byte();
            info[i].prof = os.unmarshal_byte();
            info[i].gender = os.unmarshal_byte();
            info[i].src_serverId = os.unmarshal_int();
            info[i].kill_num = os.unmarshal_byte();
            info[i].damage = os.unmarshal_long();
        }
    }
}
//商路战信息
public class UEGSS2CArenaInfo: UEGSCmd
{
    //状态
    public int status; 
    //今日胜利场数
    public int day_win_times; 
    //今日挑战总场数
    public int day_total_times;
    //本周胜利场数
    public int week_win_times;
    //本周挑战总场数
    public int week_total_times;
    //历史当日最高胜利场数
    public int best_day_win_times;
    //历史当日最高挑战总场数
    public int best_day_total_times;
    //历史当周最高胜利场数
    public int best_week_win_times;
    //历史当周最高挑战总场数
    public int best_week_total_times;
    //玩家已经重置商路战的次数
    public int reset_times;

    public UEGSS2CArenaInfo()
        :base(162)
    { 
    }
    /// <summary>
    /// Ten ints are read in the same order as the fields are declared.
    /// </summary>
    public override void UnMarshal(OctetsStreamLE os)
    {
        base.UnMarshal(os);
        status = os.unmarshal_int();
        day_win_times = os.unmarshal_int();
        day_total_times = os.unmarshal_int();
        week_win_times = os.unmarshal_int();
        week_total_times = os.unmarshal_int();
        best_day_win_times = os.unmarshal_int();
        best_day_total_times = os.unmarshal_int();
        best_week_win_times = os.unmarshal_int();
        best_week_total_times = os.unmarshal_int();
        reset_times = os.unmarshal_int();
    }
}

//物品兑换成铜钱
public class UEGSS2CItemToMoney: UEGSCmd
{
    public UInt32 tid;
    public Int32 count;
    public Int64 money;

    public UEGSS2CItemToMoney()
        : base(157)
    { 
    
    }
    public override void UnMarshal(OctetsStreamLE os)
    {
        base.UnMarshal(os);
        // tid is unsigned, count is a signed int and money is a long, read in that order.
        tid = os.unmarshal_uint();
        count = os.unmarshal_int();
        money = os.unmarshal_long();
    }
}

/// 相机控制开始
public class UEGSS2CCameraCtrlStart : UEGSCmd
{
    public long targetid;
    /// <summary>
    /// Because pos is a field holding a struct, setting x, y and z below writes into the stored
    /// value directly.
    /// </summary>
    public UnityEngine.Vector3 pos = new UnityEngine.Vector3();
    public int durationsec;
    public UEGSS2CCameraCtrlStart()
        : base(158)
    { 
    
    }
    public override void UnMarshal(OctetsStreamLE os)
    {
        base.UnMarshal(os);
        targetid = os.unmarshal_long();
        // The position arrives as three floats in x, y, z order, followed by the duration int.
        pos.x = os.unmarshal_float();
        pos.y = os.unmarshal_float();
        pos.z = os.unmarshal_float();
        durationsec = os.unmarshal_int();
    }
}

//回城传送反馈 0表示成功 1表示后续有动作 不能进行
public class UEGSS2CTransport_RE : UEGSCmd
{
    public byte ret;

    public UEGSS2CTransport_RE()
        : base(159)
    { 
    
    }
    public override void UnMarshal(OctetsStreamLE os)
    {
        base.UnMarshal(os);
        ret = os.unmarshal_byte();
    }
}

public class UEGSS2CMount_Time_Limit_Active : UEGSCmd
{
    public struct TimeInfo
    {
        public uint mountID;
        public Int64 timeStamp;
    }

    public Int16 num;

    public TimeInfo[] info;

    public UEGSS2CMount_Time_Limit_Active()
        : base(244)
    {

    }

    public override void UnMarshal(OctetsStreamLE os)
    {
        base.UnMarshal(os);
        num = os.unmarshal_short();
        // A num of 0 gives an empty array here, not null. Each entry reads an unsigned mount id
        // and then a long timestamp.
        info = new TimeInfo[num];
        for( int i = 0; i < info.Length; i++ )
        {
            info[i] = new TimeInfo();
            info[i].mountID = os.unmarshal_uint();
            info[i].timeStamp = os.unmarshal_long();
        }
    }
}


public class UEGSS2CWingInfo:UEGSCmd
{
    /// <summary>
    /// Wing_Unlock takes the implicit value 1.
    /// </summary>
    public enum WingInfoCmdPurpose{
        Only_Data_Sync = 0,
        Wing_Unlock,
    }

    public class QuenchInfo{
        public Int32 type;
        public Int32 value;
    }

    /// <summary>
    /// State for one wing. sub_level always holds ten entries, and quenchingInfos holds as many as
    /// quench_point_conut says.
    /// </summary>
    public class WingInfo
    {
        public Int32 tid;
        public byte stage;
        public Int32[] sub_level;//子阶等级
        public Int32 bless;
        public Int32 item_index;
        public Int32 quench_suc_times;
        public Int32 quench_point_conut;
        public QuenchInfo[] quenchingInfos;
    }

    public Int32 wingID;
    public byte go_ahead;
    public byte purpose;
    public Int16 num;
    public WingInfo[] Info;
    
    public UEGSS2CWingInfo():base(245)
    {}

    public override void UnMarshal(OctetsStreamLE os)
    {
        base.UnMarshal(os);
        // wingID, go_ahead and purpose come before the wing list. purpose is kept as a raw byte
        // rather than as the enum.
        wingID = os.unmarshal_int();
        go_ahead = os.unmarshal_byte();
        purpose = os.unmarshal_byte();
        num = os.unmarshal_short();
        // Each wing reads 16 values before its quench list: tid, stage, ten sub levels, bless,
        // item_index, quench_suc_times and quench_point_conut. A count of 2 then adds two
        // type/value pairs.
        Info = new WingInfo[num];
        for (int i = 0; i < Info.Length; i++)
        {
            Info[i] = new WingInfo();
            Info[i].tid = os.unmarshal_int();
            Info[i].stage = os.unmarshal_byte();
            Info[i].sub_level = new Int32[10];
            for( int j = 0; j < 10; j++ )
            {
                Info[i].sub_level[j] = os.unmarshal_int();
            }
            Info[i].bless = os.unmarshal_int();
            Info[i].item_index = os.unmarshal_int();
            Info[i].quench_suc_times = os.unmarshal_int();
            Info[i].quench_point_conut = os.unmarshal_int();
            // The entries are gathered in a list and turned into an array, so a zero or negative
            // count yields an empty array, never null.
            List<QuenchInfo> quenchList = new List<QuenchInfo>();
            for( int j = 0;j < Info[i].quench_point_conut;j++ )
            {
                QuenchInfo quench = new QuenchInfo();
                quench.type = os.unmarshal_int();
                quench.value = os.unmarshal_int();
                quenchList.Add(quench);
            }
            Info[i].quenchingInfos = quenchList.ToArray();
        }

    }
}

public class UEGSS2CWingTrain_Re:UEGSCmd
{
    public Int32 wingID;
    public byte slot;
    public Int32[] sub_level;//子阶等级
    public Int32 item_index;

    public UEGSS2CWingTrain_Re()
        :base(246)
    {}

    public override void UnMarshal(OctetsStreamLE os)
    {
        base.UnMarshal(os);
        wingID = os.unmarshal_int();
        slot = os.unmarshal_byte();
        // Ten sub levels with no count prefix, the same as in UEGSS2CWingInfo.
        sub_level = new Int32[10];
        for( int j = 0; j < sub_level.Length; j++ )
        {
            sub_level[j] = os.unmarshal_int();
        }
        item_index = os.unmarshal_int();
    }
}

public class UEGSS2CWingUpgrade_Re:UEGSCmd
{
    public Int32 wingID;
    public bool bSucceed;
    public byte level;
    public Int32[] sub_level;//子阶等级
    public Int32 bless;

    public UEGSS2CWingUpgrade_Re()
        :base(247)
    {}

    public override void UnMarshal(OctetsStreamLE os)
    {
        base.UnMarshal(os);
        wingID = os.unmarshal_int();
        // A zero byte gives true and any nonzero byte gives false, so 0 maps to success here.
        bSucceed = os.unmarshal_byte() > 0 ? false : true;
        level = os.unmarshal_byte();
        sub_level = new Int32[10];
        for (int j = 0; j < sub_level.Length; j++)
        {
            sub_level[j] = os.unmarshal_int();
        }
        bless = os.unmarshal_int();
    }
}
