/*
 * Lists the action part kinds and an attribute that binds a class to one kind, with AllowMultiple
 * false allowing one per class; the kinds are saved as ints, so their numbers must not change.
 */
using System;

namespace BelraVex
{
    /// <summary>
    /// 动作部件类型，存盘时写成int
    /// </summary>
    public enum UEActionType
    {
        SceneEffect = 0,        // 场景特效
        ActorEffect = 1,        // 角色特效
        ActionSound = 2,        // 声音
        AnimationQueue = 3,     // 动画队列
        StartOpration = 4,      // 挂接操作
        CameraShake = 5,        // 镜头震动
        CameraCurve = 6,        // 镜头曲线
        AttackAction = 7,       // 攻击动作
        AttachVisible = 8,      // 挂件显隐
        AttachSurround = 9,     // 挂件环绕
        AttachHoming = 10,      // 挂件追踪
    }

    /// <summary>
    /// 标明动作部件类对应的类型
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false)]
    public class UEActionTypeNameAttribute : Attribute
    {
        public UEActionTypeNameAttribute(UEActionType type)
        {
            ActionType = type;
        }

        /// <summary>
        /// Set only by the constructor, so it stays fixed for anything that reads the attribute.
        /// </summary>
        public UEActionType ActionType { get; private set; }
    }
}
