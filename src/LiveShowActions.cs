/*
 * Holds a run of small server-to-client commands. They cover invitations, applications, replies,
 * joins and leaves for a shared ride; a role's faction change; an offline robot result; the
 * player's camp index; limited exchange items; a camp reward reply; and the blood arena kill,
 * start, result and buff purchase messages. Every UnMarshal calls the base first and then reads
 * its fields strictly in payload order, so moving one read shifts every later field. Each
 * variable-length part is preceded by the count or byte length that sizes it.
 */
using UnityEngine;
using GNET.Common;

public class UEGSS2CPlyaerBindRideInvite : UEGSCmd
{
    public long who;
    public UEGSS2CPlyaerBindRideInvite() : base(275) { }

    public override void UnMarshal(OctetsStreamLE os)
    {
        base.UnMarshal(os);
        who = os.unmarshal_long();
    }
}

public class UEGSS2CPlyaerBindRideInviteReply : UEGSCmd
{
    public long who;
    /// <summary>
    /// param is kept as the raw int from the payload; no check or conversion is applied here.
    /// </summary>
    public int param;
    public UEGSS2CPlyaerBindRideInviteReply() : base(276) { }

    public override void UnMarshal(OctetsStreamLE os)
    {
        base.UnMarshal(os);
        // Both reply commands share this layout: a role id followed by an int param.
        who = os.unmarshal_long();
        param = os.unmarshal_int();
    }
}

public class UEGSS2CPlyaerBindRideJoin : UEGSCmd
{
    public long leader;
    public long member_id;
    /// <summary>
    /// Join and leave share the same layout of leader, member and a one-byte seat position, so
    /// bind_pos ranges from 0 to 255 as read.
    /// </summary>
    public byte bind_pos;
    public UEGSS2CPlyaerBindRideJoin() : base(277) { }

    public override void UnMarshal(OctetsStreamLE os)
    {
        base.UnMarshal(os);
        leader = os.unmarshal_long();
        member_id = os.unmarshal_long();
        bind_pos = os.unmarshal_byte();
    }
}

public class UEGSS2CPlyaerBindRideApply : UEGSCmd
{
    public long who;
    public UEGSS2CPlyaerBindRideApply() : base(278) { }

    public override void UnMarshal(OctetsStreamLE os)
    {
        base.UnMarshal(os);
        who = os.unmarshal_long();
    }
}

public class UEGSS2CPlyaerBindRideApplyReply : UEGSCmd
{
    public long who;
    public int param;
    public UEGSS2CPlyaerBindRideApplyReply() : base(279) { }

    public override void UnMarshal(OctetsStreamLE os)
    {
        base.UnMarshal(os);
        who = os.unmarshal_long();
        param = os.unmarshal_int();
    }
}

public class UEGSS2CPlyaerBindRideLeave : UEGSCmd
{
    public long leader;
    public long member_id;
    public byte bind_pos;
    /// <summary>
    /// Command numbers do not follow declaration order: this leave command uses 281 and the info
    /// change after it uses 280.
    /// </summary>
    public UEGSS2CPlyaerBindRideLeave() : base(281) { }

    public override void UnMarshal(OctetsStreamLE os)
    {
        base.UnMarshal(os);
        leader = os.unmarshal_long();
        member_id = os.unmarshal_long();
        bind_pos = os.unmarshal_byte();
    }
}

public class UEGSS2CPlayerInfoChange : UEGSCmd
{
    public long roleId;
    public int faction;
    public UEGSS2CPlayerInfoChange() : base(280) { }

    public override void UnMarshal(OctetsStreamLE os)
    {
        base.UnMarshal(os);
        roleId = os.unmarshal_long();
        faction = os.unmarshal_int();
    }
}

public class UEGSS2COfflineRobot : UEGSCmd
{
    public int retcode;
    public UEGSS2COfflineRobot() : base(282) { }

    public override void UnMarshal(OctetsStreamLE os)
    {
        base.UnMarshal(os);
        retcode = os.unmarshal_int();
    }
}
public class UEGSS2CCampWarSelfInfo : UEGSCmd
{    
	public int     camp_index;
	
    public UEGSS2CCampWarSelfInfo() : base(283) { }

