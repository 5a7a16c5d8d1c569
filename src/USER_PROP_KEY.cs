/// <summary>
/// Bits of the user property mask that the server sends.
/// </summary>
public enum USER_PROP_KEY
{
    CAMPBATTLE_VALUE = 0x01,
}
