/// <summary>
/// Results of item analytics events.
/// </summary>
public enum GROWTHY_ITEM_RSLT
{
	SUCCESS,
}
