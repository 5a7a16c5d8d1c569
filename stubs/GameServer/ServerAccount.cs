// Stand-in for the game server: an account (any name signs in) and its roles, kept in memory.
using System.Collections.Generic;

public class ServerAccount
{
	public string Name;
	public List<ServerRole> Roles = new List<ServerRole>();

	public ServerAccount(string name)
	{
		Name = name;
	}

	public ServerRole FindRole(long id)
	{
		for (int i = 0; i < Roles.Count; i++)
		{
			if (Roles[i].Id == id)
			{
				return Roles[i];
			}
		}
		return null;
	}

	// drops the roles whose deletion wait is over
	public void RemoveGoneRoles(int now)
	{
		for (int i = Roles.Count - 1; i >= 0; i--)
		{
			if (Roles[i].IsGone(now))
			{
				Roles.RemoveAt(i);
			}
		}
	}
}
