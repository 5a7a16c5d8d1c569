namespace GNET
{
	/// <summary>
	/// Result codes of game-server commands; the name is the key of its text in GSErrorMsgMap.
	/// </summary>
	public enum GS_ERROR
	{
		ERR_SUCCESS = 0,
	}
}
