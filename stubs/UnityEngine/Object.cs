// Stand-in for the Unity engine's UnityEngine.Object (life, null semantics, Destroy, Instantiate, Find) and HideFlags.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	[Flags]
	public enum HideFlags { HideInHierarchy = 1, HideInInspector = 2 }

	public class Object
	{
		string objectName;
		internal bool destroyed;

		public virtual string name { get => objectName; set => objectName = value; }
		public HideFlags hideFlags { get; set; }

		/// <summary>
		/// A destroyed object compares equal to null, as in Unity.
		/// </summary>
		public static bool operator ==(Object a, Object b)
		{
			bool an = a is null || a.destroyed, bn = b is null || b.destroyed;
			return an || bn ? an && bn : ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) => !(a == b);
		public static implicit operator bool(Object o) => !(o is null) && !o.destroyed;

		public static void Destroy(Object obj) => EngineLoop.DestroyLater(obj);

		/// <summary>
		/// Only warns for a non-root object and otherwise does nothing, whereas Unity moves root
		/// objects into a scene kept across scene loads.
		/// </summary>
		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject ?? (target as Component)?.gameObject;
			if (go != null && go.transform.parent != null)
				Debug.LogWarning("DontDestroyOnLoad only works for root GameObjects or components on root GameObjects.");
		}

		public static Object FindObjectOfType(Type type) => FindObjectsOfType(type).FirstOrDefault();
		public static T FindObjectOfType<T>() where T : Object => (T)FindObjectOfType(typeof(T));
		public static T[] FindObjectsOfType<T>() where T : Object => FindObjectsOfType(typeof(T)).Cast<T>().ToArray();
		/// <summary>
		/// Searches components only, so asking for GameObject finds nothing, while Unity's
		/// FindObjectsOfType(typeof(GameObject)) returns the active GameObjects.
		/// </summary>
		public static Object[] FindObjectsOfType(Type type) => EngineLoop.objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components).Where(type.IsInstanceOfType).ToArray();

		/// <summary>
		/// Deep copy of the object's hierarchy: every GameObject and component is made anew, the components'
		/// serialized fields are copied and references into the copied hierarchy point at the copy. The copy
		/// then wakes up as new components do.
		/// </summary>
		public static T Instantiate<T>(T original, Transform parent, bool worldStays) where T : Object
		{
			GameObject src = original as GameObject ?? (original as Component)?.gameObject;
			// Anything that is neither a GameObject nor a Component also throws here, while Unity
			// can clone other objects too, such as ScriptableObjects.
			if (src == null)
				throw new ArgumentException("The Object you want to instantiate is null.");
			var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			GameObject go = Build(src, map);
			go.name = src.name + "(Clone)";
			foreach (KeyValuePair<object, object> pair in map.Where(p => p.Key is Component && !(p.Key is Transform)).ToList())
				CopyFields(pair.Key, pair.Value, map);
			if (worldStays || parent == null)
			{
				go.transform.localPosition = src.transform.position;
				go.transform.localRotation = src.transform.rotation;
			}
			if (parent != null)
				go.transform.SetParent(parent, worldStays, false);
			EngineLoop.Refresh(go);
			return (T)map[original];
		}

		static GameObject Build(GameObject src, Dictionary<object, object> map)
		{
			var go = new GameObject(src.name) { hideFlags = src.hideFlags };
			go.self = src.self;
			map[src] = go;
			map[src.transform] = go.transform;
			go.transform.localPosition = src.transform.localPosition;
			go.transform.localRotation = src.transform.localRotation;
			go.transform.localScale = src.transform.localScale;
			foreach (Component c in src.components.Where(c => !(c is Transform) && !c.destroyed).ToArray())
			{
				Component n = go.Attach(c.GetType());
				map[c] = n;
				if (n is Behaviour b)
					b.en = ((Behaviour)c).en;
			}
			foreach (Transform child in src.transform.children.ToArray())
				Build(child.gameObject, map).transform.SetParent(go.transform, false, false);
			return go;
		}

		static void CopyFields(object src, object dst, Dictionary<object, object> map)
		{
			for (Type t = dst.GetType(); t != typeof(object); t = t.BaseType)
			{
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (!f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute)) && (f.IsPublic || f.IsDefined(typeof(SerializeField))) && Serialized(f.FieldType))
						f.SetValue(dst, Copy(f.GetValue(src), map));
				}
			}
		}

		/// <summary>
		/// The field types the engine serializes: values, strings, engine objects, [Serializable] classes, and
		/// arrays and lists of them.
		/// </summary>
		static bool Serialized(Type t)
		{
			if (t.IsArray)
				return t.GetArrayRank() == 1 && Serialized(t.GetElementType());
			if (t.IsGenericType)
				return t.GetGenericTypeDefinition() == typeof(List<>) && Serialized(t.GetGenericArguments()[0]);
			return t.IsValueType || t == typeof(string) || typeof(Object).IsAssignableFrom(t)
				|| t.IsClass && t.IsDefined(typeof(SerializableAttribute), false) && !typeof(Delegate).IsAssignableFrom(t);
		}

		static object Copy(object v, Dictionary<object, object> map)
		{
			if (v == null || v is string || v.GetType().IsValueType)
				return v;
			if (v is Object o)
				return map.TryGetValue(o, out object m) ? m : o;
			if (v is IList list)
			{
				object[] items = list.Cast<object>().Select(e => Copy(e, map)).ToArray();
				IList n = v is Array ? Array.CreateInstance(v.GetType().GetElementType(), items.Length) : (IList)Activator.CreateInstance(v.GetType());
				for (int i = 0; i < items.Length; i++)
				{
					if (n.IsFixedSize)
						n[i] = items[i];
					else
						n.Add(items[i]);
				}
				return n;
			}
			object c = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(v, null);
			CopyFields(v, c, map);
			return c;
		}
	}
}
