/// <summary>
/// A config record (ID_SPACE_CONFIG).
/// </summary>
public class DATA_CONFIG : DATA_BASE
{
	// Award kinds of a lottery award's type field (LOTTERY_CONFIG.Award.type).
	public enum LottertAwardType
	{
		ITEM = 0,
		SERVANT = 1,
	}
}
