// Stand-in for the game server: the console start; listens until Ctrl+C.
using System;
using System.Threading;

public class Program
{
	public static int Main(string[] args)
	{
		GameServerSettings settings = GameServerSettings.Load(GameServerSettings.DefaultPath());
		GameServer server = new GameServer(settings);
		server.Start();
		Console.WriteLine("GameServer listening on " + settings.Address + ":" + server.Port + " (Ctrl+C stops it)");

		ManualResetEvent stop = new ManualResetEvent(false);
		Console.CancelKeyPress += delegate(object sender, ConsoleCancelEventArgs e)
		{
			e.Cancel = true;
			stop.Set();
		};
		stop.WaitOne();
		server.Stop();
		return 0;
	}
}
