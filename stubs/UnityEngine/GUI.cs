// Stand-in of the Unity engine (not Unity itself): immediate-mode GUI. It records what is drawn,
// in screen pixels through GUI.matrix, and answers the host's click and typing.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }

	public class GUIStyleState
	{
		public Texture2D background;
		public Color textColor = Color.black;
	}

	public class GUIStyle
	{
		public GUIStyleState normal = new GUIStyleState(), hover = new GUIStyleState();
		public Font font;
		public int fontSize;
		public TextAnchor alignment;
		public RectOffset padding = new RectOffset(0, 0, 0, 0);
	}

	public class GUIContent
	{
		public string text, tooltip;
		public GUIContent(string text, string tooltip = "") { this.text = text; this.tooltip = tooltip; }
	}

	public static class GUI
	{
		internal static List<string> drawn = new List<string>();
		internal static int focus = -1, textFields;
		public static Matrix4x4 matrix = Matrix4x4.identity;
		public static Color color = Color.white;
		/// <summary>
		/// Nothing in this stub reads depth, whereas in Unity it orders the OnGUI scripts, with
		/// lower values drawn on top and served input first.
		/// </summary>
		public static int depth;

		static Rect ToScreen(Rect r)
		{
			Vector3 a = matrix.MultiplyPoint3x4(new Vector3(r.x, r.y, 0));
			Vector3 b = matrix.MultiplyPoint3x4(new Vector3(r.x + r.width, r.y + r.height, 0));
			return new Rect(a.x, a.y, b.x - a.x, b.y - a.y);
		}

		static Rect Record(string kind, string name, Rect r)
		{
			Rect s = ToScreen(r);
			string tint = color.r == 1 && color.g == 1 && color.b == 1 && color.a == 1 ? "" : " " + color;
			drawn.Add(kind + " \"" + name + "\" " + s + tint);
			return s;
		}

		/// <summary>The click of this frame, taken by the first control that holds it.</summary>
		static bool Clicked(Rect screen)
		{
			// A click here lasts one Step and goes to the first control drawn that holds it.
			// Unity's Button fires on mouse release over that control, and GUI.depth decides
			// between overlapping controls.
			if (!Engine.click.HasValue || Engine.clickTaken || !screen.Contains(Engine.click.Value)) return false;
			return Engine.clickTaken = true;
		}

		public static void DrawTexture(Rect position, Texture image) => Record("texture", image?.name, position);
		public static void Label(Rect position, Texture image) => Record("texture", image?.name, position);
		public static void Label(Rect position, string text, GUIStyle style) => Record("label", text, position);

		public static bool Button(Rect position, string text, GUIStyle style) => Button(position, new GUIContent(text), style);
		public static bool Button(Rect position, Texture image, GUIStyle style) => Clicked(Record("button", image?.name, position));
		public static bool Button(Rect position, GUIContent content, GUIStyle style) =>
			Clicked(Record("button", style.normal.background != null ? style.normal.background.name : content.text, position));

		public static string TextField(Rect position, string text, int maxLength, GUIStyle style)
		{
			int id = textFields++;
			if (Clicked(ToScreen(position))) focus = id;
			if (focus == id && Engine.typed != null)
			{
				text += Engine.typed;
				Engine.typed = null;
				if (text.Length > maxLength) text = text.Substring(0, maxLength);
			}
			Record("textfield", text, position);
			return text;
		}
	}
}
