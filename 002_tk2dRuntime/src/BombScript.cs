/*
 * Controls a cherry-bomb piece that reacts to ResetZone, ScoreZone and SideZone messages by adding
 * to its saved stock, exploding, or both. ScoreZone and SideZone both end in explodeBomb, which
 * pushes nearby rigidbodies, plays the blast sound and spawns an effect. Only a ScoreZone blast
 * adds to the saved drop tally that drives the CherryBomb goals. Start must run first, since
 * explodeBomb uses the GoalsManager it caches.
 */
using UnityEngine;

public class BombScript : MonoBehaviour {
	private GoalsManager gm;
	private GameObject globalObject;
	
	public GameObject dropSound;
	public GameObject winSound;
	public GameObject lostSound;
    public GameObject explodeSound;
    private int muteFX;
    private int drops;
	
	public int scoreValue = 1;
	public string biteName = "CDB-CherryBomb";
	
	public float radius = 5f;
	public float power = 10f;
	private bool shouldCountAsAchievement = true;
	
	
	void  Start (){
		muteFX = PlayerPrefs.GetInt("muteFX");
		globalObject = GameObject.FindGameObjectWithTag("GlobalObject");
		gm = globalObject.GetComponent<GoalsManager>();
		drops = 0;
	}

	/// <summary>
	/// Counts the bomb back into the saved stock under biteName and removes it without a blast.
	/// </summary>
	void  ResetZone (){
		// score it !
		int score = PlayerPrefs.GetInt(biteName);
		score++;
		PlayerPrefs.SetInt(biteName, score);
		
		Destroy(gameObject);
	}
	
	void  SideZone (){
		// Cleared before exploding so this blast still pushes pieces but leaves the drop tally and
		// goals untouched.
		shouldCountAsAchievement = false;
		explodeBomb();
	}
	
	void explodeBomb(){
		// Apply a force to any nearby rigidbodies
		Vector3 explosionPos = transform.position;
		explosionPos.y = explosionPos.y - 1;
		// Destroy takes effect at the end of the frame, so the rest of this method still runs.
		Destroy(gameObject);
		Collider[] colliders = Physics.OverlapSphere (explosionPos, radius);
		foreach (Collider hit in colliders) {
			// Layer 10 pieces get the full power and layer 11 pieces a tenth, so with power 10
			// they get 10 and 1; colliders on other layers or without a rigidbody are skipped.
			if(hit.gameObject.layer == 10){//Bite Layers
				if (hit.rigidbody){
					hit.rigidbody.AddExplosionForce (power, explosionPos, radius, 2.0f);
				}
			}else if(hit.gameObject.layer == 11){//Remainder Layer
				if (hit.rigidbody){
					hit.rigidbody.AddExplosionForce (power / 10, explosionPos, radius, 2.0f);
				}
			}
		}
		if (explodeSound){
			explodeSound.audio.Play();
		}
		if(shouldCountAsAchievement){
			drops = PlayerPrefs.GetInt("Drops"+biteName);
			drops++;
			PlayerPrefs.SetInt("Drops"+biteName,drops);
			Debug.Log(biteName+" Dropped "+drops);
			// The highest band the tally falls in is reported: if the thresholds were 5, 10 and
			// 20, drop 7 reports CherryBomb1, drop 12 CherryBomb2 and drop 25 CherryBomb3; below
			// the first, nothing.
			if(drops >= int.Parse(GlobalObject.CherryBomb1) && drops < int.Parse(GlobalObject.CherryBomb2)){
				gm.SetScore("CherryBomb1", int.Parse(GlobalObject.CherryBomb1));
			}else if(drops >= int.Parse(GlobalObject.CherryBomb2) && drops < int.Parse(GlobalObject.CherryBomb3)){
				gm.SetScore("CherryBomb2", int.Parse(GlobalObject.CherryBomb2));
			}else if(drops >= int.Parse(GlobalObject.CherryBomb3)){
				gm.SetScore("CherryBomb3", int.Parse(GlobalObject.CherryBomb3));
			}
		}
		
		GameObject newExplosionEmitter = Instantiate(Resources.Load("CDB-CherryBombFX"),explosionPos,Quaternion.identity) as GameObject;
	}
	
	void  ScoreZone (){
		// score it !
		int score = PlayerPrefs.GetInt(biteName);
		score++;
		PlayerPrefs.SetInt(biteName, score);
		Debug.Log(biteName + " Bite Score: " + score);


		// The score goes to the table scene controller before the blast; a missing controller or
		// receiver is ignored.
		GameObject tableSceneController = GameObject.FindWithTag ("TableSceneController");
		if (tableSceneController != null)
		{
			tableSceneController.SendMessage("updateScore", scoreValue, SendMessageOptions.DontRequireReceiver);
		}
		explodeBomb();
	}
	
	public void OnTriggerEnter(Collider other) {
		// muteFX is re-read on every entry so a changed setting applies at once; each sound needs
		// to be assigned and the collider name to match exactly.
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

}
