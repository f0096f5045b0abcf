/*
 * Plays the clip of one randomly chosen sound object when PlayRedeem arrives, unless the matching
 * preference (muteMusic when isMusic is set, otherwise muteFX) equals 1. An entry that is null or
 * has no AudioSource is skipped, and the played object is remembered for Stop.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;
using Random = UnityEngine.Random;

[Serializable]
public class RedeemSound : MonoBehaviour
{
	public GameObject[] sounds;

	private GameObject lastSound;

	public bool isMusic;

	public RedeemSound()
	{
	}

	public virtual void PlayRedeem()
	{
		if (!this.isMusic)
		{
			int muteFX = PlayerPrefs.GetInt("muteFX");
			if (muteFX == 1)
			{
				return;
			}
		}
		else
		{
			int muteMusic = PlayerPrefs.GetInt("muteMusic");
			if (muteMusic == 1)
			{
				return;
			}
		}
		// Cleared first, so a skipped entry leaves nothing for Stop to halt.
		this.lastSound = null;
		if (this.sounds.Length > 0)
		{
			// The upper bound is exclusive, so for three sounds the index is 0, 1 or 2.
			int whichSoundIndex = Random.Range(0, this.sounds.Length);
			if (whichSoundIndex >= this.sounds.Length)
			{
				whichSoundIndex = this.sounds.Length - 1;
			}
			GameObject whichSound = this.sounds[whichSoundIndex];
			if ((whichSound != null) && (whichSound.audio != null))
			{
				this.lastSound = whichSound;
				whichSound.audio.PlayOneShot(whichSound.audio.clip);
			}
		}
	}

	public virtual void Stop()
	{
		if ((this.lastSound != null))
		{
			// Stops the whole AudioSource on the remembered object and forgets it, so a second
			// Stop does nothing.
			this.lastSound.audio.Stop();
			this.lastSound = null;
		}
	}

	public virtual void Main()
	{
	}
}
