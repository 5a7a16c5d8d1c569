/*
 * Integer codes telling the editor how to edit a field, plus the attribute that tags a property or
 * field with one of them. The attribute stores whatever int it is given and does not check it
 * against the listed codes.
 */
using System;

namespace BelraVex
{
    /// <summary>
    /// 编辑器字段的编辑方式
    /// </summary>
    public class UEEditorFieldTypes
    {
        public const int UnEditable = 0;        // 不可编辑
        public const int HasOneChild = 1;       // 一个子节点
        public const int HasChildren = 2;       // 子节点列表
        public const int NameOfObject = 3;      // 资源名
        public const int AttachHanger = 4;      // 挂件名
        public const int BindPoint = 5;         // 绑定点
        public const int ActionLayer = 6;       // 动作层
        public const int ActionBranch = 7;      // 动作分支
        public const int ActionPriority = 8;    // 动作优先级
        public const int ActionAnimation = 9;   // 动作动画
    }

    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field, AllowMultiple = false)]
    public class UEEditorFieldAttribute : Attribute
    {
        public UEEditorFieldAttribute(int type)
        {
            FieldType = type;
        }

        public int FieldType { get; private set; }
    }
}
