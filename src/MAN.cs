// Ids of the home world managers, as UEManager.MAN_TYPE numbers them
public enum MAN
{
    AT_HOME_LAND_OBJ = 5,
    AT_HOME_FURNITURE = 6,
    AT_HOME_MAID = 7,
}
