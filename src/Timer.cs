using UnityEngine;

/// <summary>
/// A countdown in game time (Time.time).
/// </summary>
public class Timer
{
	private readonly float endTime;

	public Timer(float seconds)
	{
		endTime = Time.time + seconds;
	}

	public bool IsEnded()
	{
		return Time.time >= endTime;
	}
}
