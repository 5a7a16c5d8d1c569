namespace GNET
{
	/// <summary>
	/// The client session's states: login (challenge, key exchange), role selection, then game data.
	/// </summary>
	public class StateDef
	{
		public static readonly State State_LoginClient = new State("State_LoginClient");
		public static readonly State State_SelectRoleClient = new State("State_SelectRoleClient");
		public static readonly State State_DataExchgClient = new State("State_DataExchgClient");
	}
}
