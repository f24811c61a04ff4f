using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;

/// <summary>
/// Builds popup prefabs as a scene would hold them: the popup component on its object, and a child
/// object for each public field that holds a component or GameObject (the components' own such
/// fields filled the same way), a blank placeholder for each Sprite or Texture2D, three for a list
/// of them. Prefabs wait under an inactive holder, so only their copies wake up.
/// </summary>
public static class PrefabBuilder
{
	private const int ListLength = 3;
	private static GameObject holder;

	public static IngamePopup Build(Type popupType)
	{
		GameObject go = NGUITools.AddChild(Holder());
		go.name = popupType.Name;
		Component popup = go.AddComponent(popupType);
		Fill(popup, new HashSet<Type> { popupType });
		AddPackParts(popup);
		Wire(popup);
		return (IngamePopup)popup;
	}

	/// <summary>
	/// What the prefabs hold beyond a child a field: the special offer's reward panel draws on a
	/// UI2DSprite, SmallItemPopup's cancel button closes it and holds its label, and
	/// InviteFriendsSimplePopup leaves its invite buttons for Init to generate.
	/// </summary>
	private static void Wire(Component popup)
	{
		if (popup is SpecialOfferPopup offer) offer.rewardPanel.AddComponent<UI2DSprite>();
		if (popup is SmallItemPopup small)
		{
			small.CloseButton = small.CancelButton;
			small.CancelLabel.transform.parent = small.CancelButton.transform;
		}
		if (popup is InviteFriendsSimplePopup invite)
		{
			UnityEngine.Object.Destroy(invite.inviteButtons.gameObject);
			invite.inviteButtons = null;
		}
	}

	/// <summary>
	/// The buy screens' pack buttons (their buyGold lists) hold a panel and the labels that the
	/// screens look up by name, as the prefabs have them.
	/// </summary>
	private static void AddPackParts(Component popup)
	{
		FieldInfo packs = popup.GetType().GetField("buyGold");
		if (packs == null) return;
		foreach (object pack in (IList)packs.GetValue(popup))
		{
			GameObject button = pack is Component c ? c.gameObject : (GameObject)pack;
			button.AddComponent<UIPanel>();
			Label(button, "Money");
			Label(Label(button, "BonusButton"), "BonusLabel");
			Label(Label(button, "PriceButton"), "ButtonLabel");
		}
	}

	private static GameObject Label(GameObject parent, string name)
	{
		GameObject go = NGUITools.AddChild(parent);
		go.name = name;
		go.AddComponent<UILabel>();
		return go;
	}

	/// <summary>
	/// A prefab config holding a prefab of each popup type and empty lists of the rest.
	/// </summary>
	public static PrefabConfig BuildConfig(IEnumerable<Type> popupTypes)
	{
		GameObject go = NGUITools.AddChild(Holder());
		go.name = "PrefabConfig";
		PrefabConfig config = go.AddComponent<PrefabConfig>();
		config.Popups = popupTypes.Select(Build).ToList();
		config.DialogFaces = new List<Texture2D>();
		config.MusicTracks = new List<MusicConfig>();
		config.VersusImages = new List<MonsterTextureAlternative>();
		config.SmallVersusImages = new List<MonsterTextureAlternative>();
		return config;
	}

	private static GameObject Holder()
	{
		if (holder == null)
		{
			holder = new GameObject("Prefabs");
			holder.SetActive(false);
		}
		return holder;
	}

	/// <summary>
	/// Fills the empty public fields of a component or [Serializable] object whose children hang
	/// under parent; types on the path (outer) are not nested again.
	/// </summary>
	private static void Fill(object target, HashSet<Type> outer, GameObject parent = null)
	{
		if (parent == null) parent = ((Component)target).gameObject;
		foreach (FieldInfo field in target.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
		{
			Type type = field.FieldType;
			bool isList = type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>);
			Type item = isList ? type.GetGenericArguments()[0] : type;
			if (field.IsInitOnly || outer.Contains(item) || !(isList || field.GetValue(target) == null)) continue;
			if (isList)
			{
				IList list = (IList)Activator.CreateInstance(type);
				for (int i = 0; i < ListLength; i++)
				{
					object value = Make(item, field.Name + i, parent, outer);
					if (value == null) break;
					list.Add(value);
				}
				if (list.Count > 0) field.SetValue(target, list);
			}
			else
			{
				field.SetValue(target, Make(type, field.Name, parent, outer));
			}
		}
	}

	/// <summary>
	/// A child object for a GameObject, the child's component for a component type (an abstract
	/// one takes its first subclass by name), a filled object for a [Serializable] class; only the
	/// game's own types are filled in turn.
	/// </summary>
	private static object Make(Type type, string name, GameObject parent, HashSet<Type> outer)
	{
		Assembly game = typeof(IngamePopup).Assembly;
		if (type.IsAbstract && typeof(Component).IsAssignableFrom(type))
		{
			type = type.Assembly.GetTypes().Where(t => t.IsSubclassOf(type) && !t.IsAbstract).OrderBy(t => t.Name).FirstOrDefault();
		}
		if (type == null || type == typeof(Transform))
		{
			return null;
		}
		if (type == typeof(Texture2D) || type == typeof(Sprite))
		{
			// A blank placeholder for the missing art.
			Texture2D blank = new Texture2D(1, 1) { name = name };
			return type == typeof(Texture2D) ? blank : Sprite.Create(blank, new Rect(0, 0, 1, 1), Vector2.zero);
		}
		if (type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type))
		{
			GameObject child = NGUITools.AddChild(parent);
			child.name = name;
			if (type == typeof(GameObject)) return child;
			Component c = child.AddComponent(type);
			if (type.Assembly == game) Fill(c, new HashSet<Type>(outer) { type });
			return c;
		}
		if (type.Assembly == game && type.IsClass && type.IsDefined(typeof(SerializableAttribute), false) && type.GetConstructor(Type.EmptyTypes) != null)
		{
			object value = Activator.CreateInstance(type);
			Fill(value, new HashSet<Type>(outer) { type }, parent);
			return value;
		}
		return null;
	}
}
