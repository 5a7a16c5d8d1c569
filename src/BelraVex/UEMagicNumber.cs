namespace BelraVex
{
    // versions of the engine's data files
    public enum UEMagicNumber : uint
    {
        EE_VERSION_2 = 2,
        EE_VERSION_8 = 8,
    }
}
