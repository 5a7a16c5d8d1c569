/// <summary>
/// 活死人
/// <summary>
public class UIDataHorcrux : UIDataBase
{
    /// <summary>
    /// 名称
    /// <summary>
    public string name;
    /// <summary>
    /// TID
    /// <summary>
    public uint tid;
    /// <summary>
    /// 描述
    /// <summary>
    public string desc;
    public UIDataHorcrux() { }

    protected override bool ReadData()
    {
        // Both name and description are string-table lookups; only tid is a raw value.
        base.ReadData();
        name = ReadStringByID();
        tid = ReadUInt();
        desc = ReadStringByID();
        return true;
    }

}
