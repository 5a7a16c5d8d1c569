/*
 * Declares the shared constants, value structs, callback delegates and service interfaces that the
 * game's other code passes around; nothing here has a method body, so all behaviour lives in
 * whoever implements the interfaces or switches on the enums. Each enum fixes integer codes: some
 * are spelled out, and the rest follow the C# rule that an unvalued member is one more than the
 * member before it. Inserting or reordering an unvalued member therefore renumbers every later
 * one. Many enums end with a count or NUM member that equals the number of members before it, for
 * sizing arrays or bounding loops. All types sit in the global namespace except the four at the
 * end, which are inside AnimationOrTween.
 */
using System;
using System.Collections.Generic;


/// <summary>
/// Login contract for an external ID service; isLogin is the only member that returns a value, so
/// init, login, logout and getProfile give callers no result through this interface itself.
/// </summary>
public interface IGLinkNaverId
{
    void init(string clientId, string clientSecret);
    void login();
    void logout();
    bool isLogin();
    void getProfile();
}

/// <summary>
/// Reporting contract with two events, a new user and a payment, both keyed by a string game user
/// id and a market string.
/// </summary>
public interface IGLinkStatistics
{
    void sendNewUser(string gameUserId, string market);
    /// <summary>
    /// pay is a double while currency and productCode are free strings, so the interface itself
    /// checks no amount format or currency code.
    /// </summary>
    void sendPayUser(string gameUserId, double pay, string productCode, string currency, string market);
}

/// <summary>
/// NONE is 0, so a default or zeroed INTERACT_TYPE reads as no interaction.
/// </summary>
public enum INTERACT_TYPE
{
    NONE,                       //没有交互                      
    HOST_ATTACK,
    ATTACK_HOST,
    HOST_BLESS,
    BLESS_HOST,
}

/// <summary>
/// Plain value struct of item settings; default(ITEM_PROP) has every field zero, and assigning it
/// copies all twelve fields.
/// </summary>
public struct ITEM_PROP
{
    public int item_quality;
    public uint drop_model;
    public uint icon_path;
    public int sell_price;
    public int pile_num_max;
    public int max_hold;
    public uint proc_type;
    public int auction_type0;
    public int auction_type1;
    public int auction_type2;
    public uint auction_price_min;
    public uint auction_price_max;
}

/// <summary>
/// COUNT is 5, the number of members before it, so it can size a per-property array indexed by
/// these values.
/// </summary>
public enum IVTR_BASE_PROP
{
    DMAGE = 0,
	DEFENCE,
    HIT,
    HP,
    DODGE,
    COUNT,
}

/// <summary>
/// ICID_INVALID is 0 and ICID_MOUNTEQUIP is 11; a zeroed field of this type reads as invalid.
/// </summary>
public enum IVTR_ITEMCLASS
{
    ICID_INVALID = 0,				//无效的物品类型

    ICID_COMMON,					//消耗品
    ICID_MATERIAL,
    ICID_EQUIP,						//装备类
    ICID_GEM,						//宝石
    ICID_EQUIPSHARD,				//装备碎片
    ICID_LOTTERY,					//抽奖物品
    ICID_GIFTBAG,
    ICID_SERVANTSTONE,
    ICID_EQUIPMATERIAL,				//装备锻造材料
    ICID_MINIONMATERIAL,            //鸣灵进化材料
    ICID_MOUNTEQUIP,                //坐骑装备类物品
}

public enum IVTR_TYPE
{
    IVTR_INVALID                        = -1,
    IVTR_NORMAL_PACK                    = 0,
    IVTR_EQUIP_PACK                     = 1,
    IVTR_MINION_PACK                    = 2,
    IVTR_EQUIPMENT                      = 3,
    IVTR_TEMPPACK                       = 4,
    /// <summary>
    /// IVTR_NUMBER takes the next value, 5, counting the packs 0 to 4; IVTR_INVALID at -1 lies
    /// outside that range.
    /// </summary>
    IVTR_NUMBER                       
}

public enum ItemUseError
{
    ERR_SUCCESS				= 0,
    ERR_COMMON				= 1,	//一般错误
    ERR_ITEM_COOLING		= 2,	//物品冷却中	
    ERR_WRONG_TIME			= 3,	//时机不对
    ERR_REQUIRE_STAND		= 4,	//要求站立状态
    ERR_EQUIP_REQUIRE_LEV   = 5,   //穿装备等级不够（所有职业检测）
    ERR_TALKING				= 6,
    /// <summary>
    /// The jump from 6 to 100 leaves 7 to 99 unnamed; a cast from any of those ints still gives an
    /// ItemUseError without error.
    /// </summary>
    ERR_ITEM_CUSTOM			= 100,	//自定义出错
}

/// <summary>
/// Values run 0 to 7 with no gaps; def is 0, which is also default(LANGUAGE).
/// </summary>
public enum LANGUAGE
{
    def = 0,
    zh_CN = 1,
    zh_TW = 2,
    ar = 3,
    th = 4,
    id = 5,
    en = 6,
    ru = 7,
};

public enum LEAGUE_BASE_STATUS
{
    STATUS_LEAGUEBASE_NOALLOC	= 0,
	STATUS_LEAGUEBASE_NORMAL	= 1,			//正常
	STATUS_LEAGUEBASE_DECLARE	= 2,			//宣战
	STATUS_LEAGUEBASE_PREPARE	= 3,			//战前准备
	STATUS_LEAGUEBASE_WAR		= 4,			//战斗中
	STATUS_LEAGUEBASE_RELEASE   = 5,		    //释放中
	/// <summary>
	/// STATUS_LEAGUEBASE_STATE_NUM is 6, one past the last real status, RELEASE at 5.
	/// </summary>
	STATUS_LEAGUEBASE_STATE_NUM = 6,
}

