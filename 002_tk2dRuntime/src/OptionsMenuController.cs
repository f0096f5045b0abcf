/*
 * Runs the options screen. Two parallel layouts, normal and tall, are always kept in the same
 * state. The stored state is muteMusic and muteFX in PlayerPrefs, where 0 means sound on and a
 * visible overlay means muted. The reset confirmation popup sets isDialogPresent, which blocks the
 * other buttons until unLoadDialog. ResetGame wipes PlayerPrefs and the save files, then fades to
 * the main menu. Scene changes set nextLevel and fade both overlays, and FadeComplete loads the
 * scene.
 */
using UnityEngine;

public class OptionsMenuController : MonoBehaviour
{
	
	public GameObject musicOverlay;
	public GameObject soundFXOverlay;
	
	public GameObject musicOverlayI5;
	public GameObject soundFXOverlayI5;
	
	string nextLevel;
	GameObject resetConfirmPopup;
	bool isDialogPresent;
	
	public GameObject bg;
	public GameObject fadeOverlay;
	public GameObject fadeOverlayIphone5;
	
	public GameObject credits;
	public GameObject creditsIphone5;

	public GameObject resetAPI;
	public GameObject resetAPIIphone5;	
	
	public GameObject menuMusic;
	
	
	float screenHeightRatio;
	
	public GameObject screen;
	public GameObject screeniPhone5;
	

	/// <summary>
	/// Set in Awake, so it is in place before any Start of this scene runs.
	/// </summary>
	public void Awake(){
		GlobalObject.whereAmI = "OptionsMenu";
	}
	
	// Use this for initialization
	public void Start ()
	{
		// The overlays are set on both layouts before one layout is deactivated, so the inactive
		// one stays consistent.
		initSettings();
		
		screeniPhone5.SetActiveRecursively(false);
		screen.SetActiveRecursively(false);
		
		screenHeightRatio = (float) Screen.height/ (float) Screen.width;
		if(screenHeightRatio > 1.6f) // check for iPhone 5
		{
			screeniPhone5.SetActiveRecursively(true);
			screen.SetActiveRecursively(false);
			
			// Remove Amazon Reset button for Amazon APIs
			if(GlobalObject.Api == GlobalObject.AndroidAPIType.Amazon)
			{
				resetAPIIphone5.SetActiveRecursively(false);
				creditsIphone5.transform.position = new Vector3(creditsIphone5.transform.position.x, -260,creditsIphone5.transform.position.z );
			}
			
		}
		else
		{
			screeniPhone5.SetActiveRecursively(false);
			screen.SetActiveRecursively(true);
			
			// Remove Amazon Reset button for Amazon APIs
			if(GlobalObject.Api == GlobalObject.AndroidAPIType.Amazon)
			{
				resetAPI.SetActiveRecursively(false);
				credits.transform.position = new Vector3(credits.transform.position.x, -260,credits.transform.position.z );
			}
		}
		
		if(PlayerPrefs.GetInt("muteMusic") == 0)
		{
			menuMusic.audio.Play();
		}
	}
	
	public void initSettings()
	{
		
		int setting = PlayerPrefs.GetInt("muteMusic");
		
		// 0 hides the overlay (sound on) and any other value shows it (muted).
		if(setting == 0)
		{
			musicOverlay.renderer.enabled = false;
			musicOverlayI5.renderer.enabled = false;
		}
		else
		{
			musicOverlay.renderer.enabled = true;	
			musicOverlayI5.renderer.enabled = true;
		}
		
		setting = PlayerPrefs.GetInt("muteFX");
		
		if(setting == 0)
		{
			soundFXOverlay.renderer.enabled = false;
			soundFXOverlayI5.renderer.enabled = false;
		}
		else
		{
			soundFXOverlay.renderer.enabled = true;
			soundFXOverlayI5.renderer.enabled = true;
		}	
	}
	
	public void ClickedClose (){
		
		if(!isDialogPresent)
		{	
			nextLevel = "MainMenu";
						
			if(fadeOverlay)
			{
				fadeOverlay.SendMessage("PlayAnim","FadeOutBlackOverlay", SendMessageOptions.DontRequireReceiver);
			}
			
			if(fadeOverlayIphone5)
			{
				fadeOverlayIphone5.SendMessage("PlayAnim","FadeOutBlackOverlay", SendMessageOptions.DontRequireReceiver);
			}
			
		}
		
	}
	
	/// <summary>
	/// Flips muteMusic between 0 and 1, updates both overlays, and stops or starts the menu music
	/// immediately.
	/// </summary>
	public void ClickedMusic ()
	{	
		
		if(!isDialogPresent)
		{
			int setting = PlayerPrefs.GetInt("muteMusic");
			if(setting == 0)
			{
				musicOverlay.renderer.enabled = true;
				musicOverlayI5.renderer.enabled = true;
				setting = 1;
				PlayerPrefs.SetInt("muteMusic",1);
				menuMusic.audio.Stop();
			}
			else
			{
				musicOverlay.renderer.enabled = false;
				musicOverlayI5.renderer.enabled = false;
				setting = 0;
				PlayerPrefs.SetInt("muteMusic",0);
				menuMusic.audio.Play();
			}
		}

				
	}
	
	
	/// <summary>
	/// Flips muteFX and the overlays only; no sound is started or stopped here.
	/// </summary>
	public void ClickedSoundFX ()
	{	
		
		if(!isDialogPresent)
		{	
			int setting = PlayerPrefs.GetInt("muteFX");
			if(setting == 0)
			{	
				soundFXOverlay.renderer.enabled = true;
				soundFXOverlayI5.renderer.enabled = true;
				setting = 1;
			}
			else
			{	
				soundFXOverlay.renderer.enabled = false;
				soundFXOverlayI5.renderer.enabled = false;
				setting = 0;
			}
			PlayerPrefs.SetInt("muteFX",setting);
			
		}
		
	}
	
