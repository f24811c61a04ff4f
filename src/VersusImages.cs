/// <summary>
/// Big and small are the indexes of PrefabLibrary's versus image tables, so they stay 0 and 1.
/// </summary>
public enum VersusImageKind
{
	Big = 0,
	Small = 1,
}

/// <summary>
/// Puts the monsters' versus pictures from the prefab library on sprites.
/// </summary>
public static class VersusImages
{
	/// <summary>
	/// A monster without a picture of that kind gets the first one loaded, and monsterKind is
	/// set to the monster shown; with none loaded the sprite is left as it is.
	/// </summary>
	public static void SetTexture(UI2DSprite sprite, ref MonsterKind monsterKind, VersusImageKind kind)
	{
		MonsterTextureAlternative image = PrefabLibrary.GetVersusImage(monsterKind, kind);
		if (image == null)
		{
			foreach (MonsterTextureAlternative other in PrefabLibrary.versusImages[(int)kind].Values)
			{
				image = other;
				break;
			}
		}
		if (image != null)
		{
			monsterKind = image.monsterKind;
			sprite.sprite2D = image.image;
		}
	}
}
