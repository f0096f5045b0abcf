/*
 * Runs the main menu. Mouse drags become a horizontal step, DeltaX, which decays after release
 * until isFixed is set. Play buttons need isFixed, and most buttons do nothing while
 * isDialogPresent is true. Scene changes store nextLevel and start the overlay fade, and
 * FadeComplete does the load. A locked table writes purchase details into PlayerPrefs and opens a
 * purchase popup instead. isDialogPresent is set when a popup opens or the rewards popup is found,
 * and it is cleared by UnLoadDialog or GetFocus. UnLoadDialog also calls RefreshMenu, which
 * redraws the table textures from their unlock flags.
 */
using UnityEngine;

public class MainMenuController : MonoBehaviour
{
	public GameObject fadeOverlay;
	/// <summary>
	/// Last horizontal drag step, as a fraction of screen width; it is multiplied by decelRate each
	/// frame while no drag is in progress.
	/// </summary>
	private float DeltaX;
	private float decelRate = 0.9f;
	private float spinRate = 7.0f;
	string nextLevel;
	int sectionClicked;
	bool isDragging;
	float FixX;
	/// <summary>
	/// True once drag motion has settled; the play buttons require it, so releasing a drag over a
	/// table does not start that table.
	/// </summary>
	bool isFixed;
	bool isStartupSpin;
	Vector2 touchStart;
	Vector2 touchLast;
	Vector2 touchEnd;
	bool isDragTouch;
	public GameObject Table2;
	public GameObject Table3;
	public GameObject Table4;
	public Texture table2_off;
	public Texture table2_on;
	public Texture table3_off;
	public Texture table3_on;
	public Texture table4_off;
	public Texture table4_on;
	public GameObject menuMusic;
	
	/// <summary>
	/// Looked up again by name every frame in Update, so it is null whenever no rewards popup
	/// exists.
	/// </summary>
	GameObject rewardsPopUp;
	GameObject buyTablePopup;
	/// <summary>
	/// Blocks most buttons while a popup is open; set by the purchase popups and by Update, and
	/// cleared only by UnLoadDialog and GetFocus.
	/// </summary>
	bool isDialogPresent = false;
	
	/// <summary>
	/// Chooses which preset set onClickCheat writes next; it flips on every call.
	/// </summary>
	public bool cheatON = false;
	GameObject confirmQuitPopup;
		
	// Use this for initialization
	void Start ()
	{
		Application.backgroundLoadingPriority = ThreadPriority.High;
		
		GlobalObject.whereAmI = "MainMenu";
		isDialogPresent = false;
		isFixed = true;
		
		// Other screens, such as the credits, read LastScene to return, so entering the menu
		// records it here.
		PlayerPrefs.SetString("LastScene","MainMenu");
		
		// A muteMusic of 0, which is also what GetInt returns for a missing key, means music is
		// on.
		if(PlayerPrefs.GetInt("muteMusic") == 0)
		{
			menuMusic.audio.Play();
		}
		
		RefreshMenu();
	}

