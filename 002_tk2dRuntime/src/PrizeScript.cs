/*
 * Drives one prize piece named by prizeName, which is also the key of its saved owned count. Start
 * caches the GlobalObject and its GoalsManager and derives locked, true while that count is zero
 * or less. ResetZone and ScoreZone add to the count, while SideZone records a loss instead.
 * ScoreZone also queues a first-prize popup on the first score, tracks a Prize-Scored event, maps
 * the name's suffix to a PrizeTypes value to update that prize's drop tally, bonus stock and goal,
 * then sends its score to the table before the piece is removed.
 */
using UnityEngine;

public class PrizeScript : MonoBehaviour {

	private GoalsManager gm;
	private GameObject globalObject;
	


	public GameObject dropSound;
	public GameObject winSound;
	public GameObject lostSound;
	
	private GameObject firstPrizePopup;
	public GameObject halo;
	
	/// <summary>
	/// Set by UpdateLockedStatus from the saved count; IsLocked refreshes it before returning it.
	/// </summary>
	private bool locked  = false;
	private int muteFX;
	private int drops;
	
	public int scoreValue = 1;
	
	enum PrizeTypes {
		Football = 0,
		Frisbee = 1,
		Baseball = 2,
		Binoculars = 3,
		CDB = 4,
		CellPhone = 5,
		Dino = 6,
		GreenWatch = 7,
		Guitar = 8,
		Lizard = 9,
		MuddyBears = 10,
		PinkWatch = 11,
		Soccerball = 12,
		Sqwigglies = 13,
		Top = 14,
		Whistle = 15,
		YoYo = 16,
		ToyHorn = 17,
		Sunglasses = 18
	};

	public string prizeName = "";
	
	/// <summary>
	/// A halo assigned in the inspector is removed 0.8 seconds after each enable; HaloOff removes
	/// it at once.
	/// </summary>
	public void OnEnable(){
		if(halo){
			Destroy(halo,0.8f);
		}
	}
	
	void Start () {
		globalObject = GameObject.FindGameObjectWithTag("GlobalObject");
		gm = globalObject.GetComponent<GoalsManager>();
		muteFX = PlayerPrefs.GetInt("muteFX");
		drops = 0;
		UpdateLockedStatus();
	}
	
	public void UpdateLockedStatus (){
		Debug.Log("UpdateLockedStatus() " + prizeName);
		
		// PlayerPrefs.GetInt returns 0 for a missing key, so a prize never counted is locked and a
		// count of 1 unlocks it.
		int countThis = PlayerPrefs.GetInt(prizeName);
		if(countThis <= 0 ) {
			locked = true;
		}else{
			locked = false;
		}
	}
	
	public void OnTriggerEnter(Collider other) {
		muteFX = PlayerPrefs.GetInt("muteFX");
		if(muteFX == 0){
			if(dropSound && other.name == "HitSoundTrigger"){
				dropSound.audio.Play();
			}
			if(winSound && other.name == "Layer:Score Zone"){
				winSound.audio.Play();
			}
			if(lostSound && other.name == "Fall Zone"){
				lostSound.audio.Play();
			}
		}
	}
	
	void ResetZone (){
		int score = PlayerPrefs.GetInt(prizeName);
		score++;
		PlayerPrefs.SetInt(prizeName, score);
		UpdateLockedStatus();
		Destroy(gameObject);
	}
	
	void SideZone (){
		// Losses go under a separate prizeName+"-Dropped" key and never touch the owned count, so
		// locked status does not change.
		int lostScore = PlayerPrefs.GetInt(prizeName+"-Dropped");
		PlayerPrefs.SetInt(prizeName+"-Dropped", (lostScore + 1));
		GlobalObject go = globalObject.GetComponent<GlobalObject>();
		go.TrackEvent("Prize-Lost","Lost-"+prizeName);
		Destroy(gameObject);
	}
	
