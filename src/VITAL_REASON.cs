/// <summary>
/// Why the host's vital (fatigue) changed.
/// </summary>
public enum VITAL_REASON
{
	REASON_REMOVE_FATIGUE = 1,
	REASON_FURNITURE = 2,
}
