/*
 * Controls one button in a scrolling picker of bite types, keyed by biteName. setCount shows the
 * saved quantity or a lock image, and setOff shows the on-button only for the item named by the
 * saved ActiveBiteName. When checkCentered finds the item near x = 0, or onClickProduct runs while
 * the table reports scrolling, the item becomes active: it saves ActiveBiteName, sends setOff to
 * every ScrollItemButton found at Start and passes its name to the table's setBiteType.
 */
using UnityEngine;

public class ScrollItem : MonoBehaviour {

	public GameObject offButton;
	public GameObject onButton;
	public GameObject qtyText;
	public GameObject qtyBack;
	public GameObject lockImage;
	
	public string biteName;
	public int itemIndex;
	private GameObject TableParentScene;
	
	private Transform myTransform;
	private Vector3 lastTransform;
	private GameObject[] allScrollItems;
	private bool center = false;
	private GameObject popUpStoreClone;
	
	private Renderer QtyTextRenderer;
	
	void Start () {
		myTransform = gameObject.transform;
		TableParentScene = GameObject.FindWithTag("TableSceneController");
		allScrollItems = GameObject.FindGameObjectsWithTag("ScrollItemButton");
		
		onButton.renderer.enabled = false;
		
		lastTransform = new Vector3(myTransform.position.x, myTransform.position.y, myTransform.position.z);
		
		QtyTextRenderer = qtyText.renderer;
		lockImage.renderer.enabled = false;
		qtyBack.renderer.enabled = true;
		qtyText.renderer.enabled = true;
		setCount();
	}
	

	/// <summary>
	/// Visibility changes only on a transition: stock with text shown just updates the number,
	/// stock with text hidden swaps the lock for the quantity, none with text shown shows the lock,
	/// and none with text hidden does nothing.
	/// </summary>
	void setCount(){
		if(QtyTextRenderer != null){
			int getScore = PlayerPrefs.GetInt(biteName);
			if(QtyTextRenderer.enabled && getScore > 0){
				qtyText.SendMessage("SetText",getScore.ToString());
			}else if(getScore > 0 && !QtyTextRenderer.enabled){
				lockImage.renderer.enabled = false;
				qtyBack.renderer.enabled = true;
				qtyText.renderer.enabled = true;
				qtyText.SendMessage("SetText",getScore.ToString());
			}else if(getScore <= 0 && QtyTextRenderer.enabled){
				lockImage.renderer.enabled = true;
				qtyBack.renderer.enabled = false;
				qtyText.renderer.enabled = false;
			}
		}
	}
	
	void setOff(){
		string getViewName = PlayerPrefs.GetString("ActiveBiteName");
		if(getViewName == biteName){
			offButton.renderer.enabled = false;
			onButton.renderer.enabled = true;
		}else{
			offButton.renderer.enabled = true;
			onButton.renderer.enabled = false;
		}
	}
	
	public bool checkCentered(){
		// The window is inclusive: x = 40 counts as centred, x = 41 does not. Every centred call
		// runs stoppedOnProduct again.
		if(myTransform.position.x <= 40 && myTransform.position.x >= -40){
			stoppedOnProduct(biteName);
			return true;
		}else{
			return false;
		}
	}
	
	public float GetItemPositionX(){
		return myTransform.position.x;
	}
	
	void stoppedOnProduct(string newBiteName){
		
		// Any object tagged StorePopUp is destroyed first, along with this item's own clone.
		GameObject getStorePopUp = GameObject.FindGameObjectWithTag("StorePopUp");
		if(getStorePopUp){
			Destroy(getStorePopUp);
			Destroy(popUpStoreClone); popUpStoreClone = null;
		}
		
		ScrollItem[] SoldoutItems = gameObject.GetComponentsInChildren<ScrollItem>();
		
		foreach (var SoldoutItem in SoldoutItems) {
			// Checks this item's own stock; the null check means at most one popup is made per
			// call.
			if(PlayerPrefs.GetInt(biteName) <= 0 && popUpStoreClone == null){
				popUpStoreClone = Instantiate(Resources.Load("StorePopUp")) as GameObject;
				popUpStoreClone.name = "StorePopUp";
				popUpStoreClone.SendMessage("imageID",biteName);
				lastTransform.x = gameObject.transform.position.x;
			}
		}
		
		PlayerPrefs.SetString("ActiveBiteName",biteName);
		
		foreach (var item in allScrollItems) {
			item.SendMessage("setOff", SendMessageOptions.DontRequireReceiver);
		}
		
		TableParentScene.SendMessage("setBiteType",newBiteName, SendMessageOptions.DontRequireReceiver);
	}
	
	void  onClickProduct(string newBiteName){
		GameObject getScene = GameObject.FindGameObjectWithTag("TableSceneController");
		Component tableScene = getScene.GetComponent("TableScene");
		bool wasScrolling = ((TableScene)tableScene).wasScrolling;
		
		
		// Acts only while the table's wasScrolling flag is true, and opens no popup.
		if(wasScrolling){
			PlayerPrefs.SetString("ActiveBiteName",biteName);
			
			foreach (var item in allScrollItems) {
				item.SendMessage("setOff", SendMessageOptions.DontRequireReceiver);
			}
			
			TableParentScene.SendMessage("setBiteType",newBiteName, SendMessageOptions.DontRequireReceiver);
		}
	}
}