public enum LEAGUE_CASTES
{
    CASTE_RESERVE = 0,//后备军
    CASTE_MEMBER,//普通成员
    CASTE_ELITE,//精英
    CASTE_LAWMAN,//执法官
    CASTE_VICECHAIRMAN,//副会长
    CASTE_CHAIRMAN,//会长
    CASTE_MAX,
    /// <summary>
    /// These three members reuse existing values (-1, 5 and 3) and add no new rank, so CASTE_MAX
    /// stays 6; with duplicate values, Enum.ToString on 5 or 3 may return either name.
    /// </summary>
    LCLA_NULL = -1, CASTE_PEER = CASTE_CHAIRMAN, CASTE_PREDICATE = CASTE_LAWMAN,   // no rank; the leader; the officers from here up
}

public enum LEAGUE_DONATION_TASKID
{   //初期默认配置 
	LEAGUE_DONATION_TASKID_1 = 924,//500钻 视为1000捐赠              
	LEAGUE_DONATION_TASKID_2 =925,//3000钻 视为7000捐赠
	LEAGUE_DONATION_TASKID_3 = 926,//10000钻 视为30000捐赠
}

/// <summary>
/// Codes are explicit and sparse, from 4 up to 583, so an int received from elsewhere casts to
/// LEAGUE_ERROR even when no member matches; Enum.IsDefined tells the two apart.
/// </summary>
public enum LEAGUE_ERROR
{
	SOCIAL_ERROR_TIMEOUT			= 4,	 //超时
	SOCIAL_ERROR_COMMUNICATION      = 8,
	SOCIAL_ERROR_EXCEPTION			= 42,
	SOCIAL_ERROR_DATAERROR			= 50,	//传入参数错误
	SOCIAL_ERROR_CMD_INVALID		= 501,	//无效的指令
	SOCIAL_ERROR_NAME_DUPLINAME		= 504,	//角色名重名

	SOCIAL_ERROR_LEAGUE_NAME_EXIST  = 530,	//联盟名重名

	SOCIAL_ERROR_IMPOSSIBLE			= 531,	//不可能的错误

	SOCIAL_ERROR_CHARACTER_ERROR	= 532,	//角色数据错误

	SOCIAL_ERROR_ROLE_OFFLINE       = 533,	//被邀请者不在线

	SOCIAL_ERROR_REFERRER_CONFICT	= 534,	//传入的参数与本人或者参数相冲突（指令类型）

	SOCIAL_ERROR_REFERRER_FULL		= 535,	//推荐者家族已满
	SOCIAL_ERROR_ROLE_LOW_LEVEL     = 536,
	SOCIAL_ERROR_ROLE_CASTE_ERROR   = 537,	//盟员调整到相同的级别（指令类型）

	SOCIAL_ERROR_ROLE_IN_APPLICANTS	= 538,	//信息已存在申请列表中,不能重复发送申请信息

	SOCIAL_ERROR_ROLE_NOT_IN_APPLICANTS = 539,	//信息不存在申请列表中

	SOCIAL_ERROR_ROLE_UNUSUAL       = 540,	//玩家状态异常
	SOCIAL_ERROR_ROLE_NO_MONEY      = 541,	//玩家金钱不足
	SOCIAL_ERROR_ROLE_DELETED		= 542,	//玩家已被删除

	SOCIAL_ERROR_ROLE_IN_LEAGUE		= 543,	//玩家还在家族中，不能修改家族信息

	SOCIAL_ERROR_ROLE_NOT_IN_LEAGUE = 544,	//玩家不在家族里

	SOCIAL_ERROR_POCKET_TIMESTAMP   = 545,	//数据异常
	/// <summary>
	/// The LEAGUE_ERR_ names continue the same numbering as the SOCIAL_ERROR_ names, from 546 to
	/// 552, so both prefixes share one code space.
	/// </summary>
	LEAGUE_ERR_STORE_LOAD           = 546,	//家族仓库上传下载的申请返回
	LEAGUE_ERR_STORE_OPEN           = 547,	//打开仓库失败
	LEAGUE_ERR_STORE_SERIAL         = 548,	//家族仓库操作重入
	LEAGUE_ERR_STORE_PASSWORD       = 549,	//家族仓库密码错
	LEAGUE_ERR_STORE_PRIVILEGE      = 550,	//家族权限不足
	LEAGUE_ERR_STORE_CONSUME        = 551,	//家族贡献度不足
	LEAGUE_ERR_STORE_ITEM           = 552,	//联盟仓库物品错误
	SOCIAL_ERROR_LEAGUE_ID_ERROR    = 571,	//联盟不存在
	SOCIAL_ERROR_LEAGUE_FULL        = 572,	//家族成员已满
	SOCIAL_ERROR_LEAGUE_APPLICANTS_FULL = 573,	//家族申请列表已满
	SOCIAL_ERROR_LEAGUE_LIST_EMPTY      = 574,	//家族列表为空
	SOCIAL_ERROR_LEAGUE_DELETING        = 575,	//正在解散中
	SOCIAL_ERROR_LEAGUE_CANDIDATE_OFFLINE = 576,	//盟长职位候选者不在线
	SOCIAL_ERROR_LEAGUE_EXPEL_IN_FORCE  = 577,	//被开除的盟员，暂时无法重新加入
	SOCIAL_ERROR_LEAGUE_NOT_AGREE       = 578,	//由于盟员拒绝邀请，玩家无法成为家族盟员
	SOCIAL_ERROR_LEAGUE_TIME_ERROR      = 579,	//家族解散结束时间已过
	SOCIAL_ERROR_LEAGUE_NOT_FOUND       = 580,	//没有符合查询条件的家族
	SOCIAL_ERROR_LEAGUE_NORMAL          = 581,	//联盟已正常
	SOCIAL_ERROR_LEAGUE_CASTE_FULL      = 582,	//官衔数量已满
	SOCIAL_ERROR_LEAGUE_LEVEL_LOW       = 583,	//联盟等级不足，无法贡献
};

