/// <summary>
/// Item categories of item analytics events.
/// </summary>
public enum GROWTHY_ITEM_ICAT
{
	CHARACTER,
	SKILL,
}
