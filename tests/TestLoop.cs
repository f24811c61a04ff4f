using System;
using System.Diagnostics;
using UnityEngine;
using Xunit;

/// <summary>
/// Runs the engine loop until a condition holds, for what waits on the game's server.
/// </summary>
public static class TestLoop
{
	public static void RunUntil(Func<bool> done)
	{
		Stopwatch watch = Stopwatch.StartNew();
		while (!done())
		{
			Assert.True(watch.Elapsed.TotalSeconds < 20, "timed out");
			EngineLoop.Step();
			System.Threading.Thread.Sleep(0);
		}
	}
}
