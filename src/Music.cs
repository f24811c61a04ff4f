using UnityEngine;

public enum MusicTrackKind {
	None
}

/// <summary>
/// The background music: one track at a time. Asking for the track already playing leaves it
/// running.
/// </summary>
public static class Music {
	private static MusicTrackKind current;

	public static void Play(MusicTrackKind track, bool loop) {
		if (track == current) {
			return;
		}
		current = track;
		Debug.Log("Music: " + track + (loop ? " (looped)" : ""));
	}
}
