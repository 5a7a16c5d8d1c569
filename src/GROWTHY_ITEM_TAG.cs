/// <summary>
/// Kinds of item analytics events.
/// </summary>
public enum GROWTHY_ITEM_TAG
{
	CHANGE,
}
