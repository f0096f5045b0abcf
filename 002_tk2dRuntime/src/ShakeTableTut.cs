/*
 * Plays its intro on Start; ClickOK or Close plays the outro and removes the object one second
 * later.
 */
using UnityEngine;

public class ShakeTableTut : MonoBehaviour {

	// Use this for initialization
	public void Start () {
		animation.Play("PopupIntro");
	}
	
	public void ClickOK(){
		Close();
	}
	public void Close(){
		animation.Play("PopupOutro");
		Destroy(gameObject, 1.0f);
	}
}
