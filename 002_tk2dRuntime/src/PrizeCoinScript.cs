/*
 * Handles a prize-coin piece that reacts to ResetZone, SideZone and ScoreZone messages. ResetZone
 * adds the coin back to its saved stock and SideZone just removes it. ScoreZone adds to the saved
 * drop tally, reports the Coin goal tier, queues the coin with the table's QueueManager and sends
 * its score to the table. Start needs objects tagged GlobalObject and TableSceneController, or it
 * throws on the null lookup.
 */
using UnityEngine;

public class PrizeCoinScript : MonoBehaviour {
	public GameObject dropSound;
	public GameObject winSound;
	public GameObject lostSound;
	
	private int muteFX;

	private GoalsManager gm;
	private GameObject globalObject;
	private QueueManager que;
	private int drops;
	private GameObject tableSceneController;
		
	public int scoreValue = 1;
	public string biteName = "CDB-PrizeCoin";

	void  Start (){
		muteFX = PlayerPrefs.GetInt("muteFX");
		globalObject = GameObject.FindGameObjectWithTag("GlobalObject");
		tableSceneController = GameObject.FindGameObjectWithTag("TableSceneController");
		que = tableSceneController.GetComponent<QueueManager>();
		gm = globalObject.GetComponent<GoalsManager>();
		drops = 0;
	}
	
	
	void  ResetZone (){
		// score it !
		int score = PlayerPrefs.GetInt(biteName);
		score++;
		PlayerPrefs.SetInt(biteName, score);
		
		Destroy(gameObject);
	}
	
	void  SideZone (){
		// Removes the coin without changing any saved count.
		Destroy(gameObject);
	}
	
	public void  ScoreZone (){
		drops = PlayerPrefs.GetInt("Drops"+biteName);
		drops++;
		PlayerPrefs.SetInt("Drops"+biteName,drops);
		Debug.Log(biteName+" Dropped "+drops);
		// Reports the highest band the tally falls in; nothing is reported below Coin1 or when no
		// GoalsManager was found.
		if(gm){
			if(drops >= int.Parse(GlobalObject.Coin1) && drops < int.Parse(GlobalObject.Coin2)){
				gm.SetScore("Coin1", int.Parse(GlobalObject.Coin1));
			}else if(drops >= int.Parse(GlobalObject.Coin2) && drops < int.Parse(GlobalObject.Coin3)){
				gm.SetScore("Coin2", int.Parse(GlobalObject.Coin2));
			}else if(drops >= int.Parse(GlobalObject.Coin3)){
				gm.SetScore("Coin3", int.Parse(GlobalObject.Coin3));
			}
		}

		if(que){
			que.addQueueMember(biteName);
		}

		GameObject getSceneParent = GameObject.FindWithTag ("TableSceneController");
		if (getSceneParent != null)
		{
			getSceneParent.SendMessage("updateScore", scoreValue, SendMessageOptions.DontRequireReceiver);
		}
		
		Destroy(gameObject);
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

}
