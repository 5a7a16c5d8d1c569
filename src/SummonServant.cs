/// <summary>
/// A summoned servant: its template id and the slot it stands in (may be negative).
/// </summary>
public class SummonServant
{
	public uint tid;
	public sbyte location;
}
