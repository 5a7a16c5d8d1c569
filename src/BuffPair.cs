/// <summary>
/// A help hint shown when a buff reaches a level (UEHelpEventConf).
/// </summary>
public class BuffPair
{
	public int buffID;
	public int level;
	public int helphintID;

	public BuffPair(int buffID, int level, int helphintID)
	{
		this.buffID = buffID;
		this.level = level;
		this.helphintID = helphintID;
	}
}
