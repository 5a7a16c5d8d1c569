// One that the host fights with (attacked or was attacked by), until the interaction times out
public class UEHostInterator
{
    public UEHostInterator(long id)
    {
        ID = id;
        LeftTime = 0;
    }

    public long ID { get; private set; }
    public INTERACT_TYPE InteractType { get; set; }
    // the interaction is a duel
    public bool InDuel { get; set; }
    // ms until it is forgotten
    public uint LeftTime { get; set; }
}
