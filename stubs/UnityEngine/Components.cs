// Stand-in for the Unity engine's Renderer, SpriteRenderer, Animator, ParticleSystem, Texture, Texture2D,
// TextureWrapMode, Sprite, Gizmos and GUI. They hold the state the scripts set and read; nothing is rendered.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum TextureWrapMode { Repeat = 0, Clamp = 1, Mirror = 2, MirrorOnce = 3 }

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
		public Texture2D texture { get; private set; }
		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) => new Sprite { texture = texture };
	}

	public class Renderer : Component
	{
		public bool enabled = true;
	}

	public class SpriteRenderer : Renderer
	{
		public Sprite sprite;
		public Color color = Color.white;
		public bool flipX, flipY;
	}

	/// <summary>
	/// Keeps the parameters the scripts set; there are no states or clips to play.
	/// </summary>
	public class Animator : Behaviour
	{
		readonly Dictionary<string, float> parameters = new Dictionary<string, float>();
		public float speed = 1;

		public void SetFloat(string name, float value) => parameters[name] = value;
		public float GetFloat(string name) => parameters.TryGetValue(name, out float v) ? v : 0;
		public void SetInteger(string name, int value) => parameters[name] = value;
		public int GetInteger(string name) => (int)GetFloat(name);
		public void SetBool(string name, bool value) => parameters[name] = value ? 1 : 0;
		public bool GetBool(string name) => GetFloat(name) != 0;
		public void SetTrigger(string name) => SetBool(name, true);
		public void ResetTrigger(string name) => SetBool(name, false);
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
