/// <summary>
/// 1.1物权客户端策划数据设计
/// <summary>
public class UIDataHomeLandObj : UIDataBase
{
    public int type;//资源类型，0地面，1物件。以1为单位（注释需求文档13.1.1.物件系统的表格注释错误：原注释：0物件，1地面）
    public uint dateId;//物件模型ID
    public string modelPath;//模型路径ID
    public float px;//物件坐标x轴
    public float py;//物件坐标y轴
    public float pz;//物件坐标z轴

    public float rx;//物件方向x轴
    public float ry;//物件方向y轴
    public float rz;//物件方向z轴

    public UIDataHomeLandObj() { }

    /// <summary>
    /// Columns are read in the table's stored order, which here differs from the order of
    /// declaration: modelPath is read before dateId, so reordering these reads shifts every value
    /// after them.
    /// </summary>
    protected override bool ReadData()
    {
        base.ReadData();
        type = ReadInt();
        modelPath = ReadString();
        dateId = ReadUInt();
        px = ReadFloat();
        py = ReadFloat();
        pz = ReadFloat();
        rx = ReadFloat();
        ry = ReadFloat();
        rz = ReadFloat();
        return true;
    }
}
/// <summary>
/// 1.2小类模板表
/// <summary>
public class UIDataHomeFurniture : UIDataBase
{
    /// <summary>
    /// 家具在家具栏中的相关小类型
    /// <summary>
    public int SpecialType;
    /// <summary>
    /// 家具在家具栏中的相关详细小类型
    /// <summary>
    public int DetailType;

    public uint DataID;
    /// <summary>
    /// 是否默认家具
    /// <summary>
    public bool isDefault;
    public UIDataHomeFurniture() { }

    protected override bool ReadData()
    {
        // The base reads come first so that this class's reads start where the base class stopped.
        base.ReadData();
        SpecialType = ReadInt();
        DetailType = ReadInt();
        DataID = ReadUInt();
        // Stored as an unsigned int; any nonzero value becomes true, so 0 gives false while 1 or 5
        // both give true.
        isDefault = ReadUInt() == 0 ? false : true;
        return true;
    }

}
