// Stand-in for Unity's immediate GUI (UnityEngine.GUI): records what each OnGUI draws, with its rect on the
// screen through GUI.matrix, so the host can print the screen and click; Button returns true in the frame in
// which the host clicks inside its rect.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum ScaleMode { StretchToFill, ScaleAndCrop, ScaleToFit }

	public class GUIContent
	{
		public string text;
		public string tooltip;
		public GUIContent(string text, string tooltip) { this.text = text; this.tooltip = tooltip; }
	}

	public class GUIElement
	{
		public string kind;
		public string text;
		public string tooltip;
		public Rect rect;
	}

	public static class GUI
	{
		public static Matrix4x4 matrix = Matrix4x4.identity;
		/// <summary>
		/// Nothing here reads this value, whereas Unity uses it to order overlapping controls.
		/// </summary>
		public static int depth;
		public static string tooltip = "";
		public static Color color = Color.white;
		public static List<GUIElement> m_Drawn = new List<GUIElement>();
		static List<GUIElement> s_Drawing = new List<GUIElement>();
		static Vector2? s_Click;
		static Vector2? s_NextClick;

		public static void Click(Vector2 screenPoint) { s_NextClick = screenPoint; }
		internal static bool BeginFrame()
		{
			s_Click = s_NextClick;
			s_NextClick = null;
			s_Drawing = new List<GUIElement>();
			matrix = Matrix4x4.identity;
			color = Color.white;
			return s_Click.HasValue;
		}
		internal static void EndFrame() { m_Drawn = s_Drawing; }

		static Rect ToScreen(Rect r)
		{
			Vector3 a = matrix.MultiplyPoint(new Vector3(r.x, r.y, 0)), b = matrix.MultiplyPoint(new Vector3(r.x + r.width, r.y + r.height, 0));
			return new Rect(System.Math.Min(a.x, b.x), System.Math.Min(a.y, b.y), System.Math.Abs(b.x - a.x), System.Math.Abs(b.y - a.y));
		}
		static bool Record(string kind, Rect r, string text, string tip)
		{
			GUIElement e = new GUIElement();
			e.kind = kind;
			e.rect = ToScreen(r);
			e.text = text;
			e.tooltip = tip;
			s_Drawing.Add(e);
			// A control counts as clicked whenever the host's point falls inside its rect, with
			// none of the mouse press and release that Unity needs.
			return s_Click.HasValue && e.rect.Contains(s_Click.Value);
		}
		static string Name(Texture t) { return t == null ? "" : "[" + t.name + "]"; }

		public static void Label(Rect r, string text) { Record("Label", r, text, null); }
		public static void Label(Rect r, Texture t) { Record("Label", r, Name(t), null); }
		public static bool Button(Rect r, string text) { return Record("Button", r, text, null); }
		public static bool Button(Rect r, Texture t) { return Record("Button", r, Name(t), null); }
		public static bool Button(Rect r, GUIContent c)
		{
			bool hit = Record("Button", r, c.text, c.tooltip);
			Vector2 m = new Vector2(Input.mousePosition.x, Screen.height - Input.mousePosition.y);
			if (s_Drawing[s_Drawing.Count - 1].rect.Contains(m)) tooltip = c.tooltip;
			return hit;
		}
		public static void DrawTexture(Rect r, Texture t) { Record("Texture", r, Name(t), null); }
		public static void DrawTexture(Rect r, Texture t, ScaleMode mode, bool alpha, float aspect) { Record("Texture", r, Name(t), null); }
		public static int SelectionGrid(Rect r, int selected, string[] texts, int xCount)
		{
			int rows = (texts.Length + xCount - 1) / xCount;
			float w = r.width / xCount, h = r.height / rows;
			for (int i = 0; i < texts.Length; i++)
			{
				Rect cell = new Rect(r.x + (i % xCount) * w, r.y + (i / xCount) * h, w, h);
				if (Record(i == selected ? "Selected" : "Button", cell, texts[i], null)) selected = i;
			}
			return selected;
		}
	}
}
