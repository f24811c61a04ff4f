// Stand-in for the Unity engine's MonoBehaviour, Coroutine and WaitForSeconds.
using System.Collections;
using System.Linq;

namespace UnityEngine
{
	public sealed class WaitForSeconds
	{
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	/// <summary>
	/// A running coroutine: its routine, what it waits on, and the coroutine waiting for it to finish.
	/// </summary>
	public sealed class Coroutine
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal string method;
		internal object wait;
		internal double resumeAt;
		internal int frame;
		internal Coroutine waiter;
		internal bool done;
	}

	public class MonoBehaviour : Behaviour
	{
		/// <summary>
		/// Runs the routine at once up to its first yield; an inactive object starts none.
		/// </summary>
		public Coroutine StartCoroutine(IEnumerator routine) => EngineLoop.StartCoroutine(this, routine, null);
		public Coroutine StartCoroutine(string methodName, object value = null)
			=> EngineLoop.StartCoroutine(this, Messages.Invoke(this, methodName, value, true) as IEnumerator, methodName);
		public void StopCoroutine(string methodName) => Stop(c => c.method == methodName);
		public void StopAllCoroutines() => Stop(c => true);

		void Stop(System.Func<Coroutine, bool> which)
		{
			foreach (Coroutine c in EngineLoop.coroutines.Where(c => c.owner == (object)this && which(c)))
				c.done = true;
		}

		public void Invoke(string methodName, float time)
		{
			EngineLoop.invokes.Add(new EngineLoop.Timer { owner = this, method = methodName, at = EngineLoop.now + time });
		}
	}
}