	// Update is called once per frame
	void Update ()
	{
		
	// Check for quit key - Back, Escape or the old Menu button
		if (Input.GetKeyDown(KeyCode.Home) ||
        		Input.GetKeyDown(KeyCode.Escape) ||
        		Input.GetKeyDown(KeyCode.Menu))
	   	{
			
			// Closes the rewards popup if one is present, and creates the quit confirmation only
			// while none exists, so repeated key presses do not stack popups.
			if(isDialogPresent && rewardsPopUp != null)
			{
				// Cancel out of current popup
				rewardsPopUp.SendMessage("Close");
			}
			
			if(confirmQuitPopup == null)
			{
				confirmQuitPopup = Instantiate(Resources.Load("ConfirmQuitPopup")) as GameObject;
			}
		}
		
		if ( Input.GetMouseButtonDown(0) ) 
		{
			// Positions are scaled to 0..1 of the screen size, so the thresholds below do not
			// depend on resolution.
			touchStart = new Vector2(Input.mousePosition.x/Screen.width, Input.mousePosition.y/Screen.height);
			touchLast = touchStart;
			
		}

		else if ( Input.GetMouseButton(0) ) 
		{
			Vector2 touchPos = new Vector2(Input.mousePosition.x/Screen.width, Input.mousePosition.y/Screen.height);
			// Previous minus current, so dragging left gives a positive x. Moving from x 0.50 to
			// 0.45 gives 0.05.
			Vector2 touchMove = touchLast - touchPos;
			// A move of 0.02 or more (2% of the screen) counts as a drag and unsettles the menu;
			// smaller moves clear isDragging but leave DeltaX unchanged.
			if (touchMove.magnitude >= .02)
			{
				DeltaX = touchMove.x;
				isDragging = true;
				isFixed = false;
			}
			else
			{
				isDragging = false;	
			}
			
			touchLast = touchPos;
		}
		
		else if ( Input.GetMouseButtonUp(0) ) 
		{
			isDragging = false;
			
		}
		
		// Without a drag, DeltaX shrinks by 0.9 per frame until it is within ±0.025, and then
		// isFixed is set. Starting from 0.05 it is 0.0266 after 6 frames and 0.0239 after 7, so
		// isFixed is set on the next frame. DeltaX keeps that small value rather than being
		// zeroed.
		if(!isDragging){
			if(DeltaX <= .025f && DeltaX >= -.025f)
			{
				isFixed = true;
			}
			else
			{
				DeltaX = DeltaX * decelRate;
				
			}
		}
		
		
		
		// This only ever sets isDialogPresent to true; clearing it is left to UnLoadDialog and
		// GetFocus.
		rewardsPopUp = GameObject.Find("RewardsPopUp(Clone)");
		if(rewardsPopUp)
		{
			isDialogPresent = true;
		}	
		
	}
	
	public void onClickPlayCnC()
	{
		if(!isDialogPresent)
		{
			// Takes the play path only when the table3 flag is nonzero and isFixed is true.
			// Otherwise, whether the flag is zero or the menu is still settling, it takes the
			// purchase path.
			if((PlayerPrefs.GetInt("com.selterex.cdbcandydrop.table3")!=0) && isFixed)
			{
				if(rewardsPopUp != null)
				{
					rewardsPopUp.SendMessage("Close");
					
				}
				
				
				nextLevel = "Table-CnC-Concept";
				PlayerPrefs.SetString("LastScene", nextLevel);
				fadeOverlay.SendMessage("PlayAnim","FadeOutBlackOverlay");
			}
			else
			{
				Debug.Log("Table Locked " + PlayerPrefs.GetInt("com.selterex.cdbcandydrop.table3"));
				
				// The purchase details are handed over through these PlayerPrefs keys before the
				// popup is created.
				PlayerPrefs.SetString("purchaseItem","com.selterex.cdbcandydrop.table3");
				PlayerPrefs.SetString("productName","Cookies N' Cream Table");
				PlayerPrefs.SetString("prodShortName","com.selterex.cdbcandydrop.table3");
				PlayerPrefs.SetInt("productQuantity",1);
				PlayerPrefs.SetString("productType","Tables");
				
				if(!isDialogPresent)
				{
					if(buyTablePopup != null)
					{
						// Any earlier purchase popup is destroyed first so only one exists;
						// isDialogPresent then blocks the other buttons.
						Destroy(buyTablePopup);	
					}
					
					buyTablePopup = Instantiate(Resources.Load("BuyTablePopup")) as GameObject;
				
					isDialogPresent = true;
				}
				
				
				
			}
		}
	}
	
