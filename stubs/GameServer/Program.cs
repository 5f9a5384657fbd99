// Stands in for the game's server host: starts the server stand-in from the command line.
using System;
using System.IO;
using System.Threading;

namespace GameServer
{
	public static class Program
	{
		// dotnet run --project stubs/GameServer -- --port 5080 [--data <folder>] [--store <file>] [--hub-account <id>:<pw>:<nickname>]
		public static int Main(string[] args)
		{
			int port = 5080;
			string data = null, store = null, hub = null;
			for (int i = 0; i + 1 < args.Length; i += 2)
			{
				if (args[i] == "--port") port = int.Parse(args[i + 1]);
				else if (args[i] == "--data") data = args[i + 1];
				else if (args[i] == "--store") store = args[i + 1];
				else if (args[i] == "--hub-account") hub = args[i + 1];
			}
			string root = FindRoot(Directory.GetCurrentDirectory()) ?? FindRoot(AppContext.BaseDirectory);
			if (data == null && root == null) { Console.Error.WriteLine("no data folder: pass --data"); return 1; }
			data = data ?? Path.Combine(root, "data");
			store = store ?? Path.Combine(Path.GetDirectoryName(Path.GetFullPath(data).TrimEnd('/', '\\')), ".store", "users.json");
			using (var server = new Server(port, data, store))
			{
				server.Start();
				if (hub != null) { string[] a = hub.Split(':'); server.HubAccount(a[0], a[1], a.Length > 2 ? a[2] : a[0]); }
				Console.WriteLine("GameServer listening on http://127.0.0.1:" + server.Port + "/ data=" + data + " store=" + store);
				var quit = new ManualResetEvent(false);
				Console.CancelKeyPress += (s, e) => { e.Cancel = true; quit.Set(); };
				quit.WaitOne();
			}
			return 0;
		}

		// The folder holding Game.csproj, walking up from dir.
		static string FindRoot(string dir)
		{
			for (var d = new DirectoryInfo(dir); d != null; d = d.Parent)
				if (File.Exists(Path.Combine(d.FullName, "Game.csproj"))) return d.FullName;
			return null;
		}
	}
}
