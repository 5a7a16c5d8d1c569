using System;
using System.Collections.Generic;
using System.Net.Sockets;
using System.Threading;

namespace GNET.IO
{
	/// <summary>
	/// The network thread: waits on every open session's socket and lets each read and decode what
	/// arrived; a session whose peer closed or whose data is broken is closed (OnDelSession).
	/// </summary>
	public class PollIO
	{
		private const int POLL_MICROSECONDS = 50000;

		private static readonly List<Session> sSessions = new List<Session>();
		// The running network thread; a thread whose turn is over (CloseIO) leaves its loop.
		private static volatile Thread sThread;

		public static void Add(Session session)
		{
			lock (sSessions)
			{
				sSessions.Add(session);
			}
		}

		public static void Remove(Session session)
		{
			lock (sSessions)
			{
				sSessions.Remove(session);
			}
		}

		/// <summary>
		/// Starts the network thread if it is not running.
		/// </summary>
		public static void Init()
		{
			lock (sSessions)
			{
				if (sThread != null && sThread.IsAlive)
				{
					return;
				}
				Thread thread = new Thread(Run);
				thread.IsBackground = true;
				thread.Name = "GNET.PollIO";
				sThread = thread;
				thread.Start();
			}
		}

		/// <summary>
		/// Stops the network thread and closes the sessions still open.
		/// </summary>
		public static void CloseIO()
		{
			Thread thread;
			Session[] sessions;
			lock (sSessions)
			{
				thread = sThread;
				sThread = null;
				sessions = sSessions.ToArray();
			}
			if (thread != null && thread != Thread.CurrentThread)
			{
				thread.Join();
			}
			for (int i = 0; i < sessions.Length; i++)
			{
				sessions[i].Manager.CloseSession(sessions[i]);
			}
		}

		private static void Run()
		{
			while (sThread == Thread.CurrentThread)
			{
				List<Socket> reads = new List<Socket>();
				Dictionary<Socket, Session> owners = new Dictionary<Socket, Session>();
				lock (sSessions)
				{
					for (int i = 0; i < sSessions.Count; i++)
					{
						if (!sSessions[i].IsClosed)
						{
							reads.Add(sSessions[i].Socket);
							owners[sSessions[i].Socket] = sSessions[i];
						}
					}
				}
				if (reads.Count == 0)
				{
					Thread.Sleep(POLL_MICROSECONDS / 1000);
					continue;
				}
				try
				{
					Socket.Select(reads, null, null, POLL_MICROSECONDS);
				}
				catch (Exception)
				{
					// A session closed by another thread meanwhile; the next round leaves it out.
					continue;
				}
				for (int i = 0; i < reads.Count && sThread == Thread.CurrentThread; i++)
				{
					Session session = owners[reads[i]];
					if (!session.IsClosed && !session.OnReadable())
					{
						session.Manager.DelSession(session);
					}
				}
			}
		}
	}
}
