// Stand-in for Unity's runtime services and built-in components (not Unity's code): Time, Screen,
// SleepTimeout, SystemInfo (no gyroscope here), Input, Debug, PlayerPrefs (in memory), Resources
// (.wav clips beside the program), audio that plays nothing audible, materials, sprites, sphere
// colliders, rigidbody constraints and the Animator's bools.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace UnityEngine
{
	public static class Time
	{
		public static float timeScale = 1;
		public static float deltaTime;
		public static float time;
		public static int frameCount;
	}

	public static class Screen
	{
		public static int sleepTimeout;
	}

	public static class SleepTimeout
	{
		public const int NeverSleep = -1;
	}

	public static class SystemInfo
	{
		public static bool supportsGyroscope => false;
	}

	public class Gyroscope
	{
		public bool enabled;
	}

	public static class Input
	{
		public static readonly Gyroscope gyro = new Gyroscope ();
	}

	public static class Debug
	{
		public static void Log (object message) => Console.WriteLine (message);
		public static void LogWarning (object message) => Console.WriteLine ("Warning: " + message);
		public static void LogError (object message) => Console.WriteLine ("Error: " + message);
	}

	public static class PlayerPrefs
	{
		static readonly Dictionary<string, int> ints = new Dictionary<string, int> ();
		public static int GetInt (string key, int defaultValue = 0) => ints.TryGetValue (key, out int v) ? v : defaultValue;
		public static void SetInt (string key, int value) => ints[key] = value;
		public static bool HasKey (string key) => ints.ContainsKey (key);
		public static void DeleteAll () => ints.Clear ();
	}

	public static class Resources
	{
		/// <summary>Loads the .wav files of Resources/path beside the program as clips named after their files.</summary>
		public static Object[] LoadAll (string path)
		{
			string dir = Path.Combine (AppContext.BaseDirectory, "Resources", path);
			if (!Directory.Exists (dir))
				return new Object[0];
			return Directory.GetFiles (dir, "*.wav").OrderBy (f => f)
				.Select (f => new AudioClip { name = Path.GetFileNameWithoutExtension (f), length = WavSeconds (File.ReadAllBytes (f)) })
				.ToArray ();
		}

		static float WavSeconds (byte[] b)
		{
			int byteRate = 0;
			for (int i = 12; i + 8 <= b.Length; i += 8 + BitConverter.ToInt32 (b, i + 4)) {
				string id = Encoding.ASCII.GetString (b, i, 4);
				if (id == "fmt ")
					byteRate = BitConverter.ToInt32 (b, i + 16);
				if (id == "data")
					return byteRate > 0 ? BitConverter.ToInt32 (b, i + 4) / (float)byteRate : 0;
			}
			return 0;
		}
	}

	public class AudioClip : Object
	{
		internal AudioClip () { }
		public float length { get; internal set; }
	}

	/// <summary>Plays nothing audible; isPlaying lasts from Play until Stop or the end of a non-looping clip.</summary>
	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool loop, mute;
		public float pitch = 1, volume = 1, spatialBlend;
		bool playing;
		float playedAt, oneShotEnd = -1;

		public bool isPlaying => playing && (loop || Time.time - playedAt < clip.length) || Time.time < oneShotEnd;
		public void Play ()
		{
			playing = clip != null;
			playedAt = Time.time;
		}
		public void Stop ()
		{
			playing = false;
			oneShotEnd = -1;
		}
		/// <summary>The stand-in's own, for the host's screen: the clip of the latest PlayOneShot.</summary>
		public AudioClip oneShotClip { get; private set; }
		public void PlayOneShot (AudioClip c)
		{
			if (c == null)
				return;
			oneShotClip = c;
			oneShotEnd = Math.Max (oneShotEnd, Time.time + c.length);
		}
	}

	public class Texture : Object { }

	public class Texture2D : Texture
	{
		public Texture2D (int width, int height) { }
	}

	public class Sprite : Object
	{
		public Texture2D texture;
	}

	public class Material : Object
	{
		public Color color = Color.white;
		public Texture mainTexture;
	}

	public class SpriteRenderer : Component
	{
		public Color color = Color.white;
	}

	public class MeshRenderer : Component
	{
		public Material sharedMaterial;
	}

	public class Collider : Behaviour
	{
		public bool isTrigger;
	}

	/// <summary>The only collider shape here: a sphere at its object's world position.</summary>
	public class SphereCollider : Collider
	{
		public float radius = 0.5f;
	}

	[Flags]
	public enum RigidbodyConstraints
	{
		None = 0, FreezePositionX = 2, FreezePositionY = 4, FreezePositionZ = 8,
		FreezeRotationX = 16, FreezeRotationY = 32, FreezeRotationZ = 64,
		FreezePosition = 14, FreezeRotation = 112, FreezeAll = 126
	}

	public class Rigidbody : Component
	{
		public RigidbodyConstraints constraints;
	}

	public class Animator : Behaviour
	{
		readonly Dictionary<string, bool> bools = new Dictionary<string, bool> ();
		public void SetBool (string name, bool value) => bools[name] = value;
		public bool GetBool (string name) => bools.TryGetValue (name, out bool v) && v;
	}
}
