// Stand-in for the Unity engine (written here, not Unity's code): immediate-mode GUI with a text
// renderer. Each call is recorded in drawn for the host to print; a click answers the element under it.
using System.Collections.Generic;

namespace UnityEngine
{
	public class GUIStyleState
	{
		public Texture2D background;
	}

	public class GUIStyle
	{
		public GUIStyleState normal = new GUIStyleState();
		public GUIStyleState hover = new GUIStyleState();
		public GUIStyleState active = new GUIStyleState();
	}

	public class GUISkin : Object
	{
		public GUIStyle button = new GUIStyle();
		public GUIStyle[] customStyles = new GUIStyle[0];
	}

	public static class GUI
	{
		public delegate void WindowFunction(int id);

		internal static readonly GUISkin defaultSkin = new GUISkin();
		/// <summary>Reset to the default skin before each OnGUI.</summary>
		public static GUISkin skin = defaultSkin;
		/// <summary>The screen point the host clicks in this frame (top left is 0,0).</summary>
		public static Vector3? click;
		/// <summary>Each element of the frame, in screen coordinates.</summary>
		public static List<(string kind, Rect rect, string text)> drawn = new List<(string, Rect, string)>();
		static Vector3 origin;

		static Rect Place(Rect position)
		{
			return new Rect(position.x + origin.x, position.y + origin.y, position.width, position.height);
		}

		/// <summary>True once for the first element under this frame's click.</summary>
		static bool Clicked(Rect r)
		{
			if (click is Vector3 p && p.x >= r.x && p.x < r.x + r.width && p.y >= r.y && p.y < r.y + r.height)
			{
				click = null;
				return true;
			}
			return false;
		}

		static Rect Draw(string kind, Rect position, string text)
		{
			Rect r = Place(position);
			drawn.Add((kind, r, text));
			return r;
		}

		public static void DrawTexture(Rect position, Texture2D image)
		{
			Draw("Texture", position, "");
		}

		public static bool Button(Rect position, string text)
		{
			return Clicked(Draw("Button", position, text));
		}

		public static void Label(Rect position, string text, GUIStyle style = null)
		{
			Draw("Label", position, text);
		}

		public static void Box(Rect position, string text)
		{
			Draw("Box", position, text);
		}

		public static string TextArea(Rect position, string text)
		{
			Draw("TextArea", position, text);
			return text;
		}

		public static bool Toggle(Rect position, bool value, string text, GUIStyle style = null)
		{
			Rect r = Place(position);
			value ^= Clicked(r);
			drawn.Add(("Toggle", r, value.ToString()));
			return value;
		}

		public static float HorizontalSlider(Rect position, float value, float leftValue, float rightValue)
		{
			Draw("HorizontalSlider", position, value.ToString());
			return value;
		}

		public static float VerticalSlider(Rect position, float value, float topValue, float bottomValue)
		{
			Draw("VerticalSlider", position, value.ToString());
			return value;
		}

		/// <summary>Calls func with coordinates inside the window.</summary>
		public static Rect Window(int id, Rect clientRect, WindowFunction func, string text)
		{
			Rect r = Draw("Window", clientRect, text);
			Vector3 outer = origin;
			origin = new Vector3(r.x, r.y);
			func(id);
			origin = outer;
			return clientRect;
		}
	}
}