	public override void UnMarshal(OctetsStreamLE os)
	{
		base.UnMarshal(os);
		// camp_index is read as a plain int with no range check.
		camp_index = os.unmarshal_int();
	}
}
public class UEGSS2CExchangeLimitItemInfo : UEGSCmd
{
	public struct item_info
	{
		public int     id;
        public int     count;
		public int     limit;
	}
	
    public int                               item_count;	
	public item_info[] items;
	
    public UEGSS2CExchangeLimitItemInfo() : base(284) { }

	public override void UnMarshal(OctetsStreamLE os)
	{
		base.UnMarshal(os);
		item_count = os.unmarshal_int();
		
		// item_count sizes the array directly; zero gives an empty array, and a negative count
		// makes the allocation throw before any item is read.
		items = new item_info[item_count];
		// Each item is three ints in the order id, count, limit, so a count of 2 means six ints
		// follow the count.
		for (int i=0;i<items.Length;i++)
		{
			items[i].id = os.unmarshal_int();
            items[i].count = os.unmarshal_int();
			items[i].limit = os.unmarshal_int();
		}
	}
}
public class UEGSS2CGainCampRewardItemRe : UEGSCmd
{
	public byte    reward_level;
	public int     result;
	
    public UEGSS2CGainCampRewardItemRe() : base(285) { }

	public override void UnMarshal(OctetsStreamLE os)
	{
		base.UnMarshal(os);
		reward_level = os.unmarshal_byte();
		result = os.unmarshal_int();
		
	}
}
public class UEGSS2CBloodArenaKillInfo : UEGSCmd
{
    public struct victim_info
    {
        public long roleid;
        public uint name_len;
        public string name;
        public int faction;
        public byte prof;
        public byte gender;
    }

    public struct kill_info
    {
        public long roleid;
        public uint name_len;
        public string name;
        public int faction;
        public byte prof;
        public byte gender;
    }

    /// <summary>
    /// Both are structs declared without initializers, so before UnMarshal they hold all-zero
    /// fields and null names.
    /// </summary>
    public victim_info victimplayer;
    public kill_info killer;

    public UEGSS2CBloodArenaKillInfo() : base(286) { }

    public override void UnMarshal(OctetsStreamLE os)
    {
        
        base.UnMarshal(os);
        victimplayer.roleid = os.unmarshal_long();
        victimplayer.name_len = os.unmarshal_uint();
        // For an NPC id, name_len is still read but no name bytes are consumed and name becomes
        // null; only player ids carry name bytes.
        if (!UENetDef.IsNPCID(victimplayer.roleid))
        {
            // name_len is a byte count; Encoding.Unicode reads two bytes per code unit, then
            // trailing nulls are trimmed.
            byte[] name = new byte[victimplayer.name_len];
            for (int i = 0; i < name.Length; i++)
            {
                name[i] = os.unmarshal_byte();
            }
            victimplayer.name = System.Text.Encoding.Unicode.GetString(name).TrimEnd('\0');
        }
        else
            victimplayer.name = null;
        

        victimplayer.faction = os.unmarshal_int();
        victimplayer.prof = os.unmarshal_byte();
        victimplayer.gender = os.unmarshal_byte();

        // The killer block repeats the victim layout, including the same NPC check on its own role
        // id.
        killer.roleid = os.unmarshal_long();
        killer.name_len = os.unmarshal_uint();
        if (!UENetDef.IsNPCID(killer.roleid))
        {
            byte[] name = new byte[killer.name_len];
            for (int i = 0; i < name.Length; i++)
            {
                name[i] = os.unmarshal_byte();
            }
            killer.name = System.Text.Encoding.Unicode.GetString(name).TrimEnd('\0');
        }
        else
            killer.name = null;

        killer.faction = os.unmarshal_int();
        killer.prof = os.unmarshal_byte();
        killer.gender = os.unmarshal_byte();
        
    }
}

public class UEGSS2CBloodArenaBrief_info : UEGSCmd
{
    /// <summary>
    /// This command has no UnMarshal override, so only the base class reads from the stream.
    /// </summary>
    public UEGSS2CBloodArenaBrief_info() : base(287) { }
    
}

public class UEGSS2CBloodBuffBuy : UEGSCmd
{
    public int buffId;
    public uint coinleft;
    public bool isSucceed;
    public UEGSS2CBloodBuffBuy() : base(293) { }
    
