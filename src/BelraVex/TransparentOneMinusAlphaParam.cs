/*
 * Material parameters for the one-minus-alpha transparent material.
 */
namespace BelraVex
{
    /// <summary>
    /// 1-alpha的半透, AlphaFactor缩放alpha
    /// </summary>
    public class TransparentOneMinusAlphaParam : MaterialParam
    {
        public TransparentOneMinusAlphaParam(UEEntity entity)
            : base(entity)
        {
            MatType = UEMaterialType.TransparentOneMinusAlpha;
            // 1.0 leaves alpha unchanged, while 0.5 halves it.
            AlphaFactor = 1.0f;
        }

        public float AlphaFactor { get; set; }
    }
}
