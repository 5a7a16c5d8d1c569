/*
 * Service NPC spawn region: the monster region's layout under the service-NPC data type.
 */
namespace BelraVex
{
    /// <summary>
    /// 服务NPC的刷新区域, 格式与怪物相同
    /// </summary>
    public class UEScnDataNpc : UEScnDataMonster
    {
        public UEScnDataNpc()
            : base(ScnDataType.SDT_SERVNPC)
        {
        }
    }
}
