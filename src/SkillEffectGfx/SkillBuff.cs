/*
 * Plain data holders used when casting and performing skills: a target entity with a position,
 * cast options with their defaults, the parameters of a perform event, a skill's buff requirement,
 * the shapes of effect areas, and sets of integer codes for simulation modes, perform flags and
 * interrupt reasons. Apart from copying arguments and setting defaults, none of these types holds
 * logic, so every value comes from the code that fills them.
 */
using System;
using UnityEngine;


#region SkillPack_BuffRelated
public class SkillATTParam
{
	public BelraVex.UEEntity targetEntity;
	public Vector3 targetPos;

    public SkillATTParam(BelraVex.UEEntity entity, Vector3 pos)
	{
		targetEntity = entity;
		targetPos = pos;
	}

    /// <summary>
    /// Returns 0 when no entity is set, and the entity's ID otherwise.
    /// </summary>
    public Int64 GetTargetID() 
    {
        if (targetEntity == null)
        {
            return 0;
        }
        return targetEntity.ID;
    }
}

public class SkillCastParam
{
    public Int32 iShortcutSlot;            // 技能发动时使用的快捷栏物品ID！
    public SByte idxEvadeSkillPerform;     // 闪避技能表演！
    public bool bDist3D;					// 3D距离判断
    public bool bUpdateDirBeforeCast;		// 施放前面向目标
    public bool bCanBuffSkill;				// 允许施放BUFF技能
    public bool bCheckVehicleLimit;         // 道具技的载具范围判定开关

    public bool bItemSkillCanUseWhenTransformed;    // 道具技能在变身状态下是否允许发动？

    public bool bBczMoveBlocked;           // 进入BCZ后不允许移动！

    public SkillCastParam()
    {
        SetDefault();
    }
    /// <summary>
    /// The four booleans have no defaults and must be passed; the trailing optional arguments
    /// default to -1, -1 and false, matching SetDefault. bBczMoveBlocked is not a parameter, so on
    /// a new object it keeps its field default of false.
    /// </summary>
    public SkillCastParam(bool _bDist3D, bool _bUpdateDirBeforeCast, bool _bCanBuffSkill, bool _bCheckVehicleLimit, SByte _idxEvadeSkillPerform = -1, Int32 _iShortcutSlot = -1, bool _bItemSkillCanUseWhenTransformed = false)
    {
        bDist3D = _bDist3D;
        bUpdateDirBeforeCast = _bUpdateDirBeforeCast;
        bCanBuffSkill = _bCanBuffSkill;
        bCheckVehicleLimit = _bCheckVehicleLimit;
        idxEvadeSkillPerform = _idxEvadeSkillPerform;
        iShortcutSlot = _iShortcutSlot;
        bItemSkillCanUseWhenTransformed = _bItemSkillCanUseWhenTransformed;
    }
    /// <summary>
    /// Resets every field, so an existing instance can be reused. The two indices become -1,
    /// bDist3D and the two other flags become false, and the remaining three booleans become true.
    /// </summary>
    public void SetDefault()
    {
        iShortcutSlot = -1;
        idxEvadeSkillPerform = -1;
        bDist3D = false;
        bUpdateDirBeforeCast = true;
        bCanBuffSkill = true;
        bCheckVehicleLimit = true;
        bItemSkillCanUseWhenTransformed = false;
        bBczMoveBlocked = false;
    }
}

public class EventParamPerform
{
    public Int64 idTarget;
    public Vector3 castPos;
    public Int32 iSkillLvl;
    public UInt32 dwDuration;
    public UInt16 wChargeTime;
    public UInt16 wChargeMax;
    public Byte nPerform;
    public Byte nPerfCycleCount;
    public Vector3 movePos;
    public UESkill skill;

    public EventParamPerform()
    { }

    /// <summary>
    /// Copies each argument into the matching field without checks; per the parameter notes, the
    /// duration and charge values are in milliseconds.
    /// </summary>
    public void SetParam(
        Int64 _idTarget, Vector3 _vCastPos, // 目标 & 施展坐标
        Int32 _iSkillLvl,                   // 技能等级
        Byte _nPerform,                     // 表演组合
        UInt32 _dwDuration,                 // 持续时间 ms
        UInt16 _wChargeTime,                // 蓄力时间 ms
        UInt16 _wChargeMax,                  // 蓄力最大 ms
        Byte _nPerfCycleCount,              // 表演中基础循环的次数,以特效序列播放一遍称之为基础循环一次
        Vector3 _movePos,                   // 施放技能过程中的位移目标点
        UESkill _skill)
    {
        this.idTarget = _idTarget;
        this.castPos = _vCastPos;
        this.iSkillLvl = _iSkillLvl;
        this.dwDuration = _dwDuration;
        this.wChargeTime = _wChargeTime;
        this.wChargeMax = _wChargeMax;
        this.nPerform = _nPerform;
        this.nPerfCycleCount = _nPerfCycleCount;
        this.movePos = _movePos;
        this.skill = _skill;
    }
}
#endregion

