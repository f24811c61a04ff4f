using System;
using System.Linq;
using UnityEngine;

/// <summary>
/// Plays Unity's part for the popup test screen: builds its scene, runs the player loop, clicks the
/// objects named on the command line (by object name or label text) as NGUI delivers a click, and
/// prints the popups open with their labels' text.
/// </summary>
public static class Program
{
	private const int FramesAfterClick = 120;

	public static int Main(string[] args)
	{
		GameServerHost server = StartServer();
		SceneBuilder.Build();
		EngineLoop.Run(FramesAfterClick);

		foreach (string name in args)
		{
			GameObject target = Find(name);
			if (target == null)
			{
				Console.WriteLine("No active object named " + name);
				continue;
			}
			Console.WriteLine("> click " + name);
			UICamera.Notify(target, "OnClick", null);
			EngineLoop.Run(FramesAfterClick);
		}

		Console.WriteLine("Open popups:");
		foreach (IngamePopup popup in EngineLoop.Objects.SelectMany(o => o.GetComponentsInChildren<IngamePopup>()))
		{
			string labels = string.Join(" | ", popup.GetComponentsInChildren<UILabel>().Select(l => l.text).Where(t => !string.IsNullOrEmpty(t)));
			Console.WriteLine("  " + popup.GetType().Name + ": " + labels);
		}
		server?.Stop();
		return 0;
	}

	/// <summary>
	/// The game's settings point its lobby at this machine; the server stand-in is started there.
	/// </summary>
	private static GameServerHost StartServer()
	{
		Uri lobby = new Uri(The.setup.LobbyServersUrl);
		return lobby.IsLoopback ? GameServerHost.Start(lobby.Port) : null;
	}

	/// <summary>
	/// The newest active object with that name or label text.
	/// </summary>
	private static GameObject Find(string name)
	{
		return EngineLoop.Objects.SelectMany(o => o.GetComponentsInChildren<Transform>()).Select(t => t.gameObject)
			.LastOrDefault(g => g.activeInHierarchy && (g.GetComponent<UIButton>() != null || g.GetComponent<UIEventListener>() != null || g.name.EndsWith("Button"))
				&& (g.name == name || g.name == name + "(Clone)" || g.GetComponentsInChildren<UILabel>().Any(l => l.text == name)));
	}
}
