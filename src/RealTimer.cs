using System.Diagnostics;

/// <summary>
/// A countdown on the wall clock, so it runs on however fast frames go.
/// </summary>
public class RealTimer
{
	private readonly Stopwatch watch = Stopwatch.StartNew();
	private readonly float seconds;

	public RealTimer(float seconds)
	{
		this.seconds = seconds;
	}

	public bool IsEnded()
	{
		return watch.Elapsed.TotalSeconds >= seconds;
	}

	/// <summary>
	/// The share of the time gone, 0 to 1.
	/// </summary>
	public float GetCompletePercent()
	{
		return System.Math.Min(1f, (float)(watch.Elapsed.TotalSeconds / seconds));
	}
}
