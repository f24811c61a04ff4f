// Stand-in for the Unity engine's player loop and Time: the scene, the frame (Start, Update, coroutines,
// Invoke timers, LateUpdate, end-of-frame destruction) and the messages found by reflection.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Time
	{
		public static float time { get; internal set; }
		public static float deltaTime { get; internal set; }
	}

	/// <summary>
	/// The host's side of the engine: runs frames of a fixed 1/60 s and lists the scene's root objects.
	/// </summary>
	public static class EngineLoop
	{
		const double Frame = 1.0 / 60;
		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
		internal static readonly List<Timer> invokes = new List<Timer>();
		static readonly List<Object> doomed = new List<Object>();
		internal static double now;
		static int frameCount;

		internal class Timer
		{
			public MonoBehaviour owner;
			public string method;
			public double at;
		}

		public static IEnumerable<GameObject> Objects => objects.Where(g => g.transform.parent == null).ToArray();

		public static void Step()
		{
			now += Frame;
			Time.deltaTime = (float)Frame;
			Time.time = (float)now;
			frameCount++;
			foreach (Component c in Live().Where(c => !c.started))
			{
				c.started = true;
				Messages.Invoke(c, "Start");
			}
			Each("Update");
			foreach (Coroutine c in coroutines.ToArray())
			{
				if (!c.done && c.frame != frameCount && Ready(c))
					Advance(c);
			}
			coroutines.RemoveAll(c => c.done);
			foreach (Timer t in invokes.ToArray())
			{
				if (!t.owner)
					invokes.Remove(t);
				else if (t.at <= now && invokes.Remove(t))
					Messages.Invoke(t.owner, t.method, null, true);
			}
			Each("LateUpdate");
			Each("OnGUI");
			Input.EndFrame();
			Object[] ends = doomed.ToArray();
			doomed.Clear();
			foreach (Object o in ends)
				DestroyNow(o);
		}

		public static void Run(int frames)
		{
			for (int i = 0; i < frames; i++)
				Step();
		}

		public static void RunSeconds(float seconds) => Run((int)Math.Ceiling(seconds / Frame - 1e-6));

		/// <summary>
		/// Sends OnApplicationPause(paused) to every enabled component, as the player does when the app loses
		/// or regains the foreground.
		/// </summary>
		public static void Pause(bool paused)
		{
			foreach (Component c in Live())
				Messages.Invoke(c, "OnApplicationPause", paused);
		}

		/// <summary>
		/// Destroys every object at once and clears timers, coroutines, input and Time.
		/// </summary>
		public static void Reset()
		{
			foreach (GameObject g in Objects)
				DestroyNow(g);
			objects.Clear();
			coroutines.Clear();
			invokes.Clear();
			doomed.Clear();
			now = 0;
			Time.time = Time.deltaTime = 0;
			frameCount = 0;
			Input.Clear();
		}

		static IEnumerable<Component> Live() => objects.ToArray().SelectMany(g => g.components.ToArray()).ToList().Where(c => c.live && !c.destroyed);

		static void Each(string message)
		{
			foreach (Component c in Live().Where(c => c.started))
				Messages.Invoke(c, message);
		}

		/// <summary>
		/// Brings a component in line with its object: Awake on the first activation, then OnEnable or
		/// OnDisable as it turns on or off; coroutines stop when the object goes inactive.
		/// </summary>
		internal static void Refresh(Component c)
		{
			if (c.destroyed)
				return;
			if (!c.awoken && c.gameObject.activeInHierarchy)
			{
				c.awoken = true;
				Messages.Invoke(c, "Awake");
			}
			bool active = c.gameObject.activeInHierarchy, want = active && !c.destroyed && (!(c is Behaviour b) || b.en);
			if (want != c.live)
			{
				c.live = want;
				Messages.Invoke(c, want ? "OnEnable" : "OnDisable");
			}
			if (!active && c is MonoBehaviour m)
				m.StopAllCoroutines();
		}

		internal static void Refresh(GameObject go)
		{
			foreach (Component c in go.components.ToArray())
				Refresh(c);
			foreach (Transform t in go.transform.children.ToArray())
				Refresh(t.gameObject);
		}

		internal static void DestroyLater(Object obj)
		{
			if (!(obj is null))
				doomed.Add(obj);
		}

		/// <summary>
		/// Ends an object now: OnDisable and OnDestroy run on its components and its children's, its coroutines
		/// and timers stop, and it leaves the scene; from then on it compares equal to null.
		/// </summary>
		internal static void DestroyNow(Object o)
		{
			if (o is null || o.destroyed)
				return;
			if (o is GameObject go)
			{
				foreach (Component c in go.components.ToArray())
					End(c);
				foreach (Transform t in go.transform.children.ToArray())
					DestroyNow(t.gameObject);
				go.transform.SetParent(null, false, false);
				objects.Remove(go);
			}
			else if (o is Transform)
			{
				Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead.");
				return;
			}
			else if (o is Component comp)
			{
				End(comp);
				comp.gameObject.components.Remove(comp);
			}
			o.destroyed = true;
		}

		static void End(Component c)
		{
			if (c.live)
			{
				c.live = false;
				Messages.Invoke(c, "OnDisable");
			}
			if (c.awoken)
				Messages.Invoke(c, "OnDestroy");
			c.destroyed = true;
			if (c is MonoBehaviour m)
				m.StopAllCoroutines();
		}

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string method)
		{
			if (routine == null || !owner.gameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine '" + method + "' couldn't be started: " + (routine == null ? "no routine" : "the game object '" + owner.name + "' is inactive!"));
				return null;
			}
			var c = new Coroutine { owner = owner, routine = routine, method = method };
			coroutines.Add(c);
			Advance(c);
			return c;
		}

		static bool Ready(Coroutine c)
		{
			switch (c.wait)
			{
				case WaitForSeconds _: return now >= c.resumeAt;
				case Coroutine k: return k.done;
				case WWW w: return w.isDone;
				default: return true;
			}
		}

		/// <summary>
		/// Runs the routine to its next yield. A yielded IEnumerator runs as a nested coroutine; a coroutine
		/// waiting on another resumes as soon as that one ends.
		/// </summary>
		static void Advance(Coroutine c)
		{
			if (!c.owner || !c.owner.gameObject.activeInHierarchy)
			{
				c.done = true;
				return;
			}
			c.frame = frameCount;
			object y;
			try
			{
				if (!c.routine.MoveNext())
				{
					Finish(c);
					return;
				}
				y = c.routine.Current;
			}
			catch (Exception e)
			{
				Debug.LogException(e);
				Finish(c);
				return;
			}
			if (c.done)
				return;
			if (y is WaitForSeconds w)
				c.resumeAt = now + w.seconds;
			else if (y is IEnumerator e)
				y = StartCoroutine(c.owner, e, null);
			if (y is Coroutine k && !k.done)
				k.waiter = c;
			c.wait = y;
		}

		static void Finish(Coroutine c)
		{
			c.done = true;
			if (c.waiter != null && !c.waiter.done && c.waiter.wait == c)
				Advance(c.waiter);
		}
	}

	/// <summary>
	/// Calls a component's own methods by name, private ones and those of base classes included; an exception
	/// one throws is logged, as the engine does.
	/// </summary>
	internal static class Messages
	{
		static readonly Dictionary<(Type, string), MethodInfo> cache = new Dictionary<(Type, string), MethodInfo>();

		internal static MethodInfo Find(Type type, string name)
		{
			if (!cache.TryGetValue((type, name), out MethodInfo m))
			{
				for (Type t = type; m == null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
					m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
						.FirstOrDefault(x => x.Name == name && x.GetParameters().Length <= 1);
				cache[(type, name)] = m;
			}
			return m;
		}

		internal static object Invoke(Component c, string name, object arg = null, bool require = false)
		{
			MethodInfo m = Find(c.GetType(), name);
			if (m == null)
			{
				if (require)
					Debug.LogError("Trying to Invoke method: " + c.GetType().Name + "." + name + " couldn't be called.");
				return null;
			}
			Type p = m.GetParameters().FirstOrDefault()?.ParameterType;
			try
			{
				return m.Invoke(c, p == null ? null : new[] { arg ?? (p.IsValueType ? Activator.CreateInstance(p) : null) });
			}
			catch (Exception e)
			{
				Debug.LogException(e is TargetInvocationException ? e.InnerException : e);
				return null;
			}
		}

		internal static void Send(GameObject go, string name, object value, SendMessageOptions options)
		{
			bool found = false;
			foreach (MonoBehaviour c in go.activeInHierarchy ? go.components.OfType<MonoBehaviour>().ToArray() : new MonoBehaviour[0])
			{
				if (!c.destroyed && Find(c.GetType(), name) != null)
				{
					found = true;
					Invoke(c, name, value);
				}
			}
			if (!found && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + name + " has no receiver!");
		}
	}
}
