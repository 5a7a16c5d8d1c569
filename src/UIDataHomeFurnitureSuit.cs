/// <summary>
/// 家园家具联动
/// <summary>
public class UIDataHomeFurnitureSuit : UIDataBase
{
    public uint suitTid;
    public UIDataHomeFurnitureSuit() { }

    /// <summary>
    /// Reads the single suitTid column after the base class's columns; returning true reports the
    /// row as read.
    /// </summary>
    protected override bool ReadData()
    {
        base.ReadData();
        suitTid = ReadUInt();
        return true;
    }
}
///<summary>
///家园家具升级
///<summary>
public class UIDataHomeFurnitureUpgrade:UIDataBase
{
    /// <summary>
    /// 升级家具Tid
    /// <summary>
    public uint upgradeTid;

    public UIDataHomeFurnitureUpgrade() { }

    protected override bool ReadData()
    {
        base.ReadData();
        // Same layout as the suit row: one unsigned-int column after the base fields.
        upgradeTid = ReadUInt();
        return true;
    }
}
