/*
 * Countdown measured against UTC wall-clock time. The end moment is fixed at construction and
 * moved by Shift, while percent complete and seconds left are computed on each call.
 */
using System;

using UnityEngine;

class DateTimeTimer {
	internal float duration;
	internal DateTime endTime;

	public DateTimeTimer() {
		duration = 0;
		endTime = DateTime.UtcNow;
	}

	public DateTimeTimer(float duration) {
		this.duration = duration;
		endTime = DateTime.UtcNow + TimeSpan.FromSeconds( duration );
	}

	public DateTimeTimer(float duration, float initialPercent) {
		this.duration = duration;
		// With duration 100 and initialPercent 0.25, the end falls 75 seconds from now, so
		// GetCompletePercent starts at 0.25.
		endTime = DateTime.UtcNow + TimeSpan.FromSeconds( duration * (1 - initialPercent) );
	}

	public bool IsEnded() {
		return DateTime.UtcNow > endTime;
	}

	public float GetCompletePercent() {
		if (duration > 0) {
			return Mathf.Clamp01((float)(1 - (endTime - DateTime.UtcNow).TotalSeconds / duration));
		} else {
			return 1;
		}
	}

  public float Left() {
    return Mathf.Max(0, (float)(endTime - DateTime.UtcNow).TotalSeconds);
  }

  public string LeftString() {
    int left = (int)Left();
    return string.Format("{0}:{1}", left / 60, Utils.Format00(left % 60));
  }

	public void Shift(float timeAdd) {
		endTime = endTime.AddSeconds(timeAdd);
	}
}
