/*
 * Runs the end-of-level stats popup. OnEnable plays a sound, locks the exit for three seconds and
 * adds one prize coin. The Show methods pick a scene and call OnClosed one second later. OnClosed
 * notifies the table scene controller, and Close plays the outro, destroys the popup after one
 * second and runs any queued goal popups. The chosen scene is loaded in OnDisable, which runs when
 * that delayed Destroy happens.
 */
using UnityEngine;

public class LevelStatsController : MonoBehaviour {

	public GameObject scoreText;
	public GameObject levelText;

	public GameObject popup;
	public GameObject exit;
	
	public GameObject leveUpSound;
	
	string closeMessage;
	bool clickedPromo;
	
	float counterLength = 1.2f;
	bool isStarted;
	bool isLoading; 
	float countTimePassed;
	
	GameObject globalObject;
	GlobalObject global;
	
	string nextLevel;
	
	
	public void Awake(){
		GlobalObject.whereAmI = "LevelStats";
	}

	public void OnEnable ()
	{
		nextLevel = string.Empty;
		isLoading = false;
		
		globalObject = GameObject.FindGameObjectWithTag("GlobalObject");
		global = globalObject.GetComponent<GlobalObject>(); 

		if(PlayerPrefs.GetInt("muteFX") == 0){
			leveUpSound.audio.Play();
		}
		
		exit.collider.enabled = false;
		
		// The exit collider comes back after 3 seconds, so taps before then are ignored.
		Invoke("EnableExit",3);
		
		int prizeCoins = PlayerPrefs.GetInt("CDB-PrizeCoin");
		prizeCoins++;
		// A negative stored count is reset to 0; for example, -5 becomes -4, which then clamps to
		// 0.
		prizeCoins = prizeCoins <= 0 ? 0 : prizeCoins;
		PlayerPrefs.SetInt("CDB-PrizeCoin", prizeCoins);
	}

	public void EnableExit(){
		exit.collider.enabled = true;
	}


	public void Level(string lev){
		levelText.SendMessage("SetText", "Level "+ lev + " Completed");
	}
	
	public void Score(string s){
		scoreText.SendMessage("SetText", "Score: "+ s);

	}
	
	public void ShowStore(){
		nextLevel = "StoreMenu";
		isLoading = true;
		Invoke("OnClosed",1);
	}

	public void ShowGoals(){
		nextLevel = "GoalsMenu";
		isLoading = true;
		Invoke("OnClosed",1);		
	}
	
	public void ShowPrize(){
		nextLevel = "PrizesMenu";
		isLoading = true;
		Invoke("OnClosed",1);		
	}
		
	public void sequenceIntro(){
		isStarted = true;
		countTimePassed = 0;
		
	}	


	public void ShowOffers(){
		// When FacebookPoints is 0 the Offers scene is loaded; otherwise the global object is
		// asked to show its offers.
		if(PlayerPrefs.GetInt("FacebookPoints") == 0){
			nextLevel = "Offers";
			isLoading = true;
			Invoke("OnClosed",1);
		}else{
			globalObject.SendMessage("ShowTapjoyOffers");
		}
		
	}

	public void OnClosed(){
	
		closeMessage = "LevelStatsClose";
		//if our table controller is there
		GameObject gc = GameObject.FindWithTag("TableSceneController");
		Debug.Log(gc);
		if(gc && closeMessage.Length > 0){
			gc.SendMessage(closeMessage,SendMessageOptions.DontRequireReceiver);
		}
		
		SendMessage("PlayRandom");
		Close();
	}
	
	public void Close(){
		closeMessage = "LevelStatsClose";
		popup.animation.Play("PopupOutro");
		Destroy(this.gameObject, 1);
		
		global.nextLevelCommingSoon = false;
		if(global.queueGoal != null){
			if(global.queueGoal.Count > 0){
				global.checkQueue(string.Empty);
			}
		}
		
	}

	public void Update() {
	
	    if(Input.GetKeyDown(KeyCode.Home) || Input.GetKeyDown(KeyCode.Escape) || Input.GetKeyDown(KeyCode.Menu)){
	        OnClosed();
		}
	  

	}
		
	
	
	
	public void OnDisable(){
		Resources.UnloadUnusedAssets();
		
		// The scene loads only after a Show method set isLoading, and it waits for the delayed
		// Destroy so the outro plays first.
		if(isLoading){
			Application.LoadLevel(nextLevel);
		}
	}
}
