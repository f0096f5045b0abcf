/*
 * Plays one randomly chosen clip from a set of sound objects and can stop the last one played.
 * Music and effects honour separate mute preferences.
 */
using UnityEngine;
using System;

public class RandomSound : MonoBehaviour {
	
	public GameObject[] sounds;
	private GameObject lastSound = null;
	public bool isMusic = false;
	
	public void PlayRandom () {
		if(!isMusic) {
			// A stored 1 under the matching key silences the call; effects and music read
			// different keys.
			if(PlayerPrefs.GetInt("muteFX") == 1) {
				return;
			}
		}
		else {
			if(PlayerPrefs.GetInt("muteMusic") == 1) {
				return;
			}
		}

		// lastSound is cleared first, so Stop only affects the object played by this call.
		lastSound = null;
		if(sounds.Length > 0){
			int soundNum = UnityEngine.Random.Range(0, sounds.Length);
			if(soundNum >= sounds.Length) {
				soundNum = sounds.Length - 1;
			}
			
			GameObject soundObj = sounds[soundNum];
			if(soundObj.audio){
				lastSound = soundObj;
				soundObj.audio.PlayOneShot(soundObj.audio.clip);
			}
		}
	}
	
	public void Stop() {
		if(lastSound){
			lastSound.audio.Stop();
			lastSound = null;
		}
	}
}
