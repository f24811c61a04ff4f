// Stand-in for the Unity engine's GameObject, Component, Behaviour, Transform and SendMessageOptions.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public enum SendMessageOptions { RequireReceiver = 0, DontRequireReceiver = 1 }

	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool self = true;

		public Transform transform { get; }
		public bool activeSelf => self;
		public bool activeInHierarchy => !destroyed && self && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

		public GameObject() : this("New Game Object") { }

		/// <summary>
		/// The new object joins the scene at once, as a root.
		/// </summary>
		public GameObject(string name)
		{
			this.name = name;
			transform = (Transform)Attach(typeof(Transform));
			EngineLoop.objects.Add(this);
		}

		public void SetActive(bool value)
		{
			if (self == value)
				return;
			self = value;
			EngineLoop.Refresh(this);
		}

		internal Component Attach(Type type)
		{
			var c = (Component)Activator.CreateInstance(type, true);
			c.gameObject = this;
			components.Add(c);
			return c;
		}

		/// <summary>
		/// Adds the components named by [RequireComponent] first; Awake runs at once when the object is active
		/// in the hierarchy, on its first activation otherwise.
		/// </summary>
		public Component AddComponent(Type componentType)
		{
			foreach (RequireComponent r in componentType.GetCustomAttributes(typeof(RequireComponent), true))
			{
				if (!components.Any(r.type.IsInstanceOfType))
					AddComponent(r.type);
			}
			Component c = Attach(componentType);
			EngineLoop.Refresh(c);
			return c;
		}
		public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

		internal IEnumerable<Component> Tree(bool includeInactive) => !includeInactive && !activeInHierarchy ? Enumerable.Empty<Component>()
			: components.Concat(transform.children.ToArray().SelectMany(c => c.gameObject.Tree(includeInactive)));

		public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
		public T GetComponentInChildren<T>(bool includeInactive = false) => Tree(includeInactive).OfType<T>().FirstOrDefault();
		public T[] GetComponentsInChildren<T>(bool includeInactive = false) => Tree(includeInactive).OfType<T>().ToArray();

		public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) => Messages.Send(this, methodName, value, options);
	}

	public class Component : Object
	{
		internal bool awoken, live, started;

		public GameObject gameObject { get; internal set; }
		public Transform transform => gameObject.transform;
		public override string name { get => gameObject.name; set => gameObject.name = value; }

		public T GetComponent<T>() => gameObject.GetComponent<T>();
		public T[] GetComponents<T>() => gameObject.components.OfType<T>().ToArray();
		public T GetComponentInChildren<T>(bool includeInactive = false) => gameObject.GetComponentInChildren<T>(includeInactive);
		public T[] GetComponentsInChildren<T>(bool includeInactive = false) => gameObject.GetComponentsInChildren<T>(includeInactive);
		public void SendMessage(string methodName, SendMessageOptions options) => gameObject.SendMessage(methodName, null, options);
	}

	public class Behaviour : Component
	{
		internal bool en = true;

		/// <summary>
		/// Turning it on or off runs OnEnable / OnDisable when the object is active in the hierarchy.
		/// </summary>
		public bool enabled
		{
			get => en;
			set
			{
				if (en == value)
					return;
				en = value;
				EngineLoop.Refresh(this);
			}
		}
	}

	public class Transform : Component, IEnumerable
	{
		internal readonly List<Transform> children = new List<Transform>();
		Transform parentT;

		public Vector3 localPosition { get; set; }
		/// <summary>
		/// Internal here, so only this stub's own code can read or set local rotation, while
		/// Unity's Transform.localRotation is public.
		/// </summary>
		internal Quaternion localRotation { get; set; } = Quaternion.identity;
		public Vector3 localScale { get; set; } = Vector3.one;
		public Transform parent { get => parentT; set => SetParent(value, true, true); }
		/// <summary>
		/// Private here, whereas Unity exposes lossyScale as a public read-only property.
		/// </summary>
		Vector3 lossyScale => parentT == null ? localScale : Vector3.Scale(parentT.lossyScale, localScale);
		public Vector3 position
		{
			get => parentT == null ? localPosition : parentT.position + parentT.rotation * Vector3.Scale(parentT.lossyScale, localPosition);
			set => localPosition = parentT == null ? value : Div(Quaternion.Inverse(parentT.rotation) * (value - parentT.position), parentT.lossyScale);
		}
		public Quaternion rotation
		{
			get => parentT == null ? localRotation : parentT.rotation * localRotation;
			set => localRotation = parentT == null ? value : Quaternion.Inverse(parentT.rotation) * value;
		}

		static Vector3 Div(Vector3 v, Vector3 s) => new Vector3(s.x == 0 ? 0 : v.x / s.x, s.y == 0 ? 0 : v.y / s.y, s.z == 0 ? 0 : v.z / s.z);

		/// <summary>
		/// Internal here, while Unity's SetParent(parent) and SetParent(parent, worldPositionStays)
		/// are public; outside code can reparent only through the parent property, which keeps the
		/// world position as Unity's setter does.
		/// </summary>
		internal void SetParent(Transform p, bool worldPositionStays, bool refresh)
		{
			Vector3 pos = position, scale = lossyScale;
			Quaternion rot = rotation;
			parentT?.children.Remove(this);
			parentT = p;
			p?.children.Add(this);
			if (worldPositionStays)
			{
				position = pos;
				rotation = rot;
				localScale = Div(scale, p == null ? Vector3.one : p.lossyScale);
			}
			if (refresh)
				EngineLoop.Refresh(gameObject);
		}

		public IEnumerator GetEnumerator() => children.ToList().GetEnumerator();

		/// <summary>
		/// Finds a child by name, or by a path of names split by '/'; inactive children count.
		/// </summary>
		public Transform FindChild(string name)
		{
			Transform t = this;
			foreach (string part in name.Split('/'))
				t = t?.children.FirstOrDefault(c => c.name == part);
			return t;
		}
	}
}
