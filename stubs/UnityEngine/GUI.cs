// Stand-in for the Unity engine: the immediate-mode GUI. Nothing is drawn; each OnGUI pass records
// what it would show, and a click reported by the host presses the first button under it.
using System.Collections.Generic;

namespace UnityEngine
{
	public static class GUI
	{
		public struct Item
		{
			public string kind, style, content;
			public Rect rect;
			public override string ToString() => kind + (style == "" ? "" : " " + style) + (string.IsNullOrEmpty(content) ? "" : $" \"{content}\"");
		}

		public static GUISkin skin;
		public static Matrix4x4 matrix = Matrix4x4.identity;

		// Host side: what the last frame showed, and a click not yet taken by a button.
		public static readonly List<Item> shown = new List<Item>();
		public static Vector2? click;

		public static bool Button(Rect position, Texture2D image) => Button(position, image, "button");

		public static bool Button(Rect position, Texture2D image, string style)
		{
			Rect r = Show("button", position, style, image?.name);
			if (click is Vector2 p && r.Contains(p))
			{
				click = null;
				return true;
			}
			return false;
		}

		public static void Label(Rect position, string text, string style) => Show("label", position, style, text);
		public static void Label(Rect position, Texture2D image, string style) => Show("label", position, style, image?.name);
		public static void DrawTexture(Rect position, Texture2D image) => Show("texture", position, "", image?.name);

		static Rect Show(string kind, Rect position, string style, string content)
		{
			Vector3 a = matrix.MultiplyPoint(new Vector3(position.x, position.y, 0));
			Vector3 b = matrix.MultiplyPoint(new Vector3(position.x + position.width, position.y + position.height, 0));
			Rect r = new Rect(a.x, a.y, b.x - a.x, b.y - a.y);
			shown.Add(new Item { kind = kind, rect = r, style = style, content = content });
			return r;
		}
	}
}
