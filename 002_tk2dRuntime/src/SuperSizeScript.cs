/*
 * Controls a super-size piece that can push nearby pieces with delayed blasts. fallBoom starts two
 * delayBoom coroutines that fire 0.35 and 0.55 seconds later, each pushing rigidbodies around the
 * piece's position at that moment and spawning the blast effect. ResetZone returns the piece to
 * saved stock, SideZone removes it, and ScoreZone adds to the drop tally, reports the BigCandy
 * goal tier and sends the score to the table. Start must run before ScoreZone, which uses the
 * cached GoalsManager.
 */
using UnityEngine;
using System.Collections;

public class SuperSizeScript : MonoBehaviour {
	public GameObject dropSound;
	public GameObject winSound;
	public GameObject lostSound;
	
	private int muteFX;
		
	private GoalsManager gm;
	private GameObject globalObject;
	
	private int drops;
	
	public int scoreValue = 1;
	public string biteName = "CDB-SuperSize";
	
	public float radius = 5f;
	public float power = 1f;
	
	void  Start (){
		muteFX = PlayerPrefs.GetInt("muteFX");
		globalObject = GameObject.FindGameObjectWithTag("GlobalObject");
		gm = globalObject.GetComponent<GoalsManager>();
		drops = 0;
	}
	
	public void fallBoom(){
		StartCoroutine(delayBoom(0.35f));
		StartCoroutine(delayBoom(0.55f));
	}
	
	public IEnumerator delayBoom( float howLong) {
		// The position is read after the wait, so each blast follows the piece; if the piece is
		// destroyed first, Unity stops the coroutine and that blast never happens.
		yield return new WaitForSeconds(howLong);
		
		Vector3 explosionPos = transform.position;
		explosionPos.y = explosionPos.y - 1;

		Collider[] colliders = Physics.OverlapSphere (explosionPos, radius);
		foreach (Collider hit in colliders) {
			// With the default power of 1, layer 10 pieces get 1 and layer 11 pieces 0.1; other
			// layers are ignored.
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
		GameObject newExplosionEmitter = Instantiate(Resources.Load("CDB-CherryBombFX"),explosionPos,Quaternion.identity) as GameObject;
	}
	
	void  ResetZone (){
		// score it !
		int score = PlayerPrefs.GetInt(biteName);
		score++;
		PlayerPrefs.SetInt(biteName, score);
		
		Destroy(gameObject);
	}
	
	void  SideZone (){
		// Removes the piece without changing any saved count.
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
	
	void  ScoreZone (){
		drops = PlayerPrefs.GetInt("Drops"+biteName);
		drops++;
		PlayerPrefs.SetInt("Drops"+biteName,drops);
		Debug.Log(biteName+" Dropped "+drops);
		// Reports the highest band reached: with thresholds of, say, 3, 6 and 9, drop 4 reports
		// BigCandy1 and drop 10 BigCandy3; below the first, nothing.
		if(drops >= int.Parse(GlobalObject.BigCandy1) && drops < int.Parse(GlobalObject.BigCandy2)){
			gm.SetScore("BigCandy1", int.Parse(GlobalObject.BigCandy1));
		}else if(drops >= int.Parse(GlobalObject.BigCandy2) && drops < int.Parse(GlobalObject.BigCandy3)){
			gm.SetScore("BigCandy2", int.Parse(GlobalObject.BigCandy2));
		}else if(drops >= int.Parse(GlobalObject.BigCandy3)){
			gm.SetScore("BigCandy3", int.Parse(GlobalObject.BigCandy3));
		}
		
		GameObject tableSceneController = GameObject.FindWithTag ("TableSceneController");
		if (tableSceneController != null)
		{
			tableSceneController.SendMessage("updateScore", scoreValue, SendMessageOptions.DontRequireReceiver);
		} 
		
		Destroy(gameObject);
	}

}
