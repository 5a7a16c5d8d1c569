// Demo (show) player definitions
public class UEDemoPlayerDef
{
    // Slots of UEDemoPlayerMan
    public enum DEMOPLAYER_ID
    {
        HOST_VIEW = 0,
        HOST_ONLOOKER = 1,
        CREATE_ROLE = 2,
    }
}
