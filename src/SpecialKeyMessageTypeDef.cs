/// <summary>
/// Messages that special keys post to the game run.
/// </summary>
public enum SpecialKeyMessageTypeDef
{
    SPECIAL_KEY_MESSAGE_TYPE_NEXT_TARGET = 102,   // Tab: select the next target (MSG_WRD.MSG_MOVE_TARGET, the host's MSG_HP_AUTOSELECT)
}
