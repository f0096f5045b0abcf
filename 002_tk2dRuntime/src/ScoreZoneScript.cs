/*
 * Sends ScoreZone to whatever enters this trigger and plays winSound unless muteFX, read once at
 * Start, is nonzero.
 */
using UnityEngine;

public class ScoreZoneScript : MonoBehaviour {

	private int muteFX;
	public GameObject winSound;
	
	public void  Start (){
		muteFX = PlayerPrefs.GetInt("muteFX");	
	}

	public void  OnTriggerEnter (Collider other){
		other.gameObject.SendMessage("ScoreZone", SendMessageOptions.DontRequireReceiver);

		if(muteFX == 0){
			winSound.audio.Play();
		}
	}
}
