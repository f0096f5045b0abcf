/*
 * One prefab serves four popup kinds: Start reads popupType from PlayerPrefs and destroys the
 * titles, messages and close button that belong to the other kinds, while an unknown popupType
 * destroys nothing. The button handlers only record a message name in closeMessage and start the
 * outro and fade animations. OnClosed later sends that name to the GameController-tagged object
 * and destroys the dialog, so a handler must run before OnClosed for anything to be sent.
 */
using UnityEngine;
using System.Collections.Generic;

public class DialogBoxController : MonoBehaviour {
	public GameObject message;
	public GameObject buttonCancel;
	public GameObject buttonOK;
	public GameObject buttonClose;

	public GameObject messageBank;
	public GameObject messageBank1;
	public GameObject messagePurchase;
	public GameObject messagePurchase2;
	public GameObject messageRate;

	public GameObject titleRate;

	public GameObject messageReset;

	public GameObject titleBank;
	public GameObject titlePurchase;
	public GameObject titleReset;
	public GameObject purchaseDelegate;

	public GameObject popup;
	public GameObject bg;
	public GameObject menuFX;

	private static Dictionary<string, int> popupCounts;
	string closeMessage = string.Empty;
	
	
	public void Close(){
	}
	
	public void Start () {
		//play sound effect
		
		if (PlayerPrefs.GetInt("muteFX") == 0) {
			menuFX.audio.Play();
		}

		string popupType = PlayerPrefs.GetString("popupType");

		switch (popupType) {
		case "bank" :
			initForBank();
			break;
		case "purchase" :
			initForPurchase();
			break;
		case "reset" :
			initForReset();
			break;
		case "rate" :
			initForRate();
			break;
		}
	} //end of Start


	public void initForRate() {
		Destroy(titleBank);
		Destroy(titlePurchase);
		Destroy(titleReset);
		Destroy (messageReset);
		Destroy (messageBank);
		Destroy (messagePurchase);
		Destroy(buttonClose);
		
		
	}


	public void initForPurchase() {
		Destroy(titleBank);
		Destroy (titleReset);
		Destroy (titleRate);
		Destroy (messageRate);
		Destroy(messageBank);
		Destroy(messageReset);
		Destroy(buttonClose);

		string s = PlayerPrefs.GetString("purchaseItem");
		string categoryName = s.Substring(0, 3);
		int cost = PlayerPrefs.GetInt("purchaseCost");
	}


	public void initForReset() {
		Destroy(titleBank);
		Destroy (titlePurchase);
		Destroy (titleRate);
		Destroy (messageRate);
		Destroy(messageBank);
		Destroy(messagePurchase);
		Destroy(buttonClose);
	}


	public void initForBank() {
		Destroy (titlePurchase);
		Destroy (titleReset);
		Destroy (titleRate);
		Destroy (messageRate);
		Destroy(messagePurchase);
		Destroy(messageReset);
		Destroy(buttonClose);

		int score = PlayerPrefs.GetInt("GlobalScore");

		// The stored GlobalScore is appended to the text, so a score of 120 reads "You only have
		// 120".
		messageBank1.SendMessage("SetText", "You only have " + score);
	}


	public void onClickOK(){
		string popupType = PlayerPrefs.GetString("popupType");
		string itemName = PlayerPrefs.GetString("purchaseItem");

		// For the fan unlock purchase closeMessage is left as it was, so OnClosed sends nothing
		// unless another button already set it.
		if (itemName == "unlockedFan" && popupType == "purchase"){
		} else {
			closeMessage = "ClickedPurchase";
		}
		popup.SendMessage ( "PlayAnim", "PopupOutro" );
		bg.SendMessage ( "PlayAnim", "FadeOut" );
	}


	public void onClickCancel(){

		// Only an empty slot is filled, so a choice already recorded by OK is kept.
		if (closeMessage == string.Empty) {
			closeMessage = "ClickedCancelPurchase";
		}
		popup.SendMessage ( "PlayAnim", "PopupOutro" );
		bg.SendMessage ( "PlayAnim", "FadeOut" );
	}


	public void OnClosed () {
		GameObject go;
		go = GameObject.FindWithTag ("GameController");
		Debug.Log(go);
		// Nothing is sent when no object has the tag or no handler recorded a message;
		// DontRequireReceiver keeps a missing method from raising an error.
		if (go && closeMessage.Length > 0) {
			go.SendMessage (closeMessage, SendMessageOptions.DontRequireReceiver);
		}
		Destroy (gameObject);
	}


	public void onClickClose(){

		// Overwrites any earlier choice, so ClosedPopup is what OnClosed sends.
		closeMessage = "ClosedPopup";
		popup.SendMessage ( "PlayAnim", "PopupOutro" );
		bg.SendMessage ( "PlayAnim", "FadeOut" );
	}
} //end of script
