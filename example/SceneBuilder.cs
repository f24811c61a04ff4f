using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Builds the popup test screen as its scene holds it: a UI root with the PopupsTest object, its
/// button template (a label, "Version" and a hidden "NoAutoFocus") and its right panel, and one
/// prefab config with a prefab of every popup class of the game.
/// </summary>
public static class SceneBuilder
{
	public static PopupsTest Build()
	{
		GameObject root = new GameObject("UI Root");
		GameObject right = NGUITools.AddChild(root);
		right.name = "Right";

		GameObject template = NGUITools.AddChild(root);
		template.name = "Button";
		template.AddComponent<UIButton>();
		NGUITools.AddChild(template).AddComponent<UILabel>().name = "Label";
		NGUITools.AddChild(template).AddComponent<UILabel>().name = "Version";
		GameObject noAutoFocus = NGUITools.AddChild(template);
		noAutoFocus.name = "NoAutoFocus";
		noAutoFocus.SetActive(false);

		List<Type> popups = typeof(IngamePopup).Assembly.GetTypes()
			.Where(t => t.IsSubclassOf(typeof(IngamePopup)) && !t.IsAbstract).OrderBy(t => t.Name).ToList();

		// The object waits inactive while the scene's values are set, so its Awake sees them.
		GameObject screen = NGUITools.AddChild(root);
		screen.name = "PopupsTest";
		screen.SetActive(false);
		PopupsTest test = screen.AddComponent<PopupsTest>();
		test.right = right;
		test.button = template.GetComponent<UIButton>();
		test.loadLevels = true;
		test.prefabConfig = new List<PrefabConfig> { PrefabBuilder.BuildConfig(popups) };
		screen.SetActive(true);
		return test;
	}
}
