// Stands in for the Unity engine: the host's side (scene table, frame loop, keys, pause and quit) and the
// engine's own bookkeeping of the scene, life cycle, destroying and coroutines.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	public static class EngineHost
	{
		public const float Step = 1f / 30f;

		public static bool QuitRequested { get; private set; }

		public static IEnumerable<GameObject> SceneRoots { get { return EngineCore.objects.Where(g => g.transform.parent == null).ToArray(); } }

		public static void Reset(string dataPath)
		{
			foreach (GameObject g in EngineCore.objects.ToArray()) EngineCore.DestroyNow(g, false);
			EngineCore.Clear();
			Resources.cache.Clear();
			Time.deltaTime = 0f;
			Time.timeScale = 1f;
			Input.pressed.Clear();
			Input.next.Clear();
			QuitRequested = false;
			PlayerPrefs.data = null;
			SystemInfo.id = null;
			Random.seed = 0;
			Application.loadedLevelName = "";
			Application.backgroundLoadingPriority = ThreadPriority.Normal;
			Directory.CreateDirectory(dataPath);
			Application.persistentDataPath = dataPath;
		}

		public static void RegisterScene(string name, Action build) { EngineCore.scenes[name] = build; }

		public static void Frame() { EngineCore.Frame(); }

		public static void Run(float seconds)
		{
			for (int i = (int)Math.Round(seconds / Step); i > 0 && !QuitRequested; i--) EngineCore.Frame();
		}

		public static void PressKey(KeyCode k) { Input.next.Add(k); }

		public static void Pause(bool paused) { EngineCore.Broadcast("OnApplicationPause", paused); }

		public static void Quit()
		{
			if (QuitRequested) return;
			QuitRequested = true;
			EngineCore.Broadcast("OnApplicationQuit", null);
		}

		public static GameObject FindAny(string nameOrPath) { return EngineCore.FindPath(nameOrPath, false); }
	}

	internal static class EngineCore
	{
		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<Object> pendingDestroy = new List<Object>();
		internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
		internal static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		static readonly List<(string, bool)> pendingLoads = new List<(string, bool)>();
		internal static readonly List<AsyncOperation> asyncLoads = new List<AsyncOperation>();
		internal static int frame;
		internal static double time;
		static bool inFrame;

		internal static void Clear()
		{
			objects.Clear();
			pendingDestroy.Clear();
			coroutines.Clear();
			scenes.Clear();
			pendingLoads.Clear();
			asyncLoads.Clear();
			frame = 0;
			time = 0.0;
		}

		internal static object New(Type t)
		{
			bool plain = t.IsValueType || t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null;
			return plain ? Activator.CreateInstance(t, true) : RuntimeHelpers.GetUninitializedObject(t);
		}

		internal static void LogException(Exception e) { Console.WriteLine("Exception: " + e); }

		internal static IEnumerable<GameObject> Tree(GameObject root)
		{
			var list = new List<GameObject> { root };
			for (int i = 0; i < list.Count; i++) list.AddRange(list[i].transform.children.Select(t => t.gameObject));
			return list;
		}

		// Runs Awake, OnEnable and OnDisable as the behaviours of the tree become active or inactive.
		internal static void Refresh(GameObject root)
		{
			foreach (GameObject g in Tree(root))
				foreach (Component c in g.comps.ToArray()) if (c is MonoBehaviour mb) Sync(mb);
		}

		internal static void Sync(MonoBehaviour mb)
		{
			if (mb.destroyed) return;
			if (!mb.go.activeInHierarchy)
			{
				if (mb.onEnabled) { mb.onEnabled = false; mb.Receive("OnDisable", null); }
				mb.StopAllCoroutines();
				return;
			}
			if (!mb.awoken) { mb.awoken = true; mb.Receive("Awake", null); }
			if (mb.enabledFlag && !mb.onEnabled && mb.go.activeInHierarchy) { mb.onEnabled = true; mb.Receive("OnEnable", null); }
			else if (!mb.enabledFlag && mb.onEnabled) { mb.onEnabled = false; mb.Receive("OnDisable", null); }
		}

		internal static void AddToScene(GameObject root)
		{
			foreach (GameObject g in Tree(root)) { g.inScene = true; objects.Add(g); }
			Refresh(root);
		}

		internal static void DestroyNow(Object o, bool callbacks)
		{
			if ((object)o == null || o.destroyed) return;
			if (o is GameObject go)
			{
				foreach (GameObject g in Tree(go))
				{
					foreach (Component c in g.comps.ToArray()) Kill(c, callbacks);
					g.destroyed = true;
					objects.Remove(g);
				}
				go.transform.Attach(null);
			}
			else if (o is Transform) Debug.LogError("Can't destroy the Transform of " + o.name);
			else if (o is Component c) { Kill(c, callbacks); c.go.comps.Remove(c); }
			else o.destroyed = true;
		}

		static void Kill(Component c, bool callbacks)
		{
			if (c is MonoBehaviour mb)
			{
				mb.StopAllCoroutines();
				if (callbacks && mb.onEnabled) { mb.onEnabled = false; mb.Receive("OnDisable", null); }
				if (callbacks && mb.awoken) mb.Receive("OnDestroy", null);
			}
			c.destroyed = true;
		}

		internal static void LoadLevel(string name, bool additive)
		{
			if (inFrame) { pendingLoads.Add((name, additive)); return; }
			if (!scenes.TryGetValue(name, out Action build)) { Debug.LogError("Level '" + name + "' couldn't be loaded"); return; }
			if (!additive)
			{
				foreach (GameObject g in objects.ToArray()) if (g.transform.parent == null && !g.keep) DestroyNow(g, true);
				Application.loadedLevelName = name;
			}
			build();
		}

		static List<MonoBehaviour> Behaviours()
		{
			var list = new List<MonoBehaviour>();
			foreach (GameObject g in objects.ToArray())
				if (g.activeInHierarchy) list.AddRange(g.comps.OfType<MonoBehaviour>());
			return list;
		}

		static bool Running(MonoBehaviour mb) { return !mb.destroyed && mb.enabledFlag && mb.go.activeInHierarchy; }

		internal static void Broadcast(string message, object value)
		{
			foreach (MonoBehaviour mb in Behaviours()) if (!mb.destroyed) mb.Receive(message, value);
		}

		internal static void Frame()
		{
			inFrame = true;
			frame++;
			AsyncOperation[] loading = asyncLoads.ToArray();
			pendingLoads.AddRange(loading.Select(op => (op.level, true)));
			asyncLoads.Clear();
			// Every frame lasts a fixed Step scaled by timeScale, while Unity measures the real
			// time between frames.
			Time.deltaTime = EngineHost.Step * Time.timeScale;
			time += Time.deltaTime;
			Input.pressed.Clear();
			Input.pressed.UnionWith(Input.next);
			Input.next.Clear();
			List<MonoBehaviour> live = Behaviours();
			foreach (MonoBehaviour mb in live)
				if (Running(mb) && !mb.started) { mb.started = true; mb.Receive("Start", null); }
			foreach (MonoBehaviour mb in live) if (Running(mb) && mb.started) mb.Receive("Update", null);
			foreach (Coroutine c in coroutines.ToArray())
			{
				if (c.done) continue;
				if (c.owner.destroyed || !c.owner.go.activeInHierarchy) c.done = true;
				else if (c.Ready()) c.Step();
			}
			coroutines.RemoveAll(c => c.done);
			// A body that is not kinematic falls under the engine's default gravity.
			foreach (Rigidbody rb in objects.ToArray().Where(g => g.activeInHierarchy).SelectMany(g => g.comps.OfType<Rigidbody>()))
			{
				// Only gravity moves a body here, applied after Update and coroutines; Unity's
				// physics also applies forces and collisions and runs in fixed steps before
				// Update.
				rb.velocity = rb.isKinematic ? Vector3.zero : rb.velocity + new Vector3(0f, -9.81f, 0f) * Time.deltaTime;
				rb.transform.position += rb.velocity * Time.deltaTime;
			}
			foreach (MonoBehaviour mb in live) if (Running(mb) && mb.started) mb.Receive("LateUpdate", null);
			while (pendingDestroy.Count > 0)
			{
				Object o = pendingDestroy[0];
				pendingDestroy.RemoveAt(0);
				DestroyNow(o, true);
			}
			inFrame = false;
			while (pendingLoads.Count > 0)
			{
				var (name, additive) = pendingLoads[0];
				pendingLoads.RemoveAt(0);
				LoadLevel(name, additive);
			}
			foreach (AsyncOperation op in loading) op.done = true;
		}

		internal static GameObject FindPath(string path, bool activeOnly)
		{
			bool rooted = path.StartsWith("/");
			string[] parts = path.TrimStart('/').Split(new[] { '/' }, 2);
			GameObject fallback = null;
			foreach (GameObject g in objects.ToArray())
			{
				if (g.name != parts[0] || rooted && g.transform.parent != null) continue;
				Transform t = parts.Length > 1 ? g.transform.Find(parts[1]) : g.transform;
				if (t == null) continue;
				if (t.gameObject.activeInHierarchy) return t.gameObject;
				if (!activeOnly && fallback == null) fallback = t.gameObject;
			}
			return fallback;
		}
	}
}
