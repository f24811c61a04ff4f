using UnityEngine;

/// <summary>
/// The kinds of background music that a scene asks for.
/// </summary>
public enum MusicTrackKind {
	None,
	WorldMap,
	Level,
	Comix
}

/// <summary>
/// The background music: one track at a time, taken from MusicManager by kind. Asking for the
/// track already playing leaves it running, and a kind with no track leaves the current one on.
/// </summary>
public static class Music {
	internal static MusicTrackKind current;

	public static void Play(MusicTrackKind track, bool loop) {
		if (track == current) {
			return;
		}
		if (MusicManager.GetTrack(track) == null) {
			Debug.Log("Music: no track for " + track);
			return;
		}
		current = track;
		Debug.Log("Music: " + track + (loop ? " (looped)" : ""));
	}
}