	/// <summary>
	/// Same flow as onClickPlayCnC, using the table2 flag and the cupcake table scene.
	/// </summary>
	public void onClickPlayCupcake()
	{
		if(!isDialogPresent)
		{
			if((PlayerPrefs.GetInt("com.selterex.cdbcandydrop.table2")!=0) && isFixed)
			{	
				if(rewardsPopUp)
				{
					rewardsPopUp.SendMessage("Close");
				}
				
				nextLevel = "Table-CupcakeConcept";
				PlayerPrefs.SetString("LastScene", nextLevel);
				fadeOverlay.SendMessage("PlayAnim","FadeOutBlackOverlay");
			}
			else
			{
				
				Debug.Log("Table Locked " + PlayerPrefs.GetInt("com.selterex.cdbcandydrop.table2"));
				
				PlayerPrefs.SetString("purchaseItem","com.selterex.cdbcandydrop.table2");
				PlayerPrefs.SetString("productName","Cupcake Bites Table");
				PlayerPrefs.SetString("prodShortName","com.selterex.cdbcandydrop.table2");
				PlayerPrefs.SetInt("productQuantity",1);
				PlayerPrefs.SetString("productType","Tables");
				
				if(!isDialogPresent)
				{	
					if(buyTablePopup != null)
					{
						Destroy(buyTablePopup);	
					}
					
					buyTablePopup = Instantiate(Resources.Load("BuyTablePopup")) as GameObject;
					
					isDialogPresent = true;
				}
				

				
			}
		}
		
	}
	/// <summary>
	/// Same flow again, for the table4 flag and scene, with the dialog check as an early return.
	/// </summary>
	public void onClickPlaySnakeConcept()
	{
		if(isDialogPresent) return;
		if((PlayerPrefs.GetInt("com.selterex.cdbcandydrop.table4")!=0) && isFixed)
		{	
			if(rewardsPopUp)
			{
				rewardsPopUp.SendMessage("Close");
			}
			
			nextLevel = "Table-SnakeConcept";
			PlayerPrefs.SetString("LastScene", nextLevel);
			fadeOverlay.SendMessage("PlayAnim","FadeOutBlackOverlay");
		}
		else
		{
			
			Debug.Log("Table Locked " + PlayerPrefs.GetInt("com.selterex.cdbcandydrop.table4"));
			
			PlayerPrefs.SetString("purchaseItem","com.selterex.cdbcandydrop.table4");
			PlayerPrefs.SetString("productName","Sqwigglies Table");
			PlayerPrefs.SetString("prodShortName","com.selterex.cdbcandydrop.table4");
			PlayerPrefs.SetInt("productQuantity",1);
			PlayerPrefs.SetString("productType","Tables");
			
			if(!isDialogPresent)
			{
				if(buyTablePopup != null)
				{
					Destroy(buyTablePopup);	
				}
				
				buyTablePopup = Instantiate(Resources.Load("BuyTablePopup")) as GameObject;
				
				isDialogPresent = true;
			}
		}
	}
	
	/// <summary>
	/// The default table has no unlock flag, so only the dialog and isFixed checks apply.
	/// </summary>
	void onClickPlay()
	{
		if(!isDialogPresent && isFixed)
		{
			nextLevel = "Table-Default";
			PlayerPrefs.SetString("LastScene", nextLevel);		
			fadeOverlay.SendMessage("PlayAnim","FadeOutBlackOverlay");
			
			if(rewardsPopUp)
			{
				rewardsPopUp.SendMessage("Close");
			}
			
		}
	}
	
