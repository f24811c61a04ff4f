using System;

/// <summary>
/// A music track of a prefab config, by its kind.
/// </summary>
[Serializable]
public class MusicConfig
{
	public MusicTrackKind kind;
}
