using System;
using System.Net.Sockets;
using GNET.IO;

namespace GNET
{
	/// <summary>
	/// An outgoing connection: the constructor connects to the manager's HostName:Port, then adds
	/// the session to the manager (OnAddSession) and to PollIO; on failure OnAbortSession is called.
	/// </summary>
	public class ActiveIO
	{
		public const int CONNECT_TIMEOUT_MS = 10000;

		private Session mSession;

		public ActiveIO(Manager manager)
		{
			Socket socket = null;
			try
			{
				socket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
				socket.NoDelay = true;
				IAsyncResult ar = socket.BeginConnect(manager.HostName, manager.Port, null, null);
				if (!ar.AsyncWaitHandle.WaitOne(CONNECT_TIMEOUT_MS))
				{
					throw new TimeoutException("connect timed out");
				}
				socket.EndConnect(ar);
			}
			catch (Exception e)
			{
				BelraVex.UELogMan.LogError(manager.Identification() + " connect " + manager.HostName + ":" + manager.Port + ": " + e.Message);
				if (socket != null)
				{
					socket.Close();
				}
				manager.OnAbortSession(null);
				return;
			}

			mSession = new Session(manager, socket, StateDef.State_LoginClient);
			manager.OnAddSession(mSession);
			PollIO.Add(mSession);
		}

		public Session GetSession()
		{
			return mSession;
		}

		public bool IsNetSessionValid()
		{
			return mSession != null && !mSession.IsClosed;
		}
	}
}
