/// <summary>
/// 回购系统静态表
/// <summary>
public class UIDataBuyBack : UIDataBase
{
    /// <summary>
    /// 任务名称
    /// <summary>
    public string name;
    /// <summary>
    /// 任务id
    /// <summary>
    public int task_id;
    /// <summary>
    /// 每人每天可购买的最大次数
    /// <summary>
    public int max_times;
    /// <summary>
    /// 原价
    /// <summary>
    public int ori_price;
    /// <summary>
    /// 回购价格
    /// <summary>
    public int price;
    /// <summary>
    /// 奖励内容列表
    /// <summary>
    public string award_content_id_list;
    /// <summary>
    /// 显示该奖励的玩家等级列表
    /// <summary>
    public string level_list;
    public UIDataBuyBack() { }

    protected override bool ReadData()
    {
        // The name comes from a string table by ID, while the award and level lists are raw
        // strings that callers must parse themselves.
        base.ReadData();
        name = ReadStringByID();
        task_id = ReadInt();
        max_times = ReadInt();
        ori_price = ReadInt();
        price = ReadInt();
        award_content_id_list = ReadString();
        level_list = ReadString();
        return true;
    }

}
