namespace BelraVex
{
    // whether entering a scene waits for a precached asset
    public enum PRECACHETYPE
    {
        UNBLOCK = 0,
        BLOCKING = 1,
    }
}
