/*
 * Material parameters for dissolving an entity: how it dissolves, its edge color and texture, and
 * whether it runs in reverse.
 */
using UnityEngine;

namespace BelraVex
{
    /// <summary>
    /// 溶解的方式, 存盘时写成uint
    /// </summary>
    public enum DissolveType
    {
        Normal = 0,     // 整体溶解
        UpToDown = 1,   // 从上到下
        DownToUp = 2,   // 从下到上
    }

    /// <summary>
    /// 溶解: AntiSolvent为反向(从无到有)
    /// </summary>
    public class DissolveParam : MaterialParam
    {
        public DissolveParam(UEEntity entity)
            : base(entity)
        {
            // MatType marks which material effect this parameter set drives. The color defaults to
            // white and DissolveType to Normal, its zero value.
            MatType = UEMaterialType.Dissolve;
            DissolveColor = Color.white;
        }

        public DissolveType DissolveType { get; set; }
        public Color DissolveColor { get; set; }
        public string DissolveTexture { get; set; }
        public bool AntiSolvent { get; set; }
        public bool isBuilding { get; set; }
    }
}
