// Stand-in for the Unity engine's MonoBehaviour, Coroutine, YieldInstruction, WaitForSeconds and CustomYieldInstruction.
using System.Collections;
using System.Linq;

namespace UnityEngine
{
	public class YieldInstruction
	{
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	/// <summary>
	/// A coroutine waits on it while keepWaiting is true.
	/// </summary>
	public abstract class CustomYieldInstruction : IEnumerator
	{
		public abstract bool keepWaiting { get; }
		public object Current => null;
		public bool MoveNext() => keepWaiting;
		public void Reset() { }
	}

	/// <summary>
	/// A running coroutine: its routine, what it waits on, and the coroutine waiting for it to finish.
	/// </summary>
	public sealed class Coroutine : YieldInstruction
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
		public void StopCoroutine(IEnumerator routine) => Stop(c => c.routine == routine);
		public void StopCoroutine(Coroutine routine) => Stop(c => c == routine);
		public void StopAllCoroutines() => Stop(c => true);

		void Stop(System.Func<Coroutine, bool> which)
		{
			foreach (Coroutine c in EngineLoop.coroutines.Where(c => c.owner == (object)this && which(c)))
				c.done = true;
		}

		public void Invoke(string methodName, float time) => InvokeRepeating(methodName, time, 0f);
		public void InvokeRepeating(string methodName, float time, float repeatRate)
		{
			EngineLoop.invokes.Add(new EngineLoop.Timer { owner = this, method = methodName, at = EngineLoop.now + time, rate = repeatRate });
		}
		public void CancelInvoke() => EngineLoop.invokes.RemoveAll(t => t.owner == (object)this);
		public void CancelInvoke(string methodName) => EngineLoop.invokes.RemoveAll(t => t.owner == (object)this && t.method == methodName);
		public bool IsInvoking() => EngineLoop.invokes.Any(t => t.owner == (object)this);
		public bool IsInvoking(string methodName) => EngineLoop.invokes.Any(t => t.owner == (object)this && t.method == methodName);
	}
}