/// <summary>
/// Success is 0 and every failure is negative, from -1 to -13, so a result below zero means the
/// declaration failed.
/// </summary>
public enum LEAGUE_FREE_WAR_DECLARE_ERROR
{
	DLWR_SUCCESS		= 0,
	DLWR_INVALID_RID		= -1,
	DLWR_NO_LEAGUE			= -2,
	DLWR_NO_PRIVILEGE		= -3,
	DLWR_INVALID_LNAME		= -4,
	DLWR_INVALID_RNAME		= -5,
	DLWR_TARGET_NO_LEAGUE	= -6,
	DLWR_IN_LFREE_WAR		= -7,
	DLWR_EXCEED_ONCE		= -8,
	DLWR_TARGET_PROTECTED	= -9,
	DLWR_CHANLLENGE_OFFLINE = -10,
	DLWR_CHANLLENGE_REFUSE	= -11,
	DLWR_LEVEL_TOO_LOW		= -12,
	DLWR_DEST_LEVEL_TOO_LOW = -13,
};

public enum LEAGUE_FREE_WAR_END_TYPE
{
    LEAGUE_FREE_WAR_END_ATTACKER_WIN,		//进攻者胜利
	LEAGUE_FREE_WAR_END_DEFFENDER_WIN,		//防守者胜利
	LEAGUE_FREE_WAR_END_DRAW,		//平局
};

public enum LEAGUE_FREE_WAR_MESSAGE_CATEGORY
{
	/// <summary>
	/// Counting on from -1, DECLARE_SUCCESS gets 0 and END gets 1.
	/// </summary>
	LEAGUE_FREE_WAR_MSG_DECLARE_FAILED = -1,		//宣战失败通知
	LEAGUE_FREE_WAR_MSG_DECLARE_SUCCESS,		//宣战成功通知
	LEAGUE_FREE_WAR_MSG_END,		//战斗结束通知
};

public enum LEAGUE_INCR_REPU
{
    LEAGUE_INCR_REPU_ACTIVE,		// 完成活动和捐赠并集齐奖牌去领奖后，给联盟增加活跃度
}

public enum LEAGUE_LIST_SORT_BY
{
    LEAGUE_SORT_BY_LEVEL,
    LEAGUE_SORT_BY_MEMBERS,
    LEAGUE_SORT_BY_ACTIVITY,
    LEAGUE_SORT_MAX,
}
public enum LEAGUE_LOG_CATEGORY
{
	/// <summary>
	/// Numbering starts at 1, so 0, the default value, matches no log category.
	/// </summary>
	LEAGUE_LOG_JOIN_REQUEST_APPROVED = 1,
	LEAGUE_LOG_JOIN_REQUEST_REJECTED,
	LEAGUE_LOG_INVITE_AGREED,
	LEAGUE_LOG_CHAIRMAN_DIVERTED,
	LEAGUE_LOG_MEMBER_QUIT,
	LEAGUE_LOG_MEMBER_EXPELED,
};

public enum LEAGUE_MESSAGE_CATEGORY
{
	/// <summary>
	/// Starts at 1 and counts up, so IMPEACH_START ends at 29; a member inserted mid-list shifts
	/// every later code by one.
	/// </summary>
	LEAGUE_MSG_JOINED_BY_REQUEST =1,		// 通过申请加入
	LEAGUE_MSG_JOINED_BY_INVITATION ,		// 通过邀请加入
	LEAGUE_MSG_DISMISS_START,		// 发起了解散
	LEAGUE_MSG_DISMISS_WARNING, // 10分钟内将解散通知
	LEAGUE_MSG_DISMISSED, // 解散通知
	LEAGUE_MSG_MEMBER_QUIT ,		// 有盟员主动退出
	LEAGUE_MSG_MEMBER_EXPELED , // 有盟员被开除
	LEAGUE_MSG_ANNOUNCEMENT , // 通知
	LEAGUE_MSG_RECOVERED , // 盟员重新归建
	LEAGUE_MSG_NEW_JOIN_REQUEST , // 盟员收到新的加入联盟申请
	LEAGUE_MSG_CHAIRMAN_DIVERTED , // 盟长职位移交其他盟员
	LEAGUE_MSG_CASTE_CHANGED , // 盟员职位变动
	LEAGUE_MSG_CASTENAME_CHANGED , // 职位名变动
	LEAGUE_MSG_CASTEPRIVILEGE_CHANGED , // 职权（权限）变动
	LEAGUE_MSG_RECRUITMENT_ANNOUNCEMENT , // 招募告示
	LEAGUE_MSG_CHAIRMAN_DEMISED , // 盟长退位
	LEAGUE_MSG_RECYCLE, // 联盟被回收
	LEAGUE_MSG_ACHIEVEMENT, // 联盟成就达成
	LEAGUE_MSG_WILL_RECYCLE, // 联盟将被回收
	LEAGUE_MSG_RESIGN, // 辞职同意
	LEAGUE_MSG_LEVELUP ,	//联盟升级
	LEAGUE_MSG_RENAME ,//盟长调用了联盟改名功能
	LEAGUE_MSG_SET_ACTIVITY, //调整活跃度
	LEAGUE_MSG_AUTO_JOIN, //自动优先加入联盟人选，通知联盟
	LEAGUE_MSG_AUTO_CASTE_CHANGED, //自动盟员职位调整通知
	LEAGUE_MSG_SKILL_ITEM_NUM_CHANGED,
	LEAGUE_MSG_ADD_CAMP,
	LEAGUE_MSG_IMPEACH_SUCCES, //弹劾或被动罢免 
	LEAGUE_MSG_IMPEACH_START,// 100% 进入流程，联盟广播
};