	/// <summary>
	/// Alternates between two presets. ON copies biteCountMax into CDB-Original, sets every listed
	/// item count to 99, unlocks all three tables, and sets score 2000 and level 12. OFF sets
	/// CDB-Original to 30, the other counts to 10, relocks the tables, and sets score 0 and level
	/// 1. Both delete the original save file.
	/// </summary>
	void onClickCheat(){
		
		
		if(rewardsPopUp)
		{
			rewardsPopUp.SendMessage("Close");
		}
		
		if( !cheatON ){
			Debug.Log("Cheats - ON");
			
	    	// Continue previous Bite trial count
			int currentBiteMax = PlayerPrefs.GetInt("biteCountMax");
	        PlayerPrefs.SetInt("CDB-Original", currentBiteMax);  
			
			PlayerPrefs.SetInt("CDB-Cinnamon", 99);
			PlayerPrefs.SetInt("CDB-CnC", 99);
			PlayerPrefs.SetInt("CDB-Cupcake", 99);
			PlayerPrefs.SetInt("CDB-Velvet", 99);
			PlayerPrefs.SetInt("CDB-MuddyBear", 99);
			PlayerPrefs.SetInt("CDB-GreenSquiggle", 99);
			PlayerPrefs.SetInt("CDB-PinkSquiggle", 99);
			PlayerPrefs.SetInt("CDB-PeanutButter", 99);
			PlayerPrefs.SetInt("CDB-FudgeBrownie", 99);
			PlayerPrefs.SetInt("CDB-CherryBomb", 99);
			PlayerPrefs.SetInt("CDB-PrizeCoin", 99);
			PlayerPrefs.SetInt("CDB-ShakeTable", 99);
			PlayerPrefs.SetInt("CDB-RaiseWalls", 99);
			PlayerPrefs.SetInt("CDB-SuperSize", 99);
			
			
		    PlayerPrefs.SetInt("com.selterex.cdbcandydrop.table2", 1);  
			PlayerPrefs.SetInt("com.selterex.cdbcandydrop.table3", 1);  
			PlayerPrefs.SetInt("com.selterex.cdbcandydrop.table4", 1);
			
			PlayerPrefs.SetInt("GlobalScore",2000);
			PlayerPrefs.SetInt("CurrentLevel",12);
			
			// Delete saved progress - since you're cheating you don't need it!
			GameStateXML.DeleteXML("OriginalSaveData.xml");
			cheatON = true;
		}else{
			Debug.Log("Cheats - OFF");
			
			PlayerPrefs.SetInt("CDB-Original", 30);

			PlayerPrefs.SetInt("CDB-Cinnamon", 10);
			PlayerPrefs.SetInt("CDB-CnC", 10);
			PlayerPrefs.SetInt("CDB-Cupcake", 10);
			PlayerPrefs.SetInt("CDB-Velvet", 10);
			PlayerPrefs.SetInt("CDB-MuddyBear", 10);
			PlayerPrefs.SetInt("CDB-GreenSquiggle", 10);
			PlayerPrefs.SetInt("CDB-PinkSquiggle", 10);
			PlayerPrefs.SetInt("CDB-PeanutButter", 10);
			PlayerPrefs.SetInt("CDB-FudgeBrownie", 10);
			PlayerPrefs.SetInt("CDB-CherryBomb", 10);
			PlayerPrefs.SetInt("CDB-PrizeCoin", 10);
			PlayerPrefs.SetInt("CDB-ShakeTable", 10);
			PlayerPrefs.SetInt("CDB-RaiseWalls", 10);
			PlayerPrefs.SetInt("CDB-SuperSize", 10);
			
			PlayerPrefs.SetInt("com.selterex.cdbcandydrop.table2", 0);  
			PlayerPrefs.SetInt("com.selterex.cdbcandydrop.table3", 0);  
			PlayerPrefs.SetInt("com.selterex.cdbcandydrop.table4", 0);
			
			PlayerPrefs.SetInt("GlobalScore",0);
			PlayerPrefs.SetInt("CurrentLevel",1);
			
			// Delete saved progress - since you're cheating you don't need it!
			GameStateXML.DeleteXML("OriginalSaveData.xml");
			cheatON = false;
		}
		
		
	}
	
