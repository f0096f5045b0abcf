/*
 * Builds a detail popup for one prize chosen elsewhere. Start reads the prize name and scale from
 * PlayerPrefs, loads that prefab from Resources as a thumbnail, poses it according to its clone
 * name and takes its unlock level from GlobalObject. It then shows either the lock picture or the
 * unlocked text, fills the star bar and writes the count texts. onClickClose removes the thumbnail
 * and starts the outro, and OnClosed has the PrizesMenuController unload the dialog before
 * destroying it.
 */
using UnityEngine;

public class PrizeBoxController : MonoBehaviour {
	public GameObject prize;
	
	public GameObject popup;
	public GameObject bg;
	
	public GameObject titleText;
	public GameObject collectedText;
	public GameObject droppedText;
	public GameObject thumbParent;
	public GameObject lockPic;
	public GameObject menuFX;
	public GameObject unlocked;

	string prizeName;
	GameObject prizeThumb;
	string levelUnlocked;
	
	public GameObject starBar;
	
	public void Close(){
	}
	
	public void Start () {
		// A GlobalObject-tagged object with a GlobalObject component is needed, since the branches
		// below read its unlock-level fields.
		GameObject go = GameObject.FindWithTag("GlobalObject");
		GlobalObject g = go.GetComponent<GlobalObject>();

		if (prize) {
			Destroy(prize);
		}
		
		
		//play sound effect
		
		if (PlayerPrefs.GetInt("muteFX") == 0) {
			menuFX.audio.Play();
		}
		
		prizeName = PlayerPrefs.GetString("selectedPrize");
		
		float scale = PlayerPrefs.GetFloat ("selectedPrizeScale");
		float rotX = PlayerPrefs.GetFloat("selectedPrizeRotX");
		float rotY = PlayerPrefs.GetFloat("selectedPrizeRotY");
		float rotZ = PlayerPrefs.GetFloat("selectedPrizeRotZ");
		
		// Instantiate names the copy after the prefab with "(Clone)" appended, which is why the
		// branches compare against names such as "Prize-YoYo(Clone)".
		prizeThumb = Instantiate(Resources.Load(prizeName), new Vector3(88,-10,0), Quaternion.identity) as GameObject;
		
		if (prizeThumb.name == "Prize-ToyHorn(Clone)") {
			prizeThumb.transform.Rotate(-90,90, 90);
			// Each branch divides the stored scale by its own factor: a stored scale of 30 gives
			// 20 here and 15 in the branches that divide by 2.
			prizeThumb.transform.localScale = new Vector3(scale/1.5f, scale/1.5f, scale/1.5f);
			levelUnlocked = g.prizeToyHornUnlocked;
		} else if (prizeThumb.name == "Prize-YoYo(Clone)") {  
			prizeThumb.transform.Rotate(-60, 90, 0);
			prizeThumb.transform.localScale = new Vector3(scale/1.5f, scale/1.5f, scale/1.5f);
			// The thumbnail is lifted 10 units from its spawn height of -10, to y = 0.
			prizeThumb.transform.position = new Vector3(prizeThumb.transform.position.x, prizeThumb.transform.position.y + 10f, prizeThumb.transform.position.z);
			// CheckLockStatus sets this same text again later, so its value is what stays.
			unlocked.SendMessage("SetText","Unlocked");
			levelUnlocked = g.prizeYoYoUnlocked;
		} else if (prizeThumb.name == "Prize-Frisbee(Clone)") {  
			prizeThumb.transform.Rotate(60, 90, 0);
			prizeThumb.transform.localScale = new Vector3(scale/1.8f, scale/1.8f, scale/1.8f);
			prizeThumb.transform.position = new Vector3(prizeThumb.transform.position.x, prizeThumb.transform.position.y + 10f, prizeThumb.transform.position.z);
			levelUnlocked = g.prizeFrisbeeUnlocked;
		} else if (prizeThumb.name == "Prize-Football(Clone)" || prizeThumb.name == "Prize-Soccerball(Clone)" || prizeThumb.name == "Prize-Baseball(Clone)") {

			// These three names share one pose and the football unlock level.
			prizeThumb.transform.localScale = new Vector3(scale/1.8f, scale/1.8f, scale/1.8f);
			prizeThumb.transform.Rotate(60, 90, 0);
			prizeThumb.transform.position = new Vector3(prizeThumb.transform.position.x, prizeThumb.transform.position.y + 10f, prizeThumb.transform.position.z);
			levelUnlocked = g.prizeFootballUnlocked;
		} else if (prizeThumb.name == "Prize-Binoculars(Clone)") {
			prizeThumb.transform.Rotate(-30,180, 0);
			prizeThumb.transform.localScale = new Vector3(scale/1.5f, scale/1.5f, scale/1.5f);
			prizeThumb.transform.position = new Vector3(prizeThumb.transform.position.x, prizeThumb.transform.position.y + 10f, prizeThumb.transform.position.z);
			levelUnlocked = g.prizeBinocularsUnlocked;

		} else if (prizeThumb.name == "Prize-Guitar(Clone)") {
			prizeThumb.transform.Rotate(30, -30, 0);
			prizeThumb.transform.localScale = new Vector3(scale/2, scale/2, scale/2);
			prizeThumb.transform.position = new Vector3(prizeThumb.transform.position.x, prizeThumb.transform.position.y + 10f, prizeThumb.transform.position.z);
			levelUnlocked = g.prizeGuitarUunlocked;
		} else if (prizeThumb.name == "Prize-MuddyBears(Clone)" || prizeThumb.name == "Prize-CDB(Clone)" || prizeThumb.name == "Prize-Sqwigglies(Clone)") {
			prizeThumb.transform.Rotate(60, 90, 0);
			prizeThumb.transform.localScale = new Vector3(scale/1.5f, scale/1.5f, scale/1.5f);
			prizeThumb.transform.position = new Vector3(prizeThumb.transform.position.x, prizeThumb.transform.position.y + 10f, prizeThumb.transform.position.z);
			levelUnlocked = g.prizeMuddyBearsUnlocked;
		} else if (prizeThumb.name == "Prize-CellPhone(Clone)") {
			prizeThumb.transform.Rotate(10, 30, 0);
			prizeThumb.transform.localScale = new Vector3(scale/1.5f, scale/1.5f, scale/1.5f);
			prizeThumb.transform.position = new Vector3(prizeThumb.transform.position.x, prizeThumb.transform.position.y + 10f, prizeThumb.transform.position.z);
			levelUnlocked = g.prizeCellPhoneUnlocked;
		} else if (prizeThumb.name == "Prize-GreenWatch(Clone)" || prizeThumb.name == "Prize-PinkWatch(Clone)") {
			prizeThumb.transform.Rotate(60, 90, 0);
			prizeThumb.transform.localScale = new Vector3(scale/1.2f, scale/1.2f, scale/1.2f);
			prizeThumb.transform.position = new Vector3(prizeThumb.transform.position.x, prizeThumb.transform.position.y + 10f, prizeThumb.transform.position.z);
			levelUnlocked = g.prizeGreenWatchUnlocked;
		} else if (prizeThumb.name == "Prize-Sunglasses(Clone)") {
			prizeThumb.transform.Rotate(30, -30, 0);
			prizeThumb.transform.localScale = new Vector3(scale/1.5f, scale/1.5f, scale/1.5f);
			prizeThumb.transform.position = new Vector3(prizeThumb.transform.position.x, prizeThumb.transform.position.y + 10f, prizeThumb.transform.position.z);
			levelUnlocked = g.prizeSunglassesUnlocked;
		} else if (prizeThumb.name == "Prize-Top(Clone)") {
			prizeThumb.transform.Rotate(60, 90, 0);
			// The Top gets a fixed scale of 50 rather than one from the stored scale, and it keeps
			// its spawn height.
			prizeThumb.transform.localScale = new Vector3(50, 50, 50);
			levelUnlocked = g.prizeTopUnlocked;
		} else if (prizeThumb.name == "Prize-Whistle(Clone)") {
			prizeThumb.transform.Rotate(200, 40, 0);
			prizeThumb.transform.localScale = new Vector3(scale/1.5f, scale/1.5f, scale/1.5f);
			prizeThumb.transform.position = new Vector3(prizeThumb.transform.position.x, prizeThumb.transform.position.y + 10f, prizeThumb.transform.position.z);
			levelUnlocked = g.prizeWhistleUnlocked;
		} else if (prizeThumb.name == "Prize-Lizard(Clone)") {
			prizeThumb.transform.Rotate(60, 90, 0);
			prizeThumb.transform.localScale = new Vector3(scale/1.5f, scale/1.5f, scale/1.5f);
			prizeThumb.transform.position = new Vector3(prizeThumb.transform.position.x, prizeThumb.transform.position.y + 10f, prizeThumb.transform.position.z);
			levelUnlocked = g.prizeLizardUnlocked;
		} else if (prizeThumb.name == "Prize-Dino(Clone)") {
			prizeThumb.transform.Rotate(-160, 90, -90);
			prizeThumb.transform.localScale = new Vector3(scale/2, scale/2, scale/2);
			prizeThumb.transform.position = new Vector3(prizeThumb.transform.position.x, prizeThumb.transform.position.y + 10f, prizeThumb.transform.position.z);
			levelUnlocked = g.prizeDinoUnlocked;
		} else {
			// An unmatched prize gets half the stored scale and no pose change, and levelUnlocked
			// stays null.
			prizeThumb.transform.localScale = new Vector3(scale/2, scale/2, scale/2);
			unlocked.SendMessage("SetText",string.Empty);
		}
		
		// Every prize except the Top becomes a child of thumbParent; the Top stays at the scene
		// root.
		if (prizeThumb.name == "Prize-Top(Clone)") {
			
		} else {
			prizeThumb.transform.parent = thumbParent.transform;
		}
		
		// The prefab must carry a Rigidbody and a Collider; with gravity off and a trigger
		// collider, physics neither pulls the thumbnail down nor lets it push other bodies.
		prizeThumb.rigidbody.useGravity = false;
		prizeThumb.collider.isTrigger = true;
		prizeThumb.layer = 25;
		
		prizeThumb.AddComponent<spinPrize>();

		if (prizeName == "Prize-Top") {
			// For the Top, thumbParent's own scale is multiplied by 25, so a scale of 1 becomes
			// 25.
			thumbParent.transform.localScale = thumbParent.transform.localScale *25f;
		}
		
		// Needs the levelUnlocked set by the branches above, so it must run after them.
		CheckLockStatus(prizeThumb);
		
		//get collected status
		SetStarBar();
		SetMessages();
	}
	

	
	void CheckLockStatus(GameObject thumb) {
		PrizeScript prizeScript = thumb.GetComponent<PrizeScript>();
		
		// A locked prize shows the lock picture and its unlock level; a null levelUnlocked adds
		// nothing to the string.
		if (prizeScript.IsLocked()){
			

			lockPic.renderer.enabled = true;
			unlocked.SendMessage("SetText", "Unlocked at\n Level " + levelUnlocked );
			
		} else {
			lockPic.renderer.enabled = false;
			unlocked.SendMessage("SetText", "Unlocked" );
		}
	}
	
