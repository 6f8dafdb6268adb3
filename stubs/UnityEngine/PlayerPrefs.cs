// Stands in for the Unity engine: PlayerPrefs, kept in playerprefs.json in the data folder, written on each change.
using System.IO;
using Newtonsoft.Json.Linq;

namespace UnityEngine
{
	public static class PlayerPrefs
	{
		internal static JObject data;

		static string FilePath { get { return Path.Combine(Application.persistentDataPath, "playerprefs.json"); } }

		static JObject Data
		{
			get
			{
				if (data == null) data = File.Exists(FilePath) ? JObject.Parse(File.ReadAllText(FilePath)) : new JObject();
				return data;
			}
		}

		static void Set(string key, JToken value)
		{
			Data[key] = value;
			File.WriteAllText(FilePath, data.ToString());
		}

		static JToken Get(string key, JTokenType type)
		{
			return Data.TryGetValue(key, out JToken t) && (t.Type == type || type == JTokenType.Float && t.Type == JTokenType.Integer) ? t : null;
		}

		public static bool HasKey(string key) { return Data.ContainsKey(key); }
		public static string GetString(string key, string defaultValue = "") { return (string)Get(key, JTokenType.String) ?? defaultValue; }
		public static int GetInt(string key, int defaultValue = 0) { return (int?)Get(key, JTokenType.Integer) ?? defaultValue; }
		public static float GetFloat(string key, float defaultValue = 0f) { return (float?)Get(key, JTokenType.Float) ?? defaultValue; }
		public static void SetString(string key, string value) { Set(key, value); }
		public static void SetInt(string key, int value) { Set(key, value); }
		public static void SetFloat(string key, float value) { Set(key, value); }

		public static void DeleteAll()
		{
			data = new JObject();
			File.WriteAllText(FilePath, data.ToString());
		}
	}
}
