/*
 * Runs one shared background thread that wakes every second and calls Update on each attached
 * manager. The list and the thread are static, so every caller shares them, and Attach ignores a
 * manager that is already in the list.
 */
using System.Collections.Generic;
using System.Threading;

namespace GNET.Common
{
	/// <summary>
	/// Calls Update() on each attached manager once a second from a background thread (keep-alive
	/// and ping in GLinkClient.Update).
	/// </summary>
	public class WatchDog
	{
		public const int UPDATE_INTERVAL_MS = 1000;

		private static readonly List<Manager> sManagers = new List<Manager>();
		private static Thread sThread;

		public static void Attach(Manager manager)
		{
			lock (sManagers)
			{
				if (!sManagers.Contains(manager))
				{
					sManagers.Add(manager);
				}
				// The thread starts on the first Attach; as a background thread, it does not keep
				// the process alive.
				if (sThread == null)
				{
					sThread = new Thread(Run);
					sThread.IsBackground = true;
					sThread.Name = "GNET.WatchDog";
					sThread.Start();
				}
			}
		}

		private static void Run()
		{
			while (true)
			{
				Thread.Sleep(UPDATE_INTERVAL_MS);
				Manager[] managers;
				lock (sManagers)
				{
					// Takes a snapshot under the lock, so Update runs without holding it and
					// Attach is never blocked by a slow Update.
					managers = sManagers.ToArray();
				}
				for (int i = 0; i < managers.Length; i++)
				{
					try
					{
						managers[i].Update();
					}
					catch (System.Exception e)
					{
						BelraVex.UELogMan.LogError(managers[i].Identification() + " Update: " + e.Message);
					}
				}
			}
		}
	}
}
