// Stands in for the Unity engine: logging, input, screen, device, time, attributes, and the parts that
// draw, simulate or sound (here plain state holders: nothing is drawn or heard; a body only falls).
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine(message); }
		public static void LogWarning(object message) { Console.WriteLine("Warning: " + message); }
		public static void LogError(object message) { Console.WriteLine("Error: " + message); }
		public static void Break() { Console.WriteLine("Debug.Break"); }
	}

	public enum KeyCode { Escape = 27 }

	public static class Input
	{
		internal static readonly HashSet<KeyCode> pressed = new HashSet<KeyCode>(), next = new HashSet<KeyCode>();

		/// <summary>
		/// A key counts as pressed only on the frame after EngineHost.PressKey, so GetKey acts like
		/// GetKeyDown; in Unity GetKey stays true while the key is held.
		/// </summary>
		public static bool GetKey(KeyCode key) { return pressed.Contains(key); }
		public static bool GetKeyDown(KeyCode key) { return pressed.Contains(key); }
	}

	public struct Resolution
	{
		public int height;
	}

	public static class Screen
	{
		/// <summary>
		/// Always 1280 high here, unlike Unity, which reports the display.
		/// </summary>
		public static Resolution currentResolution { get { return new Resolution { height = 1280 }; } }
	}

	public static class SystemInfo
	{
		internal static string id;

		// Made once per data folder and kept there.
		public static string deviceUniqueIdentifier
		{
			get
			{
				if (id != null) return id;
				string file = Path.Combine(Application.persistentDataPath, "device_id");
				if (!File.Exists(file)) File.WriteAllText(file, Guid.NewGuid().ToString("N"));
				return id = File.ReadAllText(file).Trim();
			}
		}
	}

	public static class Time
	{
		public static float deltaTime { get; internal set; }
		public static float time { get { return (float)EngineCore.time; } }
		public static float timeScale { get; set; } = 1f;
	}

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class SerializeField : Attribute { }

	public static class AndroidJNI
	{
		public static int AttachCurrentThread() { return 0; }
	}

	public class Material : Object
	{
		public Color color = Color.white;
	}

	public class Texture2D : Object { }

	public class Camera : Behaviour { }

	public class AudioListener : Behaviour { }

	public class Renderer : Component
	{
		public bool enabled = true;
	}

	public class Collider : Component
	{
		public bool enabled = true;
	}

	public class BoxCollider : Collider
	{
		public Vector3 center, size = Vector3.one;

		public Vector3 extents { get { return size * 0.5f; } set { size = value * 2f; } }
	}

	public enum ForceMode { Force }

	public class Rigidbody : Component
	{
		public bool isKinematic, detectCollisions = true;
		public Vector3 velocity;

		/// <summary>
		/// Forces and torques are ignored here; in Unity they change the body's motion.
		/// </summary>
		public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force) { }
		public void AddTorque(Vector3 torque) { }
	}

	public class ParticleSystem : Component
	{
		bool playing;
		public bool enableEmission = true;

		public void Play() { playing = true; }
		public void Stop(bool withChildren = true) { playing = false; }
		public void Clear() { }
	}

	public class ParticleEmitter : Component
	{
		public bool enabled = true, emit = true;

		public void ClearParticles() { }
	}

	public class Animation : Behaviour
	{
		string clip;

		// Clips have no length here: an animation is done as soon as it is played.
		public bool isPlaying { get { return false; } }
		public void Play(string animation) { clip = animation; }
		public void Stop() { clip = null; }
	}
}
