// Stands in for the Unity engine: coroutines and what they can wait for, run once a frame by the engine.
using System;
using System.Collections;

namespace UnityEngine
{
	public class YieldInstruction { }

	public class WaitForSeconds : YieldInstruction
	{
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public class AsyncOperation : YieldInstruction
	{
		internal string level;
		internal bool done;
		public bool isDone { get { return done; } }
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal string method;
		internal bool done;
		object wait;
		int yieldFrame;
		double until;

		internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine, string method)
		{
			if (!owner.gameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
				return null;
			}
			var c = new Coroutine { owner = owner, routine = routine, method = method };
			EngineCore.coroutines.Add(c);
			c.Step();
			return c;
		}

		internal void Step()
		{
			try
			{
				if (!routine.MoveNext()) { done = true; return; }
			}
			catch (Exception e) { done = true; EngineCore.LogException(e); return; }
			wait = routine.Current;
			yieldFrame = EngineCore.frame;
			if (wait is WaitForSeconds w) until = EngineCore.time + w.seconds - 1e-4;
			else if (wait is IEnumerator nested) wait = owner.StartCoroutine(nested);
		}

		internal bool Ready()
		{
			if (EngineCore.frame <= yieldFrame) return false;
			if (wait is WaitForSeconds) return EngineCore.time >= until;
			if (wait is Coroutine c) return c.done;
			if (wait is WWW www) www.Wait();
			return true;
		}
	}
}
