/*
 * Attribute that attaches a fixed display name to a class, property or field; the name is set once
 * in the constructor and can only be read after that.
 */
using System;

namespace BelraVex
{
    /// <summary>
    /// 编辑器中显示的名字
    /// </summary>
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Property | AttributeTargets.Field, AllowMultiple = false)]
    public class UEDisplayNameAttribute : Attribute
    {
        public UEDisplayNameAttribute(string name)
        {
            DisplayName = name;
        }

        public string DisplayName { get; private set; }
    }
}