	void ScoreZone (){
		int score = PlayerPrefs.GetInt(prizeName);
		// Checked before the increment, so the FirstPrizePopup is queued only when the saved count
		// goes from 0 to 1.
		if (score == 0) {
			GlobalObject go = globalObject.GetComponent<GlobalObject>();
			go.addToQueue(prizeName,"FirstPrizePopup"); 
		}
		score++;
		PlayerPrefs.SetInt(prizeName, score);
		GlobalObject go2 = globalObject.GetComponent<GlobalObject>();
		go2.TrackEvent("Prize-Scored","Score-"+prizeName);

		// The first six characters are dropped, so a name such as "Prize-Guitar" yields "Guitar".
		// A name shorter than six characters makes Substring throw, and a suffix matching no
		// PrizeTypes member makes Enum.Parse throw.
		string typeName = prizeName.Substring(6, prizeName.Length - 6);
		PrizeTypes prizeType = (PrizeTypes) System.Enum.Parse( typeof(PrizeTypes), typeName );
		// Each case adds one to the saved "Drops"+prizeName tally and, once it reaches that
		// prize's parsed threshold, reports the goal, again on every later drop. Some goal keys
		// differ from the enum names, such as CellPhone to PinkPhone and ToyHorn to Horn. Baseball
		// has no case, so scoring it changes no tally or goal.
		switch(prizeType){
		case PrizeTypes.Football:
			drops = PlayerPrefs.GetInt("Drops"+prizeName);
			drops++;
			PlayerPrefs.SetInt("Drops"+prizeName,drops);
			if(drops >= int.Parse(GlobalObject.Football)){
				gm.SetScore("Football", int.Parse(GlobalObject.Football));
			}
			break;
		case PrizeTypes.Frisbee:
			drops = PlayerPrefs.GetInt("Drops"+prizeName);
			drops++;
			PlayerPrefs.SetInt("Drops"+prizeName,drops);
			if(drops >= int.Parse(GlobalObject.Frisbee)){
				gm.SetScore("Frisbee", int.Parse(GlobalObject.Frisbee));
			}
			break;
		case PrizeTypes.Binoculars:
			drops = PlayerPrefs.GetInt("Drops"+prizeName);
			drops++;
			PlayerPrefs.SetInt("Drops"+prizeName,drops);
			if(drops >= int.Parse(GlobalObject.Binoculars)){
				gm.SetScore("Binoculars", int.Parse(GlobalObject.Binoculars));
			}
			break;
		case PrizeTypes.CDB:
			drops = PlayerPrefs.GetInt("Drops"+prizeName);
			drops++;
			PlayerPrefs.SetInt("Drops"+prizeName,drops);
			// Each scored box also adds GlobalObject.cdbBoxBonus to the saved CDB-Original stock.
			int cdbOriginal = PlayerPrefs.GetInt("CDB-Original");
			cdbOriginal += GlobalObject.cdbBoxBonus;
			PlayerPrefs.SetInt("CDB-Original", cdbOriginal);
			if(drops >= int.Parse(GlobalObject.CDBCandy)){
				gm.SetScore("CDBCandy", int.Parse(GlobalObject.CDBCandy));
			}
			break;
		case PrizeTypes.CellPhone:
			drops = PlayerPrefs.GetInt("Drops"+prizeName);
			drops++;
			PlayerPrefs.SetInt("Drops"+prizeName,drops);
			if(drops >= int.Parse(GlobalObject.PinkPhone)){
				gm.SetScore("PinkPhone", int.Parse(GlobalObject.PinkPhone));
			}
			break;
		case PrizeTypes.Dino:
			drops = PlayerPrefs.GetInt("Drops"+prizeName);
			drops++;
			PlayerPrefs.SetInt("Drops"+prizeName,drops);
			if(drops >= int.Parse(GlobalObject.Dinosaur)){
				gm.SetScore("Dinosaur", int.Parse(GlobalObject.Dinosaur));
			}
			break;
		case PrizeTypes.GreenWatch:
			drops = PlayerPrefs.GetInt("Drops"+prizeName);
			drops++;
			PlayerPrefs.SetInt("Drops"+prizeName,drops);
			if(drops >= int.Parse(GlobalObject.GreenWatch)){
				gm.SetScore("GreenWatch", int.Parse(GlobalObject.GreenWatch));
			}
			break;
		case PrizeTypes.Guitar:
			drops = PlayerPrefs.GetInt("Drops"+prizeName);
			drops++;
			PlayerPrefs.SetInt("Drops"+prizeName,drops);
			if(drops >= int.Parse(GlobalObject.Guitar)){
				gm.SetScore("Guitar", int.Parse(GlobalObject.Guitar));
			}
			break;
		case PrizeTypes.Lizard:
			drops = PlayerPrefs.GetInt("Drops"+prizeName);
			drops++;
			PlayerPrefs.SetInt("Drops"+prizeName,drops);
			if(drops >= int.Parse(GlobalObject.Lizard)){
				gm.SetScore("Lizard", int.Parse(GlobalObject.Lizard));
			}
			break;
		case PrizeTypes.MuddyBears:
			drops = PlayerPrefs.GetInt("Drops"+prizeName);
			drops++;
			// Adds muddyBearsBonus to the CDB-MuddyBear stock; the tally is saved afterwards, with
			// the same result as in the other cases.
			int cdbMuddy = PlayerPrefs.GetInt("CDB-MuddyBear");
			cdbMuddy += GlobalObject.muddyBearsBonus;
			PlayerPrefs.SetInt("CDB-MuddyBear",cdbMuddy);
			PlayerPrefs.SetInt("Drops"+prizeName,drops);
			if(drops >= int.Parse(GlobalObject.Bears)){
				gm.SetScore("Bears", int.Parse(GlobalObject.Bears));
			}
			break;
		case PrizeTypes.PinkWatch:
			drops = PlayerPrefs.GetInt("Drops"+prizeName);
			drops++;
			PlayerPrefs.SetInt("Drops"+prizeName,drops);
			if(drops >= int.Parse(GlobalObject.PinkWatch)){
				gm.SetScore("PinkWatch", int.Parse(GlobalObject.PinkWatch));
			}
			break;
		case PrizeTypes.Soccerball:
			drops = PlayerPrefs.GetInt("Drops"+prizeName);
			drops++;
			PlayerPrefs.SetInt("Drops"+prizeName,drops);
			if(drops >= int.Parse(GlobalObject.Soccer)){
				gm.SetScore("Soccer", int.Parse(GlobalObject.Soccer));
			}
			break;
		case PrizeTypes.Sqwigglies:
			drops = PlayerPrefs.GetInt("Drops"+prizeName);
			drops++;
			PlayerPrefs.SetInt("Drops"+prizeName,drops);
			string wellWhichSqwigg = "";
			// Random.Range with ints excludes the upper bound, so p is 0 or 1 and each squiggle
			// colour gets the bonus about half the time.
			int p = Random.Range(0, 2);
			if (p == 1){
				wellWhichSqwigg = "CDB-GreenSquiggle";
			}else{
				wellWhichSqwigg = "CDB-PinkSquiggle";
			}
			int cdbSqwiggles = PlayerPrefs.GetInt(wellWhichSqwigg);
			cdbSqwiggles += GlobalObject.sqwigglesBonus;
			PlayerPrefs.SetInt(wellWhichSqwigg, cdbSqwiggles);
			if(drops >= int.Parse(GlobalObject.Sqwigglies)){
				gm.SetScore("Sqwigglies", int.Parse(GlobalObject.Sqwigglies));
			}
			break;
		case PrizeTypes.Sunglasses:
			drops = PlayerPrefs.GetInt("Drops"+prizeName);
			drops++;
			PlayerPrefs.SetInt("Drops"+prizeName,drops);
			if(drops >= int.Parse(GlobalObject.BlackGlasses)){
				gm.SetScore("BlackGlasses", int.Parse(GlobalObject.BlackGlasses));
			}
			break;
		case PrizeTypes.Top:
			drops = PlayerPrefs.GetInt("Drops"+prizeName);
			drops++;
			PlayerPrefs.SetInt("Drops"+prizeName,drops);
			if(drops >= int.Parse(GlobalObject.Top)){
				gm.SetScore("Top", int.Parse(GlobalObject.Top));
			}
			break;
		case PrizeTypes.Whistle:
			drops = PlayerPrefs.GetInt("Drops"+prizeName);
			drops++;
			PlayerPrefs.SetInt("Drops"+prizeName,drops);
			if(drops >= int.Parse(GlobalObject.Whistle)){
				gm.SetScore("Whistle", int.Parse(GlobalObject.Whistle));
			}
			break;
		case PrizeTypes.YoYo:
			drops = PlayerPrefs.GetInt("Drops"+prizeName);
			drops++;
			PlayerPrefs.SetInt("Drops"+prizeName,drops);
			if(drops >= int.Parse(GlobalObject.YoYo)){
				gm.SetScore("YoYo", int.Parse(GlobalObject.YoYo));
			}
			break;
		case PrizeTypes.ToyHorn:
			drops = PlayerPrefs.GetInt("Drops"+prizeName);
			drops++;
			PlayerPrefs.SetInt("Drops"+prizeName,drops);
			if(drops >= int.Parse(GlobalObject.Horn)){
				gm.SetScore("Horn", int.Parse(GlobalObject.Horn));
			}
			break;
		}
		

		// Runs for every prize type, after the type-specific work.
		GameObject tableSceneController = GameObject.FindWithTag ("TableSceneController");
		if (tableSceneController != null)
		{
			tableSceneController.SendMessage("updateScore", scoreValue, SendMessageOptions.DontRequireReceiver);
		}
		
		Destroy(gameObject);
	}
	public void  HaloOff(){
		if(halo){
			Destroy(halo);
		}
	}
	
	/// <summary>
	/// Re-reads the saved count on each call, so counts changed since Start are reflected.
	/// </summary>
	public bool  IsLocked (){
		UpdateLockedStatus();
		return locked;
	}
	
}
