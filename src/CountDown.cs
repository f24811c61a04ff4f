using System;
using UnityEngine;

/// <summary>
/// Counts down on the engine loop, showing the time left on its label; a sync action set with
/// SetSyncAction runs at each whole second, and action runs once when the count reaches its end.
/// </summary>
public class CountDown : MonoBehaviour
{
	public UILabel label;
	public Action action;

	private float left;
	private float stopAt;
	private bool running;
	private Action syncAction;

	/// <summary>
	/// Counts from seconds down to stopAt.
	/// </summary>
	public void SetTimer(float seconds, float stopAt)
	{
		left = seconds;
		this.stopAt = stopAt;
		running = true;
		Show();
	}

	public void SetSyncAction(Action sync)
	{
		syncAction = sync;
	}

	private void Update()
	{
		if (!running) return;
		int second = (int)Math.Ceiling(left);
		left -= Time.deltaTime;
		if (left <= stopAt)
		{
			running = false;
			left = stopAt;
			Show();
			if (action != null) action();
			return;
		}
		Show();
		if ((int)Math.Ceiling(left) != second && syncAction != null) syncAction();
	}

	private void Show()
	{
		if (label == null) return;
		TimeSpan time = TimeSpan.FromSeconds((int)Math.Ceiling(left));
		int hours = (int)time.TotalHours;
		label.text = hours > 0 ? hours + ":" + time.ToString(@"mm\:ss") : time.ToString(@"mm\:ss");
	}
}
