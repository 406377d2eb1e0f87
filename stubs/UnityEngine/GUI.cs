// Stand-in for Unity's immediate-mode GUI (GUI, GUISkin, GUIStyle, GUIStyleState, GUILayout, GUILayoutOption): styles
// keep their values and nothing is drawn; a button reports a click when the left mouse button is released inside it.
namespace UnityEngine
{
	public enum ImagePosition { ImageLeft, ImageAbove, ImageOnly, TextOnly }
	public enum TextClipping { Overflow, Clip }

	public class GUIStyleState
	{
		public Texture2D background { get; set; }
		public Color textColor { get; set; } = Color.black;
	}

	public class GUIStyle
	{
		public Font font { get; set; }
		public int fontSize { get; set; }
		public TextAnchor alignment { get; set; }
		public ImagePosition imagePosition { get; set; }
		public bool wordWrap { get; set; }
		public TextClipping clipping { get; set; }
		public GUIStyleState normal { get; set; } = new GUIStyleState();
	}

	public sealed class GUISkin : Object
	{
		public GUIStyle button { get; set; } = new GUIStyle();
	}

	public sealed class GUILayoutOption
	{
		internal readonly string kind;
		internal readonly float value;
		internal GUILayoutOption(string kind, float value) { this.kind = kind; this.value = value; }
	}

	public static class GUILayout
	{
		public static GUILayoutOption Width(float width) { return new GUILayoutOption("Width", width); }
		public static GUILayoutOption Height(float height) { return new GUILayoutOption("Height", height); }
	}

	public static class GUI
	{
		static GUISkin s_skin;

		public static GUISkin skin { get { return s_skin ?? (s_skin = new GUISkin { name = "GameSkin" }); } set { s_skin = value; } }
		public static Matrix4x4 matrix { get; set; } = Matrix4x4.identity;

		// True when the left mouse button went up inside the rectangle this frame (GUI space: origin at the top left,
		// through GUI.matrix).
		public static bool Button(Rect position, string text)
		{
			Vector3 a = matrix.MultiplyPoint3x4(new Vector3(position.x, position.y, 0f));
			Vector3 b = matrix.MultiplyPoint3x4(new Vector3(position.xMax, position.yMax, 0f));
			StandIn.guiButtons.Add(new System.Collections.Generic.KeyValuePair<Rect, string>(
				new Rect(a.x, Screen.height - b.y, b.x - a.x, b.y - a.y), text));
			if (!Input.GetMouseButtonUp(0)) return false;
			Vector3 m = Input.mousePosition;
			Vector3 p = matrix.inverse.MultiplyPoint3x4(new Vector3(m.x, Screen.height - m.y, 0f));
			return position.Contains(new Vector2(p.x, p.y));
		}

		// Control names serve keyboard focus, which only text fields take, and none is drawn here.
		public static void SetNextControlName(string name) { }
		public static string GetNameOfFocusedControl() { return ""; }
	}
}
