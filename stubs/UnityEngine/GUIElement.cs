// Stand-in for Unity's GUIElement, GUITexture, GUIText and GUILayer: elements keep their values (texture, text, inset,
// colour); nothing is drawn. Hit tests use each element's screen rectangle: its pixel inset or text box placed at
// transform.position in viewport units of the screen (or of the camera's rect).
using System;

namespace UnityEngine
{
	public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }
	public enum TextAlignment { Left, Center, Right }

	public abstract class GUIElement : Behaviour
	{
		internal abstract Rect LocalRect(Rect view);

		// The element's rectangle in screen pixels (of the given camera's rect, or of the whole screen).
		public Rect GetScreenRect(Camera camera)
		{
			Rect view = camera != null ? camera.pixelRect : new Rect(0, 0, Screen.width, Screen.height);
			return LocalRect(view);
		}
		public Rect GetScreenRect() { return GetScreenRect(null); }

		public bool HitTest(Vector3 screenPosition, Camera camera) { return GetScreenRect(camera).Contains(screenPosition); }
		public bool HitTest(Vector3 screenPosition) { return HitTest(screenPosition, null); }

		// The anchor point in screen pixels: transform.position in viewport units of the view.
		internal Vector2 Anchor(Rect view)
		{
			Vector3 p = transform.position;
			return new Vector2(view.x + p.x * view.width, view.y + p.y * view.height);
		}
	}

	public sealed class GUITexture : GUIElement
	{
		public Texture texture { get; set; }
		public Color color { get; set; } = new Color(0.5f, 0.5f, 0.5f, 0.5f);
		public Rect pixelInset { get; set; }

		// The scale stretches the texture over that part of the view, centred on the position; the inset adds to it.
		internal override Rect LocalRect(Rect view)
		{
			Vector2 a = Anchor(view);
			Vector3 s = transform.lossyScale;
			float sw = s.x * view.width, sh = s.y * view.height;
			Rect i = pixelInset;
			return new Rect(a.x - sw / 2f + i.x, a.y - sh / 2f + i.y, sw + i.width, sh + i.height);
		}
	}

	public sealed class GUIText : GUIElement
	{
		public string text { get; set; } = "";
		public Font font { get; set; }
		public Material material { get; set; }
		public int fontSize { get; set; }
		public TextAnchor anchor { get; set; }
		public TextAlignment alignment { get; set; }
		public Vector2 pixelOffset { get; set; }
		public Color color { get; set; } = Color.white;

		// The text box estimated from the font size (16 px when 0): a wide (CJK) character is one size across, any
		// other half a size; one size a line.
		internal override Rect LocalRect(Rect view)
		{
			float size = fontSize > 0 ? fontSize : 16f;
			string[] lines = (text ?? "").Split('\n');
			float w = 0;
			foreach (string line in lines)
			{
				float lw = 0;
				foreach (char ch in line) lw += ch >= 0x1100 ? size : size * 0.5f;
				w = Math.Max(w, lw);
			}
			float h = lines.Length * size;
			Vector2 a = Anchor(view) + pixelOffset;
			int col = (int)anchor % 3, row = (int)anchor / 3;
			float x = a.x - w * col / 2f;
			float y = a.y - h * (2 - row) / 2f;
			return new Rect(x, y, w, h);
		}
	}

	public sealed class GUILayer : Behaviour
	{
		// The element under the point: among the enabled elements on active objects whose layer this camera draws,
		// the one nearest the front (highest transform.position.z) whose rectangle holds the point.
		public GUIElement HitTest(Vector3 screenPosition)
		{
			Camera cam = gameObject.GetComponent<Camera>();
			int mask = cam != null ? cam.cullingMask : -1;
			GUIElement best = null;
			foreach (GameObject g in StandIn.objects)
			{
				if (!g.activeInHierarchy || (mask & (1 << g.layer)) == 0) continue;
				foreach (Component c in g.components)
				{
					if (!(c is GUIElement e) || e.destroyed || !e.enabled) continue;
					if (!e.HitTest(screenPosition, cam)) continue;
					if (best == null || e.transform.position.z > best.transform.position.z) best = e;
				}
			}
			return best;
		}
	}
}