/// <summary>
/// Values jump from 5 to 11 and from 11 to 22; ints in those gaps cast without error but match no
/// member.
/// </summary>
public enum LEAGUE_REPU
{
	LEAGUE_REPU_EXP		= 1,		//经验
	LEAGUE_REPU_MONEY		= 2,		//金钱
	LEAGUE_REPU_RES3		= 3,		//资源（预留）
	LEAGUE_REPU_RES4		= 4,		//资源（预留）
	LEAGUE_REPU_RES5		= 5,		//资源（预留）
	LEAGUE_REPU_BASE_LEVEL			= 11,		//基地等级
	LEAGUE_REPU_MIRACLE			= 22,		//基地建筑魔法宝物
	LEAGUE_REPU_GATE_LEVEL			= 23,		//基地建筑城门
	LEAGUE_REPU_SCIENCE_POINT	= 24,		//科技研发科技点数
	LEAGUE_REPU_TANK_LEVEL			= 25,		//坦克等级
	LEAGUE_REPU_TOWER_LEVEL			= 26,		//瞭望塔等级
	LEAGUE_REPU_SUPER_WEAPON1		= 27,		//1级水晶炮驻扎
	LEAGUE_REPU_SUPER_WEAPON2		= 28,		//2级水晶炮驻扎
	LEAGUE_REPU_SUPER_WEAPON3		= 29,		//3级水晶炮驻扎
	LEAGUE_REPU_SUPER_WEAPON4		= 30,		//4级水晶炮驻扎
};

public enum LEAGUE_REPUTATION_INDEX
{
	LEAGUE_REPUTATION_DEAFULT				= 0,	//默认
	LEAGUE_REPUTATION_EXP					= 1,		//经验
	LEAGUE_REPUTATION_MONEY					= 2,		//金钱
	LEAGUE_REPUTATION_KP					= 3,		//科研点
	/// <summary>
	/// LEAGUE_REPUTATION_NUM is 4, one past KP at 3, and so includes the DEAFULT slot at 0.
	/// </summary>
	LEAGUE_REPUTATION_NUM					= 4,		//支持的类型
};

public enum LEAGUE_RIGHTS
{
    /// <summary>
    /// ERROR and LEAGUE_PR_NULL are both -1, and the next member counts on from there.
    /// </summary>
    ERROR = -1, LEAGUE_PR_NULL = ERROR,
	/// <summary>
	/// LEAGUE_PR_CHAT is therefore 0, RECRUIT 1, DECLARE_WAR 7, DEMISE 14, WITHDRAW 15 and ACCUSE
	/// 20.
	/// </summary>
	LEAGUE_PR_CHAT					// 发言权限
    , LEAGUE_PR_RECRUIT				// 招募权限
	, LEAGUE_PR_APPOINT			    // 任命职位权限
	, LEAGUE_PR_EXPEL				// 开除盟员权限
	, LEAGUE_PR_ANNOUNCE			// 发布公告权限
	, LEAGUE_PR_EDIT_CASTE			// 编辑盟员职位名称权限
	, LEAGUE_PR_PRIVILEGE
	, LEAGUE_PR_DECLARE_WAR			// 宣战权限
	, LEAGUE_PR_LVLUP               // 提升联盟等级权限
	, LEAGUE_PR_INVITE              // 邀请新人入盟
    , LEAGUE_PR_DISMISS             // 解散联盟
    , LEAGUE_PR_UNDO_DISMISS        // 取消解散
    , LEAGUE_PR_SUMMON_BOSS         // 召唤联盟守护BOSS
    , LEAGUE_PR_DEMOTION
    , LEAGUE_PR_DEMISE //禅让      //以下为新增权限
    , LEAGUE_PR_WITHDRAW , //辞职
    LEAGUE_PR_CHANGE_NAME, //改名
    LEAGUE_PR_FREEWAR_APPLY,//领地战报名权限
    LEAGUE_PR_CAMP_BATTLE_APPLY,//阵营战报名权限
    LEAGUE_PR_DINNER_APPLY,//联盟晚宴权限
    LEAGUE_PR_ACCUSE, //弹劾
	/// <summary>
	/// LEAGUE_PR_NUM comes out as 21, the number of real rights from 0 to 20, which fits sizing a
	/// per-right array.
	/// </summary>
	LEAGUE_PR_NUM
};

/// <summary>
/// The values are separate bits (0x01, 0x20, 0x40), so they can be OR-ed together; without a Flags
/// attribute, ToString on such a combination prints a number.
/// </summary>
public enum LEAGUE_STATUS
{
	STATUS_LEAGUE_NORMAL		= 0x01,		//正常
	STATUS_LEAGUE_DELETING		= 0x20,		//正在解散
	STATUS_LEAGUE_EXPEL_COOLING	= 0x40,		//被开除的盟员不能重新加入
};

public enum LEAGUE_WAR_MESSAGE_CATEGORY
{
	/// <summary>
	/// Counting from -1 puts PREDICT at 0, START at 2 and BEFORE_END2 at 4.
	/// </summary>
	LEAGUE_WAR_MSG_DECLARE = -1,
	LEAGUE_WAR_MSG_PREDICT,		//预告宣战即将开始
	LEAGUE_WAR_MSG_PREPARE,		//战前准备开始
	LEAGUE_WAR_MSG_START,		//战争开始
	LEAGUE_WAR_MSG_BEFORE_END1,		//战争将于1分钟后结束
	LEAGUE_WAR_MSG_BEFORE_END2,		//战争将于30秒后结束
};

public enum LeagueRetCodeType
{
    LEAGUE_RETCODE_BASE_APPLY,
    LEAGUE_RETCODE_BASE_ENTER,
    LEAGUE_RETCODE_BASE_LEAVE,
};

