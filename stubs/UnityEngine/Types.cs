// Stand-in for the Unity engine (written here, not Unity's code): the values, components and
// services that the game's scripts call.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public struct Vector3
	{
		public float x, y, z;

		public Vector3(float x, float y, float z = 0)
		{
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public static Vector3 zero
		{
			get { return new Vector3(0, 0); }
		}

		public static Vector3 operator +(Vector3 a, Vector3 b)
		{
			return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
		}

		public static Vector3 operator -(Vector3 a, Vector3 b)
		{
			return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
		}

		public override string ToString()
		{
			return "(" + x + ", " + y + ", " + z + ")";
		}
	}

	public struct Quaternion
	{
		public static Quaternion identity;
	}

	public struct Color
	{
		public float r, g, b, a;

		public Color(float r, float g, float b, float a = 1)
		{
			this.r = r;
			this.g = g;
			this.b = b;
			this.a = a;
		}

		public override string ToString()
		{
			return "RGBA(" + r + ", " + g + ", " + b + ", " + a + ")";
		}
	}

	public struct Rect
	{
		public float x, y, width, height;

		public Rect(float x, float y, float width, float height)
		{
			this.x = x;
			this.y = y;
			this.width = width;
			this.height = height;
		}

		public override string ToString()
		{
			return "(" + string.Join(", ", new[] { x, y, width, height }.Select(v => v.ToString("0.##"))) + ")";
		}
	}

	public static class Random
	{
		static System.Random generator = new System.Random();

		/// <summary>An int from min up to, but not including, max.</summary>
		public static int Range(int min, int max)
		{
			return generator.Next(min, max);
		}
	}

	public static class Mathf
	{
		public static float Clamp(float value, float min, float max)
		{
			return Math.Clamp(value, min, max);
		}
	}

	/// <summary>A frame is Host.step seconds; deltaTime is that step scaled by timeScale.</summary>
	public static class Time
	{
		public static float deltaTime;
		public static float timeScale = 1;
	}

	public static class Screen
	{
		public static int width = 800;
		public static int height = 600;
	}

	public enum KeyCode
	{
		Escape,
		LeftArrow,
		RightArrow
	}

	/// <summary>The host puts the keys it holds down in held.</summary>
	public static class Input
	{
		public static HashSet<KeyCode> held = new HashSet<KeyCode>();
		static HashSet<KeyCode> before = new HashSet<KeyCode>();
		static HashSet<KeyCode> released = new HashSet<KeyCode>();

		internal static void NextFrame()
		{
			released = new HashSet<KeyCode>(before.Except(held));
			before = new HashSet<KeyCode>(held);
		}

		public static bool GetKeyUp(KeyCode key)
		{
			return released.Contains(key);
		}

		/// <summary>Only the "Horizontal" axis: -1, 0 or 1 from the arrow keys held.</summary>
		public static float GetAxisRaw(string axisName)
		{
			return (held.Contains(KeyCode.RightArrow) ? 1 : 0) - (held.Contains(KeyCode.LeftArrow) ? 1 : 0);
		}
	}

	/// <summary>Keeps its ints in the file at path: a file under the home folder unless set.</summary>
	public static class PlayerPrefs
	{
		public static string path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".cargame-playerprefs");
		static Dictionary<string, int> values;
		static string loadedFrom;

		static Dictionary<string, int> Values
		{
			get
			{
				if (loadedFrom != path)
				{
					loadedFrom = path;
					values = File.Exists(path) ? File.ReadAllLines(path).Select(l => l.Split('=')).ToDictionary(p => p[0], p => int.Parse(p[1])) : new Dictionary<string, int>();
				}
				return values;
			}
		}

		public static int GetInt(string key, int defaultValue)
		{
			return Values.TryGetValue(key, out int value) ? value : defaultValue;
		}

		public static void SetInt(string key, int value)
		{
			Values[key] = value;
		}

		public static void Save()
		{
			File.WriteAllLines(path, Values.Select(v => v.Key + "=" + v.Value));
		}
	}

	public static class Application
	{
		/// <summary>The scene is emptied and scene index built at the end of the frame.</summary>
		public static void LoadLevel(int index)
		{
			Host.pendingLevel = index;
		}

		public static void Quit()
		{
			Host.quit = true;
		}
	}

	public class Sprite : Object
	{
	}

	public class AudioClip : Object
	{
	}

	public class Texture2D : Object
	{
		Color[] pixels;
		int width;

		public Texture2D(int width, int height)
		{
			this.width = width;
			pixels = new Color[width * height];
		}

		public void SetPixel(int x, int y, Color color)
		{
			pixels[y * width + x] = color;
		}

		public void Apply()
		{
		}
	}

	public static class AudioListener
	{
		public static float volume = 1;
	}

	/// <summary>No sound is made: played lists each clip with the volume in force, for the host.</summary>
	public static class AudioSource
	{
		public static List<string> played = new List<string>();

		public static void PlayClipAtPoint(AudioClip clip, Vector3 position)
		{
			played.Add(clip.name + " at volume " + AudioListener.volume);
		}
	}

	public class WaitForSeconds
	{
		public float seconds;

		public WaitForSeconds(float seconds)
		{
			this.seconds = seconds;
		}
	}

	public class SpriteRenderer : Component
	{
		public Sprite sprite;
		public Color color = new Color(1, 1, 1);
	}

	/// <summary>A box of the given size centred on the object's position.</summary>
	public class Collider2D : Component
	{
		public Vector3 size;

		internal bool Overlaps(Collider2D other)
		{
			Vector3 a = transform.position;
			Vector3 b = other.transform.position;
			return Math.Abs(a.x - b.x) < (size.x + other.size.x) / 2 && Math.Abs(a.y - b.y) < (size.y + other.size.y) / 2;
		}
	}

	public class RangeAttribute : Attribute
	{
		public RangeAttribute(float min, float max)
		{
		}
	}

	public class HideInInspectorAttribute : Attribute
	{
	}

	public class ExecuteInEditModeAttribute : Attribute
	{
	}
}
