// Matter definitions
public class UEMatterDef
{
    // Matter actions; names come from UEActionNames.GetMatterActionName
    public enum MATTER_ACTION
    {
        ACT_INVALID = -1,
        ACT_STAND = 0,
        ACT_BORN,
        ACT_GATHERED,
        ACT_MAX,
    }
}
