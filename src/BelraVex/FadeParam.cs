/*
 * Material parameters for fading an entity in or out, optionally including its attached child
 * objects. A new one fades in by default.
 */
namespace BelraVex
{
    /// <summary>
    /// 淡入淡出: 淡出结束时隐藏
    /// </summary>
    public class FadeParam : MaterialParam
    {
        public FadeParam(UEEntity entity)
            : base(entity)
        {
            MatType = UEMaterialType.Fade;
            IsFadeIn = true;
        }

        public bool IsFadeIn { get; set; }
        // 影响挂件
        public bool InfluenceChild { get; set; }
    }
}
