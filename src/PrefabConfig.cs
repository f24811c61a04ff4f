/*
 * Holds the inspector-assigned assets of one prefab bundle; PrefabLibrary.AddRaw reads them and
 * hands them to the library, MusicManager and PopupManager.
 */
using System;
using System.Collections.Generic;

using UnityEngine;


[ExecuteInEditMode]
public class PrefabConfig : MonoBehaviour
{
	[Obsolete("Now must set PopupManager in GuiSettings")]
	public List<IngamePopup> Popups;
	public List<Texture2D> DialogFaces;
	[Obsolete("Now must set MusicManager in GuiSettings")]
	public List<MusicConfig> MusicTracks;
	public List<MonsterTextureAlternative> VersusImages;
	public List<MonsterTextureAlternative> SmallVersusImages;
}
