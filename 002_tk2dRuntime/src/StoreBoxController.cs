/*
 * Shows a purchase confirmation popup whose text and product image come entirely from PlayerPrefs
 * values: product name, quantity, purchase id, cost and a thumbnail resource name. Start swaps the
 * placeholder logo for the loaded prefab, then initForPurchase fills the texts and moves the logo
 * into the popup. The OK and close buttons pick a close message and play the outro animations.
 * OnClosed passes that message to the object tagged GameController and then destroys the popup.
 * Update tracks dragging so that a tap which ends a drag does not close the popup.
 */
using UnityEngine;

public class StoreBoxController : MonoBehaviour {

	public GameObject buttonOK;
	public GameObject buttonClose;
	public GameObject titleBar;
	
	public GameObject messagePurchase2;	
	public GameObject messagePurchase3;
	public GameObject messagePrice;
	
	public GameObject popup;
	public GameObject bg;
	
	public GameObject productLogo;
	
	/// <summary>
	/// Touch positions are stored as fractions of the screen size, so they run from 0 to 1 on each
	/// axis.
	/// </summary>
	Vector2 touchStart;
	Vector2 touchLast;
	bool isDragging = false;
	
	/// <summary>
	/// Empty means there is nothing to report. onClickClose only fills it while it is still empty,
	/// so a close tap after OK keeps "ClickedPurchase".
	/// </summary>
	private string closeMessage = string.Empty;
	
	public GameObject menuFX;
	
	public void Close(){

	}
	
	public void Start() {

		string currentItem = PlayerPrefs.GetString("thumbResource");
		// The scene placeholder is destroyed before the prefab named by thumbResource is
		// instantiated in its place.
		Destroy(productLogo);
		productLogo = Instantiate(Resources.Load(currentItem),new Vector3(87.0f,0,1000),Quaternion.identity) as GameObject;
		
		initForPurchase();
		
		if(PlayerPrefs.GetInt("muteFX") == 0){
			menuFX.audio.Play();
		}
	}
	
	
	public void Update(){
		
		if (Input.GetMouseButtonDown(0)) {
        	touchStart = new Vector2(Input.mousePosition.x/Screen.width, Input.mousePosition.y/Screen.height);
    	}
    	else if (Input.GetMouseButton(0)) {
        	Vector2 touchPos = new Vector2(Input.mousePosition.x/Screen.width, Input.mousePosition.y/Screen.height);
        	// Because the coordinates are screen fractions, a drag needs the pointer to travel a
        	// distance of 0.02, a fiftieth of the screen's width or height.
        	if (Vector2.Distance(touchStart, touchPos) >= 0.02) {
         		isDragging = true;
       		}
         	touchLast = touchPos;
     	}
     	else if (Input.GetMouseButtonUp(0)) {
        	isDragging = false;
     	}
	}
	
	
	public void initForPurchase(){
		
		SetMessages();
			
			string s = PlayerPrefs.GetString("purchaseCost");
			// A stored cost of ".99" is shown as "$0.99". An empty cost clears the text instead of
			// showing a lone "$".
			if(s == ".99"){
				s = "0.99";
			}
			if(s == string.Empty){
				messagePrice.SendMessage("SetText", string.Empty);
			}else{
				messagePrice.SendMessage("SetText" ,"$" + s);
			}
			
			if(productLogo){
				productLogo.layer = 25;
				// Parenting the logo under the popup makes it move with the popup's animations.
				productLogo.transform.parent = popup.transform;
				productLogo.transform.localPosition = new Vector3(87,0,0);
				
			}
	}
	


	void SetMessages(){
		
		string item = PlayerPrefs.GetString("productName");
		int q = PlayerPrefs.GetInt("productQuantity");
		string id = PlayerPrefs.GetString("purchaseItem");
		string product;
		string message3="";
		string message4="";
		
		
			product = "Small";
			titleBar.SendMessage("SetText" , item);

			// Names longer than 15 characters are scaled down; a 20-character name, for example,
			// gets scaled.
			if(item.Length > 15){
				titleBar.SendMessage("ScaleTextToFit" , 15);
			}
			
			// A single item shows its name plus a bonus line chosen by purchase id, and an unknown
			// id gives an empty bonus line. Other quantities show a pack label and "Contains q";
			// for example, q = 40 gives "Large Pack" and "Contains 40".
			if(q == 1){
				switch(id){
					case "com.selterex.cdbcandydrop.table2":
						
						message3 = "+ 300 Cupcake Bites FREE";
					break;
					case "com.selterex.cdbcandydrop.table3":
						
						message3 = "+ 300 Cookies 'N Cream Bites FREE";
					break;
					case "com.selterex.cdbcandydrop.table4":
						
						message3 = "+ 100 Sqwigglies FREE";
					break;
					default:
						message3 = string.Empty;
					break;
				}
				messagePurchase2.SendMessage("SetText" , item);
				message4 = message3;
			}else{
				if(q == 10 || q == 60){
					product = "Small Pack";
				}else if(q == 40 || q == 300){
					product = "Large Pack";
				}else{
					product = string.Empty;
				}
			
				messagePurchase2.SendMessage("SetText" , product);	
				message4 = "Contains " + q;	
			}
				
				messagePurchase3.SendMessage("SetText" , message4);
				messagePurchase2.SendMessage("ScaleTextToFit" , 15);
				
				// Lines over 20 characters are word-wrapped at 160, and lines over 25 are also
				// scaled. "Contains 40" has 11 characters, so it stays unwrapped.
				if(message4.Length > 20){
					
					messagePurchase3.SendMessage("WordWrapON" , 160);
					if(message4.Length > 25){
						messagePurchase3.SendMessage("ScaleTextToFit",25);
					}
				}else{
					
					messagePurchase3.SendMessage("WordWrapOFF");
					messagePurchase2.SendMessage("ScaleTextToFit" ,15);
				}
   	}
	
	
	public void onClickOK(){
		closeMessage = "ClickedPurchase";
		popup.SendMessage("PlayAnim", "PopupOutro");
		bg.SendMessage("PlayAnim", "FadeOut");
	}

	public void OnClosed(){
		//if our game controller is there
		GameObject gc = GameObject.FindWithTag("GameController");
		Debug.Log(gc);
		// The message is forwarded only if OK or close set one, but the popup is destroyed either
		// way.
		if(gc && closeMessage.Length > 0){
			gc.SendMessage(closeMessage,SendMessageOptions.DontRequireReceiver);
		}
		Destroy(gameObject);
	}	

	
	public void onClickClose(){
		
		// A release that ends a drag is not treated as a close tap.
		if(!isDragging){
			if(closeMessage == string.Empty){
				closeMessage = "ClickedCancelPurchase";
			}
			popup.SendMessage("PlayAnim", "PopupOutro");
			bg.SendMessage("PlayAnim", "FadeOut");
		}
		
	}
	
}
