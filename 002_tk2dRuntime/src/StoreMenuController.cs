/*
 * Drives a scrollable store screen with three groups: Bites, Tables and Extras. Each scrollTo
 * method swaps a prefab for its group in under ScrollablePanel, sets the group's lower scroll
 * limit and starts an animation to the top of the list; Start picks the group saved in
 * PlayerPrefs. Update turns mouse or touch drags into vertical panel movement with momentum, and
 * springs the panel back when it overshoots its limits; all scrolling input pauses while
 * isDialogPresent is set. Purchases are confirmed through ClickedPurchase. Closing saves the
 * group, fades out, and loads the saved last scene when FadeComplete is called.
 */
using UnityEngine;

public class StoreMenuController : MonoBehaviour {
	
	//Animation Objects
	public GameObject fadeOverlay;
	/// <summary>
	/// Name of the group on show; it is saved to ActiveStoreGroup so the store reopens on it.
	/// </summary>
	public string aGroupName="Bites";
	/// <summary>
	/// Set once momentum drops below 0.001, and cleared when a drag starts.
	/// </summary>
	public bool isPanelFixed = true;
	public GameObject refreshItem;
	
	//Store
	public GameObject ScrollablePanel;
	/// <summary>
	/// Scroll limits for the panel's y: it rests between -StorePanelMin and StorePanelMax. Start
	/// sets the minimum to 120, and each scrollTo method sets the maximum for its group.
	/// </summary>
	public float StorePanelMax, StorePanelMin;
	/// <summary>
	/// fuzz nudges the spring-back target just inside a limit. decelRate scales momentum each
	/// frame, so a flick loses about 10 percent of its speed per frame.
	/// </summary>
	float screenHeightRatio, fuzz=0.01f, decelRate=0.9f;
	public GameObject Blocker;
		
	//Internal Variables
	int Score;
	string nextLevel;
	
	//Panel
	GameObject activeGroup;
	
	//Internal Variables
	bool isDraggingPanel;
	/// <summary>
	/// Vertical movement per frame in fractions of the screen; the panel moves by -PanelDeltaY *
	/// 1024 units each frame.
	/// </summary>
	float PanelDeltaY;
	public bool isDialogPresent;
	/// <summary>
	/// Normalized 0 to 1 positions of the press and of the previous frame.
	/// </summary>
	Vector2 touchStart;
	Vector2 touchLast;
	public GameObject menuMusic;
		
	public void Awake()
	{
		GlobalObject.whereAmI = "StoreMenu";
	}
	
	public void Start()
	{
		//find the screen height ratio to know if this is an iPhone5
		screenHeightRatio = (float)Screen.height / (float)Screen.width;
 
		GameObject globalObject = GameObject.FindWithTag("GlobalObject");
		
		// Must be set before any scrollTo call, because each one animates the panel to
		// -StorePanelMin.
		StorePanelMin = 120f;
		
		//determine which group should be shown first
		aGroupName = PlayerPrefs.GetString("ActiveStoreGroup");
		
		// An unsaved key reads back empty, so the first visit opens on Bites.
		if(aGroupName == string.Empty)
		{
			aGroupName = "Bites";
		}
		
		//scroll to the active group
		switch(aGroupName)
		{
			case "Tables":
				scrollToTables();
			break;
			
			case "Extras":
				scrollToExtras();
			break;
			
			case "Bites":
			default:
				// scrollToBites sets its own StorePanelMax, so this value is replaced right away.
				StorePanelMax = 450f;
				scrollToBites();
			break;	
		}
	
		//Play Menu Music
		if(PlayerPrefs.GetInt("muteMusic")==0)
		{
			menuMusic.audio.Play();
		}	
			
	}
	
	//Refresh the current panel
	public void RefreshStore()
	{			
		// Only Bites, Tables and Extras are known names; any other name rebuilds Bites.
		if(activeGroup)
		{
			Destroy(activeGroup);
		}
		
		switch(aGroupName)
		{
			case "Tables":
				scrollToTables();
			break;
			
			case "Extras":
				scrollToExtras();
			break;
			
			case "Bites":
			default:
				scrollToBites();
			break;	
		}
	}
	
	public void loadDialogBox()
	{		
		// While this is true, Update ignores drag input and the panel neither scrolls nor eases
		// back; the back keys can still close the store.
		isDialogPresent = true;
	}
		
