// A buff whose level the element power button shows (UEBuffLevelShowConfig)
public class BuffLevelShowInfo
{
    public uint buffId;
    public string effectName;
}
