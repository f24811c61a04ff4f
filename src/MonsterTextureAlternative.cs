using System;
using UnityEngine;

public enum MonsterKind
{
	None,
}

/// <summary>
/// A monster's picture for the versus screens, in a prefab config's big or small list.
/// </summary>
[Serializable]
public class MonsterTextureAlternative
{
	public MonsterKind monsterKind;
	public Sprite image;
}