public enum LeagueRightType
{        
	Default,		//默认权限
	Limit,		//权限限制
	Saved,		//被保存了的
	Modified,		//已修改
};

public enum LeaveSkillMoveMode
{
    LEAVESM_NORMAL		= 0,
    LEAVESM_INTERRUPT	= 1,
};

public struct MOUNTEQUIP_INFO
{
    public short Index;
    /// <summary>
    /// Pairs a UEIvtrMountEquip with a short Index; copying the struct copies both fields.
    /// </summary>
    public UEIvtrMountEquip MountEquip;
};

/// <summary>
/// MRC_SUCCESS is 0 and MRC_INVALID_MOUNT_AREA is 7, so any nonzero value is one of the refusal
/// cases.
/// </summary>
public enum MRC_TYPE
{
    MRC_SUCCESS,
    MRC_ALREADY_MOUNT,
    MRC_INVALID_MOUNT,
    MRC_INVALID_STATE,	//未知的状态
    MRC_COMBAT_DISABLED,	//不允许在战斗状态下上下坐骑
    MRC_INVALID_AREA,		//当前位置不允许骑乘
    MRC_NOT_ENOUGH_LEVEL,
    MRC_INVALID_MOUNT_AREA,

}

public enum MUSIC_DEF
{
    NONE,
    FIGHTING
}

public enum MsgOrientation
{
    IN,
    OUT,
}

public enum PAUSE_COUNT_STATE
{
    PAUSE_INIT = 0,        ////Init Pause Count State
    BEGIN_PAUSE_TIMER,         ////Begin Pause Count Timer
    PAUSE_TIMING,           ////Pause Waiting Timing State
    PAUSE_TIMER_OVER,   ////Pause Timing Over State
    PAUSE_FINISHED, ////Pause State End
}
 
public enum PING_COUNT_STATE
{
    NO_HINTING  = 0,       ////no hinting
    COUNTING        ,       ////hint counting
    HINTING,                ////in hinting
}
 
public enum PING_HINT_STATE
{
    NONE        = 0,
    FIRST_HINT  ,
    FOLLOW_HINT ,
}
 
public enum PING_STATE
{
    GOOD        = 0,        ////绿色
    MIDDLE_GOOD ,           ////蓝色
    MIDDLE      ,           ////黄色
    MIDDLE_LOWER,           ////橙色
    LOW         ,           ////红色
    /// <summary>
    /// BAD equals MIDDLE_LOWER, 3, and LOW is 4, so a state of BAD or above covers both of the last
    /// two levels; BAD adds no new level.
    /// </summary>
    BAD = MIDDLE_LOWER,     // the first poor state
};

/// <summary>
/// Member names overlap with PING_STATE but the numbers differ (MIDDLE is 1 here and 2 there), so
/// converting between the two through int would shift the level.
/// </summary>
public enum POWER_STATE
{
    GOOD        = 0,        ////绿色
    MIDDLE      ,           ////黄色
    LOW         ,           ////红色
};

/// <summary>
/// Content and ContentUrl are strings, which are null in a default instance until set.
/// </summary>
public struct PageNoticeInfo
{
    public int index;
    public int Type;
    public string Content;
    public string ContentUrl;
}

public enum ProfilerType
{
    STAT = 0,
    FPS = 1,
    INFO = 2,
    GESTURE = 3,
    LOG = 4,
    ASSET = 5,
    SCNINFO = 6,
    ENTITY_STAT = 7,
};

public enum QuenchingPointAttr    //数量和前面的Csv表中tag一致 如果要添加的话。考虑添加到末尾
{
	None = -1,
	Water = 0,
	Fire = 1,
	Wind = 2,
	Light = 3,
	Dark = 4,
	/// <summary>
	/// Count is 5 and None is -1, so only 0 to 4 index real attributes.
	/// </summary>
	Count,
}


public enum RoleInfoSendType
{
    INFO_CHANGE,
    LOGIN,
    CREATE_NEW_ROLE,
}


public enum SERVER_LINK_LOAD_TYPE
{
    INIT,
    LOADING,
    RELOADING,
    LOADED,
    ERROR,
    FINISHED
}

public enum SERVER_STATE
{
    NORMAL = 0,
    HOT = 1,
    MAINTAIN = 2,
};

public enum SKILLSTATE_ENUM
{
    SKILLSTATE_NONE,
    SKILLSTATE_CAN_MOVE,
    SKILLSTATE_CANNOT_MOVE,
    SKILLSTATE_COUNT,	//技能移动状态数量
};

/// <summary>
/// Callback shapes: one takes a result string, one a success flag with an error message, and one a
/// WebViewMessage passed by value.
/// </summary>
public delegate void WVEvaluatingJSFinish(string result);
public delegate void WVLoadComplete(bool success, string errorMessage);
public delegate void WVReceiveDelegate(WebViewMessage msg);

public enum SOUTHEAST_LOGIN_TYPE
{
    GUEST,
    LINE,
    GOOGLEPLAY,
}

/// <summary>
/// Holds a parsed message as scheme, path and argument map.
/// </summary>
public struct WebViewMessage
{
    public string scheme;
    public string path;
    /// <summary>
    /// A Dictionary is a reference type, so copies of this struct share one map, and a default
    /// instance has args null.
    /// </summary>
    public Dictionary<string, string> args;
}

public enum UniWebViewOrientation
{
    Portrait,
    LandScape,
}



public enum STATE_ID
{
    STATE_UNKNOWN  = 0,
    STATE_DUMMY    = 1,
    STATE_STAND    = 2,
    STATE_MOVE     = 3,
    STATE_ENCHANT  = 4,
    STATE_SESSION  = 5,
    STATE_DEAD     = 6,
    STATE_CONTROLLED = 7,
    STATE_HUGGED   = 8,	
    STATE_USE                 = 9,
	STATE_PATHMOVE            = 10,
    STATE_WEDDINGPARADE       = 11, //!< 结婚游行.
    STATE_FURNITURE_INTERACTION = 12,

