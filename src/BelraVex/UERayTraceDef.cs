/*
 * Holds the constants for ray tests: a set of numbered purposes that say why a test is run, and a
 * set of bit flags that say which kinds of scene content it checks.
 */
namespace BelraVex
{
    /// <summary>
    /// 射线检测的目的和检测对象类型(位标志)
    /// </summary>
    public class UERayTraceDef
    {
        // 目的
        public const uint RAYTRACE_FOR_CURRENT_MOUSEPOS = 1;
        /// <summary>
        /// The purposes are plain sequential values, not flags, so only one is used at a time.
        /// </summary>
        public const uint RAYTRACE_FOR_NETMSG_SYNPOS = 2;
        public const uint RAYTRACE_FOR_CALC_VERTICAL_POS = 3;
        public const uint RAYTRACE_FOR_HOMELAND_CLICK = 4;

        // 检测对象
        public const uint RAYTRACE_SCNTYPE_TERRAIN = 0x01;
        /// <summary>
        /// The target types are separate bits that can be combined. For example, TERRAIN |
        /// CHARACTER = 0x05 tests terrain and characters but not scene objects.
        /// </summary>
        public const uint RAYTRACE_SCNTYPE_SCNOBJ = 0x02;
        public const uint RAYTRACE_SCNTYPE_CHARACTER = 0x04;
    }
}
