using System;

/// <summary>
/// A music track of a prefab config: its kind and the clip that plays it.
/// </summary>
[Serializable]
public class MusicConfig
{
	public MusicTrackKind kind;
	public string clip;
}
