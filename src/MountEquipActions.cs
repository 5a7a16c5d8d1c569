/*
 * Decodes the mount equipment commands: equip and unload results for one slot, a full listing of
 * every mount's slots, an empowerment power value and an upgrade result. It also decodes two
 * league skill item replies and a couple-status broadcast. The full listing is the only
 * variable-length payload: a mount count, then for each mount a slot count followed by three ints
 * per slot. Every other command is a fixed sequence of ints, bytes, a short or a long, read after
 * the base header.
 */
using UnityEngine;
using GNET.Common;
using GNET.Role;

public class UEGSS2CMountEquipResult : UEGSCmd
{
    public int mountID;
    public int slotPositon;
    public int mountEquipTid;

    /// <summary>
    /// index is read as a 16-bit short after the three ints.
    /// </summary>
    public short index;

	public UEGSS2CMountEquipResult() : base(263) { }

	public override void UnMarshal(OctetsStreamLE os)
	{
		base.UnMarshal(os);
        mountID = os.unmarshal_int();
        slotPositon = os.unmarshal_int();
        mountEquipTid = os.unmarshal_int();
        index = os.unmarshal_short();
	}
}//end public class UEGSS2CMountEquipResult : GNET.Common.UEGSCmd {}

public class UEGSS2CMountUnloadEquipResult : UEGSCmd
{
    public int mountID;
    public int slotPositon; 

	public UEGSS2CMountUnloadEquipResult() : base(264) { }

	public override void UnMarshal(OctetsStreamLE os)
	{
		base.UnMarshal(os);
        mountID = os.unmarshal_int();
        slotPositon = os.unmarshal_int();
	}
}//end public class UEGSS2CMountUnloadEquipResult : GNET.Common.UEGSCmd {}

public class UEGSS2CMountEquipAllInfo : UEGSCmd
{
    public struct MountInfo
    {
        public int mountId;
        public int slotNum;
        /// <summary>
        /// The three arrays are parallel: index j in each describes the same slot, and all three
        /// have length slotNum.
        /// </summary>
        public int[] slotsMountEquipId;
        public int[] cultivate_num;
        public int[] quality;

    }

    public uint power;
    public short mountSize;
    public MountInfo[] mountInfos;
  
	public UEGSS2CMountEquipAllInfo() : base(265) { }

	public override void UnMarshal(OctetsStreamLE os)
	{
		base.UnMarshal(os);
        power = os.unmarshal_uint();
        mountSize = os.unmarshal_short();
        // mountSize is a short, so there are at most 32767 mounts; a negative value makes the
        // allocation throw.
        mountInfos = new MountInfo[mountSize];
        for (int i = 0; i < mountInfos.Length; i++) 
        {
            mountInfos[i].mountId = os.unmarshal_int();
            mountInfos[i].slotNum = os.unmarshal_int();
            mountInfos[i].slotsMountEquipId = new int[mountInfos[i].slotNum];
            mountInfos[i].cultivate_num = new int[mountInfos[i].slotNum];
            mountInfos[i].quality = new int[mountInfos[i].slotNum];
            // For each slot the order is equip id, cultivate count, quality, interleaved rather
            // than in three separate runs; with slotNum 2 the stream holds id0, cult0, qual0, id1,
            // cult1, qual1.
            for(int j = 0; j < mountInfos[i].slotNum; j++)
            {
                mountInfos[i].slotsMountEquipId[j] = os.unmarshal_int();
                
                mountInfos[i].cultivate_num[j] = os.unmarshal_int();
                mountInfos[i].quality[j] = os.unmarshal_int();
            }
        }
	}
}//end public class UEGSS2CMountEquipAllInfo : GNET.Common.UEGSCmd {



public class UEGSS2CGainLeagueSkillItemRe : UEGSCmd
{
    public int res;
    public UEGSS2CGainLeagueSkillItemRe() : base(266) { }

	public override void UnMarshal(OctetsStreamLE os)
	{
		base.UnMarshal(os);
        res = os.unmarshal_int();
	}
}
    

public class UEGSS2CGetLeagueSkillItemInfoRe : UEGSCmd
{
    /// <summary>
    /// Four fields of mixed width: three single bytes, then a long.
    /// </summary>
    public byte res;
    public byte caste;
    public byte caste_cur_day;
    public long league_cur_day;
    
    public UEGSS2CGetLeagueSkillItemInfoRe() : base(267) { }

	public override void UnMarshal(OctetsStreamLE os)
	{
		base.UnMarshal(os);
        res = os.unmarshal_byte();
        caste = os.unmarshal_byte();
        caste_cur_day = os.unmarshal_byte();
        league_cur_day = os.unmarshal_long();
	}
}
    
public class UEGSS2CMountEquipEmpowerResult : UEGSCmd
{
    public uint power;
    public UEGSS2CMountEquipEmpowerResult() : base(268) { }

	public override void UnMarshal(OctetsStreamLE os)
	{
		base.UnMarshal(os);
        power = os.unmarshal_uint();
	}
}

public class UEGSS2CMountEquipUpgradeResult : UEGSCmd
{
    public int mountID;
    public int slotPositon;
    public int mountEquipTid;
    /// <summary>
    /// Unlike the equip result, the upgrade result ends with the new power value instead of an
    /// index.
    /// </summary>
    public uint power;

    public UEGSS2CMountEquipUpgradeResult() : base(269) { }

    public override void UnMarshal(OctetsStreamLE os)
    {
        base.UnMarshal(os);
        mountID = os.unmarshal_int();
        slotPositon = os.unmarshal_int();
        mountEquipTid = os.unmarshal_int();
        power = os.unmarshal_uint();
    }
}
public class UEGSS2CBROADBECOMECOUPLE : UEGSCmd
{
    public long    husband;
    public long     wife;
    public int    status;     //0 为加上，1 位减去情缘值
    public UEGSS2CBROADBECOMECOUPLE() : base(270) { }

    public override void UnMarshal(OctetsStreamLE os)
    {
        base.UnMarshal(os);
        husband = os.unmarshal_long();
        wife = os.unmarshal_long();
        status = os.unmarshal_int();
    }
}