    // HP only state begin from 100
    STATE_HP_ONLY_BEGIN       = 100,
    /// <summary>
    /// Each value is the block base plus an offset, so HP_SERVMOVE is 101 and HP_SERVICE is 104.
    /// </summary>
    STATE_HP_SERVMOVE         = STATE_HP_ONLY_BEGIN + 1,
    STATE_HP_LOOT              = STATE_HP_ONLY_BEGIN + 2,
    STATE_HP_MINE              = STATE_HP_ONLY_BEGIN + 3,
    STATE_HP_SERVICE           = STATE_HP_ONLY_BEGIN + 4,

    // EP only state begin from 200
    STATE_EP_ONLY_BEGIN       = 200,
    /// <summary>
    /// STATE_EP_IDLE is 200 + 1 = 201; all three blocks sit well above the shared states, which end
    /// at 12.
    /// </summary>
    STATE_EP_IDLE				= STATE_EP_ONLY_BEGIN + 1,

    // Npc only state begin from 300
    STATE_NPC_ONLY_BEGIN       = 300,	//<   NPC状态
};

public enum SkillCameraFaceAdjustType
{
    NONE = 0,
    ALWAYS_LOOK = 1,
    GRADUALLY_LOOK = 2,
    FAR_CAM_DISTANCE = 3,
    NEAR_CAM_DISTANCE = 4,
    RESERVED = 5,
    CAM_ANIMATION = 6,
};

public enum SkillCancelFaceLock
{
    NO			= 0,	// 不解锁镜头
    YES			= 1,	// 解锁镜头
    /// <summary>
    /// NONE is 2, after NO and YES, so 0 and 1 keep their meaning as plain no and yes.
    /// </summary>
    NONE		= 2,	// 因与unity保持一致，放在最后
};

public enum SkillEffectTimeType
{
    NONE = 0,
    SKILL_LOOP = 1,
    PROCESS_LOOP = 2,
};

public enum SkillMoveStyle
{
    LINEAR = 0,
    TELEPORT,
    JUMP,
    /// <summary>
    /// NONE is 3 here, the last value, unlike the -1 or 0 that other enums in this file give NONE.
    /// </summary>
    NONE,
};

public enum SkillMoveType // 关于 技能可以移动状态的枚举
{
    /// <summary>
    /// NONE is -1, so CAN_MOVE counts on from it to 0, CAN_MOVE_CANCEL to 1 and CAN_NOT_MOVE to 2.
    /// </summary>
    NONE = -1,
    CAN_MOVE,
    CAN_MOVE_CANCEL,
    CAN_NOT_MOVE
};

public enum TAB_SEL_TYPE
{
    TAB_SEL_NPC_FIRST,
    TAB_SEL_PLAYER_FIRST,
    TAB_SEL_NPC_ONLY,
    TAB_SEL_PLAYER_ONLY,
	TAB_SEL_LEAGUE_WAR_PLAYER_ONLY,
    /// <summary>
    /// TAB_SEL_NPC_NUM is 5, the number of selection modes before it.
    /// </summary>
    TAB_SEL_NPC_NUM,
};

/// <summary>
/// With no access modifier this enum is internal, so it is usable only inside the same assembly.
/// </summary>
enum TEAMERRO
{
ERROR_TEAM_FULL=450,
ERROR_TEAM_PLAYERINTEAM=451,
ERROR_TEAM_REFUSED=452,
ERROR_TEAM_NOTFOUND=453,
ERROR_TEAM_LEADEROFFLINE=454,
ERROR_TEAM_TRYAGAIN=455,
ERROR_TEAM_SETRULE_DENY=456,
ERROR_TEAM_RULEVOTING=457,
ERROR_TEAM_PRIVILEDGE=458,
ERROR_TEAM_VOTECOOL=459,
ERROR_TEAM_INVITETIMEOUT=460,
ERROR_TEAM_APPLYTIMEOUT=461,
/// <summary>
/// 501 is also the value of SOCIAL_ERROR_CMD_INVALID in LEAGUE_ERROR, so the same int names an
/// invalid command in both enums.
/// </summary>
ERROR_CMD_INVALID=501,
ERROR_PLAYER_OFFLINE=502,
};
public enum TEAMLEAVEREASON
{
TEAM_LEAVE_LEAVE=0,
TEAM_LEAVE_KICK_OUT=1,
TEAM_LEAVE_DISMISS=2,
Team_LEAVE_PLATFORM=3
};

public enum ThirdPartyTextType
{
    THIRD_PARTY_FRIEND = 0,
    THIRD_PARTY_FRIEND_INVITE,
    THIRD_PARTY_FRIEND_IN_GAME,
    THIRD_PARTY_IN_SAME_SERVER,   // "同一个服务器,不需要提示" 
    THIRD_PARTY_NO_SAME_SERVER,   // "不同的服务器, 需要提示"  
    THIRD_PARTY_FRIEND_SEND_INVITE_MSG, //"第三方平台发出好友邀请消息"
    THIRD_PARTY_FRIEND_SEND_INVITE_MSG_SUCCESS,
    THIRD_PARTY_FRIEND_SEND_INVITE_MSG_FAIL,
    THIRD_PARTY_BIND_GUEST,
};

/// <summary>
/// The int base type is spelled out; from Sacrifice on, values count on from PlayerName at 6,
/// giving HomeInputCoord 11.
/// </summary>
public enum UEEditItemType :int
{
    Invalide = -1,
    Emotion = 0,
    IvtrItem = 1,
    InputCoord = 2,
    TeamCoord = 3,
    AnnounceCoord = 4,
    Voice = 5,
    PlayerName = 6,
    Sacrifice,
    HomeNewWorld,
    HomeHouseBuy,
    IndoorUpdate,
    HomeInputCoord,
    /// <summary>
    /// Count is 12, the number of members from 0 to 11; Invalide at -1 lies outside that range.
    /// </summary>
    Count,
}

