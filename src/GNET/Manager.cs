using GNET.Common;
using GNET.IO;

namespace GNET
{
	/// <summary>
	/// Owns sessions: connects them (Protocol.Client), sends protocols, sets their states and
	/// securities, and receives their events and protocols through the virtual On* members, which
	/// are called on the network thread (PollIO).
	/// </summary>
	public class Manager
	{
		public string HostName { get; set; }
		public ushort Port { get; set; }

		public bool Send(Session session, Protocol protocol)
		{
			if (session == null || protocol == null)
			{
				return false;
			}
			return session.Send(protocol);
		}

		/// <summary>
		/// Closes the session from this side; OnDelSession follows with isCloseManually set.
		/// </summary>
		public void CloseSession(Session session)
		{
			if (session == null)
			{
				return;
			}
			session.isCloseManually = true;
			DelSession(session);
		}

		/// <summary>
		/// Closes the session and, the first time, removes it from PollIO and calls OnDelSession.
		/// </summary>
		internal void DelSession(Session session)
		{
			if (session.Close())
			{
				PollIO.Remove(session);
				OnDelSession(session);
			}
		}

		public virtual bool ChangeState(Session session, State newState)
		{
			if (session == null)
			{
				return false;
			}
			session.SetState(newState);
			return true;
		}

		/// <summary>
		/// Sets the security applied to everything sent from now on; name is e.g. "ARCFOURSECURITY".
		/// </summary>
		public void SetOSecurity(Session session, string name, Octets key)
		{
			if (session != null)
			{
				session.SetOSecurity(CreateSecurity(name, key));
			}
		}

		/// <summary>
		/// Sets the security applied to everything received from now on.
		/// </summary>
		public void SetISecurity(Session session, string name, Octets key)
		{
			if (session != null)
			{
				session.SetISecurity(CreateSecurity(name, key));
			}
		}

		private Common.Security.Security CreateSecurity(string name, Octets key)
		{
			Common.Security.Security security = Common.Security.Security.Create(name, key);
			if (security == null)
			{
				BelraVex.UELogMan.LogError(Identification() + ": unknown security " + name);
			}
			return security;
		}

		protected internal virtual void OnAddSession(Session session)
		{
		}

		protected internal virtual void OnDelSession(Session session)
		{
		}

		protected internal virtual void OnAbortSession(Session session)
		{
		}

		public virtual string Identification()
		{
			return GetType().Name;
		}

		/// <summary>
		/// Called about once a second by WatchDog.
		/// </summary>
		public virtual void Update()
		{
		}

		public virtual void OnRecvProtocol(Session session, Protocol protocol)
		{
		}
	}
}
