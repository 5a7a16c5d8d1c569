// Id spaces of the config data: item essences, config records and talk texts each number their ids apart
public enum ID_SPACE
{
    ID_SPACE_ESSENCE = 0,
    ID_SPACE_CONFIG = 1,
    ID_SPACE_TALK = 2,
}
