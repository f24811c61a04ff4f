// Stand-in for the Unity engine's SpriteRenderer, Animator, ParticleSystem, Texture, Texture2D,
// TextureWrapMode, Sprite, Gizmos and GUI. They hold the state the scripts set and read; nothing is rendered.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum TextureWrapMode { Clamp }

	public class Texture : Object
	{
		public int width { get; protected set; }
		public int height { get; protected set; }
		public TextureWrapMode wrapMode { get; set; }
	}

	public class Texture2D : Texture
	{
		public Texture2D(int width, int height)
		{
			this.width = width;
			this.height = height;
		}
	}

	public sealed class Sprite : Object
	{
		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) => new Sprite();
	}

	public class SpriteRenderer : Component
	{
		public bool enabled = true;
	}

	/// <summary>
	/// Keeps the parameters the scripts set; there are no states or clips to play.
	/// </summary>
	public class Animator : Behaviour
	{
		readonly Dictionary<string, bool> parameters = new Dictionary<string, bool>();
		public float speed = 1;

		public void SetBool(string name, bool value) => parameters[name] = value;
		public bool GetBool(string name) => parameters.TryGetValue(name, out bool v) && v;
	}

	public class ParticleSystem : Component
	{
		public struct EmissionModule
		{
			readonly ParticleSystem system;
			internal EmissionModule(ParticleSystem system) { this.system = system; }
			public bool enabled { get => system.emitting; set => system.emitting = value; }
		}

		[SerializeField] bool emitting = true;
		public bool isPlaying { get; private set; }
		public EmissionModule emission => new EmissionModule(this);

		public void Play(bool withChildren = true) => Set(withChildren, true);
		public void Stop(bool withChildren = true) => Set(withChildren, false);

		void Set(bool withChildren, bool playing)
		{
			foreach (ParticleSystem p in withChildren ? GetComponentsInChildren<ParticleSystem>(true) : new[] { this })
				p.isPlaying = playing;
		}
	}

	/// <summary>
	/// Gizmos are drawn only in the editor's scene view, which this engine has not; the colour is kept.
	/// </summary>
	public static class Gizmos
	{
		public static Color color { get; set; } = Color.white;
		public static void DrawWireCube(Vector3 center, Vector3 size) { }
	}

	/// <summary>
	/// Immediate-mode GUI: nothing is drawn and there is no pointer over it, so a button is never pressed.
	/// </summary>
	public static class GUI
	{
		public static Color color { get; set; } = Color.white;
		public static bool Button(Rect position, string text) => false;
	}
}