	//Update is called once per frame
	void Update () 
	{	
        // The position is read before any change this frame, so every branch below moves from the
        // same start.
        float panelY= ScrollablePanel.transform.position.y;
		float panelX= ScrollablePanel.transform.position.x;
		
		//Get Touch Input
		if(!isDialogPresent)
		{			
			if(Input.GetMouseButtonDown(0))
			{
				// Dividing by the screen size makes drag distances the same at any resolution.
				touchStart=new Vector2(Input.mousePosition.x/Screen.width, Input.mousePosition.y/Screen.height);
				touchLast=touchStart;
				
			}
			else if(Input.GetMouseButton(0))
			{
				
				Vector2 touch = new Vector2(
					Input.mousePosition.x/Screen.width, 
					Input.mousePosition.y/Screen.height);
				
				// Example: the finger moves up 0.01 of the screen height, so touchDelta.y is -0.01
				// and the panel rises 0.01 * 1024 = 10.24 units this frame.
				Vector2 touchDelta = touchLast-touch;
			
				// Touches in the top quarter of the screen never scroll the panel.
				if(touch.y <= 0.75f)
				{
					// A drag starts only once the finger has moved 0.02 of the screen from where
					// it went down, so a tap on an item does not nudge the list.
					if((touchStart-touch).magnitude >= 0.02)
					{
						PanelDeltaY =touchDelta.y;
						isDraggingPanel = true;
						isPanelFixed = false;
					}
					else
					{
						isDraggingPanel = false;
					}
				}
				else
				{
					isDraggingPanel = false;
				}

				touchLast = touch;
			}
			else if(Input.GetMouseButtonUp(0))
			{
				isDraggingPanel = false;

				//if the panel was stopped outside the top bounds, scroll to the last bound
				if(panelY <= -StorePanelMin)
				{
					
					// Seeds a return speed in proportion to the overshoot when the finger lifts
					// past a limit.
					PanelDeltaY = (panelY + StorePanelMin)/5000f;
					
				}
				//if the panel was stopped outside the bottom bounds, scroll to the last bound
				else if(panelY >= StorePanelMax)
				{
					
					PanelDeltaY = (panelY - StorePanelMax)/5000f;
					
				}
			}
			
			//Panel Animation
			if(isDraggingPanel == false)
			{
				//if the store is above the top bounds
				if(panelY < - StorePanelMin)
				{
					//animate to top bounds
					if(PanelDeltaY>=0)
					{
						// Still moving outward: reverse the motion and damp it to a tenth.
						PanelDeltaY = PanelDeltaY * -0.1f;
					}
					else
					{
						// Moving back inward: each frame closes about a fifth of the gap,
						// 1024/5000. Example: panelY -170 with a minimum of 120 gives PanelDeltaY
						// of about -0.01 and a step of +10.24.
						PanelDeltaY = (panelY + StorePanelMin - fuzz) / 5000f;
					}
					
					ScrollablePanel.transform.position = new Vector3(panelX, panelY - (PanelDeltaY * 1024f), 0);
				}
				//if the store is outside the bottom bounds
				else if(panelY >= StorePanelMax)
				{
					//animate to bottom bounds
					if(PanelDeltaY<=0)
					{
						// Mirrors the top case for the upper limit.
						PanelDeltaY = PanelDeltaY * -0.1f;
					}
					else
					{

						PanelDeltaY = (panelY - StorePanelMax + fuzz)/5000f;
					}
					
					ScrollablePanel.transform.position = new Vector3(panelX, panelY - (PanelDeltaY * 1024f),0);
				}
				else if((PanelDeltaY < 0.001f) && (PanelDeltaY > -0.001f))
				{
					// Near-zero momentum inside the limits ends the animation.
					isPanelFixed = true;
				}
				
				//Panel is Animating
				else
				{
					PanelDeltaY = PanelDeltaY * decelRate;
					
					ScrollablePanel.transform.position = new Vector3(panelX, panelY - (PanelDeltaY * 1024f), 0);
				}
			}
			
			
			//Panel is dragging
			else
			{
				ScrollablePanel.transform.position = new Vector3(panelX, panelY - (PanelDeltaY * 1024f), 0);
			}
	
		}
			
		//Keyboard Shortcut (Android Back Button Support)
		if(Input.GetKeyDown(KeyCode.Home) || Input.GetKeyDown(KeyCode.Escape) || Input.GetKeyDown(KeyCode.Menu))
		{
			// Checked even while a dialog is open.
			CloseStore();
		}

	}
	
	/// <summary>
	/// FadeComplete loads nextLevel, so this must run first to set it from LastScene.
	/// </summary>
	void CloseStore()
	{
		//remember the active group
		PlayerPrefs.SetString("ActiveStoreGroup",aGroupName);
		
		//Destroy the active group
		Destroy(activeGroup);
		
		//Get previous level
		nextLevel = PlayerPrefs.GetString("LastScene");
				
		//Fade to black
		fadeOverlay.SendMessage("PlayAnim","FadeOutBlackOverlay");
		
		//Save Preferences
		PlayerPrefs.Save();
	}
	
	public void ClickedPurchase()
	{
		isDialogPresent = false;
		
		string popupType = PlayerPrefs.GetString("popupType");
	
		if(popupType == "purchase")
		{
			Debug.Log("Clicked Confirm Purchase");
			
			string cost = PlayerPrefs.GetString("purchaseCost");
			string productID = PlayerPrefs.GetString("purchaseItem");
			
			Debug.Log("StoreMenuController cost: " + cost);
	
			// Both saved values must be present before a purchase request is sent to the
			// GlobalObject.
			if(productID != string.Empty && cost != string.Empty )
			{
				
				//refresh this group later
				PlayerPrefs.SetString("ActiveStoreGroup",aGroupName);
				
				//purchase the thing
				GameObject globalObject = GameObject.FindWithTag("GlobalObject");	
				globalObject.SendMessage("PurchaseProduct",productID);
			}

		}
			
		// Sent whatever the popup type is; refreshItem must have been set through setRefreshItem
		// beforehand.
		refreshItem.SendMessage("UpdateLockedStatus");
		
	}
	