	public void SetMessages() {
		//get the prize name that is selected - this is key to seeing the number of dropped and collected prizes
		int dropped = PlayerPrefs.GetInt(prizeName + "-Dropped");
		droppedText.SendMessage("SetText", dropped.ToString());
	
		int collected = PlayerPrefs.GetInt(prizeName);
		collectedText.SendMessage("SetText", collected.ToString());

		titleText.SendMessage("SetText", PlayerPrefs.GetString("prizeDisplayName") );
	}
	
	
	void SetStarBar() {
		StarBar sb = starBar.GetComponent<StarBar>();
		int collectedCount = PlayerPrefs.GetInt(prizeName);
		
		// Fifty collected fills the bar: 15 gives 0.3 and is passed on, while 5 gives 0.1, which
		// is below the 0.2 floor, so the bar is left as it was. Counts above 50 pass values over
		// 1.
		float percentComplete = collectedCount / 50.0f;
		Debug.Log("Percent Complete: "+percentComplete);
		if (percentComplete >= 0.2f) {
			sb.SetPercent(percentComplete);
		}
		
	}
	
	public void OnClosed () {
		
		GameObject go = GameObject.FindWithTag("GameController");
		PrizesMenuController pm = go.GetComponent<PrizesMenuController>();
		
		pm.unloadDialogBox();
		
		Destroy(gameObject);
	}
	
	public void onClickClose(){
		// The thumbnail is destroyed here because the Top has no parent and would not be removed
		// along with the dialog.
		Destroy(prizeThumb);
		
		popup.SendMessage ( "PlayAnim", "PopupOutro" );
		bg.SendMessage ( "PlayAnim", "FadeOut" );
	}
	
	
}
