namespace GNET
{
	/// <summary>
	/// Handles one received protocol; returns a PrtclRet code (2 = postponed, queued again).
	/// </summary>
	public delegate int PrtclHandler(Protocol protocol);
}