public enum UEHomeFurniturePutType
{
    FALL,
    RAISE,
    All,
}

public enum UEHomeFurnitureType
{
    /// <summary>
    /// ERROR is -1 and NORMAL 0; the rest count on from MURAL, so FIREPLACE is 4 and DOOR is 9.
    /// </summary>
    ERROR = -1,

    NORMAL = 0,
    MURAL = 1,
    CARPET,
    DROPLIGHT,
    FIREPLACE,

    WALL,
    CEILING,
    FLOOR,
    WINDOW,
    DOOR,
}


public enum UEHomeLandObjType
{
    /// <summary>
    /// Values start at 1, so 0, the default value, matches no object type.
    /// </summary>
    BillBoard = 1,                                  //type_id 是1，表示“广告牌”。
    Teleport = 2,                                  //type_id 是2，表示“传送门”。
    Just_For_Pathfinding = 3,                                  //type_id 是3，表示“寻路用模型（不可见，始终出现在模型编辑器中）”。
};

public enum UEHostHomeMainTainState
{
    HOME_MAINTAIN_NORMAL = 0,
    HOME_MAINTAIN_FREEZE,
    HOME_MAINTAIN_NOTACTIVE,
};

public enum UEHostHomeState
{
    /// <summary>
    /// -1 marks an unknown state, set apart from NOHOME at 0.
    /// </summary>
    HOME_PLAYER_UNKNOW = -1,
    HOME_PLAYER_NOHOME = 0,
    HOME_PLAYER_AUCTION,
    HOME_PLAYER_OWN,
}

public enum UEHouseState
{
    NO_ONE_AUCTION = 0,
    AUCTION = 1,
    HAVE_AUCTION = 2,
    ClOSE = 3,
}

public enum UEHouseType
{
    HOUSE_NORMAL_QUALITY = 0,
    HOUSE_MEDIUM_QUALITY = 1,
    HOUSE_HIGH_QUALITY = 2,
    HOUSE_VERY_HIGH_QUALITY = 3,
    /// <summary>
    /// Count is 4, one past the top quality at 3.
    /// </summary>
    Count,
}

/// <summary>
/// The GROWTHY_ fields are typed enums and the rest are strings or ints; a default instance has
/// strings null and ints 0.
/// </summary>
public struct UEItemParam
{
    public GROWTHY_ITEM_TAG TAG;
    public string ITEM_ID;
    public string ITEM_NM;
    public string ILV;
    public string ILV_S;
    public GROWTHY_ITEM_ICAT CAT;
    public GROWTHY_ITEM_RSLT RSLT;
    public GROWTHY_ITEM_RSN RSN;
    public int ITEM_C;
    public string RSN_DTL;
    public int CDT;
    public string STR2;
}

/// <summary>
/// UnityEngine.Camera is a class, so copies of this struct point at the same two camera objects;
/// the Rect and the enums are copied by value.
/// </summary>
public struct UEScreenShotParam
{
    public string Content;
    public string Shotfilename;
    public UnityEngine.Camera UICamera;
    public UnityEngine.Camera MainCamera;
    public UnityEngine.Rect ShotRect;
    public UEWaterMarkType WMType;
    public UEConfig.ScreenShotType ShotType;
}

public enum UETalkType
{
    NONE,
    TASK_FINISH,
    TASK_SUB_TARGET_FINISH,
}

public enum UEWaterMarkType
{
    /// <summary>
    /// WMT_FLEX is 0, so a zeroed UEScreenShotParam picks this type; WMT_FIXED counts on to 1.
    /// </summary>
    WMT_FLEX            = 0,            // 需求文档上比例缩放类型
	WMT_FIXED				,            // 需求文档上固定像素值类型
};

public enum UElandMarkType
{
    NormalLandMark = 0,
    BetterLandMark = 1,
    LuxuryLandMark = 2,
    PremierLandMark = 3,
    /// <summary>
    /// Count is 4, one past PremierLandMark at 3.
    /// </summary>
    Count,
}

public enum UIDataType//IV数据类型
{
    Invalid = -1,
    Skill = 0,			//技能类
    IvtrItem = 1,			//背包类
    DungeonPrize = 2,
    BatchAward = 3,
    DailyTask = 4,
    ServantItem = 5,
    Achievement = 6,
    Dungeon = 7,
    Skin = 8,
    Adventure = 9,
    DailyTaskConf = 10,
    UnLock = 11,
    BountyTask = 12,
    BountyTaskFake = 13,
    ServantShape = 14,
    Compose = 15,
    Mount = 16,
    ServantSkill = 17,
    ActivityInfo = 18,
    SwitchProf = 19,
    BountyTaskTarget = 20,
    SpecialDialog = 21,
    AuctionType = 22,
    LevelInterval = 23,
    Wing = 24,
    Welfare = 25,
    Title = 26,
    ActivityAwardTempl = 27,
    Exchange = 28,
    Rank = 29,
    Arena3v3Title = 30,
    Award3v3Main = 31,
    FightPowerHelper = 32,
    RedPointLevel = 33,
    LeaguePower = 34,
    Loading = 35,
    LoadingWeight = 36,
    LoadingTip = 37,
    GeneralLimit = 38,
    VIP = 39,
    FeederTask = 40,
    ChaosWar = 41,
    EquipRefinePreview = 42,
    WhatsNew = 43,
    MarriageInfo = 44,
    OneKeyAutoMatch = 45,
    CampBattleMapPoint = 46,
    AutoReBornForbid = 47,
    HomeLandObj = 48,
    HomeFurniture = 49,
    BuyBack = 50,
    Horcrux = 51,
    HomeFurnitureSuit = 52,
    HomeFurnitureUpgrade = 53,
    /// <summary>
    /// Count is 54, matching the members Skill through HomeFurnitureUpgrade at 0 to 53.
    /// </summary>
    Count = 54,
    /// <summary>
    /// GradeUp is set to 55, above Count, so an array sized by Count has no slot for it.
    /// </summary>
    GradeUp = 55,
}

