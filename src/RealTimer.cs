/// <summary>
/// The auth timeout's countdown: a DateTimeTimer on the wall clock, so it runs on however fast
/// frames go.
/// </summary>
class RealTimer : DateTimeTimer
{
	public RealTimer(float seconds) : base(seconds)
	{
	}
}
