// Masks of what a ray trace (UECollision.RayTrace) tests
public class UEETraceUseMask
{
    public const uint ET_USE_MASK_GROUND = 1;
    public const uint ET_USE_MASK_PLAYER = 2;
    public const uint ET_USE_MASK_BLACK = 4;
}
