namespace GNET
{
	/// <summary>
	/// Result codes of game-server commands; the name is the key of its text in GSErrorMsgMap.
	/// </summary>
	public enum GS_ERROR
	{
		ERR_SUCCESS = 0,
		ERR_NOT_ENOUGH_ITEM = 1,
		ERR_NOT_ENOUGH_MONEY = 2,
		ERR_INVALID_OPERATION = 3,
	}
}
