// The host's invitation (spread) info; the server sends none in this version
public class UeHostSpread
{
}
