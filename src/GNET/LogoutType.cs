/*
 * Holds the two logout modes as compile-time int constants, ready to send to the game server.
 */
using UnityEngine;

namespace GNET
{
/// <summary>
/// 返回角色选择界面时传给game server的一个int值，0代表只断连到game server并随后断连到link server，
/// 即quit game。1代表只断连到game server，而不断连到link server，可以继续选角色。
/// </summary>
public class LogoutType
{
	public const int FULL = 0;
	public const int HALF = 1;
}
}
