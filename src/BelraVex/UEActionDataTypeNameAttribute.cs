/*
 * Mirrors the UEActionType values as int constants and provides an attribute that tags a class
 * with an action type given as an int. The attribute casts the int back to UEActionType, so the
 * constants and the enum name the same types.
 */
using System;

namespace BelraVex
{
    /// <summary>
    /// 动作数据类型，与UEActionType的值相同
    /// </summary>
    public class UEActionDataType
    {
        /// <summary>
        /// Each constant is the enum value cast to int, so the two stay equal when the enum
        /// changes.
        /// </summary>
        public const int SceneEffect = (int)UEActionType.SceneEffect;
        public const int ActorEffect = (int)UEActionType.ActorEffect;
        public const int ActionSound = (int)UEActionType.ActionSound;
        public const int AnimationQueue = (int)UEActionType.AnimationQueue;
        public const int StartOpration = (int)UEActionType.StartOpration;
        public const int CameraShake = (int)UEActionType.CameraShake;
        public const int AttackAction = (int)UEActionType.AttackAction;
        public const int AttachVisible = (int)UEActionType.AttachVisible;
        public const int AttachSurround = (int)UEActionType.AttachSurround;
        public const int AttachHoming = (int)UEActionType.AttachHoming;
    }

    /// <summary>
    /// 标明动作数据类对应的类型
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false)]
    public class UEActionDataTypeNameAttribute : Attribute
    {
        /// <summary>
        /// Any int is accepted; a value outside the enum becomes an unnamed UEActionType.
        /// </summary>
        public UEActionDataTypeNameAttribute(int type)
        {
            ActionType = (UEActionType)type;
        }

        public UEActionType ActionType { get; private set; }
    }
}
