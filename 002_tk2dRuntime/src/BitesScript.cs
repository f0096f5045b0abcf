/*
 * Handles one falling bite. It plays a drop sound when it passes a trigger named HitSoundTrigger,
 * and it is destroyed through SideZone, ScoreZone or ResetZone. ScoreZone does the bookkeeping: it
 * bumps two persistent counters in PlayerPrefs for this bite's name and logs an analytics event
 * through the GlobalObject component. It then raises the score goal on GoalsManager, checks the
 * per-flavour drop count against three tiers of thresholds held as strings on GlobalObject, and
 * tells the table scene controller to add scoreValue. Start must run before any zone method, since
 * it looks up the tagged GlobalObject and its GoalsManager that they use.
 */
using UnityEngine;

public class BitesScript : MonoBehaviour {
	
	/* This script controls the key's interactions with the table */
	private GoalsManager gm;
	private GameObject globalObject;
	/// <summary>
	/// Needs an AudioSource component; when the field is null the sound step is skipped.
	/// </summary>
	public GameObject dropSound;			// Sound when key hits table
	/// <summary>
	/// Read from PlayerPrefs; 0 means effects play, and any other value keeps them silent.
	/// </summary>
	private int muteFX;						//Mute or Unmute
	/// <summary>
	/// Working copy of the persistent "Drops"+biteName counter. It is reloaded from PlayerPrefs
	/// before every use, so its own value does not carry over between scores.
	/// </summary>
	private int drops;						//Keeps track of drops
	/// <summary>
	/// Added to the stored GlobalScore for the goal, and sent to the table scene controller on each
	/// score.
	/// </summary>
	public int scoreValue=1;				//Establishes how much key is worth
	/// <summary>
	/// Used as a PlayerPrefs key and, once its first four characters are dropped, as a BiteTypes
	/// name: "CDB-Original" yields "Original".
	/// </summary>
	public string biteName="CDB-Original";	//Keeps track of how many drops keys have hit
	/// <summary>
	/// Names here must match the text after those four characters exactly, or Enum.Parse in
	/// ScoreZone throws. Cinnamon has no case in the ScoreZone switch, so no tier is checked for
	/// it.
	/// </summary>
	private enum BiteTypes{Original, Velvet, Cupcake, Cinnamon, PeanutButter, FudgeBrownie, CnC, MuddyBear, GreenSquiggle, PinkSquiggle};
	
	// Use this for initialization
	public void Start () {
		// The result is used at once, so an object with the GlobalObject tag must exist when Start
		// runs.
		globalObject = GameObject.FindGameObjectWithTag("GlobalObject");
		gm = globalObject.GetComponent<GoalsManager>();
		muteFX=PlayerPrefs.GetInt("muteFX");
		drops = 0;	
	}
	
	public void OnTriggerEnter (Collider other) {
		// Read again on each trigger, so a change to the setting made after Start takes effect.
		muteFX = PlayerPrefs.GetInt("muteFX");
		//Turn Sound On or Off if FX on and there is a key on prefab and
		//it is not currently playing sound and only if it collides with SoundTrigger Collider
		if (muteFX==0 && dropSound && !dropSound.audio.isPlaying && other.name=="HitSoundTrigger"){
			// The isPlaying check keeps repeated triggers from restarting a clip that is already
			// playing.
			dropSound.audio.Play();			
		}
	}
	
	// When key hits front zone or side zone destroy key
	public void SideZone(){
		
		// A lost bite only logs an analytics event; no PlayerPrefs counter changes here.
		GlobalObject globalObjectComponent = globalObject.GetComponent<GlobalObject>();
		if(globalObjectComponent != null) {
			globalObjectComponent.TrackEvent("Bites-Lost", "Lost-" + biteName);
		}
		
		Destroy(gameObject);
	}
	
