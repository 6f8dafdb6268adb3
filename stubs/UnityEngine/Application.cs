// Stands in for the Unity engine: Application, the levels built from the host's scene table (an async load ends
// with the frame after the one that asks for it), quitting, paths.
namespace UnityEngine
{
	public enum ThreadPriority { Low, BelowNormal, Normal, High }

	public static class Application
	{
		public static bool isEditor { get { return false; } }
		public static string persistentDataPath { get; internal set; } = "";
		public static string loadedLevelName { get; internal set; } = "";
		public static ThreadPriority backgroundLoadingPriority { get; set; } = ThreadPriority.Normal;

		public static float GetStreamProgressForLevel(string levelName) { return EngineCore.scenes.ContainsKey(levelName) ? 1f : 0f; }

		public static void LoadLevel(string name) { EngineCore.LoadLevel(name, false); }
		public static void LoadLevelAdditive(string name) { EngineCore.LoadLevel(name, true); }

		public static AsyncOperation LoadLevelAdditiveAsync(string levelName)
		{
			var op = new AsyncOperation { level = levelName };
			EngineCore.asyncLoads.Add(op);
			return op;
		}

		public static void Quit() { EngineHost.Quit(); }
		public static void OpenURL(string url) { Debug.Log("Application.OpenURL: " + url); }
	}
}
