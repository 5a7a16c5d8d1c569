/*
 * Decodes server-to-client servant messages: full servant info, experience gained, items returned,
 * summon slot unlocks, summons, upgrades and shape unlocks. Each UnMarshal reads the base part
 * first and then its own fields in order. UEGSS2CServantInfoChange instead hands the rest of the
 * stream to a new InfoServant, which decodes itself.
 */
using System;
using GNET.Common;

/// <summary>
///仙侍系统
/// </summary>

//灵侍信息
public class UEGSS2CServantInfoChange : UEGSCmd
{
    public InfoServant servant;

    public UEGSS2CServantInfoChange() : base(212)
    {
    }
    
    public override void UnMarshal(OctetsStreamLE os)
    {
        base.UnMarshal(os);
        servant = new InfoServant();
        // The nested object reads from the same stream, so everything after the base part belongs
        // to it.
        servant.UnMarshal(os);
    }
}

//灵侍经验变动
public class UEGSS2CServantGainExp : UEGSCmd
{
    public uint tid; //灵侍tid
    public long exp_add;

    public UEGSS2CServantGainExp():base(213)
    {
    }

    public override void UnMarshal(OctetsStreamLE os)
    {
        base.UnMarshal(os);
        tid = os.unmarshal_uint();
        exp_add = os.unmarshal_long();
    }
}
              
//灵侍退化返还道具
public class UEGSS2CServantPayback : UEGSCmd
{
    public uint servant_tid; //退回后的灵侍tid
    public uint stone_tid; //石头的物品id
    public Int16 stone_num;//加的物品数量
    
    public UEGSS2CServantPayback():base(214)
    {
    }
    
    public override void UnMarshal(OctetsStreamLE os)
    {
        base.UnMarshal(os);
        servant_tid = os.unmarshal_uint();
        stone_tid = os.unmarshal_uint();
        // stone_num is read as a short after the two unsigned ids.
        stone_num = os.unmarshal_short();
    }
}

//灵侍开启召唤新符文
public class UEGSS2CServantUnlockSummonLocationRe : UEGSCmd
{
    public Int16 ret; //返回值
    public byte location_num; //开启召唤的符文数

    public UEGSS2CServantUnlockSummonLocationRe():base(215)
    {
    }

    public override void UnMarshal(OctetsStreamLE os)
    {
        base.UnMarshal(os);
        // ret is a short, read before the byte count of unlocked locations.
        ret = os.unmarshal_short();
        location_num  = os.unmarshal_byte();
    }
}

//灵侍召唤
public class UEGSS2CServantSummonRe : UEGSCmd
{
    public Int16 ret; //返回值
    public byte count;//召唤的格数
    public SummonServant[] summon_info; //召唤到的灵侍tid和放置的符文位置

    public UEGSS2CServantSummonRe():base(216)
    {
    }
    
    public override void UnMarshal(OctetsStreamLE os)
    {
        base.UnMarshal(os);
        ret = os.unmarshal_short();
        count = os.unmarshal_byte();
        
        // With a count of 0, summon_info stays null. Otherwise there are count entries, each read
        // as an unsigned tid and then a signed-byte location.
        if (count > 0)
        {
            summon_info = new SummonServant[count];

            for (int i = 0; i < count; i++)
            {
                // A new SummonServant is created for each entry before its fields are filled.
                summon_info[i] = new SummonServant();
                summon_info[i].tid = os.unmarshal_uint();
                summon_info[i].location = os.unmarshal_sbyte();
            }
        }
    }
}

//灵侍进阶
public class UEGSS2CServantUpgradeRe : UEGSCmd
{
    public Int16 ret; //返回值
    public uint tid;//灵侍tid
    public byte star_num;//进阶后星级

    public UEGSS2CServantUpgradeRe():base(217)
    {
    }
    
    public override void UnMarshal(OctetsStreamLE os)
    {
        base.UnMarshal(os);
        ret = os.unmarshal_short();
        tid = os.unmarshal_uint();
        star_num = os.unmarshal_byte();
    }
}

//灵侍共鸣数变化
public class UEGSS2CServantUnlockShape : UEGSCmd
{
    public uint shape_id;
    public UEGSS2CServantUnlockShape():base(218)
    {}
    public override void UnMarshal(OctetsStreamLE os)
    {
        base.UnMarshal(os);
        shape_id = os.unmarshal_uint();
    }
}
