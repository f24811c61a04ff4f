/*
 * Static lookup tables for dialog face textures and for big and small versus images, filled from
 * PrefabConfig assets. Add walks the configs, indexing faces by texture name and versus images by
 * monster kind, and forwards music tracks and popups to MusicManager and PopupManager. A later
 * entry with the same key replaces an earlier one. GetFace, GetVersusImage and the popup wrappers
 * read these tables; Clear and Purge empty them.
 */
using System;
using System.Collections.Generic;

using UnityEngine;


public static class PrefabLibrary
{
	/// <summary>
	/// Keyed by Texture2D.name, so faces are looked up by asset name.
	/// </summary>
	internal static Dictionary<string, Texture2D> dialogFaces = new Dictionary<string, Texture2D>();
	/// <summary>
	/// Two tables indexed by the VersusImageKind value cast to int, so Big and Small must cast to 0
	/// or 1.
	/// </summary>
	internal static Dictionary<MonsterKind, MonsterTextureAlternative>[] versusImages = new Dictionary<MonsterKind, MonsterTextureAlternative>[2] {
		new Dictionary<MonsterKind,MonsterTextureAlternative>(),
		new Dictionary<MonsterKind,MonsterTextureAlternative>(),
	};


    private static void CheckComponent<T>(GameObject go) where T : MonoBehaviour
    {
    }

    private static void CheckNetworkView(GameObject go)
    {
    }

	public static Texture2D GetFace(string faceId)
	{
		// An unknown id logs an error and returns null rather than throwing.
		if (!dialogFaces.ContainsKey(faceId))
		{
			UnityEngine.Debug.LogError("Cannot find face " + faceId);
			return null;
		}

		return dialogFaces[faceId];
	}

	public static bool PopupExists(Type type)
	{
        return PopupManager.PopupExists(type);
	}

	public static void Add(List<PrefabConfig> list)
	{
		ClearIfNeeded();
		AddRaw(list);
	}

	private static void ClearIfNeeded()
	{
	}

	private static void AddRaw(List<PrefabConfig> list)
	{
		if (list != null)
		{
			foreach (PrefabConfig config in list)
			{
				if (config != null)
				{
					if (config.MusicTracks.Count > 0)
					{
                        MusicManager.AddRaw(config.MusicTracks);
					}

					// Add all items from the prefab config to the library
					foreach (Texture2D dialogFace in config.DialogFaces)
					{ 
						if (dialogFace == null)
							continue;
						dialogFaces[dialogFace.name] = dialogFace;
					}

					// PopupManager.AddRaw accepts only the first non-empty list, so popups from
					// later configs are ignored with a warning.
					if (config.Popups.Count > 0)
					{
						PopupManager.AddRaw(config.Popups);
                    }

					if (config.VersusImages.Count > 0)
					{
						foreach (MonsterTextureAlternative mta in config.VersusImages)
						{
							if (mta == null)
							{
								UnityEngine.Debug.LogError("Null big versus image in " + config);
								continue;
							}

							// Keyed by monsterKind; a later config with the same kind replaces the
							// earlier image.
							versusImages[(int)VersusImageKind.Big][mta.monsterKind] = mta;
						}
					}

					if (config.SmallVersusImages.Count > 0)
					{
						foreach (MonsterTextureAlternative mta in config.SmallVersusImages)
						{
							if (mta == null)
							{
								UnityEngine.Debug.LogError("Null small versus image in " + config);
								continue;
							}

							versusImages[(int)VersusImageKind.Small][mta.monsterKind] = mta;
						}
					}
				}
				else
				{
                    UnityEngine.Debug.LogError("Null prefab config!");
				}
			}
		}
	}

	public static void Clear()
	{
		dialogFaces.Clear();

		foreach (Dictionary<MonsterKind, MonsterTextureAlternative> table in versusImages)
		{
			table.Clear();
		}
	}

	/// <summary>
	/// Unlike Clear, this leaves dialog faces in place and empties only the versus tables.
	/// </summary>
	public static void Purge()
	{
        UnityEngine.Debug.Log("!!!!!!!!! PrefabLibrary.Purge");

		versusImages[(int)VersusImageKind.Big].Clear();
		versusImages[(int)VersusImageKind.Small].Clear();
	}

	public static void Add(PrefabConfigList plist, List<PrefabConfig> pc)
	{
		ClearIfNeeded();
		if (plist != null)
		{
			AddRaw(plist.PrefabConfigs);
		}
		// Configs from plist are added before pc, so pc wins for faces and versus images with
		// matching keys. Popups still come from the first non-empty list.
		AddRaw(pc);
	}

	public static IngamePopup GetPreloadedPopup(Type type)
	{
        return PopupManager.GetPreloadedPopup(type);
	}

	public static MonsterTextureAlternative GetVersusImage(MonsterKind monsterKind, VersusImageKind versusKind)
	{
		MonsterTextureAlternative mta;
		// An absent kind returns null without logging, unlike GetFace.
		if (versusImages[(int)versusKind].TryGetValue(monsterKind, out mta))
		{
			return mta;
		}

		return null;
	}
}
