namespace UEngine
{
	/// <summary>
	/// Protocols handled apart from the registered handlers: GameDataSend is LineData, the carrier of
	/// game-server commands (ProtocolHandler.On_Protocol_GameDataSend).
	/// </summary>
	public enum GlobalProtocolDef
	{
		GameDataSend = 150,
	}
}
