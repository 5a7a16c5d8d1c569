// A title a player holds (UETitleMan): its id and until when it lasts (server seconds, 0 for ever)
public class UETitleInfo
{
    public uint id;
    public int expireTime;
}
