/*
 * Decodes server-to-client messages about player reputation and mounts into public fields, each
 * class passing its own number to the UEGSCmd base constructor and overriding UnMarshal. Every
 * UnMarshal lets the base class read from the OctetsStreamLE first and then reads its own fields
 * one after another, so the order of the reads is the wire layout. Moving any read would shift
 * every value after it. The per-mount star arrays are always eight bytes with no length prefix.
 * Only UEGSS2CMountInfo reads a counted list, and only when its flag byte allows it.
 */
using System;
using GNET.Common;

/// <summary>
/// 坐骑系统
/// </summary>

//玩家声望信息
public class UEGSS2CPlayerReputation : UEGSCmd
{
    /// <summary>
    /// Both arrays are sized when the object is built and UnMarshal fills them in place. The stream
    /// carries no count, so exactly 64 ints and then 8 bytes are read.
    /// </summary>
    public int[] reputation = new int[64];

    public byte[] flag = new byte[8];

    public UEGSS2CPlayerReputation()
        : base(138)
    {

    }

    public override void UnMarshal(OctetsStreamLE os)
    {
        base.UnMarshal(os);
        for (int i = 0; i < reputation.Length; i++)
        {
            reputation[i] = os.unmarshal_int();
        }
        for (int i = 0; i < flag.Length; i++)
        {
            flag[i] = os.unmarshal_byte();
        }
    }

}

public class UEGSS2CMountInfo : UEGSCmd
{
    /// <summary>
    /// One entry of the mount list. It is built only inside UnMarshal, which gives mountStar a
    /// fresh eight-byte array for each entry.
    /// </summary>
    public struct MountInfo
    {
        public int mountID;

        public byte mountLevel;

        public byte[] mountStar;

        public int bless;
    }

    public int tid;

    public int switch_tid;

    /// <summary>
    /// Gates the mount list: only the value 1 makes UnMarshal go on to read num and the entries.
    /// </summary>
    public byte readnext;

    public short num;

    public MountInfo[] attrs;//当前每个坐骑的最高等级

    public UEGSS2CMountInfo()
        : base(225)
    {

    }

    public override void UnMarshal(OctetsStreamLE os)
    {
        base.UnMarshal(os);
        tid = os.unmarshal_int();
        switch_tid = os.unmarshal_int();
        readnext = os.unmarshal_byte();

        // For any other readnext value nothing more is read, so num and attrs keep what they held
        // before. On a new instance that is 0 and null.
        if( readnext == 1 )
        {
            num = os.unmarshal_short();
            // num is a short, so a count of 3 yields three entries. Each is read as the id, the
            // level byte, eight star bytes, and then bless.
            attrs = new MountInfo[num];
            for (int i = 0; i < attrs.Length; i++)
            {
                attrs[i] = new MountInfo();
                // MountInfo is a struct, so writing through attrs[i] changes the array element
                // itself and not a copy.
                attrs[i].mountID = os.unmarshal_int();
                attrs[i].mountLevel = os.unmarshal_byte();
                attrs[i].mountStar = new Byte[8];
                for (int k = 0; k < 8; k++)
                {
                    attrs[i].mountStar[k] = os.unmarshal_byte();
                }

                attrs[i].bless = os.unmarshal_int();
            }
        }

    }
}
/// <summary>
/// 坐骑解锁
/// </summary>
public class UEGSS2CMountUnlock : UEGSCmd
{
    public int switch_tid;

    public int tid;

    public byte level;

    public byte[] mountStar;//坐骑属性

    public int bless;

    public UEGSS2CMountUnlock()
        : base(258)
    {
    }

    public override void UnMarshal(OctetsStreamLE os)
    {
        base.UnMarshal(os);
        switch_tid = os.unmarshal_int();
        tid = os.unmarshal_int();
        level = os.unmarshal_byte();
        // Eight star bytes follow the level with no length prefix, and bless closes the message.
        mountStar = new Byte[8];
        for (int i = 0; i < 8; i++)
        {
            mountStar[i] = os.unmarshal_byte();
        }

        bless = os.unmarshal_int();
    }
}//class-SC_MountUnlock

/// <summary>
/// 坐骑强化
/// </summary>
public class UEGSS2CMountUpgrade : UEGSCmd
{
    public int mountID;//坐骑ID

    public byte slot;

    public byte result;

    public byte[] mountStar;//坐骑属性

    public UEGSS2CMountUpgrade()
        : base(226)
    {
    }

    public override void UnMarshal(OctetsStreamLE os)
    {
        base.UnMarshal(os);
        mountID = os.unmarshal_int();
        slot = os.unmarshal_byte();
        result = os.unmarshal_byte();
        mountStar = new Byte[8];
        for (int i = 0; i < 8; i++)
        {
            mountStar[i] = os.unmarshal_byte();
        }
    }
}//class-UEGSS2CMountUpgrade

/// <summary>
/// 坐骑突破
/// </summary>
public class UEGSS2CMountBreak : UEGSCmd
{
    private const int MOUNTATTRNUM = 8;

    public int mountID;//坐骑ID

    public byte result;

    public byte level;

    public byte[] mountStar;//坐骑属性

    public int bless;

    public UEGSS2CMountBreak()
        : base(227)
    {
    }

    public override void UnMarshal(OctetsStreamLE os)
    {
        base.UnMarshal(os);
        mountID = os.unmarshal_int();
        result = os.unmarshal_byte();
        level = os.unmarshal_byte();
        mountStar = new Byte[8];
        for (int i = 0; i < 8; i++)
        {
            mountStar[i] = os.unmarshal_byte();
        }

        bless = os.unmarshal_int();
    }
}//class-SC_MountBreak

/// <summary>
/// 骑坐骑
/// </summary>
public class UEGSS2CMountRide : UEGSCmd
{
    /// <summary>
    /// tid is read as a long here, while the other mount messages read an int tid.
    /// </summary>
    public long tid;

    public int mountID;

    public byte level;

    public byte type;

    public byte active;
    /// 激活状态：0-非激活，1-激活

    public UEGSS2CMountRide()
        : base(228)
    {
    }

    public override void UnMarshal(OctetsStreamLE os)
    {
        base.UnMarshal(os);
        tid = os.unmarshal_long();
        mountID = os.unmarshal_int();
        level = os.unmarshal_byte();
        type = os.unmarshal_byte();
        active = os.unmarshal_byte();
    }
}//class-UEGSS2CMountRide
