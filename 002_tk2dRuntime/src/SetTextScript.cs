/*
 * Receives the text messages sent to a text object and applies them to its tk2dTextMesh, committing
 * each change. ScaleTextToFit shrinks a text longer than the given number of characters so that it
 * takes the room of that many characters at the scale the text had when it woke; a shorter text
 * gets that full scale back. WordWrapON wraps at the given width and WordWrapOFF stops wrapping.
 */
using UnityEngine;

public class SetTextScript : MonoBehaviour {
	Vector3 fullScale;

	public void Awake() {
		tk2dTextMesh text = (tk2dTextMesh) GetComponent("tk2dTextMesh");
		fullScale = text.scale;
	}

	public void SetText(string s) {
		tk2dTextMesh text = (tk2dTextMesh) GetComponent("tk2dTextMesh");
		text.text = s;
		text.Commit();
	}

	// A 30-character text with maxChars 15, for example, is shown at half the full scale.
	public void ScaleTextToFit(int maxChars) {
		tk2dTextMesh text = (tk2dTextMesh) GetComponent("tk2dTextMesh");
		float fit = 1f;
		if (text.text.Length > maxChars) {
			fit = (float) maxChars / text.text.Length;
		}
		text.scale = new Vector3(fullScale.x * fit, fullScale.y * fit, fullScale.z);
		text.Commit();
	}

	public void WordWrapON(int width) {
		tk2dTextMesh text = (tk2dTextMesh) GetComponent("tk2dTextMesh");
		text.wordWrapWidth = width;
		text.Commit();
	}

	public void WordWrapOFF() {
		tk2dTextMesh text = (tk2dTextMesh) GetComponent("tk2dTextMesh");
		text.wordWrapWidth = 0;
		text.Commit();
	}
}
