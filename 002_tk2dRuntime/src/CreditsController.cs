/*
 * Runs the credits screen. Start hides the bonus button once its prize has been claimed. Close,
 * Back and the hardware back keys read the stored LastScene and start the overlay fade, and
 * FadeComplete then loads that scene. The bonus button pays out only once, guarded by a
 * PlayerPrefs flag.
 */
using UnityEngine;

public class CreditsController : MonoBehaviour
{
	
	public GameObject fadeOverlay;
	public GameObject EEButton;
	string nextLevel;

	// Use this for initialization
	public void Start ()
	{
		int easterEggFound = PlayerPrefs.GetInt("claimedEasterEggPrizeCoin");
		
		if(easterEggFound != 0)
		{
			EEButton.SetActiveRecursively(false);
		}
		
		
	}
	
	public void onClickClose (){
		// The return scene is read at close time rather than in Start, so FadeComplete loads
		// whatever LastScene holds when the player leaves.
		nextLevel = PlayerPrefs.GetString("LastScene");
		fadeOverlay.SendMessage("PlayAnim","FadeOutBlackOverlay", SendMessageOptions.DontRequireReceiver);
	}	
	
	public void onClickBack (){
		onClickClose();
	}

	
	public void FadeComplete(){
		
		Application.LoadLevel(nextLevel);
	}
	
	public void ClickWebsite()
	{
		Application.OpenURL("http://www.selterexgames.example"); 
	}
	
	

	
	
		// Update is called once per frame
	public void Update ()
	{
		
		// Check for quit key - Back, Escape or the old Menu button
		if (Input.GetKeyDown(KeyCode.Home) ||
	        		Input.GetKeyDown(KeyCode.Escape) ||
	        		Input.GetKeyDown(KeyCode.Menu))
		   {
			onClickClose();
		}
	}
	
	public void onClickEasterEgg ()
	{
		int easterEggFound = PlayerPrefs.GetInt("claimedEasterEggPrizeCoin");
		
		// The flag makes the prize one-time: the first click sets it to 1, adds 2 to the stored
		// coin count (5 becomes 7) and hides the button, and later clicks do nothing.
		if(easterEggFound == 0)
		{
			PlayerPrefs.SetInt("claimedEasterEggPrizeCoin",1);
			
			int currCoins = PlayerPrefs.GetInt("CDB-PrizeCoin");
			currCoins += 2;
			PlayerPrefs.SetInt("CDB-PrizeCoin",currCoins);
			
			EEButton.SetActiveRecursively(false);
			
			GameObject newSpray = (GameObject) Instantiate(Resources.Load("StarSpray-UI"),EEButton.transform.position,Quaternion.identity);
		}	
		
	}
	
}
