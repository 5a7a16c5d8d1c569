/*
 * Decodes the duel commands the server sends: an incoming request, a rejection, preparation with a
 * delay, a cancel, a start for the duelists and a start for onlookers, the final result, and a
 * broadcast of request outcomes. Most of these carry only one player id. The result and the
 * broadcast carry two ids and a single byte. Each UnMarshal reads its fields in declaration order
 * after the base header.
 */
using UnityEngine;
using GNET.Common;

/// <summary>
/// 决斗请求通知
/// </summary>
public class UEGSS2CDuelRecvRequest : UEGSCmd
{
    /// <summary>
    /// 请求者id
    /// </summary>
    public long player_id;

    public UEGSS2CDuelRecvRequest()
        : base(191)
    { }

    public override void UnMarshal(OctetsStreamLE os)
    {
        base.UnMarshal(os);
        player_id = os.unmarshal_long();
    }
};

/// <summary>
/// 拒绝对方决斗请求通知
/// </summary>
public class UEGSS2CDuelRejectRequest : UEGSCmd
{
    /// <summary>
    /// 请求者id
    /// </summary>
    public long player_id;

    public UEGSS2CDuelRejectRequest()
        : base(192)
    { }

    public override void UnMarshal(OctetsStreamLE os)
    {
        base.UnMarshal(os);
        player_id = os.unmarshal_long();
    }
};

/// <summary>
/// 决斗准备
/// </summary>
public class UEGSS2CDuelPrepare : UEGSCmd
{
    /// <summary>
    /// 请求者id
    /// </summary>
    public long player_id;
    /// <summary>
    /// 决斗开始Delay时间（16次本地Update为一秒）
    /// </summary>
    public int delay;

    public UEGSS2CDuelPrepare()
        : base(193)
    { }

    public override void UnMarshal(OctetsStreamLE os)
    {
        base.UnMarshal(os);
        player_id = os.unmarshal_long();
        // The value is counted in local updates, so for example 48 means three seconds at sixteen
        // updates per second.
        delay = os.unmarshal_int();
    }
};

/// <summary>
/// 取消决斗
/// </summary>
public class UEGSS2CDuelCancel : UEGSCmd
{
    /// <summary>
    /// 请求者id
    /// </summary>
    public long player_id;

    public UEGSS2CDuelCancel()
        : base(194)
    { }

    public override void UnMarshal(OctetsStreamLE os)
    {
        base.UnMarshal(os);
        player_id = os.unmarshal_long();
    }
};

/// <summary>
/// 决斗开始
/// </summary>
public class UEGSS2CDuelStart : UEGSCmd
{
    /// <summary>
    /// 请求者id
    /// </summary>
    public long player_id;

    public UEGSS2CDuelStart()
        : base(195)
    { }

    public override void UnMarshal(OctetsStreamLE os)
    {
        base.UnMarshal(os);
        player_id = os.unmarshal_long();
    }
};

/// <summary>
/// 非决斗双方接收到决斗开始的通知(不显示引导UI)
/// </summary>
public class UEGSS2CElseDuelStart : UEGSCmd
{
    /// <summary>
    /// 参与决斗中的某个玩家id
    /// </summary>
    public long player_id;

    public UEGSS2CElseDuelStart()
        : base(196)
    { }

    public override void UnMarshal(OctetsStreamLE os)
    {
        base.UnMarshal(os);
        // player_id names only one of the two duelists; the other is not part of this command.
        player_id = os.unmarshal_long();
    }
};

/// <summary>
/// 决斗结束
/// </summary>
public class UEGSS2CDuelResult : UEGSCmd
{
    /// <summary>
    /// 玩家1
    /// </summary>
    public long player_id_1;
    /// <summary>
    /// 玩家2
    /// </summary>
    public long player_id_2;
    /// <summary>
    /// 决斗结果
    /// </summary>
    public byte result;

    public UEGSS2CDuelResult()
        : base(197)
    { }

    public override void UnMarshal(OctetsStreamLE os)
    {
        base.UnMarshal(os);
        player_id_1 = os.unmarshal_long();
        player_id_2 = os.unmarshal_long();
        // Kept as a raw byte; no mapping to named outcomes is done here.
        result = os.unmarshal_byte();
    }
};

/// <summary>
/// 决斗广播通知
/// </summary>
public class UEGSS2CDuelBroadcastInfo : UEGSCmd
{
    /// <summary>
    /// Members take the implicit values 0 to 3 in declaration order, with REQUEST as 0 and
    /// REPLY_TIMEOUT as 3.
    /// </summary>
    public enum STATE
    {
        REQUEST,			 // 请求
        REPLY_RECV,			 // 接受
        REPLY_REJECT,		 // 拒绝
        REPLY_TIMEOUT,		 // 超时
    }

    /// <summary>
    /// 主动发起方
    /// </summary>
    public long player_id_1;
    /// <summary>
    /// 被动被选择方
    /// </summary>
    public long player_id_2;
    /// <summary>
    /// 动作
    /// </summary>
    public byte type;

	/// <summary>
	/// The constructor only hands its command number to UEGSCmd; no fields are set until UnMarshal
	/// runs.
	/// </summary>
	public UEGSS2CDuelBroadcastInfo()
		:base(198)
	{}

	public override void UnMarshal(OctetsStreamLE os)
	{
		base.UnMarshal (os);
        player_id_1 = os.unmarshal_long();
        player_id_2 = os.unmarshal_long();
        // Stored as a raw byte, not as STATE; it can be cast, and any value above 3 has no named
        // member.
        type = os.unmarshal_byte();
	}
};
