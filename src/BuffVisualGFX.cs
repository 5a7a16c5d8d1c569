// A buff visual's effect as placed on an entity, to take it off again
public class BuffVisualGFX
{
    public BelraVex.UEActorEntity entity;
    public long gfxID;
}
