/// <summary>
/// 禁止复活区域
/// </summary>
public class UIDataAutoReBornForbid : UIDataBase
{
    /// <summary>
    /// 副本ID
    /// <summary>
    public int InstanceId;
    /// <summary>
    /// X坐标
    /// <summary>
    public float x;
    /// <summary>
    /// Y坐标
    /// <summary>
    public float y;
    /// <summary>
    /// Z坐标
    /// <summary>
    public float z;
    /// <summary>
    /// 范围
    /// <summary>
    public float Distance;
    public UIDataAutoReBornForbid() { }

    protected override bool ReadData()
    {
        // Fields are read in the stored column order; x, y, z and Distance are four consecutive
        // floats after the instance ID.
        base.ReadData();
        InstanceId = ReadInt();
        x = ReadFloat();
        y = ReadFloat();
        z = ReadFloat();
        Distance = ReadFloat();
        return true;
    }

}