	//Extra -> Extras
	public void scrollToExtras()
	{
		aGroupName = "Extras";
		isDialogPresent = false;
		
		// The blocker is moved to z 65 while the group is rebuilt, and back to z 10 at the end.
		Blocker.transform.position=new Vector3(0,280,65);
		
		Destroy(activeGroup);
		
		// Each group is built at y 1152 and then animated down to -StorePanelMin, the top of the
		// list.
		ScrollablePanel.transform.position = new Vector3(0f, 1152f,0);
		
		// Ratios above 1.6 take the tall layout: a 1136 by 640 portrait screen gives 1.775, while
		// 960 by 640 gives 1.5.
		if(screenHeightRatio>1.6f)
		{
			StorePanelMax = 330;
			activeGroup = Instantiate(Resources.Load("Store Extras iPhone5"), ScrollablePanel.transform.position, Quaternion.identity) as GameObject;
			
		}
		else
		{
			StorePanelMax = 175;
			activeGroup = Instantiate(Resources.Load("Store Extras"), ScrollablePanel.transform.position, Quaternion.identity) as GameObject;			
		}


		// Parenting makes the group move with the panel that Update scrolls.
		activeGroup.transform.parent = ScrollablePanel.transform;
		AnimateToLocation animationScript = ScrollablePanel.GetComponent("AnimateToLocation") as AnimateToLocation;
			animationScript.endPosition(new Vector3(0,-StorePanelMin,0));
			animationScript.setOneTimeAnimation();
		
		Blocker.transform.position=new Vector3(0,280,10);
		
		// Releases loaded assets that nothing references any more.
		Resources.UnloadUnusedAssets();
	}
	
	//Table -> Tables
	public void scrollToTables()
	{
		aGroupName = "Tables";
		isDialogPresent = false;
		
		Blocker.transform.position=new Vector3(0,280,65);
		
		Destroy(activeGroup);
		
		ScrollablePanel.transform.position = new Vector3(0,1152f,0);
		// Tables use one layout for every screen shape.
		StorePanelMax = 35.5f;
		activeGroup = Instantiate(Resources.Load("Store Tables"), ScrollablePanel.transform.position, Quaternion.identity) as GameObject;
		activeGroup.transform.parent = ScrollablePanel.transform;
		AnimateToLocation animationScript = ScrollablePanel.GetComponent("AnimateToLocation") as AnimateToLocation;
			animationScript.endPosition(new Vector3(0,-StorePanelMin,0));
			animationScript.setOneTimeAnimation();
		
		Blocker.transform.position=new Vector3(0,280,10);
		
		Resources.UnloadUnusedAssets();
		
	}
	
	//Bite -> Bites
	public void scrollToBites()
	{	
		aGroupName = "Bites";	
		isDialogPresent = false;

		Blocker.transform.position=new Vector3(0,280,65);

		
		Destroy(activeGroup);
		
		ScrollablePanel.transform.position = new Vector3(0,1152f,0);
		
		if(screenHeightRatio>1.6f)
		{
			StorePanelMax = 1385;
			activeGroup = Instantiate(Resources.Load("Store Bites iPhone5"), ScrollablePanel.transform.position, Quaternion.identity) as GameObject;
		}
		else
		{
			StorePanelMax = 775;
			activeGroup = Instantiate(Resources.Load("Store Bites"), ScrollablePanel.transform.position, Quaternion.identity) as GameObject;
		}
		activeGroup.transform.parent = ScrollablePanel.transform;
		AnimateToLocation animationScript = ScrollablePanel.GetComponent("AnimateToLocation") as AnimateToLocation;
			animationScript.endPosition(new Vector3(0,-StorePanelMin,0));
			animationScript.setOneTimeAnimation();	
		
		Blocker.transform.position=new Vector3(0,280,10);
		
		Resources.UnloadUnusedAssets();
		
	}
	
	public void setRefreshItem(GameObject item)
	{
		refreshItem = item;
		
	}
	
	public void ClickedCancelPurchase()
	{
		isDialogPresent = false;
		// Cleared here, so a later ClickedPurchase needs setRefreshItem to be called again.
		refreshItem = null;
			
			
		Debug.Log("Clicked Cancel Purchase");
	}
	   
	public void FadeInDone()
	{
	}
	
	/// <summary>
	/// Stops the music that Start began when the controller is disabled.
	/// </summary>
	public void OnDisable()
	{
		menuMusic.audio.Stop();	
	}	
	
	public void FadeComplete()
	{	
		// Loads the scene name read in CloseStore.
		Application.LoadLevel(nextLevel);
	}		
}
