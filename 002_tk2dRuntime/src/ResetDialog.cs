/*
 * Confirms a game reset. OK calls ResetGame and then unLoadDialog on the OptionsMenuController
 * found through the GameController tag, while Cancel and Close only unload. Each path plays the
 * outro and destroys the dialog.
 */
using UnityEngine;

public class ResetDialog : MonoBehaviour {
	public GameObject buttonCancel;
	public GameObject buttonOK;
	public GameObject buttonClose;
	public GameObject message;
	public GameObject tittle;
	public GameObject popup;
	
	// Use this for initialization
	public void Start () {
		popup.animation.Play("PopupIntro");

		
	}
	
	public void onClickOK(){
		GameObject go = GameObject.FindWithTag("GameController");
		OptionsMenuController m = go.GetComponent<OptionsMenuController>();
		if (m != null) {
			// The reset happens first; the controller then unloads the dialog below.
			m.ResetGame();
		} else {
			Debug.Log("Error Resetting Game");
		}
		popup.animation.Play("PopupOutro");
		m.unLoadDialog();
		Destroy(gameObject);		
	}
	
	
	public void onClickCancel(){	
		GameObject go = GameObject.FindWithTag("GameController");
		OptionsMenuController m = go.GetComponent<OptionsMenuController>();
		if (m != null) {
			m.unLoadDialog();
		} 

		popup.animation.Play("PopupOutro");
		Destroy(gameObject);		
	}
	
	public void SetMassage(string s) {
		message.SendMessage("SetText", s);
	}
	
	public void SetTittle(string s) {
		tittle.SendMessage("SetText", s);
	}
	
	public void onClickClose(){
		onClickCancel();
	}
}