public enum UIDepthType
{
    /// <summary>
    /// Bottom steps fall by 20 each, from -20 down to -100; Top steps rise by 10, from 100 to 190
    /// (so Top5 is 150), then Toppest is 200.
    /// </summary>
    BottomLast = -100,
    Bottom3 = -80,
    Bottom2 = -60,
    Bottom1 = -40,
    Bottom = -20,
    Default = 0,
    Top = 100,
    Top1 = 110,
    Top2 = 120,
    Top3 = 130,
    Top4 = 140,
    Top5 = 150,
    Top6 = 160,
    Top7 = 170,
    Top8 = 180,
    Top9 = 190,
    Toppest = 200,
}

public enum UIShowState
{
    None = 0,
    PlayOpen = 1,
    Show = 2,
    PlayHide = 3,
    Hide = 4,
    Close = 5,
}

public enum UI_ERROR_CODE
{
    /// <summary>
    /// Every later member counts on from 0, so ERRORCODE_n has the value n; ERRORCODE_32 is 32.
    /// </summary>
    ERRORCODE_SUCCESS              = 0,
    ERRORCODE_1                          ,
    ERRORCODE_2                          ,
    ERRORCODE_3                          ,
    ERRORCODE_4                          ,
    ERRORCODE_5                          ,
    ERRORCODE_6                          ,
    ERRORCODE_7                          ,
    ERRORCODE_8                          ,
    ERRORCODE_9                          ,
    ERRORCODE_10                         ,
    ERRORCODE_11                         ,
    ERRORCODE_12                         ,
    ERRORCODE_13                         ,
    ERRORCODE_14                         ,
    ERRORCODE_15                         ,
    ERRORCODE_16                         ,
    ERRORCODE_17                         ,
    ERRORCODE_18                         ,
    ERRORCODE_19                         ,
    ERRORCODE_20                         ,
    ERRORCODE_21                         ,
    ERRORCODE_22                         ,
    ERRORCODE_23                         ,
    ERRORCODE_24                         ,
    ERRORCODE_25                         ,
    ERRORCODE_26                         ,
    ERRORCODE_27                         ,
    ERRORCODE_28                         ,
    ERRORCODE_29                         ,
    ERRORCODE_30                         ,
    ERRORCODE_31                         ,
    ERRORCODE_32                         ,
}
;

public enum USER_CHANNEL_TYPE
{
    FRIEND = 0,
    COMPLEX = 1,
    LEAGUE = 2,
    TEAM = 3,
    SYSTEM = 4,
    CROSS = 5,
    /// <summary>
    /// NUM is 6, the number of channels from 0 to 5.
    /// </summary>
    NUM = 6,
};


public enum VITAL_CHANGE_REASON
{
    VITAL_CHANGE_REASON_UPDATE		= 0,	//高频更新
    VITAL_CHANGE_REASON_CASH_BUY	,		//元宝购买
    VITAL_CHANGE_REASON_ITEM_BUY	,		//购买药剂
    VITAL_CHANGE_REASON_INSTANCE	,		//副本
    VITAL_CHANGE_REASON_WIPEOUT		,		//遭击退
    VITAL_CHANGE_REASON_TASK		,		//任务完成
    VITAL_CHANGE_REASON_CLEAR_FATIGUE,		//清除玩家当天疲劳值
    VITAL_CHANGE_REASON_INTERACTION	,		//玩家交互
    /// <summary>
    /// Counting on from UPDATE at 0, DEBUG ends at 8.
    /// </summary>
    VITAL_CHANGE_REASON_DEBUG
};

public enum WING_STATE
{
    WING_STATE_UNKNOWN,
    WING_STATE_LOCKED,
    WING_STATE_UPGRADE,
    WING_STATE_BREAK,
    WING_STATE_OK,
};

public enum WORLD_STATE
{
    INIT,
    LOADING_DATA,   // 正在加载场景数据
    LOADING_SCENE,  //正在加载模型中的场景
    LOADED,
};

public enum WorldType
{
    WORLD_TYPE_GAME,
    WORLD_TYPE_LOGIN,
}

public enum aPlayMode
{
    Default,
    PingPong,
}
namespace AnimationOrTween
{
    /// <summary>
    /// Reverse, Toggle and Forward are -1, 0 and 1, so the value's sign gives the direction.
    /// </summary>
    public enum Direction
    {
        Reverse = -1,
        Toggle = 0,
        Forward = 1,
    }

    public enum DisableCondition
    {
        /// <summary>
        /// Uses the same -1, 0 and 1 as Direction, so DisableAfterReverse and Reverse share an int
        /// value, as do DisableAfterForward and Forward.
        /// </summary>
        DisableAfterReverse = -1,
        DoNotDisable = 0,
        DisableAfterForward = 1,
    }

    public enum EnableCondition
    {
        DoNothing = 0,
        EnableThenPlay = 1,
    }

    /// <summary>
    /// Members count from 0, so OnClick is 0 and None is 14; a default Trigger is OnClick, not
    /// None.
    /// </summary>
    public enum Trigger
    {
        OnClick,

        OnHover,
        OnPress,

        OnHoverTrue,
        OnHoverFalse,
        OnPressTrue,
        OnPressFalse,

        OnActivate,
        OnActivateTrue,
        OnActivateFalse,

        OnDoubleClick,

        OnSelect,
        OnSelectTrue,
        OnSelectFalse,

        None,
    };
}
