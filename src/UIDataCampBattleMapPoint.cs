/// <summary>
///阵营战 地图小地图
/// </summary>
public class UIDataCampBattleMapPoint : UIDataBase
{
    /// <summary>
    /// 点的名称
    /// <summary>
    public string pointName;
    /// <summary>
    /// x坐标
    /// <summary>
    public float PosX;
    /// <summary>
    /// z坐标
    /// <summary>
    public float PosZ;
    /// <summary>
    /// 显示逻辑id
    /// <summary>
    public string Icon;
    /// <summary>
    /// 点的类型（1 玩家 2水晶 3 复活点）
    /// <summary>
    public int PointType;
    /// <summary>
    /// 水晶的index
    /// <summary>
    public int Index;
    /// <summary>
    /// 水晶显示的类型
    /// <summary>
    public int ShowType;
    /// <summary>
    /// 在列表中是否显示
    /// <summary>
    public int ShowInList;
    /// <summary>
    /// 是否可以寻路
    /// <summary>
    public int FindPath;

    public UIDataCampBattleMapPoint() { }

    protected override bool ReadData()
    {
        // The base fields are read first, then these fields in this exact order, because each read
        // advances through the row's binary data; reordering or skipping a read shifts every later
        // field.
        base.ReadData();
        // The point name is read through a string-table ID, while Icon below is read as a literal
        // string.
        pointName = ReadStringByID();
        PosX = ReadFloat();
        PosZ = ReadFloat();
        Icon = ReadString();
        PointType = ReadInt();
        Index = ReadInt();
        ShowType = ReadInt();
        ShowInList = ReadInt();
        FindPath = ReadInt();
        return true;
    }

}
