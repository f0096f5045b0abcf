/*
 * Shows a purchase prompt whose product id, display name and price come from PlayerPrefs written
 * before it opens. OK asks the GlobalObject-tagged object to buy that id. OK, Cancel and Close all
 * have the MainMenuController unload the dialog, then destroy it.
 */
using UnityEngine;

public class BuyTableDialog : MonoBehaviour {

	public GameObject buttonCancel;
	public GameObject buttonOK;
	public GameObject buttonClose;
	public GameObject popup;
	public GameObject tableNameTxt;
	public GameObject priceTxt;
	
	string IAP_ID;
	string dispName;
	string tmpCostString;

	// Use this for initialization
	public void Start () {
		IAP_ID = PlayerPrefs.GetString("purchaseItem");
		dispName =  PlayerPrefs.GetString("productName");
		// The price is read under the product id plus ".Price"; an empty result falls back to the
		// fixed string below.
		tmpCostString = PlayerPrefs.GetString(IAP_ID + ".Price");
		if (tmpCostString == string.Empty){
			tmpCostString = "$2.99";
		}
		
		tableNameTxt.SendMessage ( "SetText", dispName );
		priceTxt.SendMessage ( "SetText", "for " + tmpCostString + "?" );

		Debug.Log("Buy Table dialog present");
		popup.animation.Play("PopupIntro");
		
	}



	public void onClickOK(){
		// After Start the cost string is never empty, so this test turns on whether a product id
		// was stored.
		if (IAP_ID != string.Empty && tmpCostString != string.Empty){
			GameObject go = GameObject.FindWithTag("GlobalObject");
			go.SendMessage("PurchaseProduct", IAP_ID);
			SendMessage("PlayRedeem");

		}
		GameObject gco = GameObject.FindWithTag("GameController");
		MainMenuController gc = gco.GetComponent<MainMenuController>();
		if (gc != null) {
			gc.UnLoadDialog();
		} else {
			Debug.Log("Purchase Failed");
		}
		
		popup.animation.Play("PopupOutro");
		Destroy(gameObject);		
	}


	public void onClickCancel(){
		GameObject go = GameObject.FindWithTag("GameController");
		MainMenuController m = go.GetComponent<MainMenuController>();
		if (m != null) {
			m.UnLoadDialog();
		} else {
			Debug.Log("Purchase Failed");
		}
		popup.animation.Play("PopupOutro");
		Destroy(gameObject);		
	}


	public void onClickClose(){
		onClickCancel();
	}

}
