using UnityEngine;

/// <summary>
/// The new-player guide over the screen: a shade with a window over what the step wants touched, an arrow to it
/// (direct 0: left arrow, 1: right arrow, at design coordinates) and a hint text at a screen point. It stays with
/// Global.
/// </summary>
public class GuideUI : MonoBehaviour {
	public static GuideUI i;

	public GUITexture shade;
	public GUITexture leftArrow;
	public GUITexture rightArrow;
	public GUIText des;

	void Awake() {
		transform.parent = Global.i.transform;
		i = this;
	}

	void Start() {
		Gc();
	}

	// The shade's window at x, y (design units) of w x h, the shade at opacity a.
	public void Show(float x, float y, float w, float h, float a) {
		Tool.GuiTtPxHV(shade, x, y, w, h);
		Color c = shade.color;
		c.a = a;
		shade.color = c;
		Tool.ActComp(true, shade);
	}

	public void Hide() {
		Tool.ActComp(false, shade);
	}

	public void ArrowPos(Vector2 pos, int direct) {
		GUITexture arrow = Arrow(direct);
		Tool.GuiEHV(arrow, pos.x, pos.y);
		SetArrowVisible(direct, true);
	}

	public void SetArrowVisible(int direct, bool visible) {
		Tool.ActComp(visible, Arrow(direct));
	}

	public void HideArrows() {
		Tool.ActComp(false, leftArrow, rightArrow);
	}

	// The hint text at a screen point (pixels).
	public void ShowDes(string text, Vector3 screenPos) {
		des.text = text;
		des.transform.position = new Vector3(screenPos.x / Screen.width, screenPos.y / Screen.height, des.transform.position.z);
		Tool.ActComp(true, des);
	}

	public void HideDes() {
		Tool.ActComp(false, des);
	}

	// The guide is over: all of it is hidden. The screen stays with Global, since TaskManager still hides its
	// arrows on leaving the room.
	public void Gc() {
		Hide();
		HideArrows();
		HideDes();
	}

	GUITexture Arrow(int direct) {
		return direct == 0 ? leftArrow : rightArrow;
	}
}
