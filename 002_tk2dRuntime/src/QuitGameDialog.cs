/*
 * A yes/no exit prompt: Start plays the intro and fills in the message and title. OK quits the
 * application, and Cancel or Close plays the outro and destroys the dialog.
 */
using UnityEngine;

public class QuitGameDialog : MonoBehaviour {
	public GameObject buttonCancel;
	public GameObject buttonOK;
	public GameObject buttonClose;
	public GameObject message;
	public GameObject tittle;
	public GameObject popup;
	
	// Use this for initialization
	public void Start () {
		popup.animation.Play("PopupIntro");
		SetMassage("Do you Really\nwant to\nExit the Game?");
		SetTittle("Exit Game");
	}
	
	
	
	public void onClickOK(){
		// This call is ignored inside the editor.
		Application.Quit();
	}
	
	
	public void onClickCancel(){	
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

	
} //end of script
