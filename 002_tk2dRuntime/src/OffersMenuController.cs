/*
 * Runs the offers screen. Start picks one of two layouts by screen aspect ratio and starts the
 * music unless it is muted. Each offer button forwards a request by message to the object tagged
 * GlobalObject, and most also send the music object along to be paused. Close and the back keys
 * fade the overlays, and FadeComplete returns to the LastScene value read in Start.
 */
using UnityEngine;
using System.Xml.XPath;

public class OffersMenuController : MonoBehaviour
{
	string lastLevel;
	public GameObject fadeOverlay;
	public GameObject fadeOverlayIphone5;
	GameObject globalObject;
	
	public GameObject menuMusic;
	
	public GameObject screen;
	public GameObject screeniPhone5;
	
	float screenHeightRatio;
	
		// Use this for initialization
	public void Start ()
	{
		
		globalObject = GameObject.FindWithTag("GlobalObject");
		
		screeniPhone5.SetActiveRecursively(false);
		screen.SetActiveRecursively(false);
		
		lastLevel = PlayerPrefs.GetString("LastScene");
		
		// Height over width above 1.6 selects the tall layout: 1136×640 gives 1.775 (tall) and
		// 960×640 gives 1.5 (normal).
		screenHeightRatio = (float) Screen.height/ (float) Screen.width;
		if(screenHeightRatio > 1.6f) // check for iPhone 5
		{
			screeniPhone5.SetActiveRecursively(true);
			screen.SetActiveRecursively(false);
		}
		else
		{
			screeniPhone5.SetActiveRecursively(false);
			screen.SetActiveRecursively(true);
		}
		
		if(PlayerPrefs.GetInt("muteMusic") == 0)
		{
			menuMusic.audio.Play();
		}
	}
	


	/// <summary>
	/// The reward amount and hook name are stored in PlayerPrefs before the offer is started
	/// through the global object.
	/// </summary>
	public void ClickedVideoAd ()
	{
		
		// Reward
		PlayerPrefs.SetInt("FlurryReward",2);
		PlayerPrefs.SetString("FlurryClipHook","Free-Bites-Button");
		
		globalObject.SendMessage("InitCustomOffer");
		globalObject.SendMessage("soundPause",menuMusic);
		
	}
	
	public void ClickedTapJoy ()
	{
		
		globalObject.SendMessage("ShowTapjoyOffers");
		globalObject.SendMessage("soundPause",menuMusic);
		
	}
	
	/// <summary>
	/// Stops the music directly instead of sending it to be paused, then reports a like status of
	/// TRUE; nothing is stored here.
	/// </summary>
	public void ClickedFaceBook ()
	{
		// Reward
		
		menuMusic.audio.Stop();
		
		globalObject.SendMessage("LikeStatusChanged", "TRUE");
		
	}

	public void ClickedFreeGame ()
	{
		
		globalObject.SendMessage("DisplayAdForLocation", "Free Game");
		globalObject.SendMessage("soundPause",menuMusic);
		
	}
	
	
	/// <summary>
	/// Either overlay field may be unset, so each one is faded only if present.
	/// </summary>
	public void ClickedClose ()
	{
		
		if(fadeOverlay)
		{
			fadeOverlay.SendMessage("PlayAnim","FadeOutBlackOverlay");
		}
		
		if(fadeOverlayIphone5)
		{
			fadeOverlayIphone5.SendMessage("PlayAnim","FadeOutBlackOverlay");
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
			ClickedClose();
		}
	}

	
	public void OnDisable(){
		menuMusic.audio.Stop();
	}

	
	public void FadeComplete(){
		
		// lastLevel was captured in Start, so changes to LastScene made after that do not affect
		// the destination.
		Application.LoadLevel(lastLevel);
	}
	
	
	
}
