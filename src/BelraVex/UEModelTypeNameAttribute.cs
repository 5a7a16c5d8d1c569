using System;

namespace BelraVex
{
    /// <summary>
    /// 模型部件类型; UEActorEntity keeps one skip bit per value, so values stay below 31
    /// </summary>
    public enum UEMODEL_TYPE
    {
        NONE = 0,
        ENTITY = 1,
        SKELETON = 2,
        SKIN = 3,
        ATTACH = 4,
        ANIMATION = 5,
        DYNCOV = 6,
    }

    /// <summary>
    /// 标明模型部件类对应的类型
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false)]
    public class UEModelTypeNameAttribute : Attribute
    {
        public UEModelTypeNameAttribute(UEMODEL_TYPE type)
        {
            ModelType = type;
        }

        public UEMODEL_TYPE ModelType { get; private set; }
    }
}
