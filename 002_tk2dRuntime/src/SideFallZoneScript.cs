/*
 * Sends each collider entering this trigger a SideZone message and plays the lost sound unless
 * muteFX is set.
 */
using UnityEngine;

public class SideFallZoneScript : MonoBehaviour {
	
	private int muteFX;	
	public GameObject lostSound;
	
	public void Start(){
		muteFX = PlayerPrefs.GetInt("muteFX");
	}
	public void OnTriggerEnter(Collider other) {		
		other.gameObject.SendMessage("SideZone", SendMessageOptions.DontRequireReceiver);		
		
		if(muteFX == 0){
			lostSound.audio.Play();
		}

	}
}