/// <summary>
/// Four mode codes, 0 to 3, declared as plain ints rather than an enum, so any int value can be
/// passed where they are expected.
/// </summary>
public class ClientSimuskl
{
	public const int CLIENTSIMUSKL_BYSERVER = 0;
	public const int CLIENTSIMUSKL_CLIENTFORECAST = 1;
	public const int CLIENTSIMUSKL_BYSERV_BUFFSKL = 2;
	public const int CLIENTSIMUSKL_RAWCLIENT = 3;
}

#region Skill_Buff_Other

// 描述技能的施放条件
public class SkillBuffRequire
{
	/// <summary>
	/// These two IDs are paired: the buff the caster must carry, and the skill that is cast instead
	/// when that buff is absent.
	/// </summary>
	public Int32 idBuffReq;		// 玩家身上必须存在这个BUFF，才允许施放该技能
	public Int32 idReplaceSkillWhenNoBuff; // 如果实体没有buffreq对应的buff，则该技能施法时变成施放这个技能
}

namespace SkillEffectGfx
{
    /// <summary>
    /// Reset is empty, so a new instance has zero vectors and null expression strings. Each
    /// expression string sits beside a default float for the same quantity.
    /// </summary>
    public class _RoundArea
    {
        public Vector3 vStartPos;
        public Vector3 vDir;
        public Vector3 vDestPos;
        public string strRangeExpr;		// 计算中心点距离的表达式（修炼增加量）
        public float fDefRange;
        public string strRadiusExpr;	// 计算作用半径的表达式(修炼增加量）
        public float fDefRadius;

        public _RoundArea()
        {
            Reset();
        }

        public void Reset()
        {
        }
    }

    /// <summary>
    /// Like the round area: an empty Reset, with each expression string paired with a default range
    /// or half length.
    /// </summary>
    public class _LineArrow
    {
        public Vector3 vStartPos;
        public Vector3 vDir;
        public string strRangeExpr;		// 计算中心点距离的表达式（修炼增加量）
        public float fDefRange;
        public string strHalfLenExpr;	// 计算计算中心线一半长度的表达式(修炼增加量）
        public float fDefHalfLen;

        public _LineArrow()
        {
            Reset();
        }

        public void Reset()
        {
        }
    }

    /// <summary>
    /// The fan shape has only a direction plus radius and half-angle pairs, each an expression
    /// string with a default float; Reset is empty.
    /// </summary>
    public class _FanArea
    {
        public Vector3 vDir;
        public string strRadiusExpr;	// 计算作用扇形区域半径的表达式(修炼增加量）
        public float fDefRadius;
        public string strHalfAngleExpr;	// 计算作用扇形区域半角的表达式(修炼增加量）
        public float fDefHalfAngle;

        public _FanArea()
        {
            Reset();
        }

        public void Reset()
        {
        }
    }

    /// <summary>
    /// Holds only a destination point; an empty Reset leaves it at the zero vector.
    /// </summary>
    public class _Parabolic
    {
        public Vector3 vDestPos;
        public _Parabolic()
        {
            Reset();
        }

        public void Reset()
        {
        }
    }
}


#endregion


/// <summary>
/// The Byte fields cap the skill level, perform index and cycle count at 255, and the UInt16 time
/// fields cap at 65535. Reset is private and empty.
/// </summary>
public class PERFORM_PARAM
{    
    public UESkill skill;

    public Byte iSklLvl;
    public Byte nPerform;
    public Byte nPerfCycleCount;
    public UInt16 iPerfTime;
    public UInt16 wChargeTime;
    public UInt16 wChargeMax;
    public Int64 target;

    public PERFORM_PARAM() 
    {
        Reset();
    }

    void Reset()
    {
    }
}

/// <summary>
/// Each flag is a single bit, so flags combine with OR and are tested with AND. Example:
/// PERFSKL_TARGETS | PERFSKL_CHARGE gives 0x11.
/// </summary>
public class PERFORM_SKILL_FLAG
{
    public const int PERFSKL_TARGETS = 0x01;
    public const int PERFSKL_SELFPOS = 0x02;
    public const int PERFSKL_FACEDIR = 0x04;
    public const int PERFSKL_CYCLE = 0x08;
    public const int PERFSKL_CHARGE = 0x10;
    public const int PERFSKL_PERFORMPOS = 0x20;
    public const int PERFSKL_SKILLSEQ = 0x80;
}

/// <summary>
/// Byte codes 0 to 3 describing why a skill stopped.
/// </summary>
public class InterruptSkillFlag
{
    public const Byte BE_INTERRUPT = 0;
    public const Byte SELF_INTERRUPT_MOVE = 1;
    public const Byte SELF_INTERRUPT_SKILL = 2;
    public const Byte TARGET_NOT_EXIST_OR_TOO_FARAWAY = 3;
}
