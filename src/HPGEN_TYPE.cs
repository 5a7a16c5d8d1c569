/// <summary>
/// Slots of the HP regeneration array of the extended properties.
/// </summary>
public enum HPGEN_TYPE
{
    HP_TIME_ADD = 0,    // regeneration over time
    HP_TIME_DEL = 1,    // loss over time
}
