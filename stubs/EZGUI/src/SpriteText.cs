// Stands in for EZ GUI's SpriteText: it keeps its text and settings and draws nothing.
using UnityEngine;

public class SpriteText : MonoBehaviour {
	public enum Anchor_Pos {
		Upper_Center = 1,
	}

	string text = "";
	bool hidden;

	public float characterSpacing = 1;
	public float lineSpacing = 1.1f;
	public Camera renderCamera;

	public string Text {
		get { return text; }
		set { text = value; }
	}

	public float CharacterSpacing {
		get { return characterSpacing; }
		set { characterSpacing = value; }
	}

	public Anchor_Pos Anchor { get; set; }

	// No font here: every character is one unit wide.
	public float GetWidth(string str) {
		return str == null ? 0 : str.Length * characterSpacing;
	}

	public float TotalWidth {
		get { return GetWidth(text); }
	}

	public void Hide(bool tf) {
		hidden = tf;
	}
}
