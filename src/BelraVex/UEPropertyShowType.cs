/*
 * Declares the integer codes for how a property is shown in the editor, and an attribute that tags
 * a field or property with one of those codes. The attribute only stores the code it was built
 * with, and the code can be read back through ShowType.
 */
using System;

namespace BelraVex
{
    /// <summary>
    /// 属性在编辑器中的显示方式
    /// </summary>
    public class UEPropertyShowType
    {
        public const int ReadOnly = 0;              // 只读
        public const int ActionTimeSlider = 1;      // 动作时间滑条
        public const int ShowHelpBoxDesc = 2;       // 显示说明
    }

    /// <summary>
    /// AllowMultiple lets one member carry several show codes at once, for example read-only plus a
    /// help box.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field, AllowMultiple = true)]
    public class UEPropertyShowAttribute : Attribute
    {
        public UEPropertyShowAttribute(int type)
        {
            ShowType = type;
        }

        public int ShowType { get; private set; }
    }
}