	/// <summary>
	/// Unlike the play buttons, this and the other menu jumps below set only nextLevel and leave
	/// LastScene unchanged.
	/// </summary>
	void GoToStore(){
		
		// Close any rewards popups
		if(!isDialogPresent)
		{
			if(rewardsPopUp)
			{
				rewardsPopUp.SendMessage("Close");
			}
			
			nextLevel = "StoreMenu";
			fadeOverlay.SendMessage("PlayAnim","FadeOutBlackOverlay");
		}

		
	}
	
	void GoToGoals(){
		// Close any rewards popups
		if(!isDialogPresent)
		{
			if(rewardsPopUp)
			{
				rewardsPopUp.SendMessage("Close");
			}
			
			nextLevel = "GoalsMenu";
			fadeOverlay.SendMessage("PlayAnim","FadeOutBlackOverlay");
		}
		
	}
	
	public void ShowOptions(){
		// Close any rewards popups
		if(!isDialogPresent)
		{	
			if(rewardsPopUp)
			{
				rewardsPopUp.SendMessage("Close");
			}
			
			nextLevel = "OptionsMenu";
			fadeOverlay.SendMessage("PlayAnim","FadeOutBlackOverlay");	
		}
		
	}
	
	/// <summary>
	/// Stays on this scene and sends two requests to the object tagged GlobalObject; that object
	/// must exist, since FindWithTag's result is used without a check.
	/// </summary>
	public void ShowMoreGames(){
		
		// Close any rewards popups
		if(!isDialogPresent)
		{
			if(rewardsPopUp)
			{
				rewardsPopUp.SendMessage("Close");
			}
			
			GameObject globalObject = GameObject.FindWithTag("GlobalObject");
			globalObject.SendMessage("DisplayMoreApps");
			globalObject.SendMessage("DisplayAdForLocation", "MoreGamesBtn");
		}


			
		
	}
	
	public void FadeInDone(){
		
	}
	
	public void OnDisable(){
		menuMusic.audio.Stop();
	}
	
	
	/// <summary>
	/// Closes any rewards popup, releases unreferenced assets, then loads the scene that the last
	/// button stored in nextLevel.
	/// </summary>
	public void FadeComplete(){
		
		// Close any rewards popups
		if(rewardsPopUp)
		{
			rewardsPopUp.SendMessage("Close");
		}
		
		// Unload all assets
		Resources.UnloadUnusedAssets();
		
		Application.LoadLevel(nextLevel);
		
	}
	
	/// <summary>
	/// Clears the dialog block and redraws the tables, since the popup that closed may have changed
	/// an unlock flag.
	/// </summary>
	public void UnLoadDialog()
	{
		Debug.Log("Unload Dialog");
		isDialogPresent = false;
		
		RefreshMenu();
		
	}
	
	
	/// <summary>
	/// Each table gets its off texture when its unlock flag is 0 and its on texture for any other
	/// value.
	/// </summary>
	public void RefreshMenu()
	{
		if(PlayerPrefs.GetInt("com.selterex.cdbcandydrop.table2") == 0)
		{
			Table2.renderer.material.SetTexture("_MainTex", table2_off);
		}
		else
		{
			Table2.renderer.material.SetTexture("_MainTex", table2_on);
		}	
		
		
		if(PlayerPrefs.GetInt("com.selterex.cdbcandydrop.table3") == 0)
		{
			Table3.renderer.material.SetTexture("_MainTex", table3_off);
		}
		else
		{
			Table3.renderer.material.SetTexture("_MainTex", table3_on);
		}	
			
		if(PlayerPrefs.GetInt("com.selterex.cdbcandydrop.table4") == 0)
		{
			Table4.renderer.material.SetTexture("_MainTex", table4_off);
		}
		else
		{
			Table4.renderer.material.SetTexture("_MainTex", table4_on);
		}
	}
	
	/// <summary>
	/// Also sets isFixed, so the play buttons respond at once when the menu regains focus.
	/// </summary>
	public void GetFocus(){
		Debug.Log("GetFocus");
		isFixed = true;
		isDialogPresent = false;
	}
}
