/*
 * Decodes the three commands of a cruise between two role ids: start, periodic position and end.
 * Start and position both carry the start time, a position and a wedding index. Both read Pos one
 * component at a time, so x, y and z must arrive as three consecutive floats. The end command
 * carries only the two ids.
 */
using UnityEngine;
using GNET.Common;

public class UEGSS2CPlayerCruiseStart : UEGSCmd
{
    /// <summary>
    /// 角色id
    /// </summary>
    public long GroomId;
    /// <summary>
    /// 目标id
    /// </summary>
    public long BrideId;
    /// <summary>
    /// 巡游开始的时间
    /// </summary>
    public long StartTime;
    public Vector3 Pos;
    public int WeddingIndex;

    public UEGSS2CPlayerCruiseStart()
        : base(185)
    {

    }

    public override void UnMarshal(OctetsStreamLE os)
    {
        base.UnMarshal(os);
        GroomId = os.unmarshal_long();
        BrideId = os.unmarshal_long();
        StartTime = os.unmarshal_long();
        // Pos is a struct field of this class, so assigning its components through this writes
        // straight into the stored Vector3, with no temporary copy.
        this.Pos.x = os.unmarshal_float();
        this.Pos.y = os.unmarshal_float();
        this.Pos.z = os.unmarshal_float();
        this.WeddingIndex = os.unmarshal_int();
    }
}

public class UEGSS2CPlayerCruisePos : UEGSCmd
{
    public long GroomId;
    public long BrideId;
    /// <summary>
    /// 定位的目标相对于主角，true表示主角是男方，false表示主角是女方
    /// </summary>
    public bool FormGroom;
    /// <summary>
    /// 巡游开始的时间
    /// </summary>
    public long StartTime;
    /// <summary>
    /// 0 表示move
    /// </summary>
    public byte stop_move;
    public Vector3 Pos;
    public int WeddingIndex;


    public UEGSS2CPlayerCruisePos()
        : base(186)
    {

    }

    public override void UnMarshal(OctetsStreamLE os)
    {
        base.UnMarshal(os);
        GroomId = os.unmarshal_long();
        BrideId = os.unmarshal_long();
        // A boolean comes before the start time and the stop_move byte comes after it, so this
        // layout differs from the start command's even though most fields are shared.
        FormGroom = os.unmarshal_boolean();
        StartTime = os.unmarshal_long();
        stop_move = os.unmarshal_byte();
        this.Pos.x = os.unmarshal_float();
        this.Pos.y = os.unmarshal_float();
        this.Pos.z = os.unmarshal_float();
        this.WeddingIndex = os.unmarshal_int();
    }
}

public class UEGSS2CPlayerCruiseEnd : UEGSCmd
{
    public long GroomId;
    public long BrideId;

    public UEGSS2CPlayerCruiseEnd()
        : base(187)
    {

    }

    public override void UnMarshal(OctetsStreamLE os)
    {
        base.UnMarshal(os);
        GroomId = os.unmarshal_long();
        BrideId = os.unmarshal_long();
    }
}
