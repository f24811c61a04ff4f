// Stand-in for NGUI's EventDelegate: a callback kept in a list (UIButton.onClick, UIToggle.onChange,
// UITweener.onFinished); a one-shot delegate leaves its list when it runs.
using System.Collections.Generic;

public class EventDelegate
{
	public delegate void Callback();

	private bool oneShot;
	private readonly Callback mCallback;

	private EventDelegate(Callback call)
	{
		mCallback = call;
	}

	/// <summary>
	/// Runs every delegate that is in the list when the call starts and is still in it when its turn
	/// comes; a one-shot one is removed before it runs, so it may add itself again.
	/// </summary>
	internal static void Execute(List<EventDelegate> list)
	{
		foreach (EventDelegate del in list.ToArray())
		{
			if (list.Contains(del))
			{
				if (del.oneShot)
				{
					list.Remove(del);
				}
				if (del.mCallback != null)
				{
					del.mCallback();
				}
			}
		}
	}

	public static EventDelegate Set(List<EventDelegate> list, Callback callback)
	{
		return Set(list, callback, false);
	}

	/// <summary>
	/// Replaces whatever the list held with this one callback.
	/// </summary>
	public static EventDelegate Set(List<EventDelegate> list, Callback callback, bool oneShot)
	{
		EventDelegate del = new EventDelegate(callback);
		del.oneShot = oneShot;
		list.Clear();
		list.Add(del);
		return del;
	}
}
