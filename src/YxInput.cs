using UnityEngine;

/// <summary>
/// A text input shown in a TextMesh label. The label shows the typed text, or mDefaultText (the label's text in
/// the scene, unless set) while nothing is typed. Selecting it (the NGUI OnSelect event) starts editing from what
/// the label shows, unless that is the default text; typed text comes as OnInput ("\b" deletes, a line break ends
/// the input).
/// </summary>
public class YxInput : MonoBehaviour {
	public TextMesh label;
	[System.NonSerialized]
	public string mDefaultText;

	private string mText = string.Empty;
	private bool isInit;
	private bool selected;

	public string text {
		get {
			Init();
			return mText;
		}
		set {
			Init();
			mText = value ?? string.Empty;
			UpdateLabel();
		}
	}

	// What the label shows, without changing the text.
	public string labelText {
		get {
			Init();
			return label.text;
		}
		set {
			Init();
			label.text = value;
		}
	}

	// Initializes an input whose object has not started yet, and shows its text.
	public void InitManual() {
		Init();
		UpdateLabel();
	}

	void Start() {
		Init();
	}

	void Init() {
		if (isInit) {
			return;
		}
		isInit = true;
		if (label == null) {
			label = GetComponentInChildren<TextMesh>();
		}
		if (mDefaultText == null) {
			mDefaultText = label.text;
		}
	}

	void OnSelect(bool isSelected) {
		Init();
		if (isSelected == selected) {
			return;
		}
		selected = isSelected;
		if (selected) {
			mText = label.text == mDefaultText ? string.Empty : label.text;
		}
		UpdateLabel();
	}

	void OnInput(string input) {
		if (!selected) {
			return;
		}
		foreach (char c in input) {
			if (c == '\b') {
				if (mText.Length > 0) {
					mText = mText.Substring(0, mText.Length - 1);
				}
			} else if (c == '\n' || c == '\r') {
				OnSelect(false);
				return;
			} else if (c >= ' ') {
				mText += c;
			}
		}
		UpdateLabel();
	}

	void UpdateLabel() {
		label.text = (mText.Length == 0 && !selected) ? mDefaultText : mText;
	}
}