    public override void UnMarshal(OctetsStreamLE os)
    {
        base.UnMarshal(os);
        buffId = os.unmarshal_int();
        coinleft = os.unmarshal_uint();
        // isSucceed comes after coinleft, so the remaining coin count is present whether or not
        // the purchase succeeded.
        isSucceed = os.unmarshal_boolean();
    }
}

public class UEGSS2CBloodArenaStart : UEGSCmd
{
    public struct Npc_Blood_Info
    {
        public long roleid;
        public bool isplayer;
        public byte prof;
        public byte gender;
        public uint fight_value;
    }

    public struct Player_Blood_Info
    {
        public long roleid;
        public uint name_len;
        public string name;
        public byte level;
        public byte prof;
        public byte gender;
    }

    public int count_down;
    /// <summary>
    /// Both arrays are fixed at three entries; UnMarshal always reads three player blocks and then
    /// three npc blocks, overwriting the entries in place.
    /// </summary>
    public Player_Blood_Info[] playerinfo = new Player_Blood_Info[3];
    public Npc_Blood_Info[] npcinfo = new Npc_Blood_Info[3];

    

    public UEGSS2CBloodArenaStart() : base(288) { }

    public override void UnMarshal(OctetsStreamLE os)
    {
        base.UnMarshal(os);
        count_down = os.unmarshal_int();
        for (int i = 0; i < playerinfo.Length; i++)
        {
            playerinfo[i].roleid = os.unmarshal_long();
            playerinfo[i].name_len = os.unmarshal_uint();
            // Player names here have no NPC check: name_len bytes are always read, and a zero
            // length gives an empty string, not null.
            byte[] name = new byte[playerinfo[i].name_len];
            for (int j = 0; j < name.Length; j++)
            {
                name[j] = os.unmarshal_byte();
            }
            playerinfo[i].name = System.Text.Encoding.Unicode.GetString(name).TrimEnd('\0');
            playerinfo[i].level = os.unmarshal_byte();
            playerinfo[i].prof = os.unmarshal_byte();
            playerinfo[i].gender = os.unmarshal_byte();
        }

        for (int i = 0; i < npcinfo.Length; i++)
        {
            npcinfo[i].roleid = os.unmarshal_long();
            npcinfo[i].isplayer = os.unmarshal_boolean();
            npcinfo[i].prof = os.unmarshal_byte();
            npcinfo[i].gender = os.unmarshal_byte();
            npcinfo[i].fight_value = os.unmarshal_uint();
        }
    }
}

public class UEGSS2CBloodArenaResult : UEGSCmd
{
    public struct Player_Blood_Info
    {
        public long roleid;
        public uint name_len;
        public string name;
        public byte level;
        public byte prof;
        public byte gender;
        public long pass;
        public byte kill_npc_num;
        public byte death_num;
    }

    public uint pass;
    /// <summary>
    /// Fixed at three entries, which are read in order on every UnMarshal.
    /// </summary>
    public Player_Blood_Info[] info = new Player_Blood_Info[3];

    public UEGSS2CBloodArenaResult() : base(289) { }

    public override void UnMarshal(OctetsStreamLE os)
    {
        
        base.UnMarshal(os);
        pass = os.unmarshal_uint();
        for(int i = 0; i < info.Length; i++)
        {
            info[i].roleid = os.unmarshal_long();
            info[i].name_len = os.unmarshal_uint();
            // A zero name_len gives a null name here, unlike the start command, where a zero
            // length gives an empty string.
            if(info[i].name_len > 0)
            {
                byte[] name = new byte[info[i].name_len];
                for (int j = 0; j < name.Length; j++)
                {
                    name[j] = os.unmarshal_byte();
                }
                info[i].name = System.Text.Encoding.Unicode.GetString(name).TrimEnd('\0');
            }
            else
                info[i].name = null;
            info[i].level = os.unmarshal_byte();
            info[i].prof = os.unmarshal_byte();
            info[i].gender = os.unmarshal_byte();
            // Each entry's pass is a long, while the top-level pass is a uint; they are read at
            // different positions and are separate values.
            info[i].pass = os.unmarshal_long();
            info[i].kill_npc_num = os.unmarshal_byte();
            info[i].death_num = os.unmarshal_byte();
        }
    }
}
