/// <summary>
/// Slots of UEPlayer.Reputation that the server sends, past those of UEHostDef.ReputationIndex.
/// </summary>
public enum USER_PROP_KEY
{
    CAMPBATTLE_VALUE = 0x05,
}
