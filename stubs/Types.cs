// Stand-in for the Unity engine; no part of the game. Values, built-in components and the engine's
// static services, with only the members that the game calls.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public struct Vector2
	{
		public float x, y;
		public Vector2(float x, float y) { this.x = x; this.y = y; }
	}

	public struct Vector3
	{
		public float x, y, z;
		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }

		public static Vector3 zero => new Vector3(0, 0, 0);
		public static Vector3 one => new Vector3(1, 1, 1);
		public static Vector3 up => new Vector3(0, 1, 0);
		public static Vector3 forward => new Vector3(0, 0, 1);
		public static Vector3 left => new Vector3(-1, 0, 0);

		public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
		public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
		public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
		public static Vector3 operator /(Vector3 a, float d) => new Vector3(a.x / d, a.y / d, a.z / d);
		// Equal when the difference is too small to matter, as in Unity.
		public static bool operator ==(Vector3 a, Vector3 b) { Vector3 d = a - b; return d.x * d.x + d.y * d.y + d.z * d.z < 1e-10f; }
		public static bool operator !=(Vector3 a, Vector3 b) => !(a == b);
		public override bool Equals(object other) => other is Vector3 v && this == v;
		public override int GetHashCode() => (x, y, z).GetHashCode();
		public override string ToString() => FormattableString.Invariant($"({x:0.00}, {y:0.00}, {z:0.00})");
	}

	public struct Color
	{
		public float r, g, b, a;
		public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }

		public static Color white => new Color(1, 1, 1, 1);
		public static Color operator +(Color x, Color y) => new Color(x.r + y.r, x.g + y.g, x.b + y.b, x.a + y.a);
		public static Color operator -(Color x, Color y) => new Color(x.r - y.r, x.g - y.g, x.b - y.b, x.a - y.a);
		public static Color operator /(Color x, float d) => new Color(x.r / d, x.g / d, x.b / d, x.a / d);
	}

	public class Sprite : Object { }
	public class AudioClip : Object { }
	public class Material : Object { public Color color; }

	/// <summary>The box of its object's world position and world scale.</summary>
	public class Collider : Component
	{
		public bool isTrigger;

		internal bool Touches(Collider other)
		{
			Vector3 d = transform.position - other.transform.position, a = transform.lossyScale, b = other.transform.lossyScale;
			return Math.Abs(d.x) * 2 <= a.x + b.x && Math.Abs(d.y) * 2 <= a.y + b.y && Math.Abs(d.z) * 2 <= a.z + b.z;
		}
	}

	public class BoxCollider : Collider { }
	/// <summary>
	/// Stub: tested as the same box as any Collider, whereas Unity uses a capsule shape.
	/// </summary>
	public class CapsuleCollider : Collider { }

	public class Rigidbody : Component
	{
		public Vector3 velocity;
		// Mass 1, the force applied over one frame.
		public void AddForce(float x, float y, float z) => velocity += new Vector3(x, y, z) * Time.deltaTime;
	}

	public class Camera : Component
	{
		public float orthographicSize;
		public static Camera main => Engine.Active<Camera>().FirstOrDefault(c => c.tag == "MainCamera");
	}

	public class Light : Component { public float intensity = 1; }
	public class ParticleSystem : Component { public bool enableEmission; }

	public class AudioSource : Component
	{
		public bool mute;

		public void PlayOneShot(AudioClip clip)
		{
			if (!mute)
			{
				Engine.sounds.Add(clip.name);
			}
		}
	}

	public enum KeyCode { A, S, Space, Escape }

	public static class Input
	{
		internal static bool tapped;
		internal static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();
		public static bool GetKeyDown(KeyCode key) => keys.Contains(key);
		public static bool GetMouseButtonDown(int button) => button == 0 && tapped;
	}

	public static class Time
	{
		/// <summary>
		/// Stub: fixed at 1/60 s, so every frame moves the same amount; in Unity it is the measured
		/// length of the last frame.
		/// </summary>
		public static float deltaTime => 1 / 60f;
	}

	public static class Random
	{
		static readonly System.Random random = new System.Random();
		public static int Range(int min, int max) => random.Next(min, max);
	}

	/// <summary>Kept in a small text file in the working folder, so that progress lasts between runs.</summary>
	public static class PlayerPrefs
	{
		const string file = "PlayerPrefs.txt";
		static Dictionary<string, int> values;
		static Dictionary<string, int> Values => values ??= File.Exists(file)
			? File.ReadAllLines(file).Select(l => l.Split('=')).ToDictionary(p => p[0], p => int.Parse(p[1]))
			: new Dictionary<string, int>();

		public static int GetInt(string key) => Values.TryGetValue(key, out int value) ? value : 0;

		/// <summary>
		/// Stub: each change is written to the file at once, whereas Unity keeps changes in memory
		/// until PlayerPrefs.Save or a normal quit.
		/// </summary>
		public static void SetInt(string key, int value)
		{
			Values[key] = value;
			Save();
		}

		public static void DeleteAll()
		{
			Values.Clear();
			Save();
		}

		static void Save() => File.WriteAllLines(file, values.Select(p => p.Key + "=" + p.Value));
	}

	public static class Resources
	{
		internal static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();
		public static T Load<T>(string path) where T : Object => assets.TryGetValue(path, out Object asset) ? asset as T : null;
	}

	public static class Screen
	{
		public static int width => 800;
		public static int height => 1280;
	}

	public static class Application
	{
		public static void OpenURL(string url) => Console.WriteLine("open: " + url);
		public static void Quit() => Engine.quit = true;
	}
}

namespace UnityEngine.SceneManagement
{
	public static class SceneManager
	{
		/// <summary>
		/// Stub: rebuilds the one scene immediately and ignores the index; Unity finishes loading a
		/// scene in the next frame.
		/// </summary>
		public static void LoadScene(int sceneBuildIndex) => Engine.LoadScene();
	}
}

namespace UnityEngine.EventSystems
{
	public class PointerEventData { }

	public interface IPointerDownHandler
	{
		void OnPointerDown(PointerEventData eventData);
	}
}

namespace UnityEngine.UI
{
	public class Text : Component { public string text = ""; }

	public class Image : Component
	{
		public Sprite sprite;
		public Color color = Color.white;
		public bool raycastTarget = true;
	}

	public class Button : Component
	{
		public class ButtonClickedEvent
		{
			readonly List<Action> listeners = new List<Action>();
			public void AddListener(Action call) => listeners.Add(call);
			public void Invoke() => listeners.ToList().ForEach(l => l());
		}

		public readonly ButtonClickedEvent onClick = new ButtonClickedEvent();
	}

	public class GridLayoutGroup : Component { public Vector2 cellSize, spacing; }
}

namespace UnityEngine.Advertisements
{
	// The game only imports this namespace.
	public static class Advertisement { }
}