	/// <summary>
	/// Both counters are written before the tier checks read them back, and Destroy comes last,
	/// after every message has been sent.
	/// </summary>
	public void ScoreZone (){

		//show particle effect
		GameObject scoreEffect = (GameObject)Instantiate(Resources.Load("StarSpray"));

		

		// Score key and Analytics will track the score
		int drop = PlayerPrefs.GetInt(biteName);
		// Total count for this bite under its plain name key, kept apart from the "Drops" counter
		// that the tiers below use.
		drop++;
		PlayerPrefs.SetInt(biteName, drop);
		GlobalObject globalObjectComponent = globalObject.GetComponent<GlobalObject>();
		globalObjectComponent.TrackEvent("Bites-Scored", "Score-" + biteName);
		// GlobalScore is only read here; the goal is set to that stored value plus scoreValue.
		gm.SetScoreGoal(PlayerPrefs.GetInt("GlobalScore") + scoreValue);
		
		// Parse the key ID into an enum to use switch statments
		string id = biteName.Substring(4, biteName.Length-4);
		// Example: biteName "CDB-Velvet" gives id "Velvet" and so BiteTypes.Velvet. A name shorter
		// than four characters, or one whose tail is not a member name, throws here.
		BiteTypes biteType = (BiteTypes) System.Enum.Parse(typeof(BiteTypes), id);
		
		//Switch statement is easier to read and more managable than duplicating if statements
		switch(biteType)
		{		
		// Each case follows the same pattern: add one to the stored drop count, then pick the
		// highest tier whose threshold it has reached. With thresholds 5, 10 and 20, counts 5 to 9
		// report tier 1, counts 10 to 19 report tier 2, and 20 or more report tier 3; below 5
		// nothing is reported. SetScore and showPopUp run on every scored drop inside a tier, not
		// only on the drop that crosses into it.
		case BiteTypes.Original:
			drops = PlayerPrefs.GetInt("Drops"+biteName);
			drops++;
			PlayerPrefs.SetInt("Drops"+biteName, drops);
			// The thresholds are strings parsed on every check, so a value that is not an integer
			// makes int.Parse throw.
			if (drops >= int.Parse(GlobalObject.Original1) && drops < int.Parse(GlobalObject.Original2))
			{
				gm.SetScore("Original1", int.Parse(GlobalObject.Original1));
				gm.showPopUp("Original1");	
			}
			else if (drops >= int.Parse(GlobalObject.Original2) && drops < int.Parse(GlobalObject.Original3))
			{
				gm.SetScore("Original2", int.Parse(GlobalObject.Original2));
				gm.showPopUp("Original2");
			}
			else if (drops >= int.Parse(GlobalObject.Original3))	{
				gm.SetScore("Original3", int.Parse(GlobalObject.Original3));
				gm.showPopUp("Original3");
			}

			break;
			
		// Velvet counts against the RedVelevet thresholds and score keys.
		case BiteTypes.Velvet:
			drops = PlayerPrefs.GetInt("Drops"+biteName);
			drops++;
			PlayerPrefs.SetInt("Drops"+biteName, drops);
			if (drops >= int.Parse(GlobalObject.RedVelevet1) && drops < int.Parse(GlobalObject.RedVelevet2))
			{
				gm.SetScore("RedVelevet1", int.Parse(GlobalObject.RedVelevet1));
				gm.showPopUp("RedVelevet1");	
			}
			else if (drops >= int.Parse(GlobalObject.RedVelevet2) && drops < int.Parse(GlobalObject.RedVelevet3))
			{
				gm.SetScore("RedVelevet2", int.Parse(GlobalObject.RedVelevet2));
				gm.showPopUp("RedVelevet2");
			}
			else if (drops >= int.Parse(GlobalObject.RedVelevet3))
			{
				gm.SetScore("RedVelevet3", int.Parse(GlobalObject.RedVelevet3));
				gm.showPopUp("RedVelevet3");
			}
				
			break;
			
		case BiteTypes.Cupcake:
			drops = PlayerPrefs.GetInt("Drops"+biteName);
			drops++;
			PlayerPrefs.SetInt("Drops"+biteName, drops);
			if (drops >= int.Parse(GlobalObject.Cupcake1) && drops < int.Parse(GlobalObject.Cupcake2))
			{
				gm.SetScore("Cupcake1", int.Parse(GlobalObject.Cupcake1));
				gm.showPopUp("Cupcake1");	
			}
			else if (drops >= int.Parse(GlobalObject.Cupcake2) && drops < int.Parse(GlobalObject.Cupcake3))
			{
				gm.SetScore("Cupcake2", int.Parse(GlobalObject.Cupcake2));
				gm.showPopUp("Cupcake2");
			}
			else if (drops >= int.Parse(GlobalObject.Cupcake3))
			{
				gm.SetScore("Cupcake3", int.Parse(GlobalObject.Cupcake3));
				gm.showPopUp("Cupcake3");
			}
				
			break;
			
		case BiteTypes.PeanutButter:
			drops = PlayerPrefs.GetInt("Drops"+biteName);
			drops++;
			PlayerPrefs.SetInt("Drops"+biteName, drops);
			if (drops >= int.Parse(GlobalObject.PeanutButter1) && drops < int.Parse(GlobalObject.PeanutButter2))
			{
				gm.SetScore("PeanutButter1", int.Parse(GlobalObject.PeanutButter1));
				gm.showPopUp("PeanutButter1");	
			}
			else if (drops >= int.Parse(GlobalObject.PeanutButter2) && drops < int.Parse(GlobalObject.PeanutButter3))
			{
				gm.SetScore("PeanutButter2", int.Parse(GlobalObject.PeanutButter2));
				gm.showPopUp("PeanutButter2");
			}
			else if (drops >= int.Parse(GlobalObject.PeanutButter3))
			{
				gm.SetScore("PeanutButter3", int.Parse(GlobalObject.PeanutButter3));
				gm.showPopUp("PeanutButter3");
			}
			break;
			
		case BiteTypes.FudgeBrownie:
			drops = PlayerPrefs.GetInt("Drops"+biteName);
			drops++;
			PlayerPrefs.SetInt("Drops"+biteName, drops);
			if (drops >= int.Parse(GlobalObject.FudgeBrownie1) && drops < int.Parse(GlobalObject.FudgeBrownie2))
			{
				gm.SetScore("FudgeBrownie1", int.Parse(GlobalObject.FudgeBrownie1));
				gm.showPopUp("FudgeBrownie1");	
			}
			else if (drops >= int.Parse(GlobalObject.FudgeBrownie2) && drops < int.Parse(GlobalObject.FudgeBrownie3))
			{
				gm.SetScore("FudgeBrownie2", int.Parse(GlobalObject.FudgeBrownie2));
				gm.showPopUp("FudgeBrownie2");
			}
			else if (drops >= int.Parse(GlobalObject.FudgeBrownie3))
			{
				gm.SetScore("FudgeBrownie3", int.Parse(GlobalObject.FudgeBrownie3));
				gm.showPopUp("FudgeBrownie3");
			}
			break;
			
		// CnC counts against the CookiesCream thresholds and keys.
		case BiteTypes.CnC:
			drops = PlayerPrefs.GetInt("Drops"+biteName);
			drops++;
			PlayerPrefs.SetInt("Drops"+biteName, drops);
			if (drops >= int.Parse(GlobalObject.CookiesCream1) && drops < int.Parse(GlobalObject.CookiesCream2))
			{
				gm.SetScore("CookiesCream1", int.Parse(GlobalObject.CookiesCream1));
				gm.showPopUp("CookiesCream1");	

			}
			else if (drops >= int.Parse(GlobalObject.CookiesCream2) && drops < int.Parse(GlobalObject.CookiesCream3))
			{
				gm.SetScore("CookiesCream2", int.Parse(GlobalObject.CookiesCream2));
				gm.showPopUp("CookiesCream2");

			}
			else if (drops >= int.Parse(GlobalObject.CookiesCream3))
			{
				gm.SetScore("CookiesCream3", int.Parse(GlobalObject.CookiesCream3));
				gm.showPopUp("CookiesCream3");
			}
			break;
			
		case BiteTypes.MuddyBear:
			drops = PlayerPrefs.GetInt("Drops"+biteName);
			drops++;
			PlayerPrefs.SetInt("Drops"+biteName, drops);
			if (drops >= int.Parse(GlobalObject.MuddyBear1) && drops < int.Parse(GlobalObject.MuddyBear2))
			{
				gm.SetScore("MuddyBear1", int.Parse(GlobalObject.MuddyBear1));
				gm.showPopUp("MuddyBear1");	
			}
			else if (drops >= int.Parse(GlobalObject.MuddyBear2) && drops < int.Parse(GlobalObject.MuddyBear3))
			{
				gm.SetScore("MuddyBear2", int.Parse(GlobalObject.MuddyBear2));
				gm.showPopUp("MuddyBear2");
			}
			else if (drops >= int.Parse(GlobalObject.MuddyBear3))
			{
				gm.SetScore("MuddyBear3", int.Parse(GlobalObject.MuddyBear3));
				gm.showPopUp("MuddyBear3");
			}
			break;
			
		// The squiggle types map to the GreenSnakes keys here and to the PinkSnakes keys in the
		// next case.
		case BiteTypes.GreenSquiggle:
			drops = PlayerPrefs.GetInt("Drops"+biteName);
			drops++;
			PlayerPrefs.SetInt("Drops"+biteName, drops);
			if (drops >= int.Parse(GlobalObject.GreenSnakes1) && drops < int.Parse(GlobalObject.GreenSnakes2))
			{
				gm.SetScore("GreenSnakes1", int.Parse(GlobalObject.GreenSnakes1));
				gm.showPopUp("GreenSnakes1");	
			}
			else if (drops >= int.Parse(GlobalObject.GreenSnakes2) && drops < int.Parse(GlobalObject.GreenSnakes3))
			{
				gm.SetScore("GreenSnakes2", int.Parse(GlobalObject.GreenSnakes2));
				gm.showPopUp("GreenSnakes2");
			}
			else if (drops >= int.Parse(GlobalObject.GreenSnakes3))
			{
				gm.SetScore("GreenSnakes3", int.Parse(GlobalObject.GreenSnakes3));
				gm.showPopUp("GreenSnakes3");
			}
			break;
			
		case BiteTypes.PinkSquiggle:
			drops = PlayerPrefs.GetInt("Drops"+biteName);
			drops++;
			PlayerPrefs.SetInt("Drops"+biteName, drops);
			if (drops >= int.Parse(GlobalObject.PinkSnakes1) && drops < int.Parse(GlobalObject.PinkSnakes2))
			{
				gm.SetScore("PinkSnakes1", int.Parse(GlobalObject.PinkSnakes1));
				gm.showPopUp("PinkSnakes1");	
			}
			else if (drops >= int.Parse(GlobalObject.PinkSnakes2) && drops < int.Parse(GlobalObject.PinkSnakes3))
			{
				gm.SetScore("PinkSnakes2", int.Parse(GlobalObject.PinkSnakes2));
				gm.showPopUp("PinkSnakes2");
			}
			else if (drops >= int.Parse(GlobalObject.PinkSnakes3))
			{
				gm.SetScore("PinkSnakes3", int.Parse(GlobalObject.PinkSnakes3));
				gm.showPopUp("PinkSnakes3");
			}
			break;
			
		}
		//If a key was scored then add it to the total
		GameObject scoreControllerObject= GameObject.FindGameObjectWithTag("TableSceneController");
		// When no controller is in the scene the update is skipped. DontRequireReceiver also means
		// no error is raised if the controller has no updateScore method.
		if(scoreControllerObject!=null)
		{
			scoreControllerObject.SendMessage("updateScore",scoreValue, SendMessageOptions.DontRequireReceiver);
			
		}
		
		//Delete the key after it is scored
		Destroy (gameObject);
	}

	
	/// <summary>
	/// Counts the bite under its name key as ScoreZone does, but gives no score, tier check or
	/// analytics before destroying it.
	/// </summary>
	private void ResetZone(){
		int drop = PlayerPrefs.GetInt(biteName);
		drop++;
		PlayerPrefs.SetInt(biteName, drop);
		Destroy(gameObject);	
	}		
	
	
}
