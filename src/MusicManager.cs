using System.Collections.Generic;

/// <summary>
/// The music tracks of the loaded prefab configs, by kind.
/// </summary>
public static class MusicManager
{
	private static Dictionary<MusicTrackKind, MusicConfig> tracks = new Dictionary<MusicTrackKind, MusicConfig>();

	/// <summary>
	/// A later track of the same kind replaces the earlier one; null entries are skipped.
	/// </summary>
	public static void AddRaw(List<MusicConfig> configs)
	{
		foreach (MusicConfig config in configs)
		{
			if (config != null) tracks[config.kind] = config;
		}
	}

	/// <summary>
	/// Null when no config holds a track of the kind.
	/// </summary>
	public static MusicConfig GetTrack(MusicTrackKind kind)
	{
		MusicConfig config;
		tracks.TryGetValue(kind, out config);
		return config;
	}
}
