/// <summary>
/// Messages that special keys post to the game run.
/// </summary>
public enum SpecialKeyMessageTypeDef
{
    SPECIAL_KEY_MESSAGE_TYPE_NEXT_TARGET = 1,   // Tab: select the next target
}
