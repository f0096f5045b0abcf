/*
 * Sends a ResetZone message to whatever enters this trigger; objects without that method ignore
 * it.
 */
using UnityEngine;

public class ResetZoneScript : MonoBehaviour {

	void OnTriggerEnter (Collider other){
		other.gameObject.SendMessage("ResetZone", SendMessageOptions.DontRequireReceiver);
	}

}
