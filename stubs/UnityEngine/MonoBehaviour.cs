// Stands in for the Unity engine: MonoBehaviour, the base of game scripts, whose messages are found by name.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, started, onEnabled;


		static readonly Dictionary<(Type, string), MethodInfo[]> methods = new Dictionary<(Type, string), MethodInfo[]>();

		// Methods of that name with at most one parameter, any visibility, most derived first.
		static MethodInfo[] Methods(Type type, string name)
		{
			if (methods.TryGetValue((type, name), out MethodInfo[] found)) return found;
			var list = new List<MethodInfo>();
			for (Type t = type; t != typeof(MonoBehaviour); t = t.BaseType)
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (m.Name == name && m.GetParameters().Length <= 1 && !m.IsAbstract) list.Add(m);
			return methods[(type, name)] = list.ToArray();
		}

		static bool Fits(MethodInfo m, object value)
		{
			ParameterInfo[] ps = m.GetParameters();
			return ps.Length == 1 ? value != null && ps[0].ParameterType.IsInstanceOfType(value) : value == null;
		}

		static MethodInfo Pick(MethodInfo[] found, object value)
		{
			MethodInfo best = null;
			foreach (MethodInfo m in found) if (best == null || Fits(m, value) && !Fits(best, value)) best = m;
			return best;
		}

		static object[] Args(MethodInfo m, object value)
		{
			ParameterInfo[] ps = m.GetParameters();
			if (ps.Length == 0) return null;
			return new[] { value != null || !ps[0].ParameterType.IsValueType ? value : Activator.CreateInstance(ps[0].ParameterType) };
		}

		// Calls the message by name, passing the value to a one-parameter method; an IEnumerator result runs as a coroutine.
		internal bool Receive(string name, object value)
		{
			MethodInfo m = Pick(Methods(GetType(), name), value);
			if (m == null) return false;
			try
			{
				// Any message returning IEnumerator, Update included, runs here as a coroutine;
				// Unity does so only for some messages, such as Start.
				if (m.Invoke(this, Args(m, value)) is IEnumerator routine) StartCoroutine(routine);
			}
			catch (TargetInvocationException e) { EngineCore.LogException(e.InnerException); }
			catch (ArgumentException e) { EngineCore.LogException(e); }
			return true;
		}

		public Coroutine StartCoroutine(IEnumerator routine) { return Coroutine.Start(this, routine, null); }

		public Coroutine StartCoroutine(string methodName, object value = null)
		{
			MethodInfo m = Pick(Array.FindAll(Methods(GetType(), methodName), x => typeof(IEnumerator).IsAssignableFrom(x.ReturnType)), value);
			if (m != null) return Coroutine.Start(this, (IEnumerator)m.Invoke(this, Args(m, value)), methodName);
			Debug.LogError("Coroutine '" + methodName + "' couldn't be started! (" + GetType().Name + ")");
			return null;
		}

		public void StopCoroutine(string methodName)
		{
			foreach (Coroutine c in EngineCore.coroutines.ToArray())
				if ((object)c.owner == this && c.method == methodName) c.done = true;
		}

		public void StopAllCoroutines()
		{
			foreach (Coroutine c in EngineCore.coroutines.ToArray()) if ((object)c.owner == this) c.done = true;
		}
	}
}