	public void ClickedResetGame ()
	{
		
		if(!isDialogPresent)
		{
			// If previous resetConfirmPopup exists, destroy it first
			if(resetConfirmPopup != null)
			{
				Destroy(resetConfirmPopup);	
			}
			
			
			Debug.Log("Loading Dialog");
			resetConfirmPopup = Instantiate(Resources.Load("ConfirmResetPopup")) as GameObject;
			isDialogPresent = true;
		}
	}
	
	/// <summary>
	/// The order matters. DeleteAll wipes every key, then the defaults are rewritten so they exist
	/// with known values, the four save files are deleted, and the result is saved.
	/// </summary>
	public void ResetGame (){
		
		Debug.Log(" !!! RESETTING SETTINGS !!! ");
		
		PlayerPrefs.DeleteAll();
		PlayerPrefs.Save();
		
		// Give 50 tapjoy points
		GameObject globalObject = GameObject.FindGameObjectWithTag("GlobalObject");
		globalObject.SendMessage("tapjoyPoints","50");
		
		PlayerPrefs.SetInt("muteMusic",0);
		PlayerPrefs.SetInt("muteFX",0);
		PlayerPrefs.SetInt("GlobalScore",0);
		PlayerPrefs.SetInt("CurrentLevel",1);
		PlayerPrefs.SetInt("DisableAds",0);  // should be 0 shipped
		
		// Delete saved progress
		GameStateXML.DeleteXML("OriginalSaveData.xml");
		GameStateXML.DeleteXML("CupcakeSaveData.xml");
		GameStateXML.DeleteXML("CnCSaveData.xml");
		GameStateXML.DeleteXML("SnakeSaveData.xml");
		PlayerPrefs.Save();
		
		
		// The mute flags were just reset to 0, so all overlays are hidden to match.
		musicOverlay.renderer.enabled = false;
		soundFXOverlay.renderer.enabled = false;
		
		musicOverlayI5.renderer.enabled = false;
		soundFXOverlayI5.renderer.enabled = false;
		
		nextLevel = "MainMenu";
		
		if(fadeOverlay != null)
		{
			fadeOverlay.SendMessage("PlayAnim","FadeOutBlackOverlay", SendMessageOptions.DontRequireReceiver);
		}
		
		if(fadeOverlayIphone5 != null)
		{
			fadeOverlayIphone5.SendMessage("PlayAnim","FadeOutBlackOverlay", SendMessageOptions.DontRequireReceiver);
		}
		
	}
	
	void ClickedRestorePurchases ()
	{
		
		if(!isDialogPresent)
		{
			// popupType is cleared before the restore request is sent to the global object.
			PlayerPrefs.SetString("popupType", string.Empty);
		
			GameObject globalObject = GameObject.FindWithTag("GlobalObject");
		   	globalObject.SendMessage("RestorePurchases");
		}
	}
	
	void ClickedCredits ()
	{
		if(!isDialogPresent)
		{
			// Setting LastScene to OptionsMenu makes the credits screen's close return here.
			PlayerPrefs.SetString("LastScene", "OptionsMenu");
			nextLevel = "Credits";
			
			if(fadeOverlay)
			{
				fadeOverlay.SendMessage("PlayAnim","FadeOutBlackOverlay", SendMessageOptions.DontRequireReceiver);
			}
			
			if(fadeOverlayIphone5)
			{
				fadeOverlayIphone5.SendMessage("PlayAnim","FadeOutBlackOverlay", SendMessageOptions.DontRequireReceiver);
			}
		}
		
		
	}
	
	// Update is called once per frame
	public void Update ()
	{
		
		// Check for quit key - Back, Escape or the old Menu button
		if (Input.GetKeyDown(KeyCode.Home) ||
	        		Input.GetKeyDown(KeyCode.Escape) ||
	        		Input.GetKeyDown(KeyCode.Menu))
		   {
			// Goes through ClickedClose, so the back keys are ignored while the reset confirmation
			// is open.
			ClickedClose();
		}
	}
	

	
	
	public void FadeInDone(){
		
	}
	
	
	public void OnDisable(){
		menuMusic.audio.Stop();
	}

	
	public void FadeComplete(){
		
		// nextLevel is set by ClickedClose, ClickedCredits or ResetGame before their fade starts.
		Application.LoadLevel(nextLevel);
		
	}
	
	/// <summary>
	/// Clears the dialog block so the option buttons respond again.
	/// </summary>
	public void unLoadDialog()
	{
		Debug.Log("Unloading Dialog");
		isDialogPresent = false;
	}
	
	
}
