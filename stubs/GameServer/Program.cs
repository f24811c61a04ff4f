// Runs the game's server stand-in alone: `dotnet run --project stubs/GameServer [port] [events file]`.
using System;

public static class Program
{
	/// <summary>
	/// The port is the setting serverPort: the first argument, else GAMESERVER_PORT, else 7780 (as
	/// src/settings.json gives the game); the data file is the second argument, else events.json
	/// beside the server.
	/// </summary>
	public static void Main(string[] args)
	{
		string port = args.Length > 0 ? args[0] : Environment.GetEnvironmentVariable("GAMESERVER_PORT");
		GameServerHost host = GameServerHost.Start(string.IsNullOrEmpty(port) ? 7780 : int.Parse(port), args.Length > 1 ? args[1] : null);
		Console.WriteLine("Game server on http://127.0.0.1:" + host.port + "/ (Ctrl+C stops it)");
		System.Threading.Thread.Sleep(System.Threading.Timeout.Infinite);
	}
}
