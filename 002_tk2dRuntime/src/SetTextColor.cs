/*
 * Changes only the alpha of the sibling tk2dTextMesh, keeping its RGB, and commits the mesh so the
 * change is drawn.
 */
using UnityEngine;
using Prime31;

public class SetTextColor : MonoBehaviour {
	public void SetAlpha(float fc) {
		tk2dTextMesh text = (tk2dTextMesh) GetComponent("tk2dTextMesh");
		text.color = new Color(text.color.r,text.color.g,text.color.b, fc);
			text.Commit();
		
	}
}
