/*
 * Copies a public color onto the sibling tk2dSprite every frame, with helpers that set the whole
 * color or only its alpha and apply it at once.
 */
using UnityEngine;

public class AnimatedSpriteColor : MonoBehaviour {
	public Color color;
	
	void Start () {
	
	}
	
	public void ClearAlpha(){
		// The field keeps alpha 0, so Update keeps the sprite invisible until the color changes.
		color.a = 0;
		tk2dSprite sprite = (tk2dSprite) GetComponent("tk2dSprite");
		sprite.color = color;
	}
	
	// Update is called once per frame
	void Update () {
		// Because the color is reapplied every frame, any write to the field shows on the next
		// frame.
		tk2dSprite sprite = (tk2dSprite) GetComponent("tk2dSprite");
		sprite.color = color;
	}
	
	void SetColor(Color color){
		this.color = color;
		tk2dSprite sprite = (tk2dSprite) GetComponent("tk2dSprite");
		sprite.color = color;
	}
	
	void SetColor(float alpha){
		color.a = alpha;
		tk2dSprite sprite = (tk2dSprite) GetComponent("tk2dSprite");
		sprite.color = color;
	}
}
